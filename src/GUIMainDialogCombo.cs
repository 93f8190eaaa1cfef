/*
 * Shows a message with a drop-down of options and an OK button, and returns the chosen option's
 * zero-based index. Cmd stores the options behind a tip entry at slot 0, so indexExtendedWithTip
 * is one more than the option index and 0 means nothing is chosen. Each frame, Update copies the
 * popup's current selection back into the Cmd and enables OK only for a real option. Clicking OK
 * pops the stack with a Result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUIMainDialogCombo : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public class Cmd
    {
        public string info;
        public string yes;
        public int indexExtendedWithTip;
        public List<string> optionWithTip;

        public Cmd(string info, string yes, string[] options, int optionIndex, string optionTip)
        {
            this.info = info;
            this.yes = yes;

            // Out-of-range indices select the tip: options {"A","B"} with optionIndex 1 give
            // optionWithTip {tip,"A","B"} and index 2, while optionIndex 5 or -1 gives 0.
            if (0 <= optionIndex && optionIndex < options.Length)
            {
                this.indexExtendedWithTip = optionIndex + 1;
            }
            else
            {
                this.indexExtendedWithTip = 0;
            }

            this.optionWithTip = new List<string>();
            this.optionWithTip.Add(optionTip);
            this.optionWithTip.AddRange(options);
        }

        public int GetOptionIndex()
        {
            return this.indexExtendedWithTip - 1;
        }

        /// <summary>
        /// True only for a real option, 1 through Count - 1; both the tip at 0 and the -1 from a
        /// failed lookup fail.
        /// </summary>
        public bool IsValidIndex()
        {
            return 1 <= this.indexExtendedWithTip && this.indexExtendedWithTip < optionWithTip.Count;
        }

        public void SetSelection(string p)
        {
            // Maps the selection text back to an index with IndexOf, so the first equal entry
            // wins: text equal to the tip gives 0 and unknown text gives -1.
            this.indexExtendedWithTip = optionWithTip.IndexOf(p);
        }
    }

    public class Result
    {
        public int optionIndex;
    }

    public UILabel labelContent;
    public UILabel labelYes;
    public UIPopupList combo;
    public Collider btnOk;

    private Cmd cmd;
    private UIStack stack;
    private GameObject mGo;

    public ICollection<Type> GetCommandTypes()
    {
        return new List<Type>()
        {
            typeof(Cmd),
        };
    }

    /// <summary>
    /// Hides the inherited gameObject property and caches its value on first access.
    /// </summary>
    private GameObject gameObject
    {
        get
        {
            if (mGo == null)
            {
                mGo = base.gameObject;
            }

            return mGo;
        }
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        this.cmd = (Cmd)command;
        this.stack = stack;

        gameObject.SetActive(true);
        RenderContent();
        UpdateFrameContent();
        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    /// <summary>
    /// Leaves cmd set, so Command still returns the last command after hiding.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public bool OnEscape()
    {
        // Consumes escape without closing; only OK with a valid selection ends the dialog.
        return true;
    }

    public object Command
    {
        get
        {
            return this.cmd;
        }
    }


    protected void Start()
    {
        // Bound once in Start instead of in Show, so repeated showings keep a single handler.
        btnOk.OnClick(OnOkClick);
    }

    protected void Update()
    {
        // Runs only while the dialog is active, keeping Cmd and the OK button in step with the
        // popup.
        UpdateFrameContent();
    }

    void RenderContent()
    {
        if (null != combo && null != cmd)
        {
            labelContent.SetTextEx(cmd.info);
            labelYes.SetTextEx(cmd.yes);
            combo.items = cmd.optionWithTip;
            // Shows the initial selection, which is the tip when the constructor got an
            // out-of-range index.
            combo.selection = cmd.optionWithTip[cmd.indexExtendedWithTip];
        }
    }

    private void OnOkClick()
    {
        // Ignored while the tip or an unknown entry is selected.
        if (null != cmd && cmd.IsValidIndex())
        {
            stack.PopAndReturn(new Result() { optionIndex = cmd.GetOptionIndex() });
        }
    }

    void UpdateFrameContent()
    {
        if (null != cmd)
        {
            cmd.SetSelection(combo.selection);
            btnOk.SetButtonEnabledEx(cmd.IsValidIndex());
        }
    }
}
