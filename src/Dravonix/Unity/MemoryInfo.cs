using System;

namespace Dravonix.Unity
{
    /// <summary>
    /// Memory use of the app and the device, read from the Android side: the process's
    /// Debug.MemoryInfo (sizes in KB) and the device's ActivityManager.MemoryInfo (sizes in bytes).
    /// Update reads a new snapshot; GetInfo returns the last one.
    /// </summary>
    public static class MemoryInfo
    {
        public const string METHOD_PROCESS_MEMORY = "getProcessMemoryInfo";
        public const string METHOD_DEVICE_MEMORY = "getMemoryInfo";

        public class Info
        {
            public int pss;
            public int privateDirty;
            public int sharedDirty;
            public long availMem;
            public long threshold;
            public long totalMem;
            public bool lowMemory;
        }

        private static Info info = new Info();

        public static bool Implemented
        {
            get { return AndroidCaller.IsImplemented; }
        }

        public static Info GetInfo()
        {
            return info;
        }

        /// <summary>
        /// On a device error the last snapshot stays.
        /// </summary>
        public static void Update()
        {
            try
            {
                var next = new Info();
                object process = AndroidCaller.CallGetJavaObject(METHOD_PROCESS_MEMORY);
                if (process != null)
                {
                    next.pss = SumOfParts(process, "Pss");
                    next.privateDirty = SumOfParts(process, "PrivateDirty");
                    next.sharedDirty = SumOfParts(process, "SharedDirty");
                }
                object device = AndroidCaller.CallGetJavaObject(METHOD_DEVICE_MEMORY);
                if (device != null)
                {
                    next.availMem = AndroidCaller.GetJavaField<long>(device, "availMem");
                    next.threshold = AndroidCaller.GetJavaField<long>(device, "threshold");
                    next.totalMem = AndroidCaller.GetJavaField<long>(device, "totalMem");
                    next.lowMemory = AndroidCaller.GetJavaField<bool>(device, "lowMemory");
                }
                info = next;
            }
            catch (Exception e)
            {
                LogMan.Warning("Read memory info failed: {0}", e.Message);
            }
        }

        /// <summary>
        /// Debug.MemoryInfo splits each size into its dalvik, native and other part.
        /// </summary>
        private static int SumOfParts(object process, string size)
        {
            return AndroidCaller.GetJavaField<int>(process, "dalvik" + size)
                + AndroidCaller.GetJavaField<int>(process, "native" + size)
                + AndroidCaller.GetJavaField<int>(process, "other" + size);
        }
    }
}
