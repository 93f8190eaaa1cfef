using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// 任务类型
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// 主线任务
        /// </summary>
        TASK_TYPE_MAIN_LINE, // 主线任务
        /// <summary>
        /// 支线任务
        /// </summary>
        TASK_TYPE_BRANCH_LINE, // 支线任务
        /// <summary>
        /// 日常任务
        /// </summary>
        TASK_TYPE_DAILY, // 日常任务
    }
}
