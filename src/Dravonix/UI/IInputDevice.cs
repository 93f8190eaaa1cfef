/*
 * Abstracts an input source with an Update step, a pressed flag and a Vector2 position.
 */
namespace Dravonix.UI 
{
    using UnityEngine;

    /// <summary>
    /// 输入设备接口
    /// </summary>
    public interface IInputDevice
    {
        void Update();
        bool IsPressed();
        Vector2 InputPos();
    }
}
