/*
 * Copies the public scale into Unity's global time scale every frame.
 */
using UnityEngine;

public class TimeScale : MonoBehaviour
{
    public float scale;
    
    private void Update() {
        Time.timeScale = scale;
    }
}
