/// <summary>
/// Touch input phases in a fight (begin, move and end), plus None and IDLE.
/// </summary>
public enum FightInputEventType
{
    None,
    TouchBegin,
    TouchMove,
    TouchEnd,
    IDLE,
}
