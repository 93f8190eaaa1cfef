using UnityEngine;
using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
    /// <summary>
    /// Tip shown before a dungeon starts, found through ConfDungeon.begin_tip_id.
    /// </summary>
    public class ConfDungeonBeginTip {
        /// <summary>
        /// 引导文案id
        /// </summary>
        [ID]
        public int id;
        /// <summary>
        /// 引导文案的文字
        /// </summary>
        [Locale]
        public string text;
        /// <summary>
        /// 引导文案的配图
        /// </summary>
        public string icon_sprite_name;
    }
}
