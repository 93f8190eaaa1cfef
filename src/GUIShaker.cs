using UnityEngine;

/// <summary>
/// Shakes its object around its rest position while IsPlaying: each frame the local position is the
/// rest position plus a random offset of up to amplitude on x and y. Stopping puts it back.
/// </summary>
public class GUIShaker : MonoBehaviour
{
    public float amplitude;

    bool playing;
    Vector3 restPosition;

    public bool IsPlaying
    {
        get { return playing; }
        set
        {
            if (value == playing) return;
            playing = value;
            if (playing)
            {
                restPosition = transform.localPosition;
            }
            else
            {
                transform.localPosition = restPosition;
            }
        }
    }

    void Update()
    {
        if (playing)
        {
            transform.localPosition = restPosition + new Vector3(
                Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0f);
        }
    }
}
