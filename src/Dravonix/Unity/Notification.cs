using System;

namespace Dravonix.Unity
{
    /// <summary>
    /// Local alarm notifications of the device (Android side, through AndroidCaller): the everyday
    /// notifications of the role config are registered while the app is away and cleared while it
    /// runs. A device error is logged and otherwise ignored.
    /// </summary>
    public static class Notification
    {
        public const string METHOD_CLEAR_ALARM = "clearAlarmNotification";
        public const string METHOD_REGISTER_ALARM = "registerAlarmNotification";

        public static void ClearAlarmNotification()
        {
            if (!AndroidCaller.IsImplemented)
                return;
            try
            {
                AndroidCaller.Call(METHOD_CLEAR_ALARM);
            }
            catch (Exception e)
            {
                LogMan.Warning("Clear alarm notification failed: {0}", e.Message);
            }
        }

        /// <summary>
        /// Nothing is registered before the config is loaded. Each entry repeats daily at its time
        /// of day (seconds since midnight).
        /// </summary>
        public static void RegisterNotifications()
        {
            if (!AndroidCaller.IsImplemented || Config.roleconst == null)
                return;
            try
            {
                var notifications = Config.roleconst.everyday_notifications;
                for (int i = 0; i < notifications.Length; i++)
                {
                    AndroidCaller.Call(METHOD_REGISTER_ALARM, i, (int)notifications[i].NotificationTime.TotalSeconds, notifications[i].content);
                }
            }
            catch (Exception e)
            {
                LogMan.Warning("Register notifications failed: {0}", e.Message);
            }
        }
    }
}
