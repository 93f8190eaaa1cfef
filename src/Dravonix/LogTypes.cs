using System;

namespace Dravonix
{
    /// <summary>
    /// Levels are powers of two, so a set of enabled levels can be ORed into a mask. None is 0.
    /// </summary>
    public enum LogLevel
    {
        Profile     = 1,//性能优化记录
        Verbose     = 2,//肉眼不可见的事件
        Net         = 4,//网络消息log等
        Log         = 8,//button click or skill log等
        Info        = 16,//功能级的log,篝火，强化等,
        Warning     = 32,   //危险操作log,用户的非法请求
        Error       = 64,//无法进行下去的错误,断点
        None        = 0,
    }

    /// <summary>
    /// The log options reuse the LogLevel values. Throw is -1, outside that range.
    /// </summary>
    public enum ErrorBehaviour
    {
        Ignore          = 0,
        LogVerbose      = 4,
        LogInfo         = 16,
        LogWarn         = 32,
        LogError        = 64,
        Throw           = (-1),
    }

    /// <summary>
    /// One captured log entry, with its time, thread, tag and text.
    /// </summary>
    public struct LogLine{
        public DateTime time;
        public int thread;
        public LogMan.Tag tag;
        public string msg;
    }
}
