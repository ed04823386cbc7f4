/// <summary>
/// State kept for the running app only, not saved.
/// </summary>
public static class VLProperties
{
	// The store review dialog has been shown.
	public static bool iSReveiwDialog { get; set; }
}
