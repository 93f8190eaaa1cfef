// The game's start: it does the Unity player's part and no more. It makes the App GameObject with its
// ConsoleHost child (App.Awake looks the child up, so the child is there first), then runs the stand-in
// engine's frame loop until Application.Quit or the frame count given as the first argument (none or 0:
// until Application.Quit). It writes no scene content: the boot runs until it needs a scene's objects.
using System;
using Dravonix;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        int frames = 0;
        if (args.Length > 0 && !int.TryParse(args[0], out frames))
        {
            Console.Error.WriteLine("usage: player [frames]");
            return 2;
        }

        var app = new GameObject("App");
        var consoleHost = new GameObject("ConsoleHost");
        consoleHost.transform.parent = app.transform;
        consoleHost.AddComponent<ConsoleHost>();
        app.AddComponent<App>();

        int ran = EngineLoop.Run(frames);
        Console.WriteLine("player: {0} frames run{1}", ran, EngineLoop.QuitRequested ? ", the game quit" : string.Empty);
        return 0;
    }
}
