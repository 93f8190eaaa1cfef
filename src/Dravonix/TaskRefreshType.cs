using System.Xml.Serialization;
namespace Dravonix
{
    /// <summary>
    /// 任务刷新类型
    /// </summary>
    public enum TaskRefreshType
    {
        /// <summary>
        /// 每日刷新
        /// </summary>
        TASK_REFRESH_DAY,
        /// <summary>
        /// 每周刷新
        /// </summary>
        TASK_REFRESH_WEEK,
        /// <summary>
        /// 不刷新
        /// </summary>
        TASK_REFRESH_NEVER,
    }
}
