/*
 * Dungeon marker bits; Cleared and Star1 share the value 2, so AllStar is 2|4|8 = 14.
 */
using System;

namespace Dravonix
{
    //副本角标状态
    [FlagsAttribute]
    public enum DungeonStatus
    {
        New = 0,
        Visited = 1,
        Cleared = 2,
        Star1 = 2,
        Star2 = 4,
        Star3 = 8,
        AllStar = Star1 | Star2 | Star3, //full star
        FullCleared = AllStar | Cleared,
    }
}
