/*
 * Screen for reading one received mail. It is opened by the UI stack with a Cmd wrapping a
 * DataMail. Show runs HandleCommand, which fills in the sender, text, attachment icons and button
 * labels. If the command is not a Cmd or holds no mail, it navigates back instead. The two buttons
 * act by mail kind: system mails can claim attachments or close, and other mails can be deleted or
 * answered. Show registers the screen with the escape manager and Hide unregisters it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Dravonix.Unity;
using Dravonix;

public class GUIRecvMail : MonoBehaviour, IUIEscapeReceivor, IUIElem, IUITitle {
    public UILabel valueSender;
    public UILabel valueMessage;
    public UIStatus contentStatus;
    //爱心，礼物，功勋，金币
    //卡片，道具
    [HasComponent(typeof(GUICardListItem))]
    public GameObject[] valueItems;

    public UILabel labelCancelOrDelete;
    public UILabel labelRecvOrConfirm;

    public Collider btnCancelOrDelete;
    public Collider btnRecvOrConfirm;

    /// <summary>
    /// Cast to int and used as contentStatus's state index: NONE is 0 and EXIST is 1.
    /// </summary>
    private enum AttachmentStatus {
        NONE,
        EXIST,
    }

    /// <summary>
    /// Navigation command carrying the mail to show. A Cmd with a null mail is rejected by
    /// HandleCommand.
    /// </summary>
    public class Cmd {
        public DataMail mail;
        public Cmd(DataMail mail) {
            this.mail = mail;
        }
    }

    private Cmd cmd;
    private GUICardListItem[] uiIcons;
    /// <summary>
    /// Makes Start idempotent, because Show and Hide call it before Unity necessarily has.
    /// </summary>
    private bool started;
    private MailMan mailMan;

    protected void Start() {
        if(started) {
            return;
        }
        started = true;
        mailMan = Bean<MailMan>.Instance;
        Title = Locale.L("mainmenu.social.recvmail");
        uiIcons = valueItems.GetComponentEx<GUICardListItem>(ErrorBehaviour.LogError);

        UIEventUtils.OnClick(btnCancelOrDelete, OnClickCancelOrDelete);
        UIEventUtils.OnClick(btnRecvOrConfirm, OnClickRecvOrConfirm);
    }

    /// <summary>
    /// On failure it returns before activating the object or pushing the escape receiver, so
    /// nothing needs undoing.
    /// </summary>
    public void Show(object command, UIStack stack, object lastResult) {
        Start();
        if (!HandleCommand(command)) {
            LogMan.Warning("GUISendMail cannnot handle " + command);
            Bean<SceneMainMenu>.Instance.NavigatorReturn();
            return;
        }
        IconShowGoing = false;

        gameObject.SetActiveEx(true);
        Singleton<UIEscapeMan>.Instance.Push(this);
    }


    /// <summary>
    /// Each stack transition flies the object in or out, and the direction depends on push versus
    /// pop. After the move, it waits one frame and resets the animation component.
    /// </summary>
    public IEnumerator PlayAnimation(UIElemAnimation anim) {
        switch (anim) {
            case UIElemAnimation.ShowPushStack:
                yield return AnimationController.Fly.FlyInFromRight(gameObject, 0.05f, 0.1f);
                break;
            case UIElemAnimation.ShowPopStack:
                yield return AnimationController.Fly.FlyInFromLeft(gameObject, 0.05f, 0.1f);
                break;
            case UIElemAnimation.HidePushStack:
                yield return AnimationController.Fly.FlyOutToLeft(gameObject, 0.05f, 0.1f);
                break;
            case UIElemAnimation.HidePopStack:
                yield return AnimationController.Fly.FlyOutToRight(gameObject, 0.05f, 0.1f);
                break;
        }
        yield return null;
        GUIAnimationComponent.Reset(gameObject);
    }

    public ICollection<Type> GetCommandTypes() {
        return new List<Type> { typeof(Cmd) };
    }

    /// <summary>
    /// Counterpart to Show: removes the screen from the escape manager and deactivates it.
    /// </summary>
    public void Hide() {
        Start();
        IconShowGoing = false;

        Singleton<UIEscapeMan>.Instance.Remove(this);
        gameObject.SetActive(false);
    }

    public object Command {
        get { return cmd; }
    }

    public string Title {
        get;
        private set;
    }

    /// <summary>
    /// Returns true only while IconShowGoing is set. Show and Hide both clear that flag.
    /// </summary>
    public bool OnEscape() {
        if (IconShowGoing) {
            return true;
        }
        return false;
    }

    private bool IconShowGoing {
        get;
        set;
    }

    /// <summary>
    /// Stores the command before checking the mail, so cmd keeps the rejected command when its mail
    /// is null.
    /// </summary>
    private bool HandleCommand(object command) {
        if (command is Cmd) {
            cmd = command as Cmd;
            if (cmd.mail == null) {
                return false;
            }

            // Picks the content layout for whether the mail has attachments.
            contentStatus.CurrentStatus = (int)GetAttachmentStatus();

            valueSender.SetTextEx(Locale.L("mainmenu.social.recvmail.recvfrom", StringUtil.SensitiveFilter(cmd.mail.src_rolename)));

            //爱心，礼物，功勋，金币
            //卡片，道具
            int index = 0;
            string iconCount;
            // Attachments take icon slots in order: cash, money, friend points, medal, card, item.
            // index counts the filled slots.
            if(cmd.mail.cash > 0) {
                var item = uiIcons[index++];
                iconCount = "X" + cmd.mail.cash.ToString();
                item.SetIcon(Config.systemicons[SystemIconType.ICON_LARGE_CASH].ToDisplayIconEx(
                    null, 
                    iconCount));
            }
            if (cmd.mail.money > 0) {
                var item = uiIcons[index++];
                iconCount = "X" + cmd.mail.money.ToString();
                item.SetIcon(Config.systemicons[SystemIconType.ICON_LARGE_MONEY].ToDisplayIconEx(
                    null, 
                    iconCount));
            }
            if (cmd.mail.friendpoint > 0) {
                var item = uiIcons[index++];
                iconCount = "X" + cmd.mail.friendpoint.ToString();
                item.SetIcon(Config.systemicons[SystemIconType.ICON_LARGE_FRIEND_POINT].ToDisplayIconEx(
                    null,
                    iconCount));
            }
            if (cmd.mail.medal > 0) {
                var item = uiIcons[index++];
                iconCount = "X" + cmd.mail.medal.ToString();
                item.SetIcon(Config.systemicons[SystemIconType.ICON_LARGE_MEDAL].ToDisplayIconEx(
                    null,
                    iconCount));
            }
            if (cmd.mail.card != null) {
                var item = uiIcons[index++];
                item.SetIcon(cmd.mail.card.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null));
            }
            if (cmd.mail.item != null) {
                var item = uiIcons[index++];
                item.SetIcon(cmd.mail.item.ToDisplayIconEx(null, null, false, false, 0, CardFlag.CARD_FLAG_NULL, CardColor.CARD_COLOR_NULL, DisplayIconStatus.Normal, null));
            }
            // Clears the slots left over from the attachment pass, e.g. with one cash attachment,
            // slots 1 onward get a null icon.
            for (; index < uiIcons.Length; ++index) {
                uiIcons[index].SetIcon(null);
            }
            valueMessage.SetTextEx(StringUtil.SensitiveFilter(cmd.mail.text));

            // System mails get Cancel on the left. The right button reads Get Attachment when
            // there is one and Confirm otherwise. Player mails get Delete and Reply.
            if (IsSystem()) {
                labelCancelOrDelete.SetTextEx(Locale.L("mainmenu.social.recvmail.cancel"));
                if (HasAttach()) {
                    labelRecvOrConfirm.SetTextEx(Locale.L("mainmenu.social.recvmail.getattach"));
                }
                else {
                    labelRecvOrConfirm.SetTextEx(Locale.L("mainmenu.social.recvmail.confirm"));
                }
            }
            else {
                labelCancelOrDelete.SetTextEx(Locale.L("mainmenu.social.recvmail.delete"));
                labelRecvOrConfirm.SetTextEx(Locale.L("mainmenu.social.recvmail.replay"));
            }


            return true;
        }
        return false;
    }

    /// <summary>
    /// Any null cmd or mail gives NONE, through the null checks here and in HasAttach.
    /// </summary>
    private AttachmentStatus GetAttachmentStatus() {
        if (cmd == null) {
            return AttachmentStatus.NONE;
        }
        if (HasAttach()) {
            return AttachmentStatus.EXIST;
        }
        return AttachmentStatus.NONE;
    }

    private bool HasAttach() {
        return (cmd != null && cmd.mail != null && cmd.mail.HasAttachment());
    }

    private bool CanReplay() {
        return (cmd != null && cmd.mail != null && cmd.mail.CanReplay());
    }

    /// <summary>
    /// System notify, broadcast and welfare mails count as system mails. Every other type is
    /// handled as a player mail.
    /// </summary>
    private bool IsSystem() {
        return (cmd != null && cmd.mail != null &&
            (cmd.mail.mailtype == DataMail.Type.SystemNotifyMail || cmd.mail.mailtype == DataMail.Type.SystemBroadcastMail || cmd.mail.mailtype == DataMail.Type.SystemWelfareMail));
    }


    /// <summary>
    /// This button either claims the attachments, returns from a system mail that has none, or
    /// replies to a player mail.
    /// </summary>
    private void OnClickRecvOrConfirm() {
        if (IsSystem()) {
            if(HasAttach()) {
                GetAttach();
            }
            else {
                Bean<SceneMainMenu>.Instance.NavigatorReturn();
            }
        }
        else {
            Revert();
        }
    }

    /// <summary>
    /// Returns from system mails, and deletes player mails.
    /// </summary>
    private void OnClickCancelOrDelete() {
        if (IsSystem()) {
            Bean<SceneMainMenu>.Instance.NavigatorReturn();
        }
        else {
            Delete();
        }
    }

    private void GetAttach() {
        if (cmd != null && cmd.mail != null) {
            Co.Start(SubmitGetMailAttach());
        }
        
    }

    /// <summary>
    /// Sends a delete request for this single mail id and navigates back when the request finishes.
    /// </summary>
    private void Delete() {
        if (cmd != null && cmd.mail != null) {
            mailMan.CommitMailDelete(new List<int>{cmd.mail.id}).OnFinish(Bean<SceneMainMenu>.Instance.NavigatorReturn);
        }
    }

    /// <summary>
    /// Replies only if the sender is in the friend list; otherwise it just navigates back. The send
    /// screen is pushed with the friend found.
    /// </summary>
    private void Revert() {
        if (cmd != null && cmd.mail != null) {
            var friend = Bean<FriendMan>.Instance.GetFriend(cmd.mail.src_roleid);
            if (friend == null) {
                Bean<SceneMainMenu>.Instance.NavigatorReturn();
                return;
            }

            Bean<SceneMainMenu>.Instance.NavigatorAdvance(new GUISendMail.Cmd(friend));
        }
    }

    /// <summary>
    /// The trackers are created before the claim is committed and are queried after it completes.
    /// They show awards, new cards and new items one after another.
    /// </summary>
    private IEnumerator SubmitGetMailAttach() {
        TransferCardPackTracker ct = new TransferCardPackTracker();
        TransferItemPackTracker it = new TransferItemPackTracker();
        AwardTracker at = new AwardTracker();

        // Welfare mails pass true as the second argument of the claim request.
        yield return mailMan.CommitMailGetAttachment(cmd.mail.id, cmd.mail.mailtype == DataMail.Type.SystemWelfareMail).Wait();

        yield return at.ShowIfAnyAwardGot(string.Empty, AwardTracker.AwardTargetType.TARGET_TYPE_TOP);
        yield return ct.ShowNewCardsGot(string.Empty);
        yield return it.ShowNewItemsGot(string.Empty);

        // Raises the item change event after the reward displays, then leaves the screen.
        Bean<ItemMan>.Instance.BroadCastChangeEvent();
        Bean<SceneMainMenu>.Instance.NavigatorReturn();
    }
}
