public static class VLStringUtil
{
	/// <summary>
	/// True for the server's flag values "1" and "true"; anything else, null included, is false.
	/// </summary>
	public static bool ToBool(string str)
	{
		return str == "1" || str == "true";
	}
}
