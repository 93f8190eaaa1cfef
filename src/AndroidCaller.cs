/*
 * Wraps calls into the current Unity Android activity through JNI. Each public method first throws
 * NotImplementedException in the editor. It then fetches the UnityPlayer class and its
 * currentActivity object once, lazily. Finally it forwards the method name and arguments to that
 * activity. CallMethodWithStringInfo builds on the generic Call and turns a string reply into a
 * success flag.
 */
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class AndroidCaller
{
	/// <summary>
	/// False in the editor, where there is no Java activity; every public method checks it before
	/// touching JNI.
	/// </summary>
	public static readonly bool IsImplemented = !PlatformInfo.IsEditor;

	private static bool inited;
	private static AndroidJavaClass ClassUnityPlayer;
	private static AndroidJavaObject currentActivity;

	private static void InitIfNeed() 
	{
		// After the first call the cached class and activity are reused, so the JNI lookup runs
		// once per process.
		if(inited)
		{
			return;
		}
		using(new OProfiler("AndroidCaller init"))
		{
			inited = true;
			using(new OProfiler("new class"))
			{
				ClassUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			}
			using(new OProfiler("get static"))
			{
				currentActivity = ClassUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
	}

	/*@ret: 返回true表示正常，返回false表示操作有错误，需要直接引导到android接口出错误页面(内存等情况)*/
	public static bool CallMethodWithStringInfo(string methodName, params object[] args)
	{
		try
		{
			// Any reply other than the exact string OK, including null, counts as failure and is
			// logged with the method name. Exceptions, including NotImplementedException in the
			// editor, are also turned into false.
			string ret = AndroidCaller.Call<string>(methodName, args);
			if(ret != "OK")
			{
				LogMan.Error("Call android " + methodName + ": " + ret);
				return false;
			}
			return true;
		}
		catch (System.Exception e)
		{
			LogMan.Log(e.ToString());
			return false;
		}
	}

	public static void Call(string methodName, params object[] args)
	{
		if(!IsImplemented)
		{
			throw new System.NotImplementedException("not implemented");
		}
		InitIfNeed();
		currentActivity.Call(methodName, args);
	}

	public static T Call<T>(string methodName, params object[] args)
	{
		if(!IsImplemented)
		{
			throw new System.NotImplementedException("not implemented");
		}
		InitIfNeed();
		return currentActivity.Call<T>(methodName, args);
	}

	public static object CallGetJavaObject(string methodName, params object[] args)
	{
		if(!IsImplemented)
		{
			throw new System.NotImplementedException("not implemented");
		}
		InitIfNeed();
		AndroidJavaObject jo = currentActivity.Call<AndroidJavaObject>(methodName, args);
		// A Java null comes back as a wrapper whose raw pointer is zero, so it is mapped to a C#
		// null here.
		if (jo.GetRawObject() == System.IntPtr.Zero)
		{
			return null;
		}
		return jo;
	}

	public static T GetJavaField<T>(object obj, string fieldName)
	{
		if(!IsImplemented)
		{
			throw new System.NotImplementedException("not implemented");
		}
		// InitIfNeed is not called here, because this only reads from an object the caller already
		// holds.
		AndroidJavaObject jo = obj as AndroidJavaObject;
		if(jo == null)
		{
			throw new System.ArgumentException(string.Format("obj {0} is not a AndroidJavaObject", obj == null ? "null" : obj.GetType().Name));
		}
		return jo.Get<T>(fieldName);
	}
}
