// Stand-in for Unity 4's engine API (UnityEngine): Application (paths under one device folder, no scenes),
// Debug and the log callback, asset bundles and WWW over real files, Resources, Caching, the Android
// device's Java side (AndroidJavaClass/AndroidJavaObject), CrashReport, SystemInfo, StackTraceUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		const string Package = "com.jalvano.dravonix";
		static string s_Root;
		internal static LogCallback s_LogHandler;

		/// <summary>The device's folder: env var UNITY_DEVICE_ROOT, else &lt;cwd&gt;/device. Settable by a start or a test.</summary>
		public static string DeviceRoot
		{
			get
			{
				if (s_Root == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_DEVICE_ROOT");
					s_Root = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "device") : env);
				}
				return s_Root;
			}
			set { s_Root = value == null ? null : Path.GetFullPath(value); AndroidJavaObject.ResetAnswers(); }
		}
		static string Dir(string path) { Directory.CreateDirectory(path); return path.Replace('\\', '/'); }
		public static string persistentDataPath { get { return Dir(Path.Combine(DeviceRoot, "Android", "data", Package, "files")); } }
		public static string temporaryCachePath { get { return Dir(Path.Combine(DeviceRoot, "Android", "data", Package, "cache")); } }
		/// <summary>
		/// A folder named app under the device root, which is not created here; on Android, Unity
		/// gives the path of the installed .apk instead.
		/// </summary>
		public static string dataPath { get { return Path.Combine(DeviceRoot, "app").Replace('\\', '/'); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void Quit() { EngineLoop.QuitRequested = true; }

		public static void RegisterLogCallback(LogCallback handler) { s_LogHandler = handler; }

		/// <summary>The player holds no scene: every level is unknown, logged as Unity logs it, and nothing loads.</summary>
		public static bool isLoadingLevel { get { return false; } }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return false; }
		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return false; }
		static void Unknown(string name, int index)
		{
			Debug.LogError("Level '" + name + "' (" + index + ") couldn't be loaded because it has not been added to the build settings.\n"
				+ "To add a level to the build settings use the menu File->Build Settings...");
		}
		public static void LoadLevel(string name) { Unknown(name, -1); }
		public static void LoadLevel(int index) { Unknown("", index); }
		public static void LoadLevelAdditive(string name) { Unknown(name, -1); }
		public static void LoadLevelAdditive(int index) { Unknown("", index); }

		internal static void ResetState()
		{
			s_Root = null;
			s_LogHandler = null;
			targetFrameRate = -1;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}

	public static class Debug
	{
		static readonly object sync = new object();
		/// <summary>For tests: true keeps the console quiet (the log callback still gets every message).</summary>
		public static bool Quiet;
		public static bool isDebugBuild { get { return false; } }

		internal static void Write(string condition, string stackTrace, LogType type)
		{
			if (!Quiet)
			{
				lock (sync)
				{
					TextWriter w = type == LogType.Log ? Console.Out : Console.Error;
					w.WriteLine(condition);
					if (type == LogType.Exception) w.WriteLine(stackTrace);
				}
			}
			Application.LogCallback h = Application.s_LogHandler;
			if (h != null) h(condition, stackTrace, type);
		}
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(Text(message), StackTraceUtility.Extract(2), LogType.Log); }
		/// <summary>
		/// The context is dropped, as it is in the LogWarning and LogError overloads below; in
		/// Unity it lets the editor highlight the object the message refers to.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(Text(message), StackTraceUtility.Extract(2), LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(Text(message), StackTraceUtility.Extract(2), LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { LogException(exception, null); }
		public static void LogException(Exception exception, Object context)
		{
			Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
		}
	}

	public static class StackTraceUtility
	{
		internal static string Extract(int skip) { return new System.Diagnostics.StackTrace(skip, true).ToString(); }
		public static string ExtractStackTrace() { return Extract(2); }
	}

	public class TextAsset : Object
	{
		internal byte[] m_Bytes = new byte[0];
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
	}

	/// <summary>
	/// The stand-in cannot read Unity's serialized bundle format, so a bundle answers with what its file
	/// holds: one TextAsset (named after the file) with the file's bytes, which is also the main asset.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		readonly TextAsset content;
		AssetBundle(string name, byte[] bytes)
		{
			this.name = name;
			content = new TextAsset { name = name, m_Bytes = bytes };
		}
		internal static AssetBundle FromBytes(string name, byte[] bytes) { return new AssetBundle(name, bytes); }
		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path))
			{
				Debug.LogError("Couldn't open file " + path);
				return null;
			}
			return new AssetBundle(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path));
		}
		public Object mainAsset { get { return Alive(content) ? content : null; } }
		public bool Contains(string name) { return name == content.name; }
		public Object Load(string name) { return Contains(name) ? mainAsset : null; }
		public Object Load(string name, Type type) { return Contains(name) && type.IsInstanceOfType(content) ? mainAsset : null; }
		public Object[] LoadAll() { return mainAsset == null ? new Object[0] : new Object[] { content }; }
		public Object[] LoadAll(Type type) { return type.IsInstanceOfType(content) ? LoadAll() : new Object[0]; }
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) Object.DestroyImmediate(content);
			Object.DestroyImmediate(this);
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null); }
		/// <summary>
		/// The values are joined end to end with no field names, file names or multipart encoding,
		/// unlike Unity, which builds a multipart/form-data body for binary fields.
		/// </summary>
		public byte[] data { get { List<byte> l = new List<byte>(); foreach (var f in fields) l.AddRange(f.Value); return l.ToArray(); } }
	}

	/// <summary>WWW over real files: a file:// URL is read at once; the device has no network, so any other
	/// URL ends with an error, and a missing file sets error as Unity does.</summary>
	public sealed class WWW : IDisposable
	{
		readonly byte[] m_Bytes;
		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
		/// <summary>
		/// The request finishes inside the constructor and postData is never sent; Unity's WWW
		/// downloads in the background, reporting isDone false and a rising progress until it ends.
		/// </summary>
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring(7));
				if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
				else error = "Couldn't open file " + path;
			}
			else if (url != null && url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase)) error = "Couldn't open file " + url;
			else error = "Could not resolve host: " + HostOf(url) + " (no network)";
		}
		/// <summary>
		/// The headers are ignored, unlike Unity, which adds them to the request.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, postData) { }
		static string HostOf(string url)
		{
			Uri u;
			return Uri.TryCreate(url, UriKind.Absolute, out u) ? u.Host : url;
		}
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int bytesDownloaded { get { return m_Bytes == null ? 0 : m_Bytes.Length; } }
		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
		public string text { get { return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes); } }
		public AssetBundle assetBundle { get { return m_Bytes == null ? null : AssetBundle.FromBytes(Path.GetFileNameWithoutExtension(url), m_Bytes); } }
		public AudioClip audioClip { get { return GetAudioClip(true); } }
		public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(threeD, false); }
		public AudioClip GetAudioClip(bool threeD, bool stream)
		{
			return new AudioClip { name = Path.GetFileNameWithoutExtension(url ?? ""), m_Ready = m_Bytes != null };
		}
		/// <summary>
		/// The downloaded bytes are never decoded: this is always a new 2 by 2 texture, where
		/// Unity's holds the image the bytes contain.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public void Dispose() { }
	}

	public static class Resources
	{
		/// <summary>Every live object of the type, inactive ones included.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type) { return EngineLoop.LiveObjects(type, null, false); }
		/// <summary>The player holds no Resources folder.</summary>
		public static Object Load(string path) { return null; }
		public static Object Load(string path, Type type) { return null; }
		public static Object LoadAssetAtPath(string assetPath, Type type) { return null; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}

	public sealed class CrashReport
	{
		public static CrashReport[] reports { get { return new CrashReport[0]; } }
		public DateTime time { get; private set; }
		public string text { get; private set; }
		public void Remove() { }
	}

	public static class SystemInfo
	{
		static string s_Id;
		/// <summary>A stable id for this machine.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id == null)
				{
					using (var md5 = System.Security.Cryptography.MD5.Create())
						s_Id = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes("device:" + Environment.MachineName))).Replace("-", "").ToLowerInvariant();
				}
				return s_Id;
			}
		}
		public static bool supportsImageEffects { get { return false; } }
	}

	/// <summary>
	/// The device's Java side. Only UnityPlayer.currentActivity exists; its Call/Call&lt;T&gt; answer by Java
	/// method name from Answers (plain answers of a device with no SDK; see ResetAnswers). A test may replace
	/// an answer, e.g. Answers["pay"] = args =&gt; true; EngineLoop.Reset() restores the defaults.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();
		static Dictionary<string, string> s_Prefs;
		readonly string className;
		readonly IntPtr raw;
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		static AndroidJavaObject() { ResetAnswers(); }
		/// <summary>
		/// The class name is kept, but the arguments are ignored and no Java object is made,
		/// whereas Unity constructs one and throws if the class does not exist; Call on the result
		/// throws, as only an object named currentActivity answers.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) : this(className, true) { }
		internal AndroidJavaObject(string className, bool real)
		{
			this.className = className;
			raw = real ? new IntPtr(1) : IntPtr.Zero;
		}

		static string PrefsFile { get { return Path.Combine(Application.DeviceRoot, "Android", "data", "com.jalvano.dravonix", "shared_prefs", "prefs.txt"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (s_Prefs == null)
				{
					s_Prefs = new Dictionary<string, string>();
					if (File.Exists(PrefsFile))
						foreach (string line in File.ReadAllLines(PrefsFile))
						{
							int i = line.IndexOf('=');
							if (i > 0) s_Prefs[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
						}
				}
				return s_Prefs;
			}
		}
		static object SavePreference(object[] a)
		{
			Prefs[(string)a[0]] = (string)a[1];
			Directory.CreateDirectory(Path.GetDirectoryName(PrefsFile));
			List<string> lines = new List<string>();
			foreach (var p in Prefs) lines.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? ""));
			File.WriteAllLines(PrefsFile, lines);
			return null;
		}

		/// <summary>Channel 0 (no SDK), no signed-in user, unpaid, external storage present, no packed resource
		/// files, preferences kept under the device folder; every other method does nothing.</summary>
		public static void ResetAnswers()
		{
			s_Prefs = null;
			Answers.Clear();
			Func<object[], object> none = a => null, no = a => false;
			Answers["getChannelID"] = a => 0;
			Answers["init"] = a => 0;
			Answers["login"] = no;
			Answers["hasUser"] = no;
			Answers["pay"] = no;
			Answers["getVersion"] = a => "1.0.0";
			Answers["checkExternalStorage"] = a => true;
			Answers["getResFileCount"] = a => 0;
			Answers["unzipResFileOneByOne"] = a => "OK";
			Answers["savePreference"] = SavePreference;
			Answers["getPreference"] = a => { string v; return Prefs.TryGetValue((string)a[0], out v) ? v : null; };
			foreach (string m in new[] { "isUserCenterAvailable", "isToolbarAvailable", "isLogoutAvailable", "isSwitchUserAvailable", "isModuleAvailable" })
				Answers[m] = no;
			Answers["getProcessMemoryInfo"] = a => JavaObject("android.os.Debug$MemoryInfo", ProcessMemory());
			Answers["getMemoryInfo"] = a => JavaObject("android.app.ActivityManager$MemoryInfo", DeviceMemory());
			foreach (string m in new[] { "clearAlarmNotification", "registerAlarmNotification", "logout", "setToolbarVisibility", "launchUserCenter", "launchCommunity", "launchGameCenter", "switchUser",
				"downloadApkAndInstall", "showExitPage", "submitUserInfo", "showMessage", "closeLogin", "reboot" })
				Answers[m] = none;
		}

		static AndroidJavaObject JavaObject(string className, Dictionary<string, object> fields)
		{
			AndroidJavaObject o = new AndroidJavaObject(className, true);
			foreach (var f in fields) o.fields[f.Key] = f.Value;
			return o;
		}
		/// <summary>This process's memory in KB: the managed heap as the dalvik part, the rest of the working set as native.</summary>
		static Dictionary<string, object> ProcessMemory()
		{
			int heap = (int)(GC.GetTotalMemory(false) / 1024), ws = (int)(System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1024);
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (string size in new[] { "Pss", "PrivateDirty", "SharedDirty" })
			{
				d["dalvik" + size] = size == "SharedDirty" ? 0 : heap;
				d["native" + size] = size == "SharedDirty" ? 0 : Math.Max(0, ws - heap);
				d["other" + size] = 0;
			}
			return d;
		}
		/// <summary>The machine's memory in bytes, as the device's ActivityManager reports it.</summary>
		static Dictionary<string, object> DeviceMemory()
		{
			GCMemoryInfo gc = GC.GetGCMemoryInfo();
			long total = gc.TotalAvailableMemoryBytes, used = gc.MemoryLoadBytes;
			return new Dictionary<string, object> { { "totalMem", total }, { "availMem", total - used }, { "threshold", total / 16 }, { "lowMemory", total - used < total / 16 } };
		}

		object Answer(string methodName, object[] args)
		{
			Func<object[], object> f;
			// Thrown as a plain Exception carrying the Java error text, whereas Unity raises an
			// AndroidJavaException for errors from the Java side.
			if (className != "currentActivity" || !Answers.TryGetValue(methodName, out f))
				throw new Exception("java.lang.NoSuchMethodError: no method with name='" + methodName + "' in class " + className);
			return f(args ?? new object[0]);
		}
		public void Call(string methodName, params object[] args) { Answer(methodName, args); }
		public T Call<T>(string methodName, params object[] args)
		{
			object r = Answer(methodName, args);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)(r as AndroidJavaObject ?? new AndroidJavaObject("null", false));
			return r == null ? default(T) : (T)Convert.ChangeType(r, typeof(T));
		}
		public T Get<T>(string fieldName)
		{
			object v;
			if (fields.TryGetValue(fieldName, out v)) return (T)Convert.ChangeType(v, typeof(T));
			throw new Exception("java.lang.NoSuchFieldError: no field with name='" + fieldName + "' in class " + className);
		}
		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("currentActivity", true);
			return Get<T>(fieldName);
		}
		public IntPtr GetRawObject() { return raw; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// The class name is never checked, whereas Unity throws when the Java class cannot be
		/// found.
		/// </summary>
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
