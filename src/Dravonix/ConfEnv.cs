/*
 * Environment switches read from XML: simulator, console visibility and access, shop cash display,
 * and debug UI, which alone defaults to on.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix 
{
    [XmlType("env"), Serializable]
    public class ConfEnv 
    {
        public bool is_in_simulator;
        public bool show_console;
        public bool enable_console;
        public bool enable_shopcash; // 如果设置为false，商店没数据时不显示像素币
        public bool is_debug_mode_ui = true;
    }
}
