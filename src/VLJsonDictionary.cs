using System.Collections.Generic;

/// <summary>
/// Reads values of a decoded JSON object by their CGI parameter name.
/// </summary>
public class VLJsonDictionary
{
	private Dictionary<string, object> _Dic;

	public VLJsonDictionary(Dictionary<string, object> dic)
	{
		_Dic = dic;
	}

	/// <summary>
	/// The value under the parameter's name as a string; null when the key is absent or null.
	/// </summary>
	public string getString(VLCgiParams key)
	{
		object value;
		if (!_Dic.TryGetValue(key.ToString(), out value) || value == null)
		{
			return null;
		}
		return value.ToString();
	}
}
