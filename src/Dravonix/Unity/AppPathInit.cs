/*
 * Works out the folder paths and OS name that AppMan hands to the path context. Each property is
 * recomputed on every read from the current platform. The folder properties return absolute paths
 * via Path.GetFullPath, and any platform without a matching case gets null.
 */
using UnityEngine;
using System.IO;

namespace Dravonix.Unity
{
    public class AppPathInit
    {
        //editor
        public static string externalEditorTrunk = "../../dravonix_resource/com.jalvano.dravonix.abtest";

        //android
        public static string externalAndroid = "/../../../../com.jalvano.dravonix.abtest";

        //iphone
        public static string externalIOS = "/com.jalvano.dravonix.abtest";

        //windows
        public static string externalStandaloneWindows = "../com.jalvano.dravonix.abtest";

        public static string ExternalFolder
        {
            get
            {
                // In the editor the relative trunk path is resolved against the process's current
                // directory, whatever PlatformInfo reports; Windows does the same with its own
                // relative path.
                if (Application.isEditor)
                {
                    return Path.GetFullPath(externalEditorTrunk);
                }

                // Empty when PlatformName is null or empty, otherwise a dot plus the name; only
                // the Android folder uses it.
                string platformPostFix = string.IsNullOrEmpty(Bean<SDKMan>.Instance.PlatformName) ? string.Empty : "." + Bean<SDKMan>.Instance.PlatformName;

                switch (PlatformInfo.Platform)
                {
                    case Platform.StandaloneWindows:
                        return Path.GetFullPath(externalStandaloneWindows);

                    case Platform.Android:
                        return Path.GetFullPath(Application.persistentDataPath + externalAndroid + platformPostFix);

                    case Platform.iPhone:
                        //把资源放在tempfolder，增加被系统清理的可能性
                        return Path.GetFullPath(Application.temporaryCachePath + externalIOS);

                    default:
                        return null;
                }
            }
        }

        public static string InitDataFolder
        {
            get
            {
                // Only a non-editor iPhone has an init-data folder, under the Raw folder in
                // dataPath; every other case returns null.
                if (PlatformInfo.Platform == Platform.iPhone && !Application.isEditor)
                {
                    return Path.GetFullPath(Application.dataPath + "/Raw/" + externalIOS);
                }
                return null;
            }
        }

        public static string Os
        {
            get
            {
                // Returns null whenever AppConfig.path is unset, before the platform is even
                // checked.
                if (AppConfig.path == null) return null;

                switch (PlatformInfo.Platform)
                {
                    case Platform.StandaloneWindows:
                        return "StandaloneWindows";
                    case Platform.Android:
                        return "Android";
                    case Platform.iPhone:
                        return "iPhone";
                }
                return null;
            }
        }
    }
}
