/*
 * Lets a view set back button visibility, label and repeat clicks, and handle the click.
 */
namespace Dravonix.Unity 
{
    public interface IUIBackButton
    {
        void OnBackButtonClick();
        bool BackButtonVisible { get; }
        bool AllowTwiceClickBackButton { get; }
        string BackButtonText { get; }
    }
}
