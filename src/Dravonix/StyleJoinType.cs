using System.Xml.Serialization;


namespace Dravonix
{
    /// <summary>
    /// 连接类型
    /// </summary>
    [XmlType("styletype")]
    public enum StyleJoinType
    {
        /// <summary>
        /// 5连
        /// </summary>
        STYLE_JOIN5,
        /// <summary>
        /// 十字
        /// </summary>
        STYLE_CROSS,
        /// <summary>
        /// 4连
        /// </summary>
        STYLE_JOIN4,
    }
}
