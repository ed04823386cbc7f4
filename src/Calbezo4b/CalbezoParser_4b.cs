/*
 * Models a scenario tree of Unit nodes that is read from and written to nested string-keyed
 * dictionaries. Unit.Parse offers each dictionary to a fixed list of subtype parsers and keeps the
 * first non-null result. Parents gather their children through UnitsAdd or RetrieveUnits, which
 * set the parent link that RemoveSelf uses. ToHash goes the other way, and Sheet is a node whose
 * hash holds its number, its next number and the hashes of its children. The static parse helpers
 * each read one key and fall back to a default when the value is missing, null or unreadable.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Calbezo4b {
	public class Sheet : Unit {
		private const string CLASS_NAME = "sheet";

		private const string NUMBER_KEY = "number";
		private const string NEXT_KEY = "next";

		public Sheet () {
		}

		public int Number {get; set;}
		public int NextNumber {get; set;}

		public override string ToTitle() {
			return "[sheet]";
		}
		
		/// <summary>
		/// Both numbers are stored as ints, and the children's hashes are stored under "units" in
		/// the order of Units.
		/// </summary>
		public override Dictionary<string, object> ToHash() {
			Dictionary<string, object> hash = new Dictionary<string, object>();
			hash.Add(NUMBER_KEY, Number);
			hash.Add(NEXT_KEY, NextNumber);
			List<Dictionary<string, object>> units = new List<Dictionary<string, object>>();
			foreach (Unit u in Units) {
				units.Add(u.ToHash());
			}
			hash.Add(UNITS_KEY, units);
			return hash;
		}
		
		/// <summary>
		/// The number and units keys are required; next is optional and becomes 0. For example,
		/// {"number":"3","units":[]} gives Number 3, NextNumber 0 and no children.
		/// </summary>
		public static Sheet Parse(Dictionary<string, object> d) {
			if (!d.ContainsKey(NUMBER_KEY) || !d.ContainsKey(UNITS_KEY)) {
				return null;
			}
			Sheet n = new Sheet();
			n.Number = Unit.IntParse(d, NUMBER_KEY);
			n.NextNumber = Unit.IntParse(d, NEXT_KEY);

			// Entries that are not dictionaries, or that no subtype claims, are skipped.
			List<object> units = d[UNITS_KEY] as List<object>;
			foreach (object o in units) {
				Dictionary<string, object> h = o as Dictionary<string, object>;
				if (h == null) {
					continue;
				}

				Unit u = Unit.Parse(h);
				if (u != null) {
					n.UnitsAdd(u);
				}
			}

			return n;
		}
	}

	public class Unit {
		public const string UNITS_KEY = "units";

		/// <summary>
		/// _Parent is set by UnitsAdd and UnitsInsert; _Next and _Previous are set only through
		/// SetNext.
		/// </summary>
		protected Unit _Parent;
		protected Unit _Next;
		protected Unit _Previous;
	
		/// <summary>
		/// Adding to this list directly leaves the child's parent link unset.
		/// </summary>
		public List<Unit> Units = new List<Unit>();
		
		public Unit () {
		}

		public Unit GetParent() {
			return _Parent;
		}

		/// <summary>
		/// Links both sides, so u._Previous becomes this; passing null clears only the forward
		/// link.
		/// </summary>
		public void SetNext(Unit u) {
			_Next = u;
			if (u != null) {
				u._Previous = this;
			}
		}

		public Unit GetNext() {
			return _Next;
		}

		public Unit GetPrevious() {
			return _Previous;
		}
		
		/// <summary>
		/// Does not take u out of the list of any earlier parent.
		/// </summary>
		public void UnitsAdd(Unit u) {
			u._Parent = this;
			Units.Add(u);
		}

		public void UnitsInsert(int index, Unit u) {
			u._Parent = this;
			Units.Insert(index, u);
		}
		
		/// <summary>
		/// Removes the unit from its parent's list but leaves _Parent pointing at it; a unit with
		/// no parent is left unchanged.
		/// </summary>
		public void RemoveSelf() {
			if (_Parent == null) {
				return;
			}
			_Parent.Units.Remove(this);
		}

		public static Unit Parse(Dictionary<string, object> h) {
			Unit u = null;
			// The order decides which subtype wins a dictionary that several parsers accept; the
			// method returns null if none accepts it.
			if (u == null) {
				u = ArticleChoice.Parse(h);
			}
			if (u == null) {
				u = ArticleSelector.Parse(h);
			}
			if (u == null) {
				u = ArticleText.Parse(h);
			}
			if (u == null) {
				u = ArticleImage.Parse(h);
			}
			if (u == null) {
				u = ArticleSound.Parse(h);
			}
			if (u == null) {
				u = ArticleCamera.Parse(h);
			}
			if (u == null) {
				u = ArticleMovie.Parse(h);
			}
			if (u == null) {
				u = ArticlePiece.Parse(h);
			}
			if (u == null) {
				u = ArticleBlock.Parse(h);
			}
			if (u == null) {
				u = ActJump.Parse(h);
			}
			if (u == null) {
				u = ActEffect.Parse(h);
			}
			if (u == null) {
				u = ActFar.Parse(h);
			}
			if (u == null) {
				u = ActFix.Parse(h);
			}
			if (u == null) {
				u = ActMove.Parse(h);
			}
			if (u == null) {
				u = ActShake.Parse(h);
			}
			if (u == null) {
				u = ActSwap.Parse(h);
			}
			if (u == null) {
				u = ActParticles.Parse(h);
			}
			return u;
		}

		public virtual string ToTitle() {
			return "[Unit]";
		}
		
		/// <summary>
		/// The base returns null; subclasses such as Sheet override it.
		/// </summary>
		public virtual Dictionary<string, object> ToHash() {
			return null;
		}

		/// <summary>
		/// Walks descendants depth-first, not this unit itself, and tests each child before its
		/// subtree: with Units = [A[B]], where only B is a T, it returns B.
		/// </summary>
		public Unit Search <T>() {
			foreach (Unit u in Units) {
				if (u is T) {
					return u;
				}
				Unit ret = u.Search<T>();
				if (ret != null) {
					return ret;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns false only for a null or empty list, and true even when every entry is skipped.
		/// </summary>
		public bool RetrieveUnits(List<object> list) {
			if (list == null || list.Count == 0) {
				return false;
			}
			foreach (object o in list) {
				Dictionary<string, object> h = o as Dictionary<string, object>;
				if (h == null) {
					continue;
				}

				Unit u = Unit.Parse(h);
				if (u == null) {
					continue;
				}
				UnitsAdd(u);
			}
			return true;
		}
		
		public bool RetrieveUnits(Dictionary<string, object> hash, string key) {
			if (!hash.ContainsKey(key) || hash[key] == null) {
				return false;
			}
			// The as cast turns a value that is not a List<object> into null, which yields false.
			return RetrieveUnits(hash[key] as List<object>);
		}

		/// <summary>
		/// Matches by member name: "VER_30" parses, but "1" does not and yields default(T).
		/// </summary>
		protected static T EnumParse <T> (Dictionary<string, object> hash, string key) {
			if (!hash.ContainsKey(key) || hash[key] == null) {
				return default(T);
			}

			foreach (T e in System.Enum.GetValues(typeof(T))) {
				if (e.ToString() == hash[key].ToString()) {
					return e;
				}
			}
			return default(T);
		}

		protected static bool BoolParse(Dictionary<string, object> hash, string key) {
			if (!hash.ContainsKey(key) || hash[key] == null) {
				return false;
			}
			bool b = false;
			// bool.TryParse accepts "True" or "false" in any case; "1" yields false.
			if (!bool.TryParse(hash[key].ToString(), out b)) {
				return false;
			}
			return b;
		}

		protected static string StringParse(Dictionary<string, object> hash, string key) {
			if (!hash.ContainsKey(key) || hash[key] == null) {
				return null;
			}
			return hash[key].ToString();
		}
		
		/// <summary>
		/// A missing key, a null value and "3.5" all yield 0, the same as a real 0.
		/// </summary>
		protected static int IntParse(Dictionary<string, object> hash, string key) {
			if (!hash.ContainsKey(key) || hash[key] == null) {
				return 0;
			}
			int i = 0;
			if (!int.TryParse(hash[key].ToString(), out i)) {
				return 0;
			}
			return i;
		}

		/// <summary>
		/// float.TryParse uses the current culture, and a failed parse leaves i at 0.
		/// </summary>
		protected static float FloatParse(Dictionary<string, object> hash, string key) {
			if (!hash.ContainsKey(key) || hash[key] == null) {
				return 0.0f;
			}
			float i = 0.0f;
			if (!float.TryParse(hash[key].ToString(), out i)) {
				return i;
			}
			return i;
		}
	}
	
	public class Act : Unit {
		public const string ACT_KEY = "act";

		public Act () {
		}
	}

	public class Article : Unit {
		public const string ARTICLE_KEY = "article";

		public Article () {
		}

		/// <summary>
		/// Adds one entry per child in order; a child that keeps the base ToHash contributes null.
		/// </summary>
		public virtual List<Dictionary<string, object>> ToChildrenHash() {
			List<Dictionary<string, object>> children = new List<Dictionary<string, object>>();
			foreach (Unit u in Units) {
				children.Add(u.ToHash());
			}
			return children;
		}
	}

}
