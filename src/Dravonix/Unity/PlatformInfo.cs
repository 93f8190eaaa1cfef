/*
 * Answers platform capability questions for the rest of the code. Platform always reports Android
 * and IsEditor always false, and the other flags are derived from those two, so CanUnloadBundle,
 * HasTouch and NeedUpdate come out true and HasMouse false. IsDebugBuild reads Unity's own flag.
 */
using UnityEngine;

namespace Dravonix.Unity
{
	public class PlatformInfo
	{
		public static Platform Platform
		{
			get 
			{ 
				return Dravonix.Unity.Platform.Android; 
			}
		}

		public static bool IsEditor
		{
			get
			{
				return false;
			}
		}

		public static bool CanUnloadBundle
		{
			get
			{
				if (IsEditor)
				{
					return true;
				}
				if (Platform == Dravonix.Unity.Platform.StandaloneWindows)
				{
					return false;
				}
				return true;
			}
		}

		public static bool HasMouse
		{
			get
			{
				return IsEditor || Platform == Dravonix.Unity.Platform.StandaloneWindows;
			}
		}

		public static bool HasTouch
		{
			get
			{
				return Platform == Dravonix.Unity.Platform.Android || Platform == Dravonix.Unity.Platform.iPhone;
			}
		}

		public static bool NeedUpdate
		{
			get
			{
				return !IsEditor && (Platform == Dravonix.Unity.Platform.Android || Platform == Dravonix.Unity.Platform.iPhone);
			}
		}

		public static bool IsDebugBuild
		{
			get
			{
				return Debug.isDebugBuild;
			}
		}
	}
}
