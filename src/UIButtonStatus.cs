/// <summary>
/// The UIStatus indices of a two-state button (UIStatus.CurrentStatus is an index).
/// </summary>
public static class UIButtonStatus
{
    public const int Normal = 0;
    public const int Pressed = 1;
}
