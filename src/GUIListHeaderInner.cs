/*
 * Drives a list screen's header, which holds a title, a back button, a function icon button, an
 * option button in a text or an icon form, and an option dropdown with a backdrop collider. Each
 * element has a show flag and a coroutine field. Show and Hide methods flip the flag, return early
 * if the element is already in that state, and start a coroutine. That coroutine first yields on
 * the element's stored coroutine, then slides the element in or out by hideOffset and switches its
 * active state. Awake wires the clicks to the OnBack, OnFunction and OnOption callbacks, and
 * function and option clicks also get a lambda that reads the enabled flags set by
 * SetFunctionEnabled and SetOptionEnabled.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Dravonix.Unity;

public class GUIListHeaderInner : MonoBehaviour {
	public GameObject textTitle;
	public UILabel textTitleLabel;
	public GUINewIndicator newAwardIndicator;

	public Collider backButton;
	public UILabel backButtonLabel;

	public Collider optionButton;
	public UILabel optionButtonLabel;
	public UIList optionDropdownList;

	public Collider optionIconButton;
	public UILabel optionIconButtonLabel;
	public GUINewIndicator optionIconIndicator;

	public Collider functionIconButton;
	public UILabel functionIconButtonLabel;

	public Collider lockBack;
	
	/// <summary>
	/// Write-only callbacks. The click handlers null-check them, so leaving one unset makes that
	/// click do nothing.
	/// </summary>
	public Action OnBack { private get; set; }
	public Action OnFunction  { private get; set; }
	public Action OnOption  { private get; set; }
	
	private UILabel mLabel;
	
	/// <summary>
	/// Distance each element slides when it hides or shows: 100 units along Y, over HIDE_ANIM_TIME
	/// (0.1 s).
	/// </summary>
	private Vector3 hideOffset = new Vector3(0f, 100f, 0f);

	const float HIDE_ANIM_TIME = 0.1f;
	
	private bool showTitle;
	private bool showBack;
	private bool showFunction;
	private bool showOption;
	private bool showOptionDropdown;
	/// <summary>
	/// Null means the text option button is in use. A non-null value selects the icon button and
	/// may carry an "atlasName/spriteName" path.
	/// </summary>
	private string optionIcon;
	// Title
	public string Title { set { textTitleLabel.SetTextEx(value); } }
	// Award
	public int NumOfAwardNew { set { newAwardIndicator.SetNumOnlyAward(value); } }
	// Option
	public string OptionText { set { optionButtonLabel.SetTextEx (value); optionIconButtonLabel.SetTextEx(value); } }
	public int NumOfOptionIcon { set { optionIconIndicator.SetNum(value); } }
	// Back
	public string BackText { set { backButtonLabel.SetTextEx(value); } }
	// Function
	public string FunctionText { set { functionIconButtonLabel.SetTextEx(value); } }

	/// <summary>
	/// The function and option handlers take a lambda instead of a value, so the enabled flag is
	/// read at click time. The lockBack collider also routes to OnOptionClick, so a tap on the
	/// backdrop behind the dropdown acts like an option tap.
	/// </summary>
	void Awake() {
		backButton.OnSelect (OnBackClick);
		functionIconButton.OnAccessLimitedSelect (() => functionEnabled, OnFunctionClick);
		optionButton.OnAccessLimitedSelect (() => optionEnabled, OnOptionClick);
		optionIconButton.OnAccessLimitedSelect (() => optionEnabled, OnOptionClick);
		lockBack.OnAccessLimitedClick (() => optionEnabled, OnOptionClick);

		// The flags start false to match the deactivated objects below, so the first Show call for
		// each element is not skipped by its early return.
		showTitle = showBack = showFunction = showOption = showOptionDropdown = false;
		optionIcon = null;

		textTitle.SetActiveEx(false);
		backButton.SetActiveEx(false);
		optionButton.SetActiveEx(false);
		optionDropdownList.SetActiveEx(false);
		optionIconButton.SetActiveEx (false);
		lockBack.SetActiveEx (false);
	}

    /// <summary>
    /// ShowBack sets this to true, and the first handled click clears it. This lets OnBack fire
    /// only once per ShowBack unless backButtonCanTwiceClick is set.
    /// </summary>
    private bool showBackButtonAndCanClick;
    private bool backButtonCanTwiceClick;//只用在某个界面，例子：武馆中，点击nav导航二次，马上点击父级界面和子界面是否都走返回的代码
	/// <summary>
	/// Example: after ShowBack(), a first tap calls OnBack and clears the flag, so a second tap
	/// returns early. After ShowBack(true), every tap calls OnBack.
	/// </summary>
	void OnBackClick() {
        if (!showBackButtonAndCanClick && !backButtonCanTwiceClick)
        {
            return;
        }
        showBackButtonAndCanClick = false;
        if (OnBack != null)
        {
            OnBack();
        }
	}

	void OnFunctionClick() {
		if (OnFunction != null)
			OnFunction ();
	}

	void OnOptionClick() {
		if (OnOption != null)
			OnOption ();
	}
	
	Coroutine titleRoutine;
	Coroutine backRoutine;
	Coroutine functionRoutine;
	Coroutine optRoutine;
	Coroutine optDropRoutine;
	
	/// <summary>
	/// 出现标题
	/// </summary>
	public void ShowTitle() {
		// The early return keeps repeated ShowTitle calls from restarting the slide-in.
		if (showTitle) {
			return;
		}
		
		showTitle = true;
		
		titleRoutine = Dravonix.Unity.Co.Start (ShowTitleRoutine ());
	}
	
	/// <summary>
	/// Yielding on the stored routine first lets a show that follows a hide wait until the hide
	/// finishes. The title is activated before the reverse move so the slide-in is visible.
	/// </summary>
	IEnumerator ShowTitleRoutine() {
		if (titleRoutine != null)
			yield return titleRoutine;
		textTitle.SetActiveEx(true);

		yield return AnimationController.Move.MoveOffsetReverse(textTitle.gameObject, hideOffset, HIDE_ANIM_TIME);
	}
	
	
	/// <summary>
	/// 隐藏标题
	/// </summary>
	public void HideTitle() {
		if (!showTitle) {
			return;
		}
		
		showTitle = false;
		
		titleRoutine = Dravonix.Unity.Co.Start (HideTitleRoutine ());
	}
	
	IEnumerator HideTitleRoutine() {
		if (titleRoutine != null)
			yield return titleRoutine;
        
		// The title is deactivated only after the slide-out completes, so the animation is seen.
		yield return AnimationController.Move.MoveOffset(textTitle.gameObject, hideOffset, HIDE_ANIM_TIME);

		textTitle.SetActiveEx (false);
	}
	
	/// <summary>
	/// 出现返回按钮
	/// </summary>
    public void ShowBack(bool canTwiceClick = false)
    {
        // The click flags are set before the showBack check, so calling ShowBack on a button that
        // is already visible still re-arms the click and updates the twice-click mode.
        showBackButtonAndCanClick = true;
        backButtonCanTwiceClick = canTwiceClick;
        if (showBack)
        {
            return;
        }
		
		showBack = true;
		
		backRoutine = Dravonix.Unity.Co.Start (ShowBackRoutine ());
	}
	
	IEnumerator ShowBackRoutine() {
		if (backRoutine != null)
			yield return backRoutine;
		
		backButton.SetActiveEx(true);

		yield return AnimationController.Move.MoveOffsetReverse(backButton.gameObject, hideOffset, HIDE_ANIM_TIME);
	}
	
	
	/// <summary>
	/// 隐藏返回按钮
	/// </summary>
	public void HideBack() {
		if (!showBack) {
			return;
		}
		
		showBack = false;
		
		backRoutine = Dravonix.Unity.Co.Start (HideBackRoutine ());
	}
	
	IEnumerator HideBackRoutine() {
		if (backRoutine != null)
			yield return backRoutine;
		
		yield return AnimationController.Move.MoveOffset(backButton.gameObject, hideOffset, HIDE_ANIM_TIME);
		
		backButton.SetActiveEx (false);
	}
	
	
	/// <summary>
	/// 出现功能按钮
	/// </summary>
	public void ShowFunction() {
		if (showFunction) {
			return;
		}
		
		showFunction = true;
		
		functionRoutine = Dravonix.Unity.Co.Start (ShowFunctionRoutine ());
	}
	
	IEnumerator ShowFunctionRoutine() {
		if (functionRoutine != null)
			yield return functionRoutine;
			
		functionIconButton.SetActiveEx(true);

		yield return AnimationController.Move.MoveOffsetReverse(functionIconButton.gameObject, hideOffset, HIDE_ANIM_TIME);

		// Tells the main menu scene that the function button has finished sliding in, at the
		// FunctionButtonReady tutorial checkpoint.
		Dravonix.Bean<Dravonix.Unity.SceneMainMenu>.Instance.NotifyAnimationCheckpoint(Dravonix.TutorialPoint.FunctionButtonReady);
	}
	
	
	/// <summary>
	/// 隐藏功能按钮
	/// </summary>
	public void HideFunction() {
		if (!showFunction) {
			return;
		}
		
		showFunction = false;
		
		functionRoutine = Dravonix.Unity.Co.Start (HideFunctionRoutine ());
	}
	
	IEnumerator HideFunctionRoutine() {
		if (functionRoutine != null)
			yield return functionRoutine;
		
		yield return AnimationController.Move.MoveOffset(functionIconButton.gameObject, hideOffset, HIDE_ANIM_TIME);
		
		functionIconButton.SetActiveEx (false);
	}

	bool functionEnabled;

	/// <summary>
	/// Darkens the button and disables its UIButton when enable is false. The flag also feeds the
	/// click lambda registered in Awake.
	/// </summary>
	public void SetFunctionEnabled(bool enable) {
		functionEnabled = enable;

		functionIconButton.gameObject.SetDarkenEx (!enable);

		functionIconButton.GetComponent<UIButton> ().enabled = enable;
	}

	/// <summary>
	/// Set to true in ShowOption and back to false only when ShowOptionRoutine's slide-in ends.
	/// HideOption leaves it unchanged.
	/// </summary>
	public bool OptionAnimating { get; private set; }
	/// <summary>
	/// 出现选项按钮
	/// </summary>
	public void ShowOption(string icon = null) {
		// The call is skipped only if the option is already shown with the same icon. A different
		// icon replays the show. For example, ShowOption() followed by
		// ShowOption("atlasName/spriteName") deactivates both buttons, then activates and slides
		// in the icon button.
		if (showOption && (optionIcon == icon)) {
			return;
		}

		showOption = true;
		OptionAnimating = true;
		optionIcon = icon;

		optionButton.SetActiveEx (false);
		optionIconButton.SetActiveEx (false);	

		optRoutine = Dravonix.Unity.Co.Start (ShowOptionRoutine (icon));
	}
	
	IEnumerator ShowOptionRoutine(string icon) {
		if (optRoutine != null)
			yield return optRoutine;
		
		optionButton.SetActiveEx (icon == null);
		optionIconButton.SetActiveEx (icon != null);

		if (icon != null) {
			var sprite = optionIconButton.gameObject.GetComponentInChildrenEx<UISprite>();
			// The icon is split on '/' with empty parts dropped. The sprite is swapped only if
			// there are exactly two parts and the first equals the sprite's atlas name. Otherwise
			// the icon button keeps its current sprite.
			var names = icon.Split(new char[]{'/'}, StringSplitOptions.RemoveEmptyEntries);

			if (names.Length == 2 && names[0] == sprite.atlas.name) {
				sprite.SetSpriteNameEx(names[1], false);
			}


			yield return AnimationController.Move.MoveOffsetReverse(optionIconButton.gameObject, hideOffset, HIDE_ANIM_TIME);
		} else {
			yield return AnimationController.Move.MoveOffsetReverse(optionButton.gameObject, hideOffset, HIDE_ANIM_TIME);
		}

		OptionAnimating = false;

		Dravonix.Bean<Dravonix.Unity.SceneMainMenu>.Instance.NotifyAnimationCheckpoint(Dravonix.TutorialPoint.OptionButtonReady);
	}
	
	
	/// <summary>
	/// 隐藏选项按钮
	/// </summary>
	public void HideOption() {
		if (!showOption) {
			return;
		}
		
		showOption = false;
		
		optRoutine = Dravonix.Unity.Co.Start (HideOptionRoutine ());
	}
	
	IEnumerator HideOptionRoutine() {
		if (optRoutine != null)
			yield return optRoutine;

		// optionIcon picks which of the two buttons slides out. Both are deactivated afterwards
		// either way.
		if (optionIcon == null) {
			yield return AnimationController.Move.MoveOffset (optionButton.gameObject, hideOffset, HIDE_ANIM_TIME);
		} else {
			yield return AnimationController.Move.MoveOffset(optionIconButton.gameObject, hideOffset, HIDE_ANIM_TIME);
		}

		optionButton.SetActiveEx (false);
		optionIconButton.SetActiveEx (false);
	}

	bool optionEnabled;
	/// <summary>
	/// The two buttons are disabled through different components: UIImageButton on the text button
	/// and UIButton on the icon button.
	/// </summary>
	public void SetOptionEnabled(bool enable) {
		optionEnabled = enable;

		optionButton.gameObject.SetDarkenEx (!enable);
		optionIconButton.gameObject.SetDarkenEx (!enable);

		optionButton.GetComponent<UIImageButton> ().enabled = enable;
		optionIconButton.GetComponent<UIButton> ().enabled = enable;
	}

	/// <summary>
	/// 出现下拉选项框
	/// </summary>
	public void ShowOptionDropDown(IList list) {
		// While the dropdown is shown, further calls return here, so a new list is ignored until
		// HideOptionDropDown runs.
		if (showOptionDropdown) {
			return;
		}
		
		showOptionDropdown = true;

		// Wraps the list in a ListProvider and resets the scroll to the top before the list
		// becomes visible.
		optionDropdownList.SetData (new Dravonix.UI.ListProvider(list, null));
		optionDropdownList.Scroll = 0;
		
		optDropRoutine = Dravonix.Unity.Co.Start (ShowOptionDropRoutine ());
	}
	
	IEnumerator ShowOptionDropRoutine() {
		if (optDropRoutine != null)
			yield return optDropRoutine;

		// The dropdown and its backdrop appear together without any slide, and lockBack catches
		// taps outside the list.
		optionDropdownList.SetActiveEx(true);
		lockBack.SetActiveEx (true);
	}
	
	
	/// <summary>
	/// 隐藏下拉选项框
	/// </summary>
	public void HideOptionDropDown() {
		if (!showOptionDropdown) {
			return;
		}
		
		showOptionDropdown = false;
		
		optDropRoutine = Dravonix.Unity.Co.Start (HideOptionDropRoutine ());
	}
	
	IEnumerator HideOptionDropRoutine() {
		if (optDropRoutine != null)
			yield return optDropRoutine;
		
		optionDropdownList.SetActiveEx (false);
		lockBack.SetActiveEx (false);
	}
	
	/// <summary>
	/// The immediate path only deactivates objects and leaves the show flags as they are.
	/// </summary>
	public void HideAll(bool immediate) {
		if (immediate) {
			backButton.SetActiveEx(false);
			textTitle.SetActiveEx(false);
			optionButton.SetActiveEx(false);
			optionDropdownList.SetActiveEx(false);
		} else {
			Dravonix.Unity.Co.Start (HideAllRoutine());
		}
	}

	/// <summary>
	/// Runs the hide routines directly, not through the Hide methods, so no show flag changes. Each
	/// routine still yields on its element's stored coroutine first. The function button is not
	/// part of this.
	/// </summary>
	IEnumerator HideAllRoutine() {
		yield return Dravonix.Unity.Co.Parallel(HideBackRoutine(), HideTitleRoutine(), HideOptionRoutine(), HideOptionDropRoutine());
		
		backButton.SetActiveEx(false);
		textTitle.SetActiveEx(false);
		optionButton.SetActiveEx(false);
		optionDropdownList.SetActiveEx(false);
	}
    }
