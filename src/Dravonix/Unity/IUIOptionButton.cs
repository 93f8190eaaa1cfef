/*
 * Describes the option button and its dropdown: click handler, label, icon name, visibility,
 * enabled state, a number, and an untyped IList of dropdown entries.
 */
namespace Dravonix.Unity
{
    using System.Collections;
    using System.Collections.Generic;

    public interface IUIOptionButton
    {
        void OnOptionButtonClick();
        string OptionButtonText { get; }
        bool OptionButtonVisible { get; }
        string OptionButtonIcon { get; }
        bool OptionButtonEnabled { get; }
        int OptionButtonNum { get; }
        IList OptionDropdownList();
        bool OptionDropdownVisible { get; }
    }
}
