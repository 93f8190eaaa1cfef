/*
 * Base configuration for visual effects: an id, the float timing values alive_time and duration,
 * and whether the effect can be skipped. All three settings default to zero or false.
 */
using System.Xml.Serialization;

namespace Dravonix
{
    public class ConfVisualEffect
    {
        [ID]
        public int id;
        public float alive_time = 0.0f;
        public float duration = 0.0f;
        public bool can_skip = false;
    }
}
