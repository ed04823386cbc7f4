using UnityEngine;
using System.Text;

namespace Melvemex {
/// <summary>
/// Shared log: setting Info or Error records a line and writes it to the engine log; getting
/// returns what was recorded since the last get, never null.
/// </summary>
public class Log {
	private static Log _Instance;

	private StringBuilder _Info = new StringBuilder ();
	private StringBuilder _Error = new StringBuilder ();

	private Log () {
	}

	public static Log Singleton () {
		if (_Instance == null) {
			_Instance = new Log ();
		}
		return _Instance;
	}

	public string Info {
		get { return Take (_Info); }
		set {
			Append (_Info, value);
			Debug.Log (value);
		}
	}

	public string Error {
		get { return Take (_Error); }
		set {
			Append (_Error, value);
			Debug.LogError (value);
		}
	}

	private static void Append (StringBuilder buffer, string line) {
		lock (buffer) {
			buffer.Append (line).Append ('\n');
		}
	}

	private static string Take (StringBuilder buffer) {
		lock (buffer) {
			string s = buffer.ToString ();
			buffer.Length = 0;
			return s;
		}
	}
}
}
