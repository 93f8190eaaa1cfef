namespace Dravonix
{
    public enum BuffTriggerType
    {
        /// <summary>
        /// Values 0 to 37 fit in the low byte that GetOp masks out; the upper three bytes can carry
        /// parameters.
        /// </summary>
        BUFF_TRIGGER_TYPE_EXPLODE_ALL_BOMBS = 0,

        BUFF_TRIGGER_TYPE_START = 1,
        BUFF_TRIGGER_TYPE_FIGHT_START = 2,
        BUFF_TRIGGER_TYPE_ROUND_END = 3,
        BUFF_TRIGGER_TYPE_CARD_SKILL_FINISH = 4,
        BUFF_TRIGGER_TYPE_CARD_SKILL_CAST_FINISH = 5,
        BUFF_TRIGGER_TYPE_CARD_DEAD = 6,
        BUFF_TRIGGER_TYPE_MONSTER_DEAD = 7,
        BUFF_TRIGGER_TYPE_EXECUTE_SKILL = 8,
        BUFF_TRIGGER_TYPE_SELECT_MONSTER = 9,
        BUFF_TRIGGER_TYPE_ELEMENT_ADD_NOT_PAYLOAD = 10,
        BUFF_TRIGGER_TYPE_ELEMENT_ADD_PAYLOAD = 11,
        BUFF_TRIGGER_TYPE_HPELEMENT_ADD = 12,
        BUFF_TRIGGER_TYPE_ELEMENT_ALL_MATCH = 13,
        BUFF_TRIGGER_TYPE_MONSTER_ROUND_START = 14,
        BUFF_TRIGGER_TYPE_MONSTER_REMOVE_POS = 15,
        BUFF_TRIGGER_TYPE_CLEAR_ELEMENT_FINISH = 16,
        BUFF_TRIGGER_TYPE_CARD_DEAD_INPUT = 17,
        BUFF_TRIGGER_TYPE_CARD_CHANGE_POS = 18,
        BUFF_TRIGGER_TYPE_CARD_MOVE_FINISH = 19,
        BUFF_TRIGGER_TYPE_CARD_SKILL_START = 20,
        BUFF_TRIGGER_TYPE_CARD_SKILL_CAST_START = 21,
        BUFF_TRIGGER_TYPE_CARD_BASE_SKILL_FINISH = 22,
        BUFF_TRIGGER_TYPE_CARD_TRAVEL_ONE_STEP_FINISH = 23,
        BUFF_TRIGGER_TYPE_MONSTER_ADDRSTEP = 24,
        BUFF_TRIGGER_TYPE_MONSTER_TRAVEL_ONE_STEP_FINISH = 25,
        BUFF_TRIGGER_TYPE_CARD_UPGRADE_FINISH = 26,
        BUFF_TRIGGER_TYPE_BUFF_SELF_REMOVE = 27,
        BUFF_TRIGGER_TYPE_CARD_KILL_MONSTER = 28,
        BUFF_TRIGGER_TYPE_CARD_TAKE_DAMAGE = 29,
        BUFF_TRIGGER_TYPE_CARD_SKILL_CAST_ONCE_FINISH = 30,
        BUFF_TRIGGER_TYPE_CARD_SKILL_CAST_INSERT_FINISH = 31,
        BUFF_TRIGGER_TYPE_CARD_RELOCATE = 32,
        BUFF_TRIGGER_TYPE_MONSTER_STATUS_FINISH = 33,
        BUFF_TRIGGER_TYPE_MONSTER_RUSH_FINISH = 34,
        BUFF_TRIGGER_TYPE_COUNTER_DAMAGE_FINISH = 35,
        BUFF_TRIGGER_TYPE_CARD_SKILL_CAST_ELEMENT_CLEAR_FINISH = 36,
        BUFF_TRIGGER_TYPE_CARD_SKILL_CAST_TARGET = 37,
    }

    public static class BuffTriggerTypeOps
    {
        /// <summary>
        /// Layout of a packed trigger value: bits 0-7 are the op, bits 8-15, 16-23 and 24-31 are
        /// params 1 to 3. For 0x00030211, the op is 0x11 and the params are 2, 3 and 0.
        /// </summary>
        private const uint BUFF_TRIGGER_PARAMS_MASK = 0xFFFFFF00;
        private const uint BUFF_TRIGGER_PARAM1_MASK = 0x0000FF00;
        private const uint BUFF_TRIGGER_PARAM2_MASK = 0x00FF0000;
        private const uint BUFF_TRIGGER_PARAM3_MASK = 0xFF000000;
        private const uint BUFF_TRIGGER_OP_MASK = 0x000000FF;

        public static BuffTriggerType GetOp(this BuffTriggerType trigger)
        {
            return trigger & (BuffTriggerType)BUFF_TRIGGER_OP_MASK;
        }

        public static int GetParam1(this BuffTriggerType trigger)
        {
            return ((int)trigger & (int)BUFF_TRIGGER_PARAM1_MASK) >> 8;
        }

        public static int GetParam2(this BuffTriggerType trigger)
        {
            return ((int)trigger & (int)BUFF_TRIGGER_PARAM2_MASK) >> 16;
        }

        public static int GetParam3(this BuffTriggerType trigger)
        {
            // The shift is arithmetic on a signed int, so a param3 byte of 0x80 or above comes
            // back negative.
            return ((int)trigger & unchecked((int)BUFF_TRIGGER_PARAM3_MASK)) >> 24;
        }

        public static int GetParams(this BuffTriggerType trigger)
        {
            // All three params as one number, param1 lowest; 0x00030211 gives 0x0302.
            return ((int)trigger & unchecked((int)BUFF_TRIGGER_PARAMS_MASK)) >> 8;
        }
    }
}
