using UnityEngine;

namespace Dravonix.Unity
{
    /// <summary>
    /// Leaves the application: on the player's own wish, or after a failure the game cannot
    /// recover from.
    /// </summary>
    public static class Os
    {
        public static void UserQuit()
        {
            LogMan.Log("User quit");
            Application.Quit();
        }

        public static void CrashAndQuit(string reason)
        {
            LogMan.Error("Crash and quit: {0}", reason);
            Application.Quit();
        }
    }
}
