/*
 * Unpacks a packed BuffTriggerType: the low byte is the operation and the three upper bytes are
 * parameters, read one at a time or together as 24 bits. For example, 0x00030201 gives op 1,
 * Param1 2, Param2 3 and Param3 0.
 */
namespace Dravonix
{
    public static class BuffTriggerTypeOps
    {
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

        /// <summary>
        /// The mask needs unchecked because it exceeds int.MaxValue. The int shift is arithmetic,
        /// so results run from -128 to 127; for example, 0x80000000 yields -128.
        /// </summary>
        public static int GetParam3(this BuffTriggerType trigger)
        {
            return ((int)trigger & unchecked((int)BUFF_TRIGGER_PARAM3_MASK)) >> 24;
        }

        public static int GetParams(this BuffTriggerType trigger)
        {
            return ((int)trigger & unchecked((int)BUFF_TRIGGER_PARAMS_MASK)) >> 8;
        }
    }
}
