using System;
namespace Dravonix.Unity
{
    /// <summary>
    /// A bit set: 0 means every feature is off, and features are combined with | and tested with
    /// &amp;, e.g. Darken | Highlighted = 4 + 16 = 20.
    /// </summary>
    [Flags]
    public enum DisplayIconStatus : uint
    {
        /**
         * 1. 0 means a feature off, otherwise it is on.
         * 2. Different types of feature can be combined using "|" and tested using "&" operations.
         */
        Normal          = 0,      // 0     00000000
        Invisible       = 1 << 0, // 1     00000001
        Disabled        = 1 << 1, // 2     00000010 
        Darken          = 1 << 2, // 4     00000100
        Transparent     = 1 << 3, // 8     00001000
        Highlighted     = 1 << 4, // 16    00010000
        ShowStoneFlag   = 1 << 5, //32     00100000
        ShowFrameAndStar= 1 << 6, //64     01000000
        ShowOldFrame    = 1 << 7, //128    10000000
        CanEvovle       = 1 << 8, //256    00000001 00000000
        DarkenOnlyIcon  = 1 << 9, //512    00000010 00000000
        /// <summary>
        /// All sets every bit of the uint, unused bits included, so a test against All is true for
        /// any nonzero status.
        /// </summary>
        All             = 0xFFFFFFFF
    }
}
