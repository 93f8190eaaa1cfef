/*
 * A tip string with a flag that says whether to show it.
 */
namespace Dravonix.Unity 
{
    public interface IUITip
    {
        string Tip { get; }
        bool ShowTip { get; }
    }
}
