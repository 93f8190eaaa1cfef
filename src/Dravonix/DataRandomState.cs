using System;

namespace Dravonix
{
    /// <summary>
    /// The state of the fight's random generator: its current seed and how many numbers it drew.
    /// </summary>
    [Serializable]
    public class DataRandomState
    {
        public int count;
        public int curseed;
    }
}
