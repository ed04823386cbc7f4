using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Util {
/// <summary>
/// JSON to and from Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double,
/// bool and null. Deserialize returns null for text that is not JSON.
/// </summary>
public static class MiniJson {
	/// <summary>
	/// Returns null for null text, for any parse error, and when anything but whitespace follows
	/// the first value, so "1 2" and "{} x" give null.
	/// </summary>
	public static object Deserialize (string json) {
		if (json == null) {
			return null;
		}
		try {
			var parser = new Parser (json);
			object value = parser.ReadValue ();
			parser.SkipSpace ();
			return parser.AtEnd ? value : null;
		} catch (FormatException) {
			return null;
		}
	}

	public static string Serialize (object obj) {
		var builder = new StringBuilder ();
		Write (builder, obj);
		return builder.ToString ();
	}

	private static void Write (StringBuilder b, object value) {
		if (value == null) {
			b.Append ("null");
		} else if (value is string || value is char || value is Enum) {
			// Strings are tested before IEnumerable, which would write them as an array of
			// one-character strings; enums go out by name.
			WriteString (b, value.ToString ());
		} else if (value is bool) {
			b.Append ((bool)value ? "true" : "false");
		} else if (value is IDictionary) {
			// Dictionaries are tested before IEnumerable, as every IDictionary is also enumerable
			// and would otherwise come out as an array of entries.
			var dic = (IDictionary)value;
			b.Append ('{');
			bool first = true;
			foreach (DictionaryEntry e in dic) {
				if (!first) {
					b.Append (',');
				}
				first = false;
				// Keys go through ToString, so an int key 7 is written as "7" and reads back as a
				// string.
				WriteString (b, e.Key.ToString ());
				b.Append (':');
				Write (b, e.Value);
			}
			b.Append ('}');
		} else if (value is IEnumerable) {
			b.Append ('[');
			bool first = true;
			foreach (object o in (IEnumerable)value) {
				if (!first) {
					b.Append (',');
				}
				first = false;
				Write (b, o);
			}
			b.Append (']');
		} else if (value is float || value is double || value is decimal) {
			// "R" keeps enough digits for the same double to read back; decimals pass through
			// double and may lose digits.
			b.Append (Convert.ToDouble (value).ToString ("R", CultureInfo.InvariantCulture));
		} else if (value is IConvertible) {
			// Remaining IConvertible values, such as int or byte, are written as whole numbers
			// through Int64.
			b.Append (Convert.ToInt64 (value).ToString (CultureInfo.InvariantCulture));
		} else {
			WriteString (b, value.ToString ());
		}
	}

	private static void WriteString (StringBuilder b, string s) {
		b.Append ('"');
		foreach (char c in s) {
			switch (c) {
			case '"': b.Append ("\\\""); break;
			case '\\': b.Append ("\\\\"); break;
			case '\b': b.Append ("\\b"); break;
			case '\f': b.Append ("\\f"); break;
			case '\n': b.Append ("\\n"); break;
			case '\r': b.Append ("\\r"); break;
			case '\t': b.Append ("\\t"); break;
			default:
				if (c < ' ') {
					b.Append ("\\u").Append (((int)c).ToString ("x4"));
				} else {
					b.Append (c);
				}
				break;
			}
		}
		b.Append ('"');
	}

	private class Parser {
		private string _Json;
		private int _Index;

		public Parser (string json) {
			_Json = json;
		}

		public bool AtEnd { get { return _Index >= _Json.Length; } }

		public void SkipSpace () {
			while (!AtEnd && char.IsWhiteSpace (_Json[_Index])) {
				_Index++;
			}
		}

		private char Next () {
			if (AtEnd) {
				throw new FormatException ("unexpected end");
			}
			return _Json[_Index++];
		}

		private void Expect (string word) {
			// Checks only that the word comes next; whatever follows it, as in "truex", is left to
			// the caller to reject.
			if (string.CompareOrdinal (_Json, _Index, word, 0, word.Length) != 0) {
				throw new FormatException ("expected " + word);
			}
			_Index += word.Length;
		}

		public object ReadValue () {
			SkipSpace ();
			if (AtEnd) {
				throw new FormatException ("unexpected end");
			}
			char c = _Json[_Index];
			switch (c) {
			case '{': return ReadObject ();
			case '[': return ReadArray ();
			case '"': return ReadString ();
			case 't': Expect ("true"); return true;
			case 'f': Expect ("false"); return false;
			case 'n': Expect ("null"); return null;
			// Anything else is read as a number; a stray letter gives an empty run and "bad
			// number".
			default: return ReadNumber ();
			}
		}

		private Dictionary<string, object> ReadObject () {
			var dic = new Dictionary<string, object> ();
			_Index++;
			SkipSpace ();
			if (!AtEnd && _Json[_Index] == '}') {
				_Index++;
				return dic;
			}
			while (true) {
				SkipSpace ();
				if (AtEnd || _Json[_Index] != '"') {
					throw new FormatException ("expected a key");
				}
				string key = ReadString ();
				SkipSpace ();
				if (Next () != ':') {
					throw new FormatException ("expected ':'");
				}
				// A repeated key keeps its last value.
				dic[key] = ReadValue ();
				SkipSpace ();
				// After a comma the loop requires a key, so a trailing comma as in {"a":1,} is
				// rejected.
				char c = Next ();
				if (c == '}') {
					return dic;
				}
				if (c != ',') {
					throw new FormatException ("expected ','");
				}
			}
		}

		private List<object> ReadArray () {
			var list = new List<object> ();
			_Index++;
			SkipSpace ();
			if (!AtEnd && _Json[_Index] == ']') {
				_Index++;
				return list;
			}
			while (true) {
				list.Add (ReadValue ());
				SkipSpace ();
				char c = Next ();
				if (c == ']') {
					return list;
				}
				if (c != ',') {
					throw new FormatException ("expected ','");
				}
			}
		}

		private string ReadString () {
			var b = new StringBuilder ();
			_Index++;
			while (true) {
				char c = Next ();
				if (c == '"') {
					return b.ToString ();
				}
				if (c != '\\') {
					b.Append (c);
					continue;
				}
				// Unknown escapes keep the character itself, so \" \\ \/ give " \ / and \q gives
				// q.
				c = Next ();
				switch (c) {
				case 'b': b.Append ('\b'); break;
				case 'f': b.Append ('\f'); break;
				case 'n': b.Append ('\n'); break;
				case 'r': b.Append ('\r'); break;
				case 't': b.Append ('\t'); break;
				case 'u':
					// Four hex digits must follow; int.Parse throws FormatException on anything
					// else, which Deserialize turns into null. Surrogate halves are appended one
					// by one and so join into one character.
					if (_Index + 4 > _Json.Length) {
						throw new FormatException ("bad escape");
					}
					b.Append ((char)int.Parse (_Json.Substring (_Index, 4), NumberStyles.HexNumber));
					_Index += 4;
					break;
				default: b.Append (c); break;
				}
			}
		}

		private object ReadNumber () {
			int start = _Index;
			while (!AtEnd && "+-0123456789.eE".IndexOf (_Json[_Index]) != -1) {
				_Index++;
			}
			string s = _Json.Substring (start, _Index - start);
			long l;
			// Integers in long range become long; a point, an exponent or a value too large gives
			// double: "42" is 42L, "42.0" is 42.0.
			if (long.TryParse (s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) {
				return l;
			}
			double d;
			if (double.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) {
				return d;
			}
			throw new FormatException ("bad number");
		}
	}
}
}
