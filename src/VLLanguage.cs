/// <summary>
/// The languages a site can be built for. Each is one shared instance, so they compare by
/// reference.
/// </summary>
public class VLLanguage : IVLLanguage
{
	public static readonly VLLanguage English = new VLLanguage();

	private VLLanguage()
	{
	}
}
