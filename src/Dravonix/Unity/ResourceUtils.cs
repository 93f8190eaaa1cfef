/*
 * Coroutine helpers for first-run resource setup and bundle paths. ExtractResourceFiles shows an
 * update message fed by a ResourceExtractor while it runs the Android and iPhone extraction steps
 * in turn and checks for missing files. Then, on an Android or iPhone build outside the editor, it
 * reads the revision file into ResourceMan and tells SceneEnter to refresh. The UI lock and
 * profiler scopes close when the coroutine ends or is stopped.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Dravonix.UI;
using UnityEngine;
using System.Security.Cryptography;
using Dravonix;

namespace Dravonix.Unity
{
    public class ResourceUtils
    {
        public ResourceUtils() { }

        public static IEnumerator ExtractResourceFiles()
        {
            UIUpdateMessageItem item = new UIUpdateMessageItem();
            using (new UIEnterLock(item))
            {
                using (new OProfiler("copy files"))
                {
                    ResourceExtractor extractor = new ResourceExtractor();
                    item.SetUpdater(extractor);
                    yield return extractor.ExtractResourceInAndroid();
                    yield return extractor.ExtractResourceInIPhone();
                    extractor.CheckMissingFiles();
                    if (PlatformInfo.Platform == Platform.Android || PlatformInfo.Platform == Platform.iPhone)
                    {
                        if (!PlatformInfo.IsEditor)
                        {
                            string localResFile = AppConfig.path.ExternalRevisionFile;
                            // A missing file is logged and skipped; if reading throws, a warning
                            // is logged and resVersion keeps its old value.
                            if (File.Exists(localResFile))
                            {
                                try
                                {
                                    Bean<ResourceMan>.Instance.resVersion = File.ReadAllText(localResFile);
                                    Bean<SceneEnter>.Instance.UpdateResVersion();
                                }
                                catch (Exception e)
                                {
                                    LogMan.Warning("Read version file error:" + e);
                                }
                            }
                            else
                            {
                                LogMan.Log("Version file {0} not found, skip update res version", localResFile);
                            }
                        }
                    }
                }
            }
        }

        public static string PathOfUnity3dFile(string lzmaFile)
        {
            // The greedy (.*) binds to the last lzmaprefab/ segment, which becomes prefab/, and
            // .lzma becomes .unity3d; e.g. data/lzmaprefab/ui/main.lzma gives
            // data/prefab/ui/main.unity3d. A path that doesn't match is returned unchanged.
            return Regex.Replace(lzmaFile, @"(.*)lzmaprefab/([\w/\-\.]+)\.lzma", "$1prefab/$2.unity3d");
        }

        public static bool IsLZMA(string file)
        {
            // The extension test ignores case; null gives false.
            return file != null && file.ToLower().EndsWith(".lzma");
        }
    }
}
