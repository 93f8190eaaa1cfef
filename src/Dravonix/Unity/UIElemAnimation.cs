/*
 * The sign separates show (positive) from hide (negative); 1 marks push and 2 marks pop.
 */
namespace Dravonix.Unity
{
    public enum UIElemAnimation
    {
        None = 0,
        ShowPushStack = +1,
        ShowPopStack = +2,
        HidePushStack = -1,
        HidePopStack = -2,
        ResetHide = -3,
    }
}
