// Stand-in for Unity 4's engine API (UnityEngine): Input and Screen as settable values; rendering, animation,
// audio, physics and IMGUI that hold the values set on them and draw, play and hit nothing; the attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input as plain values a start or a test sets: mousePosition, touches, and buttons/keys
	/// pressed with SetMouseButton/SetKey (the Down/Up answers last until the end of the frame).</summary>
	public static class Input
	{
		static readonly HashSet<int> held = new HashSet<int>(), down = new HashSet<int>(), up = new HashSet<int>();
		const int MouseBase = 100000;
		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>
		/// An axis name with no entry in axes gives 0 here, whereas Unity throws an
		/// ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		static void Set(int code, bool pressed)
		{
			if (pressed && held.Add(code)) down.Add(code);
			if (!pressed && held.Remove(code)) up.Add(code);
		}
		public static void SetMouseButton(int button, bool pressed) { Set(MouseBase + button, pressed); }
		public static void SetKey(KeyCode key, bool pressed) { Set((int)key, pressed); }
		public static bool GetMouseButton(int button) { return held.Contains(MouseBase + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(MouseBase + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(MouseBase + button); }
		public static bool GetKey(KeyCode key) { return held.Contains((int)key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains((int)key); }
		/// <summary>Unity's key names: "a", "1", "escape", "space", ...</summary>
		static int Code(string name)
		{
			KeyCode k;
			if (name.Length == 1) return char.ToLowerInvariant(name[0]);
			// A name that matches no KeyCode gives -1 here, so GetKey and GetKeyDown answer false,
			// whereas Unity throws an ArgumentException for an unknown key name.
			return Enum.TryParse(name.Replace(" ", ""), true, out k) ? (int)k : -1;
		}
		public static bool GetKey(string name) { return held.Contains(Code(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(Code(name)); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void ResetState()
		{
			held.Clear(); EndFrame(); axes.Clear();
			mousePosition = Vector3.zero; touches = new Touch[0]; multiTouchEnabled = true;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	// ---- rendering (draws nothing) ----
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public bool orthographic;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public Rect rect = new Rect(0, 0, 1, 1);
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		public static Camera main
		{
			get { foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c; return null; }
		}
		public static Camera[] allCameras
		{
			get { List<Camera> l = new List<Camera>(); foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.enabled) l.Add(c); return l.ToArray(); }
		}
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		float m_Aspect = -1f;
		public float aspect { get { return m_Aspect > 0f ? m_Aspect : pixelWidth / Mathf.Max(1f, pixelHeight); } set { m_Aspect = value; } }
		/// <summary>
		/// Render draws nothing here, whereas Unity renders the camera's view at once.
		/// </summary>
		public void Render() { }

		/// <summary>Half extents of the view at distance d along the camera's forward axis.</summary>
		Vector2 Half(float d)
		{
			float h = orthographic ? orthographicSize : d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 half = Half(v.z);
			return transform.TransformPoint(Unscale(new Vector3((v.x * 2f - 1f) * half.x, (v.y * 2f - 1f) * half.y, v.z)));
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Vector3.Scale(transform.InverseTransformPoint(p), transform.lossyScale);
			Vector2 half = Half(l.z);
			return new Vector3((l.x / half.x + 1f) * 0.5f, (l.y / half.y + 1f) * 0.5f, l.z);
		}
		Vector3 Unscale(Vector3 v) { Vector3 s = transform.lossyScale; return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { Rect r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return orthographic ? new Ray(near, transform.forward) : new Ray(transform.position, near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Every name gives a new Shader here, whereas Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		/// <summary>
		/// Always false here, whereas Unity reports true for a shader the hardware can run.
		/// </summary>
		public bool isSupported { get { return false; } }
		public int renderQueue { get; set; } = 2000;
	}
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		bool created;
		/// <summary>
		/// Each call makes a new texture and ReleaseTemporary does nothing, whereas Unity hands out
		/// and takes back textures from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) { }
		public bool Create() { return created = true; }
		public void Release() { created = false; }
		public bool IsCreated() { return created; }
		public void DiscardContents() { }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; foreach (var p in source.props) props[p.Key] = p.Value; renderQueue = source.renderQueue; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		T Get<T>(string n) { object v; return props.TryGetValue(n, out v) && v is T ? (T)v : default(T); }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return Get<Color>(n); }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n); }
	}
	public static class Graphics
	{
		/// <summary>
		/// The Blit overloads write nothing into dest, whereas Unity draws source into it, through
		/// mat when one is given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
		public static void BlitMultiTap(Texture source, RenderTexture dest, Material mat, params Vector2[] offsets) { }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; }
	}
	public class Renderer : Component
	{
		[SerializeField] Material[] m_Materials = new Material[0];
		public bool enabled { get; set; } = true;
		public Material material { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials = new[] { value }; } }
		public Material[] materials { get { return m_Materials; } set { m_Materials = value ?? new Material[0]; } }
		/// <summary>
		/// A zero-size box at the transform's position, whereas Unity gives the world-space box
		/// around the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play and Stop do nothing and isPlaying stays false, whereas Unity starts and stops
		/// emitting particles.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}
	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}
	public static class LightmapSettings { public static LightmapData[] lightmaps { get; set; } = new LightmapData[0]; }

	// ---- animation (plays nothing: a state holds its values, isPlaying stays false) ----
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public sealed class AnimationEvent
	{
		public int intParameter { get; set; }
	}
	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}
	[Serializable]
	public class AnimationState
	{
		AnimationState() { }
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip.length; } }
	}
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationState> m_States = new List<AnimationState>();
		[SerializeField] AnimationClip m_Clip;
		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public AnimationState this[string name] { get { return m_States.Find(s => s.name == name); } }
		public bool isPlaying { get { return false; } }
		public bool IsPlaying(string name) { return false; }
		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState(clip, newName));
		}
		public void RemoveClip(string name) { m_States.RemoveAll(s => s.name == name); }
		public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }
		bool Known(string name)
		{
			if (this[name] != null) return true;
			Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + name + "' or call this function only for existing animations.");
			return false;
		}
		/// <summary>
		/// Without a name, Play only answers whether a default clip is set; nothing plays and
		/// isPlaying stays false, unlike Unity.
		/// </summary>
		public bool Play() { return m_Clip != null; }
		public bool Play(string animation) { return Known(animation); }
		public void CrossFade(string animation) { Known(animation); }
		public void CrossFade(string animation, float fadeLength) { Known(animation); }
		public AnimationState PlayQueued(string animation) { return Known(animation) ? this[animation] : null; }
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public void Stop() { }
		public void Stop(string name) { }
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
	}
	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_Time;
		public bool IsName(string name) { return name == m_Name; }
		public int nameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
	}
	/// <summary>Remembers the state last played on each layer and its parameters; animates nothing.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, AnimatorStateInfo> states = new Dictionary<int, AnimatorStateInfo>();
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();
		public float speed { get; set; } = 1f;
		public int layerCount { get; set; } = 1;
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			states[Math.Max(layer, 0)] = new AnimatorStateInfo { m_Name = stateName, m_Time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime };
		}
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			AnimatorStateInfo s;
			if (states.TryGetValue(Math.Max(layer, 0), out s) && s.nameHash == stateNameHash) Play(s.m_Name, layer, normalizedTime);
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { AnimatorStateInfo s; states.TryGetValue(layerIndex, out s); return s; }
		public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
	}

	// ---- audio (plays nothing) ----
	public class AudioClip : Object
	{
		internal bool m_Ready = true;
		public bool isReadyToPlay { get { return m_Ready; } }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f, panLevel = 1f, pan;
		public bool loop, mute, playOnAwake = true, ignoreListenerVolume, ignoreListenerPause, bypassEffects;
		public bool isPlaying { get { return false; } }
		/// <summary>
		/// Play, PlayOneShot, Pause and Stop make no sound here and isPlaying stays false, whereas
		/// Unity plays the clip.
		/// </summary>
		public void Play() { }
		public void SetScheduledEndTime(double time) { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Pause() { }
		public void Stop() { }
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
	public static class AudioSettings
	{
		/// <summary>The audio clock follows the loop's clock.</summary>
		public static double dspTime { get { return Time.s_Realtime; } }
	}

	// ---- physics (hits nothing) ----
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>The world-space box around the collider's local shape.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return WorldBox(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { return WorldBox(center, Vector3.one * radius * 2f); } }
	}
	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 center { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
		/// <summary>
		/// Rotation is ignored here: the box is size scaled by lossyScale around the transformed
		/// center, whereas Unity's bounds enclose the rotated shape.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}
	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points { get; set; } = new Vector2[0];
	}
	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float fraction { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}
	public static class Physics
	{
		/// <summary>
		/// Every Raycast overload answers false with an empty hit here, whereas Unity tests the ray
		/// against the scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -5) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = -5) { hitInfo = new RaycastHit(); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = -5) { return false; }
	}
	public static class Physics2D
	{
		/// <summary>
		/// Always an empty hit, which converts to false, whereas Unity tests the ray against the 2D
		/// colliders.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5) { return new RaycastHit2D(); }
	}

	// ---- IMGUI (draws nothing; the controls answer with the values handed in) ----
	public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public class Font : Object { public Material material { get; set; } }
	public sealed class GUIStyleState { public Color textColor = Color.black; public Texture2D background; }
	public sealed class GUIStyle
	{
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; fontSize = other.fontSize; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			alignment = other.alignment; wordWrap = other.wordWrap;
			normal.textColor = other.normal.textColor; normal.background = other.normal.background;
		}
		public string name { get; set; } = "";
		public int fontSize { get; set; }
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public TextAnchor alignment { get; set; }
		public bool wordWrap { get; set; }
		public Font font { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		/// <summary>
		/// A name the skin lacks gives a new style of that name here, whereas Unity logs that it
		/// cannot find the style.
		/// </summary>
		public static implicit operator GUIStyle(string name) { GUISkin s = GUI.skin; return s.Find(name) ?? new GUIStyle { name = name }; }
	}
	public sealed class GUISkin : ScriptableObject
	{
		public GUIStyle box = new GUIStyle { name = "box" }, label = new GUIStyle { name = "label" }, button = new GUIStyle { name = "button" },
			toggle = new GUIStyle { name = "toggle" }, textField = new GUIStyle { name = "textfield" }, textArea = new GUIStyle { name = "textarea" },
			window = new GUIStyle { name = "window" }, verticalScrollbar = new GUIStyle { name = "verticalscrollbar" },
			verticalScrollbarThumb = new GUIStyle { name = "verticalscrollbarthumb" }, horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" },
			horizontalScrollbarThumb = new GUIStyle { name = "horizontalscrollbarthumb" }, scrollView = new GUIStyle { name = "scrollview" };
		public Font font;
		internal GUIStyle Find(string n)
		{
			foreach (GUIStyle s in new[] { box, label, button, toggle, textField, textArea, window, verticalScrollbar, verticalScrollbarThumb, horizontalScrollbar, horizontalScrollbarThumb, scrollView })
				if (string.Equals(s.name, n, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
	}
	public sealed class GUILayoutOption { internal GUILayoutOption() { } }
	public static class GUI
	{
		static GUISkin s_Skin;
		public static GUISkin skin { get { return s_Skin ?? (s_Skin = ScriptableObject.CreateInstance<GUISkin>()); } set { s_Skin = value; } }
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		/// <summary>
		/// Button answers false here, whereas Unity returns true on the frame the button is
		/// clicked; Box and Label draw nothing.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
	}
	public static class GUILayout
	{
		static readonly GUILayoutOption option = new GUILayoutOption();
		/// <summary>
		/// Each option call ignores its argument and returns the same shared option, whereas
		/// Unity's options carry the requested size into the layout.
		/// </summary>
		public static GUILayoutOption Width(float w) { return option; }
		public static GUILayoutOption Height(float h) { return option; }
		public static GUILayoutOption MaxWidth(float w) { return option; }
		public static GUILayoutOption MinHeight(float h) { return option; }
		public static GUILayoutOption MaxHeight(float h) { return option; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return value; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return selected; }
		public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return selected; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontal, GUIStyle vertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	// ---- attributes ----
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)] public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
