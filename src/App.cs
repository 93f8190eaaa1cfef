/*
 * Bootstraps the game as one persistent object: Awake sets up error logging, frame rate, bean
 * initialization, log redirection and notifications, and Start boots GameMan. Each frame it pumps
 * the network, log sender and time managers and sends Escape to the UI escape handler, while
 * pause, resume and quit switch between registering and clearing notifications.
 */
using System;

using Dravonix;
using Dravonix.Unity;

using UnityEngine;

public class App : MonoBehaviour
{
    public System.Action OnAppDestroy;
    private static App instance;
    private bool isExiting = false;
    public ConfEditorDebug editorDebug = new ConfEditorDebug();
    public static App Instance { get { return instance; } }
    public bool IsExiting { get { return isExiting; } }

    protected void Awake()
    {
        // Only one App may exist; a second one fails this assertion.
        Global.Assert(instance == null);
        instance = this;

        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

        Application.targetFrameRate = 30;
        using (new OProfiler("init beans"))
            GameBeanInit.InitAllBeans();

        var consoleHost = GetComponentInChildren<ConsoleHost>();
        if (consoleHost != null) consoleHost.Init();

        Caching.CleanCache();
        
        // App's inspector-edited editor debug settings replace AppConfig's default instance from
        // here on.
        AppConfig.editor_debug = editorDebug;
        if (PlatformInfo.IsEditor)
            LogToUnityConsole.Init();
        
        UnityConsoleToLog.RedirectUnityLogs();

        LogMan.Profile("App awake");

        // Keeps this object and its per-frame updates alive across scene loads.
        DontDestroyOnLoad(gameObject);

        Notification.ClearAlarmNotification();
    }

    protected void Start()
    {
        // Runs in Start so the Awake setup above has already finished.
        Bean<GameMan>.Instance.BootUp();
    }

    protected void OnApplicationQuit()
    {
        isExiting = true;
        Notification.RegisterNotifications();

        LogMan.Log("Application quit");
    }

    protected void OnDestroy()
    {
        LogMan.Log("App Destroy");

        if (OnAppDestroy != null)
            OnAppDestroy();
    }

    protected void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        // Errors while logging are swallowed so the handler itself never throws.
        try
        {
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
                LogMan.Error("Unhandled Exception: " + ex.Message + "\n" + ex.StackTrace);
            else
                LogMan.Error("Unhandled Unknown Exception");
        }
        catch (Exception)
        { }
    }

    protected void Update()
    {
        Bean<NetworkMan>.Instance.Update();
        Bean<LogSender>.Instance.Update();
        // Given unscaled real time since startup, so Time.timeScale does not affect it.
        Bean<TimeMan>.Instance.Update(Time.realtimeSinceStartup);

        if (Input.GetKeyDown(KeyCode.Escape))
            Singleton<UIEscapeMan>.Instance.OnEscapeDown();
    }

    // 回掉接口
    protected void ExternCallback(string msg)
    {
        Bean<SDKMan>.Instance.OnCallback(msg);
    }

    protected void OnApplicationPause(bool pauseStatus)
    {
        // false means returning to the foreground; true means going to the background, which
        // registers notifications as quitting does.
        if (pauseStatus == false)
        {
            Bean<SDKMan>.Instance.OnEnterForeground();
            Notification.ClearAlarmNotification();
        }
        else
        {
            Notification.RegisterNotifications();
        }
    }

    protected void OnGUI()
    {
        if (PlatformInfo.Platform == Platform.Android)
        {
            GUI.Box(new Rect(0, 0, 1, 1), string.Empty);
        }
    }

    //unity返回字符串回调函数
    public void ReceiveEnvironmentEvent(string @event)
    {
        LogMan.Log("Receive Environment Event: " + @event);
    }
}
