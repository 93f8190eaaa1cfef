/*
 * A single initialization hook, OnInit, which takes no arguments and returns nothing.
 */
namespace Dravonix
{
    public interface IBeanType
    {
        void OnInit();
    }
}
