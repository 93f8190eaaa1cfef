namespace Dravonix
{
    /// <summary>
    /// 技能选择范围
    /// </summary>
    public enum SkillEffectBoardSelectionRange
    {
        #region 0-20
        /// <summary>
        /// null
        /// </summary>
        SKILL_BOARD_SELECT_NULL,
        /// <summary>
        /// 全部
        /// </summary>
        SKILL_BOARD_SELECT_ALL,
        /// <summary>
        /// 一个
        /// </summary>
        SKILL_BOARD_SELECT_CELL,
        /// <summary>
        /// 一行
        /// </summary>
        SKILL_BOARD_SELECT_ROW,
        /// <summary>
        /// 一列
        /// </summary>
        SKILL_BOARD_SELECT_COLUMN,
        /// <summary>
        /// 十字
        /// </summary>
        SKILL_BOARD_SELECT_CROSS,
        /// <summary>
        /// 4*2
        /// </summary>
        SKILL_BOARD_SELECT_4x2,
        /// <summary>
        /// 3*3
        /// </summary>
        SKILL_BOARD_SELECT_3X3,
        /// <summary>
        /// Unity->H_5
        /// </summary>
        SKILL_BOARD_SELECT_H_5,
        /// <summary>
        /// 5格十字
        /// </summary>
        SKILL_BOARD_SELECT_CROSS_5,
        /// <summary>
        /// 同色色
        /// </summary>
        SKILL_BOARD_SELECT_SAME_COLOR,
        /// <summary>
        /// 触发特殊格子
        /// </summary>
        /// <remarks>
        /// Unity->触发的格子
        /// </remarks>
        SKILL_BOARD_SELECT_TRIGGER_CELL,
        #endregion

    }
}
