using System;

namespace Dravonix
{
    /// <summary>
    /// Asserts shared by every part. A failed assert throws, so the caller's error path (a crash
    /// report, a reboot or a refused action) takes over.
    /// </summary>
    public static class Global
    {
        public const float TwoPI = (float)(Math.PI * 2);

        public static void Assert(bool condition)
        {
            if (!condition)
                throw new DravonixException(Result.Assert);
        }

        public static void Assert(bool condition, Result result)
        {
            if (!condition)
                throw new DravonixException(result);
        }

        public static void Assert(Result result, params object[] args)
        {
            if (result != Result.Success)
                throw new DravonixException(result, args);
        }

        public static void Assert(bool condition, string format, params object[] args)
        {
            if (!condition)
                Fail(args.Length == 0 ? format : string.Format(format, args));
        }

        public static void Fail(string message)
        {
            LogMan.Error(message);
            throw new DravonixException(Result.Assert, message);
        }
    }
}

/// <summary>
/// The same asserts for the code outside namespace Dravonix.
/// </summary>
public static class Global
{
    public const float TwoPI = Dravonix.Global.TwoPI;

    public static void Assert(bool condition) { Dravonix.Global.Assert(condition); }

    public static void Assert(bool condition, Dravonix.Result result) { Dravonix.Global.Assert(condition, result); }

    public static void Assert(Dravonix.Result result, params object[] args) { Dravonix.Global.Assert(result, args); }

    public static void Assert(bool condition, string format, params object[] args) { Dravonix.Global.Assert(condition, format, args); }

    public static void Fail(string message) { Dravonix.Global.Fail(message); }
}
