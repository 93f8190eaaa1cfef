/*
 * Shows a modal dialog with an icon, an optional card status panel, star sliders and up to several
 * action buttons, all driven by a Cmd passed to Show. Show fills the widgets, wires each action
 * button to pop the UIStack with a Result carrying that button's index, and registers with the
 * escape manager. Hide undoes the wiring and the registration. The first button, btns[0], is wired
 * separately whenever the object is enabled and returns index 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIMainDialogIconAndInfo : MonoBehaviour, IUIEscapeReceivor, IUIElem {
	/// <summary>
	/// Command payload for Show; either a card, from which the icon is built, or a ready-made icon
	/// plus info text.
	/// </summary>
	public class Cmd {
		public readonly DataCard card;
		public readonly string info;
		public readonly string cardTitle;
		public readonly string title;
		public IDisplayIcon displayIcon;
		public readonly string[] actionNames;
        public readonly bool[] enables;

		public Cmd(string title, DataCard card, string cardTitle, string[] actionNames, bool[] enables = null) {
			this.title = title;
			this.card = card;
			this.cardTitle = cardTitle;
			this.actionNames = actionNames;
            this.enables = enables;
			// The card icon's click leaves the dialog: it advances the main menu navigator to the
			// card's view and then hides the dialog.
			displayIcon = IconUtils.ToDisplayIconEx(card,
				overlay: cardTitle,
				cardFlag: card.GetCardFlag(),
				onClick: () => {
					Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(card);
					Bean<SceneMainMenu>.Instance.HideDialog();
				}
			);
		}
		public Cmd(string title, string info, IDisplayIcon displayIcon, string[] actionNames, bool[] enables = null) {
			this.title = title;
			this.info = info;
			this.displayIcon = displayIcon;
			this.actionNames = actionNames;
			this.enables = enables;
		}
	}
    /// <summary>
    /// Carries the clicked button's index back through the UIStack; 0 is btns[0], and action n
    /// (0-based) is n + 1.
    /// </summary>
    public class Result {
        public int actionIndex;
    }

    public UILabel title;
    public Collider cancelCollider;
    public Collider[] btns;
    public UILabel[] btnLabels;
    public UILabel labelFavorate;
    public GameObject icon;
    public GameObject tipCard;
    public UISlider stars;
    public UISlider starsMax;


    private GUICardStatus uiCardInfo;
    private GUICardListItem uiIcon;

    private bool started;

    private Cmd cmd;
    private UIStack stack;

    /// <summary>
    /// Guarded so Show can call it before Unity does, making the cached components available on
    /// first use.
    /// </summary>
    protected void Start() {
        if (started) {
            return;
        }
        started = true;

        uiCardInfo = tipCard.GetComponentEx<GUICardStatus>();
        uiIcon = icon.GetComponentEx<GUICardListItem>();
    }

    /// <summary>
    /// Reports escape as handled but does nothing else, so the dialog stays open.
    /// </summary>
    public bool OnEscape() {
        return true;
    }

    protected void OnEnable() {
        RefreshCommonColliderClick();
    }

    protected void OnDisable() {
        Bean<UITipMan>.Instance.HideIconTip();
    }

    /// <summary>
    /// Runs on each enable so btns[0] always has exactly one handler, even after Hide cleared it.
    /// </summary>
    private void RefreshCommonColliderClick() {
        btns[0].ResetOnClick();
        btns[0].OnClick(OnClickButton(0));
    }

    public void Show(object command, UIStack stack, object lastResult) {
        Start();

        cmd = command as Cmd;
        this.gameObject.SetActiveEx(true);
        this.stack = stack;

        if (cmd.card != null) {
            uiCardInfo.SetCard(cmd.card);
            tipCard.SetActiveEx(true);
        }
        else {
            tipCard.SetActiveEx(false);
        }
        
        uiIcon.SetIcon(cmd.displayIcon);

        title.text = cmd.title;
        
        // Action buttons start at btns[1]; btns and btnLabels must hold at least
        // actionNames.Length + 1 entries.
        UIStatus.SetStatus(gameObject, cmd.actionNames.Length);
        for (int i = 0; i < cmd.actionNames.Length; i++) {
            // Missing or short enables default to enabled: with three actions and enables {false},
            // only the first action button is disabled.
            btns[i + 1].SetButtonEnabledEx((cmd.enables == null || cmd.enables.Length <= i) ? true : cmd.enables[i]);
            btns[i + 1].ResetOnClick();
            btns[i + 1].OnClick(OnClickButton(i + 1));
            btnLabels[i + 1].SetTextEx(cmd.actionNames[i]);
        }

        // Star values are scaled by 10 into the slider's range, so a star of 7 gives 0.7; with no
        // card or config the sliders show 0.
        stars.sliderValue = (cmd.card != null && cmd.card.Conf != null ? (float)cmd.card.Conf.star / 10f : 0f);
        starsMax.sliderValue = (cmd.card != null && cmd.card.Conf != null ? (float)cmd.card.Conf.StarMax / 10f : 0f);
        
        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim) {
        yield break;
    }

    public ICollection<Type> GetCommandTypes() {
        return new Type[]{typeof(Cmd)};
    }

    public void Hide() {
        foreach (var btn in btns) {
            btn.ResetOnClick();
        }
        gameObject.SetActive(false);
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command {
        get {
            return cmd;
        }
    }

    /// <summary>
    /// The returned closure reads the stack field when clicked, so it uses whichever stack the
    /// latest Show set.
    /// </summary>
    private Action OnClickButton(int i)
    {
        return () => {
            stack.PopAndReturn(new Result() { actionIndex = i });
        };
    }

}
