/*
 * Describes the function button: handler, visibility, label, enabled state and a count of new
 * awards.
 */
namespace Dravonix.Unity
{
    public interface IUIFunctionButton
    {
        void OnFunctionButtonClick();
        bool FunctionButtonVisible { get; }
        string FunctionButtonText { get; }
        int NumOfAwardNew { get; }
        bool FunctionButtonEnabled { get; }
    }
}
