/*
 * Supplies the title text of a UI element.
 */
namespace Dravonix.Unity 
{
    public interface IUITitle
    {
        string Title { get; }
    }
}
