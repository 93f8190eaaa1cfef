/// <summary>
/// The anchor the fight panel slides with: GUIFightPanel finds it by this type and animates its
/// relativeOffset, which UIAnchor applies on every update.
/// </summary>
public class UIAnchorEx : UIAnchor
{
}
