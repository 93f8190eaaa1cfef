/*
 * Two playback modes: Default (0) and PingPong (1).
 */
using UnityEngine;

public enum aPlayMode
{
    Default,
    PingPong,
}
