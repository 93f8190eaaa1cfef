/*
 * Durations for single fight-animation steps as float constants. Because they are const, their
 * values are copied into calling assemblies at build time, so changing one needs those callers
 * rebuilt.
 */
namespace Dravonix.Unity
{
    public static class FightAniConst
    {
        public const float TIME_FROM_CELL_TO_STORE = 0.3f;
        public const float TIME_FROM_STORE_TO_CARD = 0.3f;
        public const float TIME_FOR_LIGHTNING_FLY = 0.2f;
        public const float TIME_FOR_SHOCK = 0.5f;
        public const float TIME_TO_FLY_BUFF = 0.5f;
        public const float TIME_TO_FLY_DEBUFF = 0.5f;
        public const float TIME_TO_FLY_FROM_CARD_TO_MONSTER = 0.3f;
        public const float TIME_TO_FLY_FROM_CARD_TO_HPBAR = 0.2f;
        public const float TIME_TO_CHANGE_CELL = 0.1f;
        public const float TIME_ATTACKSTORE_CHANGE = 0.3f;
    }
}
