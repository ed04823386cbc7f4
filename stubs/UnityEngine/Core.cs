// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform) and its player loop. Not a renderer: one scene of objects whose
// scripts get Awake, Start, Update, OnGUI, coroutines and Invoke timers frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _Destroyed;

		public string name { get; set; }

		/// <summary>As in Unity, a destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a._Destroyed;
			bool bNull = ReferenceEquals(b, null) || b._Destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Destruction takes effect at once in this stub; Unity defers Destroy to the end of the
		/// frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o == null) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Component c in go.Components.ToArray()) c._Destroyed = true;
				go._Destroyed = true;
				Engine.Objects.Remove(go);
				foreach (Transform child in go.transform.Children.ToArray()) Destroy(child.gameObject);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				comp._Destroyed = true;
				comp.gameObject.Components.Remove(comp);
			}
		}

		/// <summary>Clones a blank GameObject asset (such as a loaded prefab) into the scene.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			if (go == null) throw new ArgumentException("Instantiate: only GameObjects are supported");
			return new GameObject(go.name + "(Clone)");
		}

		/// <summary>The first component of that type on an active object, as Unity.</summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.Components)
				{
					if (type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> Components = new List<Component>();
		private bool _Active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			AddComponent<Transform>();
			if (inScene) Engine.Objects.Add(this);
		}

		public Transform transform { get { return (Transform)Components[0]; } }
		public bool activeSelf { get { return _Active; } }
		public bool activeInHierarchy
		{
			get
			{
				Transform p = transform.parent;
				return _Active && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value) { _Active = value; }

		/// <summary>
		/// In this stub Awake runs at the next Frame(); Unity calls Awake inside AddComponent on an
		/// active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			c.name = name;
			Components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in Components)
			{
				T t = c as T;
				if (t != null) return t;
			}
			return null;
		}

		/// <summary>Active objects only; the name is matched whole.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		/// <summary>Calls the named method, public or not, on every script of this object.</summary>
		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in Components.ToArray())
			{
				if (Engine.Call(c, methodName, value)) received = true;
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
	}

	public class Component : Object
	{
		private GameObject _GameObject;
		public GameObject gameObject { get { return _GameObject; } internal set { _GameObject = value; } }
		public Transform transform { get { return _GameObject.transform; } }
		public T GetComponent<T>() where T : class { return _GameObject.GetComponent<T>(); }
		public void SendMessage(string methodName, object value) { _GameObject.SendMessage(methodName, value); }
	}

	public class Transform : Component
	{
		private Transform _Parent;
		internal List<Transform> Children = new List<Transform>();

		public Transform parent
		{
			get { return _Parent; }
			set
			{
				if (_Parent != null) _Parent.Children.Remove(this);
				_Parent = value;
				if (value != null) value.Children.Add(this);
			}
		}
		public Vector3 localPosition { get; set; }
		/// <summary>
		/// Here position equals localPosition, ignoring parents; in Unity it is in world space.
		/// </summary>
		public Vector3 position { get { return localPosition; } set { localPosition = value; } }
		public Vector3 localScale { get; set; }
		public Quaternion localRotation { get; set; }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _Awoken;
		internal bool _Started;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>Runs the routine to its first yield now, then on later frames.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			if (co.Step()) Engine.Coroutines.Add(co);
			return co;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.Timers.Add(new Engine.Timer { Owner = this, Method = methodName, Due = Time.time + time });
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour Owner;
		private Stack<IEnumerator> _Stack = new Stack<IEnumerator>();
		internal float WaitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			_Stack.Push(routine);
		}

		/// <summary>Advances to the next yield; false when the routine has ended.</summary>
		internal bool Step()
		{
			while (_Stack.Count > 0)
			{
				IEnumerator top = _Stack.Peek();
				if (!top.MoveNext())
				{
					_Stack.Pop();
					continue;
				}
				object y = top.Current;
				WaitForSeconds wait = y as WaitForSeconds;
				if (wait != null) WaitUntil = Time.time + wait.Seconds;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { _Stack.Push(nested); continue; }
				return true;
			}
			return false;
		}
	}

	public class WaitForSeconds
	{
		internal float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}

	/// <summary>
	/// The player loop. The host builds a scene's objects, then calls Frame() once a frame:
	/// Awake and Start for new scripts on active objects, Update, due coroutines and Invoke
	/// timers, then OnGUI.
	/// </summary>
	public static class Engine
	{
		internal class Timer { public MonoBehaviour Owner; public string Method; public float Due; }

		internal static List<GameObject> Objects = new List<GameObject>();
		internal static List<Coroutine> Coroutines = new List<Coroutine>();
		internal static List<Timer> Timers = new List<Timer>();

		static Engine()
		{
			System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
		}

		/// <summary>Destroys every object of the scene and stops its routines, as a scene unload.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray()) Object.Destroy(go);
			Objects.Clear();
			Coroutines.Clear();
			Timers.Clear();
			GUI.Reset();
			SceneManagement.SceneManager.Reset();
		}

		public static void Frame()
		{
			List<MonoBehaviour> scripts = ActiveScripts();
			foreach (MonoBehaviour m in scripts)
			{
				if (!m._Awoken && !m._Destroyed) { m._Awoken = true; Call(m, "Awake", null, false); }
			}
			foreach (MonoBehaviour m in scripts)
			{
				if (!m._Started && m.enabled && !m._Destroyed) { m._Started = true; Call(m, "Start", null, false); }
			}
			foreach (MonoBehaviour m in ActiveScripts())
			{
				if (m._Started && m.enabled && !m._Destroyed) Call(m, "Update", null, false);
			}
			foreach (Coroutine co in Coroutines.ToArray())
			{
				if (co.Owner._Destroyed) { Coroutines.Remove(co); continue; }
				if (co.WaitUntil > Time.time) continue;
				co.WaitUntil = 0;
				if (!co.Step()) Coroutines.Remove(co);
			}
			foreach (Timer t in Timers.ToArray())
			{
				if (t.Due > Time.time) continue;
				Timers.Remove(t);
				if (!t.Owner._Destroyed) Call(t.Owner, t.Method, null, false);
			}
			GUI.BeginFrame();
			foreach (MonoBehaviour m in ActiveScripts())
			{
				if (m._Started && m.enabled && !m._Destroyed) Call(m, "OnGUI", null, false);
			}
			GUI.EndFrame();
			Time.time += Time.deltaTime;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		private static List<MonoBehaviour> ActiveScripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.Components.ToArray())
				{
					MonoBehaviour m = c as MonoBehaviour;
					if (m != null) list.Add(m);
				}
			}
			return list;
		}

		internal static bool Call(object target, string method, object arg) { return Call(target, method, arg, true); }

		private static bool Call(object target, string method, object arg, bool withArg)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(flags | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != method) continue;
					ParameterInfo[] ps = mi.GetParameters();
					try
					{
						if (ps.Length == 0) { mi.Invoke(target, null); return true; }
						if (ps.Length == 1 && withArg) { mi.Invoke(target, new object[] { arg }); return true; }
					}
					catch (TargetInvocationException e)
					{
						Debug.LogError(method + ": " + e.InnerException);
						return true;
					}
				}
			}
			return false;
		}
	}
}
