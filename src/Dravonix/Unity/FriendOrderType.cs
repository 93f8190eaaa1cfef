/*
 * Keys by which a friend list can be sorted, from card color through star count.
 */
namespace Dravonix.Unity
{
    public enum FriendOrderType
    {
        Color,
        FightPower,
        Attack,
        Hp,
        Recovery,
        RecentLogin,
        Name,
        CardLevel,
        Star,
    }
}
