namespace Dravonix
{
    /// <summary>
    /// The position a word can occupy when a name is composed.
    /// </summary>
    public enum NameConstitutePos
    {
        NAME_INDEPENDENT,	// 不构成姓名
        NAME_PREFIX,        // 构成姓名开头
        NAME_MIDDLE,        // 构成姓名中间
        NAME_FOOD,          // 构成姓名主题
        NAME_POSTFIX,       // 构成姓名结尾
    }
}
