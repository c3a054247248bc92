// Stand-in for the Unity engine's object model (not the engine): named GameObject tree, components,
// messages run by a frame loop (see Loop.cs), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; } = string.Empty;
		internal bool m_bDestroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_bDestroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.m_bDestroyed, bn = ReferenceEquals(b, null) || b.m_bDestroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && !this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }
		/// <summary>
		/// Built from the runtime hash code, which two objects can share; Unity gives each object
		/// its own instance id.
		/// </summary>
		public int GetInstanceID() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }
		/// <summary>
		/// worldPositionStays is ignored, so the clone is placed exactly as by the two-argument
		/// overload.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T t = (T)Clone(original, null);
			GameObject go = t as GameObject ?? (t as Component)?.gameObject;
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return t;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T t = Instantiate(original, position, rotation);
			GameObject go = t as GameObject ?? (t as Component)?.gameObject;
			if (go != null) go.transform.SetParent(parent);
			return t;
		}
		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }

		static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) { GameObject c = go.CloneTree(parent); c.name = go.name + "(Clone)"; c.ActivateTree(); return c; }
			if (original is Component comp)
			{
				GameObject c = comp.gameObject.CloneTree(parent);
				c.name = comp.gameObject.name + "(Clone)";
				c.ActivateTree();
				return c.GetComponent(comp.GetType());
			}
			return (Object)original.MemberwiseClone();
		}

		public static void Destroy(Object o) { Destroy(o, 0f); }
		/// <summary>
		/// The delay t is ignored: the object is destroyed when the current frame ends, where Unity
		/// waits t seconds.
		/// </summary>
		public static void Destroy(Object o, float t) { if (o != null) Loop.DestroyLater(o); }
		public static void DestroyImmediate(Object o) { if (o != null) Loop.DestroyNow(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			// Marks the root of whatever hierarchy the object is in as kept; Unity applies
			// DontDestroyOnLoad only to root objects and warns for a child.
			if (go != null) go.transform.root.gameObject.m_bKeep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (GameObject go in Loop.Roots.ToArray())
			{
				// For T = GameObject this yields only root objects, inactive ones included, where
				// Unity returns every active GameObject in the scene.
				if (go is T g) l.Add(g);
				l.AddRange(go.GetComponentsInChildren<Component>(false).OfType<T>());
			}
			return l.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_bActiveSelf = true;
		internal bool m_bKeep;
		public Transform transform { get; private set; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool bInScene)
		{
			this.name = name;
			transform = new Transform();
			transform.Attach(this);
			m_components.Add(transform);
			if (bInScene) Loop.Roots.Add(this);
			else m_bActiveSelf = true;
			m_bPrefab = !bInScene;
		}
		internal bool m_bPrefab;

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_bActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_bPrefab || m_bDestroyed) return false;
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.m_bActiveSelf) return false;
				return true;
			}
		}
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_bActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_bActiveSelf = value;
			bool now = activeInHierarchy;
			// On deactivation OnDisable goes to every behaviour below, including disabled ones and
			// ones already inactive under an inactive child; Unity sends it only to behaviours
			// that were active and enabled.
			if (!was && now) ActivateTree();
			else if (was && !now) foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true)) mb.Send("OnDisable");
		}

		/// <summary>Runs Awake and OnEnable for the active behaviours below this object.</summary>
		internal void ActivateTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in m_components.ToArray()) if (c is MonoBehaviour mb) mb.Activate();
			foreach (Transform t in transform.Children.ToArray()) if (t.gameObject.m_bActiveSelf) t.gameObject.ActivateTree();
		}

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.Attach(this);
			m_components.Add(c);
			// Only the first RequireComponent attribute is read, though the attribute allows
			// several; Unity adds the types named by each of them.
			if (t.GetCustomAttributes(typeof(RequireComponent), true).FirstOrDefault() is RequireComponent rc)
				foreach (Type r in rc.Types) if (r != null && GetComponent(r) == null) AddComponent(r);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Finds the component; a scene would hold it, so a missing concrete one is added blank.</summary>
		public Component GetComponent(Type t)
		{
			foreach (Component c in m_components) if (t.IsInstanceOfType(c)) return c;
			if (t.IsAbstract || t.IsInterface || !typeof(Component).IsAssignableFrom(t) || m_bDestroyed) return null;
			// Unity returns null for a missing component instead of adding one.
			return AddComponent(t);
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			return m_components.FirstOrDefault(c => c.GetType().Name == type);
		}
		public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
			if (found != null) return found;
			// With nothing found below, this falls back to GetComponent, which adds a blank
			// concrete T to this object, where Unity returns null.
			return GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool includeInactive)
		{
			if (!includeInactive && !m_bActiveSelf) return;
			l.AddRange(m_components.OfType<T>());
			foreach (Transform t in transform.Children) t.gameObject.Collect(l, includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.m_components.OfType<T>().FirstOrDefault();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool sent = false;
			// Inactive objects receive the message too, where Unity sends no messages to inactive
			// objects.
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour mb) sent |= mb.Send(methodName, value, true);
			if (!sent && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
		{
			// options is ignored, so a missing receiver logs no error even with RequireReceiver,
			// unlike Unity.
			foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) mb.Send(methodName, value, true);
		}

		/// <summary>
		/// Finds an object by name or slash path from a root. A scene would hold it: a missing one is
		/// made blank at that path.
		/// </summary>
		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string p = path.TrimStart('/');
			string[] parts = p.Split('/');
			foreach (GameObject r in Loop.Roots.ToArray())
			{
				if (r.m_bDestroyed || r.name != parts[0]) continue;
				if (parts.Length == 1) { if (r.activeInHierarchy) return r; continue; }
				Transform t = r.transform.FindExisting(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			foreach (GameObject r in Loop.Roots.ToArray())
			{
				if (r.m_bDestroyed || !r.activeInHierarchy) continue;
				Transform t = r.transform.FindExisting(p);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			// Unity's Find returns null in this case.
			GameObject root = Loop.Roots.FirstOrDefault(r => r.name == parts[0] && !r.m_bDestroyed && r.activeInHierarchy) ?? new GameObject(parts[0]);
			return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts, 1, parts.Length - 1)).gameObject;
		}
		/// <summary>
		/// Only root objects are searched, active or not, where Unity searches every active object
		/// in the scene.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Loop.Roots.FirstOrDefault(r => r.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public bool CompareTag(string t) { return tag == t; }

		internal GameObject CloneTree(Transform parent)
		{
			GameObject c = new GameObject(name, parent == null);
			c.m_bActiveSelf = m_bActiveSelf;
			c.tag = tag; c.layer = layer;
			if (parent != null) c.transform.SetParent(parent);
			c.transform.CopyPose(transform);
			foreach (Component comp in m_components)
			{
				if (comp is Transform) continue;
				Component cc = comp.CloneFor(c);
				c.m_components.Add(cc);
			}
			foreach (Transform t in transform.Children) t.gameObject.CloneTree(c.transform);
			return c;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type[] Types;
		public RequireComponent(Type t) { Types = new[] { t }; }
		public RequireComponent(Type t, Type t2) { Types = new[] { t, t2 }; }
	}
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string s) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string s) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string s) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float f) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }

	public class Component : Object
	{
		GameObject m_go;
		internal void Attach(GameObject go) { m_go = go; }
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.transform; } }
		public new string name { get { return m_go.name; } set { m_go.name = value; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public Component GetComponent(Type t) { return m_go.GetComponent(t); }
		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_go.SendMessage(methodName, value, options); }
		public bool CompareTag(string t) { return m_go.tag == t; }

		internal virtual Component CloneFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.m_go = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool m_bEnabled = true;
		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value) return;
				m_bEnabled = value;
				if (this is MonoBehaviour mb && gameObject.activeInHierarchy) { if (value) mb.Activate(); else mb.Send("OnDisable"); }
			}
		}
		public bool isActiveAndEnabled { get { return m_bEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bAwoken, m_bStarted;
		internal readonly List<Coroutine> m_routines = new List<Coroutine>();

		internal override Component CloneFor(GameObject go)
		{
			MonoBehaviour c = (MonoBehaviour)base.CloneFor(go);
			c.m_bAwoken = false; c.m_bStarted = false;
			typeof(MonoBehaviour).GetField("m_routines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, new List<Coroutine>());
			return c;
		}

		internal void Activate()
		{
			if (m_bDestroyed) return;
			if (!m_bAwoken) { m_bAwoken = true; Send("Awake"); }
			if (enabled && gameObject.activeInHierarchy)
			{
				Send("OnEnable");
				if (!m_bStarted) Loop.QueueStart(this);
			}
		}

		static readonly Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			if (s_methods.TryGetValue((type, name), out MethodInfo[] m)) return m;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !l.Any(x => x.GetBaseDefinition() == mi.GetBaseDefinition() && x.GetParameters().Length == mi.GetParameters().Length)) l.Add(mi);
			return s_methods[(type, name)] = l.ToArray();
		}

		/// <summary>Calls the named method of this script, as the engine's messages do.</summary>
		internal bool Send(string name, object value = null, bool bWithValue = false)
		{
			foreach (MethodInfo mi in Methods(GetType(), name))
			{
				ParameterInfo[] ps = mi.GetParameters();
				object[] args;
				if (ps.Length == 0) args = null;
				else if (ps.Length == 1 && bWithValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) args = new[] { value };
				else if (ps.Length == 1 && bWithValue && value is IConvertible && ps[0].ParameterType.IsPrimitive) args = new[] { Convert.ChangeType(value, ps[0].ParameterType) };
				else continue;
				object r;
				try { r = mi.Invoke(this, args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
				if (r is IEnumerator ie) StartCoroutine(ie);
				return true;
			}
			return false;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			m_routines.Add(c);
			Loop.Routines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo mi = Methods(GetType(), methodName).FirstOrDefault(m => m.GetParameters().Length == 0);
			return mi == null ? null : StartCoroutine((IEnumerator)mi.Invoke(this, null));
		}
		public void StopCoroutine(Coroutine c) { if (c != null) c.m_bDone = true; }
		public void StopCoroutine(IEnumerator e) { foreach (Coroutine c in m_routines) if (c.m_root == e) c.m_bDone = true; }
		/// <summary>
		/// Empty body: nothing is stopped, where Unity stops the coroutines started with that
		/// method name.
		/// </summary>
		public void StopCoroutine(string methodName) { }
		public void StopAllCoroutines() { foreach (Coroutine c in m_routines) c.m_bDone = true; m_routines.Clear(); }

		public void Invoke(string methodName, float time) { Loop.Invokes.Add(new Loop.Pending(this, methodName, Time.time + time, -1)); }
		public void InvokeRepeating(string methodName, float time, float repeat) { Loop.Invokes.Add(new Loop.Pending(this, methodName, Time.time + time, repeat)); }
		public void CancelInvoke() { Loop.Invokes.RemoveAll(p => p.m_mb == this); }
		public void CancelInvoke(string methodName) { Loop.Invokes.RemoveAll(p => p.m_mb == this && p.m_strName == methodName); }
		public bool IsInvoking(string methodName) { return Loop.Invokes.Any(p => p.m_mb == this && p.m_strName == methodName); }
		public static void print(object o) { Debug.Log(o); }
	}
}
