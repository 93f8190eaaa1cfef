/*
 * Describes one timed dungeon activity by its date range, daily time window and day-of-week value.
 * It answers whether the activity is open now by passing the current time and the converted values
 * to ConfActivity.IsActivityOpen.
 */
using System;

namespace Dravonix
{
    [ODataGenCode(DataGenCode.DEEP, Seq = DataGenCodeSeq.SERIAL)]
    [Serializable]
    public class DataDungeonActivity
    {
        public DataDungeonActivity() { ; }

        public TimeSpan BeginTime
        {
            get
            {
                // The stored value is a count of seconds, so 5400 becomes a span of one and a half
                // hours.
                return TimeSpan.FromSeconds(begin_time);
            }
        }

        public TimeSpan EndTime
        {
            get
            {
                return TimeSpan.FromSeconds(end_time);
            }
        }

        public bool IsOpen()
        {
            // Dates go through TimeUtil.CTimeToDate, while the daily times use the TimeSpan
            // properties above.
            return ConfActivity.IsActivityOpen(Bean<TimeMan>.Instance.CurTimeDate(), TimeUtil.CTimeToDate(begin_date), TimeUtil.CTimeToDate(end_date), day_of_week, BeginTime, EndTime);
        }

        public Int32 activityId;
        public ActivityType type;
        [ODataGenCode(GenLength.INT64)]
        public Int64 begin_date;
        [ODataGenCode(GenLength.INT64)]
        public Int64 end_date;
        [ODataGenCode(GenLength.INT64)]
        public Int64 begin_time;
        [ODataGenCode(GenLength.INT64)]
        public Int64 end_time;
        public Int32 day_of_week;

        public enum ActivityType
        {
            ActivityBattleDrop = 0, // 掉落
            ActivityBattleGroupWeight, // 编组权值
        }
    }
}
