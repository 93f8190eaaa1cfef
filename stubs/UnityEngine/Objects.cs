// Stand-in for Unity 4's engine API (UnityEngine): Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour, with Unity's object tree, activation, messages and destroy semantics (no native side).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates UnityEngine's object model in managed code. Every Object registers with EngineLoop
	/// when it is built. A game object keeps its Transform as component zero and its added
	/// components after it, and transforms form the parent and child tree. Activation changes and
	/// destruction go through Lifecycle, which calls Awake, OnEnable, OnDisable and OnDestroy by
	/// reflection through Messages. The per-type method cache in Messages also serves SendMessage,
	/// BroadcastMessage and coroutines started by name. Equality and the bool conversion treat
	/// destroyed objects as null, as Unity does.
	/// </summary>
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum Space { World = 0, Self = 1 }

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceId = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = "";
		public HideFlags hideFlags;

		public Object() { EngineLoop.Register(this); }

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public int GetInstanceID() { return m_InstanceId; }
		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !Alive(x), yNull = !Alive(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroyed at the end of the current frame (after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t) { EngineLoop.QueueDestroy(obj, t); }
		public static void Destroy(Object obj) { EngineLoop.QueueDestroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { EngineLoop.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) { EngineLoop.QueueDestroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, while in Unity leaving it false makes
		/// destroying an asset fail with an error.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { EngineLoop.DestroyNow(obj); }
		/// <summary>No level is ever loaded, so every object already survives.</summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

		public static Object FindObjectOfType(Type type) { Object[] a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// <summary>Live objects of the type, leaving out components of inactive game objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return EngineLoop.LiveObjects(type, o => !(o is GameObject) || ((GameObject)o).activeInHierarchy, true);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		int m_Layer;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Components.Add(new Transform { m_GameObject = this });
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_Components[0]; } }
		public int layer
		{
			get { return m_Layer; }
			set
			{
				if (value < 0 || value > 31) throw new UnityException("A game object can only be in one layer. The layer needs to be in the range [0...31]");
				m_Layer = value;
			}
		}
		/// <summary>
		/// This stub accepts any tag string and turns null into Untagged, while Unity throws a
		/// UnityException for a tag that is not defined in the tag manager. CompareTag here is a
		/// plain string comparison and never reports an unknown tag.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public bool CompareTag(string t) { return m_Tag == t; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { for (Transform t = transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return true; }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy) Lifecycle.Propagate(this, !was);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && Alive(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (c.GetType().Name == type && Alive(c)) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { List<Component> l = new List<Component>(); Collect(type, l, false, true); return l.ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = new List<Component>();
			Collect(type, l, true, false, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			Collect(type, l, true, includeInactive);
			return l.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		internal void Collect(Type type, List<Component> into, bool children, bool includeInactive, bool first = false)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && Alive(c)) { into.Add(c); if (first) return; }
			}
			if (!children) return;
			foreach (Transform t in transform.m_Children.ToArray())
			{
				t.m_GameObject.Collect(type, into, true, includeInactive, first);
				if (first && into.Count > 0) return;
			}
		}
		static T[] Cast<T>(Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy) Lifecycle.Activate((MonoBehaviour)c);
			return c;
		}
		public Component AddComponent(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				foreach (Type t in a.GetTypes())
					if (t.Name == className && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			}
			Debug.LogError("AddComponent: class '" + className + "' not found");
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, parameter, true) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		/// <summary>An active game object by name, or by path "a/b/c" from a root.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.LiveObjects(typeof(GameObject), null, false))
			{
				if (!go.activeInHierarchy) continue;
				if (name.IndexOf('/') < 0) { if (go.name == name) return go; }
				else if (go.transform.m_Parent == null)
				{
					string path = name.TrimStart('/');
					int i = path.IndexOf('/');
					if (path.Substring(0, i) != go.name) continue;
					Transform t = go.transform.Find(path.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in EngineLoop.LiveObjects(typeof(GameObject), null, false))
				if (go.activeInHierarchy && go.m_Tag == tag) l.Add(go);
			return l.ToArray();
		}
		public static GameObject FindGameObjectWithTag(string tag) { GameObject[] a = FindGameObjectsWithTag(tag); return a.Length > 0 ? a[0] : null; }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
		public override string name { get { return m_GameObject == null ? base.name : m_GameObject.name; } set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string t) { return m_GameObject.CompareTag(t); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && m_GameObject != null && m_GameObject.activeInHierarchy)
				{
					if (value) Lifecycle.Activate(mb); else Lifecycle.Deactivate(mb, false);
				}
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_EnableCalled, m_Started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator e = (IEnumerator)Messages.Call(this, m, value);
			return e == null ? null : Coroutine.Start(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.m_MethodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, c => c.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { Coroutine.Stop(this, c => c == routine); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? r : m_Parent.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		/// <summary>Setting the parent keeps the world position, rotation and scale, as in Unity.</summary>
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || (p != null && p.IsChildOf(this)))
			{
				Debug.LogError("Cannot set the parent of the GameObject '" + name + "' to itself or a child of it.");
				return;
			}
			if (p == m_Parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = m_GameObject.activeInHierarchy;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (was != m_GameObject.activeInHierarchy) Lifecycle.Propagate(m_GameObject, !was);
		}
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
		/// <summary>A child by name or by path "a/b" (inactive children included).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				if (part == "..") next = t.m_Parent;
				else foreach (Transform c in t.m_Children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		/// <summary>Walks a copy of the child list, so the loop body may reparent or destroy children.</summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}

	/// <summary>Awake/OnEnable/OnDisable/OnDestroy as Unity calls them when objects (de)activate or die.</summary>
	static class Lifecycle
	{
		internal static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.CallLife(mb, "Awake");
				if (!Object.Alive(mb) || !mb.m_GameObject.activeInHierarchy) return;
			}
			if (mb.m_Enabled && !mb.m_EnableCalled)
			{
				mb.m_EnableCalled = true;
				if (!mb.m_Started) EngineLoop.QueueStart(mb);
				Messages.CallLife(mb, "OnEnable");
			}
		}
		internal static void Deactivate(MonoBehaviour mb, bool objectDeactivated)
		{
			if (objectDeactivated) Coroutine.Stop(mb, c => true);
			if (!mb.m_EnableCalled) return;
			mb.m_EnableCalled = false;
			Messages.CallLife(mb, "OnDisable");
		}
		/// <summary>The subtree under go went active (or inactive): each object active by itself follows.</summary>
		internal static void Propagate(GameObject go, bool active)
		{
			if (!Object.Alive(go)) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !Object.Alive(mb)) continue;
				if (active && go.activeInHierarchy) Activate(mb);
				else if (!active && !go.activeInHierarchy) Deactivate(mb, true);
			}
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf) Propagate(t.m_GameObject, active);
		}
		/// <summary>Destroys go's tree at once: OnDisable on everything first, then OnDestroy, children first.</summary>
		internal static void DestroyTree(GameObject go)
		{
			if (go.activeInHierarchy) DisableAll(go);
			Transform tr = go.transform;
			if (tr.m_Parent != null) { tr.m_Parent.m_Children.Remove(tr); tr.m_Parent = null; }
			Kill(go);
		}
		static void DisableAll(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && Object.Alive(c)) Deactivate((MonoBehaviour)c, true);
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf) DisableAll(t.m_GameObject);
		}
		static void Kill(GameObject go)
		{
			foreach (Transform t in go.transform.m_Children.ToArray()) Kill(t.m_GameObject);
			for (int i = go.m_Components.Count - 1; i >= 1; i--) DestroyComponent(go.m_Components[i]);
			go.transform.m_Destroyed = true;
			go.m_Destroyed = true;
			EngineLoop.Unregister(go.transform);
			EngineLoop.Unregister(go);
		}
		internal static void DestroyComponent(Component c)
		{
			if (!Object.Alive(c)) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Deactivate(mb, true);
				EngineLoop.CancelInvoke(mb, null);
				if (mb.m_Awoken) Messages.CallLife(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
			if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
			EngineLoop.Unregister(c);
		}
	}

	/// <summary>Messages found by name on a script's type with any access (cached per type), as Unity does.</summary>
	static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] All(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			lock (cache)
			{
				if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, MethodInfo[]>();
				MethodInfo[] found;
				if (byName.TryGetValue(name, out found)) return found;
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
				return byName[name] = l.ToArray();
			}
		}
		/// <summary>The most derived method of that name taking argCount parameters (a one-argument send may
		/// also call a method without parameters).</summary>
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			MethodInfo[] all = All(type, name);
			foreach (MethodInfo m in all) if (m.GetParameters().Length == argCount) return m;
			if (argCount == 1) foreach (MethodInfo m in all) if (m.GetParameters().Length == 0) return m;
			return null;
		}
		internal static bool Has(Type type, string name) { return Find(type, name, 0) != null; }

		internal static object Call(MonoBehaviour mb, MethodInfo m, object arg)
		{
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
				return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e, mb);
				return null;
			}
		}
		/// <summary>Calls a player-loop message if the script has it; a Start that returns IEnumerator
		/// runs as a coroutine.</summary>
		internal static void CallLife(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m == null) return;
			object r = Call(mb, m, null);
			if (name == "Start" && r is IEnumerator && Object.Alive(mb)) mb.StartCoroutine((IEnumerator)r);
		}
		internal static bool Send(GameObject go, string name, object value, bool children)
		{
			if (!Object.Alive(go) || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || !Object.Alive(mb)) continue;
				MethodInfo m = Find(mb.GetType(), name, 1);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
				{
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument does not fit");
					continue;
				}
				any = true;
				Call(mb, m, value);
			}
			if (children)
				foreach (Transform t in go.transform.m_Children.ToArray()) any |= Send(t.m_GameObject, name, value, true);
			return any;
		}
	}
}
