using UnityEngine;

/// <summary>
/// Animates its transform's local rotation and position per axis (TRANSFORM/VECTOR3 settings, see
/// tp_RotateTranslate.cs): an animated axis moves from valMin towards valMax at speed units per second,
/// starting over at valMin (aPlayMode.Default) or turning back (aPlayMode.PingPong). The values are added
/// to the pose the transform had at the last Start(), which callers also use to restart from a pose
/// they set by hand.
/// </summary>
public class tp_transformAnimator : MonoBehaviour
{
    public TRANSFORM rotation = new TRANSFORM();
    public TRANSFORM translation = new TRANSFORM();

    Vector3 baseEuler;
    Vector3 basePosition;
    float elapsed;

    public void Start()
    {
        baseEuler = transform.localEulerAngles;
        basePosition = transform.localPosition;
        elapsed = 0f;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (Animates(rotation))
        {
            transform.localEulerAngles = baseEuler + Evaluate(rotation);
        }
        if (Animates(translation))
        {
            transform.localPosition = basePosition + Evaluate(translation);
        }
    }

    static bool Animates(TRANSFORM t)
    {
        return t != null && ((t.x != null && t.x.animate) || (t.y != null && t.y.animate) || (t.z != null && t.z.animate));
    }

    Vector3 Evaluate(TRANSFORM t)
    {
        return new Vector3(Evaluate(t.x), Evaluate(t.y), Evaluate(t.z));
    }

    float Evaluate(VECTOR3 axis)
    {
        if (axis == null || !axis.animate) return 0f;
        float range = axis.valMax - axis.valMin;
        if (range == 0f) return axis.valMin;
        float travel = Mathf.Abs(axis.speed) * elapsed;
        float along = axis.playMode == aPlayMode.PingPong ? Mathf.PingPong(travel, Mathf.Abs(range)) : travel % Mathf.Abs(range);
        return axis.valMin + Mathf.Sign(range) * along;
    }
}
