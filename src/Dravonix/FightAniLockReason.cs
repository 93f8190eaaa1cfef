/*
 * Why fight animation is locked: no reason, or a monster was killed.
 */
namespace Dravonix
{
    public enum FightAniLockReason
    {
        None,
        ReasonMonsterKilled,
    }
}
