/*
 * Dialog that shows the current announcement text with one OK button. Show registers it with the
 * escape manager, and Hide unregisters it. Both OK and escape pop the UIStack passed to Show, so
 * they only work between Show and Hide.
 */
using Dravonix;
using Dravonix.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIMainDialogAnnounce : MonoBehaviour, IUIEscapeReceivor, IUIElem
{
    public class Cmd
    {
    }

    public UILabel content;
    public Collider btnOk;

    bool started = false;
    Cmd cmd;
    UIStack stack;

    /// <summary>
    /// Shared array returned by GetCommandTypes; Cmd is the only command type this dialog accepts.
    /// </summary>
    private static readonly Type[] COMMAND_TYPES = new Type[] { typeof(Cmd) };

    void Start()
    {
        if (started)
        {
            return;
        }
        started = true;

		btnOk.OnClick (OnOkClick);
    }

    public void Show(object command, UIStack stack, object lastResult)
    {
        Start();
        cmd = command as Cmd;
        this.stack = stack;

        gameObject.SetActiveEx(true);

		content.SetTextEx (Dravonix.AnnounceMan.GetAnnounce ());

        Singleton<UIEscapeMan>.Instance.Push(this);
    }

    public IEnumerator PlayAnimation(UIElemAnimation anim)
    {
        yield break;
    }

    public ICollection<Type> GetCommandTypes()
    {
        return COMMAND_TYPES;
    }

    public void Hide()
    {
        gameObject.SetActiveEx(false);
        stack = null;
        cmd = null;

        Singleton<UIEscapeMan>.Instance.Remove(this);
    }

    public object Command
    {
        get
        {
            return cmd;
        }
    }

    public bool OnEscape()
    {
        OnOkClick();
        return true;
    }

    void OnOkClick()
    {
        stack.PopAndReturn(null);
    }
}
