using System.Reflection;
using Dravonix.Unity;
using UnityEngine;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// Boot tests share the one App of the process and the engine's loop, so they run one at a time.
    /// </summary>
    [CollectionDefinition("Boot", DisableParallelization = true)]
    public class BootCollection { }

    /// <summary>
    /// Does what player/ does for a test: an App GameObject with its ConsoleHost child, on a reset
    /// engine (App keeps its instance for the process, so it is cleared first).
    /// </summary>
    static class BootApp
    {
        public static App Create()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            typeof(App).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var app = new GameObject("App");
            var consoleHost = new GameObject("ConsoleHost");
            consoleHost.transform.parent = app.transform;
            consoleHost.AddComponent<ConsoleHost>();
            return app.AddComponent<App>();
        }
    }
}
