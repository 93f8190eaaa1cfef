namespace Dravonix {
/// <summary>
/// Server definition for what category would mean
/// </summary>
public class AwardCategory {

    /// <summary>
    /// Achievement award
    /// </summary>
    public const byte ACHIEVEMENT = 1;

    /// <summary>
    /// Login sign-in award
    /// </summary>
    public const byte SIGN = 2;

    /// <summary>
    /// Card gallary award
    /// </summary>
    public const byte GALLERY = 3;

    /// <summary>
    /// Login days award
    /// </summary>
    public const byte LOGINDAY = 4;

    /// <summary>
    /// 为VIP等级奖励预留
    /// </summary>
    public const byte VIP = 5;
}

}
