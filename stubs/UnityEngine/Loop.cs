// Stand-in for Unity 4's engine API (UnityEngine): the player loop (EngineLoop, the entry point a start program
// and tests drive), coroutines and their yield instructions, Time, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
#pragma warning disable SYSLIB0050 // Unity's own serialization rules are read off the field and type flags

namespace UnityEngine
{
	/// <summary>
	/// The player loop. Step() runs one frame: pending Start, FixedUpdate, Update, coroutines, Invoke timers,
	/// LateUpdate, end-of-frame coroutines, the destroy queue; then the clock advances by FrameDelta
	/// (or by the wall clock when RealClock is set). Awake and OnEnable run when a component is added to an
	/// active object or its object becomes active, as in Unity.
	/// </summary>
	public static class EngineLoop
	{
		public static float FrameDelta = 1f / 30f;
		public static bool RealClock;
		public static bool QuitRequested { get; internal set; }

		static readonly HashSet<Object> live = new HashSet<Object>(ReferenceComparer.Instance);
		static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Stopwatch wall = Stopwatch.StartNew();
		static double wallAtStart;
		internal static int frame;

		sealed class Invocation { public MonoBehaviour target; public string method; public float at, rate; }

		internal static void Register(Object o)
		{
			lock (live) live.Add(o);
			if (o is MonoBehaviour) lock (live) scripts.Add((MonoBehaviour)o);
		}
		internal static void Unregister(Object o) { lock (live) live.Remove(o); }
		internal static Object[] LiveObjects(Type type, Predicate<Object> filter, bool ownerActive)
		{
			List<Object> r = new List<Object>();
			lock (live)
			{
				foreach (Object o in live)
				{
					if (!type.IsInstanceOfType(o) || o.m_Destroyed || (filter != null && !filter(o))) continue;
					Component c = o as Component;
					if (ownerActive && c != null && (c.m_GameObject == null || !c.m_GameObject.activeInHierarchy)) continue;
					r.Add(o);
				}
			}
			r.Sort((a, b) => a.GetInstanceID().CompareTo(b.GetInstanceID()));
			Array a2 = Array.CreateInstance(type, r.Count);
			for (int i = 0; i < r.Count; i++) a2.SetValue(r[i], i);
			return a2 is Object[] ? (Object[])a2 : r.ToArray();
		}

		internal static void QueueStart(MonoBehaviour mb) { pendingStart.Add(mb); }
		internal static void QueueDestroy(Object o, float delay)
		{
			if (Object.Alive(o)) destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}
		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			if (o is GameObject) Lifecycle.DestroyTree((GameObject)o);
			else if (o is Component) Lifecycle.DestroyComponent((Component)o);
			else { o.m_Destroyed = true; Unregister(o); }
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { target = mb, method = method, at = Time.time + delay, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
		}

		/// <summary>Runs frames until Application.Quit (then OnApplicationQuit and the shutdown) or until
		/// maxFrames frames ran (maxFrames &lt;= 0: no limit). Returns the frames run.</summary>
		public static int Run(int maxFrames)
		{
			int n = 0;
			while (!QuitRequested && (maxFrames <= 0 || n < maxFrames))
			{
				Step();
				n++;
				if (RealClock)
				{
					double wait = (wallAtStart + Time.realtimeSinceStartup) - wall.Elapsed.TotalSeconds;
					if (wait > 0) System.Threading.Thread.Sleep((int)(wait * 1000));
				}
			}
			if (QuitRequested) Shutdown();
			return n;
		}

		/// <summary>What Unity does when the player quits: OnApplicationQuit on every script, then every object is destroyed.</summary>
		public static void Shutdown()
		{
			foreach (MonoBehaviour mb in Snapshot())
				if (Object.Alive(mb)) Messages.CallLife(mb, "OnApplicationQuit");
			DestroyAll();
		}

		static MonoBehaviour[] Snapshot()
		{
			lock (live)
			{
				scripts.RemoveAll(s => s.m_Destroyed);
				return scripts.ToArray();
			}
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				List<MonoBehaviour> now = pendingStart;
				pendingStart = new List<MonoBehaviour>();
				foreach (MonoBehaviour mb in now)
				{
					if (!Object.Alive(mb) || mb.m_Started || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					Messages.CallLife(mb, "Start");
				}
			}
		}

		static void CallAll(MonoBehaviour[] all, string message)
		{
			foreach (MonoBehaviour mb in all)
				if (Object.Alive(mb) && mb.m_Started && mb.isActiveAndEnabled) Messages.CallLife(mb, message);
		}

		/// <summary>One frame.</summary>
		public static void Step()
		{
			RunStarts();
			MonoBehaviour[] all = Snapshot();
			// FixedUpdate runs exactly once per Step here, whatever Time.fixedDeltaTime holds,
			// whereas Unity runs it as many times per frame as fixed steps fit in the elapsed
			// time.
			CallAll(all, "FixedUpdate");
			CallAll(all, "Update");
			Coroutine.StepAll(false);
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				if (i.rate < 0f) invokes.Remove(i); else i.at += Mathf.Max(i.rate, 0.0001f);
				if (!Object.Alive(i.target)) { invokes.Remove(i); continue; }
				MethodInfo m = Messages.Find(i.target.GetType(), i.method, 0);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Messages.Call(i.target, m, null);
			}
			RunStarts();
			CallAll(Snapshot(), "LateUpdate");
			Coroutine.StepAll(true);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			frame++;
			float dt = FrameDelta;
			if (RealClock)
			{
				double now = wall.Elapsed.TotalSeconds - wallAtStart;
				dt = (float)(now - Time.s_Realtime);
				Time.s_Realtime = now;
			}
			else Time.s_Realtime += FrameDelta;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
		}

		static void DestroyAll()
		{
			Object[] all;
			lock (live) all = new List<Object>(live).ToArray();
			foreach (Object o in all)
			{
				GameObject go = o as GameObject;
				if (go != null && go.transform.m_Parent == null) DestroyNow(go);
			}
			lock (live) all = new List<Object>(live).ToArray();
			foreach (Object o in all) if (!(o is Component) || ((Component)o).m_GameObject == null) DestroyNow(o);
		}

		/// <summary>For tests: destroys every live object (OnDisable/OnDestroy run) and clears the loop's
		/// state: coroutines, invokes, clock, quit flag, log callback, Input/Screen values, Android answers.</summary>
		public static void Reset()
		{
			DestroyAll();
			lock (live) { live.Clear(); scripts.Clear(); }
			pendingStart.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			invokes.Clear();
			QuitRequested = false;
			frame = 0;
			wallAtStart = wall.Elapsed.TotalSeconds;
			Time.s_Realtime = 0;
			Time.time = 0f;
			Time.timeScale = 1f;
			Time.deltaTime = Time.unscaledDeltaTime = FrameDelta;
			Application.ResetState();
			Input.ResetState();
			Screen.width = 960;
			Screen.height = 640;
			AndroidJavaObject.ResetAnswers();
		}
	}

	public static class Time
	{
		internal static double s_Realtime;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float unscaledDeltaTime { get; internal set; } = 1f / 30f;
		/// <summary>
		/// Equals deltaTime here, whereas Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		/// <summary>
		/// Equals time here, whereas Unity counts from the most recent level load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		/// <summary>
		/// Unless EngineLoop.RealClock is set, this is simulated time that grows by FrameDelta each
		/// Step, whereas Unity reads the real clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static int frameCount { get { return EngineLoop.frame; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		/// <summary>
		/// Progress is only 0 or 1 here, whereas Unity reports fractional progress while an
		/// operation runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	/// <summary>A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what the
	/// top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal IEnumerator m_Root;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		float waitUntil;
		int yieldFrame;
		internal bool done;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_MethodName = methodName, m_Root = routine };
			c.stack.Push(routine);
			EngineLoop.coroutines.Add(c);
			c.Resume();
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in EngineLoop.coroutines.ToArray())
				if (c.m_Owner == (object)owner && which(c)) c.Finish();
		}

		void Finish()
		{
			done = true;
			stack.Clear();
			EngineLoop.coroutines.Remove(this);
		}

		void Resume()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e, m_Owner);
					Finish();
					return;
				}
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) Finish();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				wait = y;
				yieldFrame = EngineLoop.frame;
				if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}

		bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || EngineLoop.frame == yieldFrame) return false;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			if (wait is AsyncOperation) return ((AsyncOperation)wait).isDone;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is WaitForSeconds) return Time.time >= waitUntil;
			// A null, a WaitForFixedUpdate or any other yielded value resumes on the next frame's
			// coroutine pass after Update, whereas Unity resumes WaitForFixedUpdate right after
			// the physics step.
			return true;
		}

		internal static void StepAll(bool endOfFrame)
		{
			foreach (Coroutine c in EngineLoop.coroutines.ToArray())
			{
				if (c.done) continue;
				if (!Object.Alive(c.m_Owner)) { c.Finish(); continue; }
				if (c.Ready(endOfFrame)) c.Resume();
			}
		}
	}

	/// <summary>Instantiate: a deep copy of a game object tree. Fields Unity serializes (public or
	/// [SerializeField]) are copied deeply (lists, arrays, [Serializable] classes); other fields keep the
	/// copy's own value unless they hold a plain value, a string or an Object. Object references that point
	/// inside the copied tree are remapped to the copy.</summary>
	static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.m_GameObject : original as GameObject;
			if (src == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			GameObject root = CreateTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			Transform rt = root.transform, st = src.transform;
			rt.m_LocalPosition = position ?? st.position;
			rt.m_LocalRotation = rotation ?? st.rotation;
			rt.m_LocalScale = st.m_LocalScale;
			if (root.activeInHierarchy) Lifecycle.Propagate(root, true);
			return comp != null ? map[comp] : root;
		}

		static GameObject CreateTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			go.hideFlags = src.hideFlags;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform, s = src.transform;
			t.m_LocalPosition = s.m_LocalPosition;
			t.m_LocalRotation = s.m_LocalRotation;
			t.m_LocalScale = s.m_LocalScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || !Object.Alive(c)) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				if (n is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
				go.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.m_Children)
			{
				GameObject cg = CreateTree(child.m_GameObject, map);
				cg.transform.m_Parent = t;
				t.m_Children.Add(cg.transform);
			}
			return go;
		}

		static bool Serialized(FieldInfo f)
		{
			return (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly && !t.IsValueType) continue;
					object v = f.GetValue(from);
					// Fields Unity would not serialize are still copied here when they hold null,
					// a string, an Object, a primitive, an enum or a UnityEngine struct, whereas
					// Unity's Instantiate carries over only serialized data.
					if (Serialized(f)) { object c = Copy(v, map, depth); if (c != Skip) f.SetValue(to, c); }
					else if (v == null || v is string || v is Object || f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && f.FieldType.Namespace == "UnityEngine"))
						f.SetValue(to, v is Object ? Remap((Object)v, map) : v);
				}
			}
		}

		static Object Remap(Object o, Dictionary<Object, Object> map)
		{
			Object n;
			return o != null && map.TryGetValue(o, out n) ? n : o;
		}

		/// <summary>Copy's answer for a value Unity would not serialize: the copy keeps its own.</summary>
		static readonly object Skip = new object();

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string) return v;
			if (v is Delegate) return Skip;
			if (v is Object) return Remap((Object)v, map);
			Type type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || type.IsValueType || depth > 7) return v;
			if (type.IsArray)
			{
				Array a = (Array)v, r = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Elem(a.GetValue(i), map, depth), i);
				return r;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)v, r = (IList)Activator.CreateInstance(type);
				foreach (object o in a) r.Add(Elem(o, map, depth));
				return r;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(type.Namespace ?? "").StartsWith("System") && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object r = Activator.CreateInstance(type, true);
				CopyFields(v, r, map, depth + 1);
				return r;
			}
			return Skip;
		}

		static object Elem(object o, Dictionary<Object, Object> map, int depth) { object c = Copy(o, map, depth + 1); return c == Skip ? o : c; }

	}

	sealed class ReferenceComparer : IEqualityComparer<Object>
	{
		public static readonly ReferenceComparer Instance = new ReferenceComparer();
		public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
		public int GetHashCode(Object o) { return o.GetInstanceID(); }
	}
}
