/*
 * Shows the end-of-fight popup that offers to add the helper player as a friend. Show fills in the
 * helper's name and main card stats, then waits for one of the three buttons. If the add button
 * was pressed, it waits on the CmdSocial friend request before its coroutine ends. Show calls
 * Start itself, so the card widget is cached even when Show runs before Unity's own Start.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;
using UnityEngine;

public class GUIFightResultFriend : MonoBehaviour {
  [HasComponent(typeof(GUICardItemNormal))]
  public GameObject icon;
  public UILabel roleName;
  public UILabel cardName;
  public UILabel cardLevel;
  public UILabel skillName;
  public UILabel leaderSkillName;
  public UILabel hp;
  public UILabel atk;
  public UILabel rcv;
  public UISprite iconAtk;
  public GameObject tipAddFriend;
  public GameObject tipFriendAlready;
  public Collider btnClose;
  public Collider btnAddFriend;
  public Collider btnCloseAsFriend;

  bool started;
  GUICardItemNormal uiFriendCard;

  void Start() {
    // Unity and Show both call Start, so the started flag turns the second call into a no-op.
    if (started) return;
    started = true;
    uiFriendCard = icon.GetComponentEx<GUICardItemNormal>();
  }

  public IEnumerator Show(DataDungeon dungeon, DataFriend friend) {
    Start();
    // With no helper, or a helper who is already a friend, the coroutine ends at once: no sound
    // plays and the popup is not activated.
    if (friend == null || Bean<GameData>.Instance.net.friend.HasFriend(friend.id)) {
      yield break;
    }
    AudioTrackPlayer.Instance.Play(Config.sound.friendPageDrop, false);
    this.SetActiveEx(true);
    var isOldFriend = Bean<GameData>.Instance.net.friend.HasFriend(friend.id);
    btnAddFriend.SetActiveEx(!isOldFriend);
    btnClose.SetActiveEx(!isOldFriend);
    btnCloseAsFriend.SetActiveEx(isOldFriend);
    tipAddFriend.SetActiveEx(!isOldFriend);
    tipFriendAlready.SetActiveEx(isOldFriend);
    roleName.SetTextEx(friend.Rolename);
    ShowCardValues(friend.main_card);
    var r = new WaitResult<bool>();
    // Handlers are cleared before binding so that a reused popup keeps no callbacks from an
    // earlier Show, which would finish an old WaitResult.
    btnAddFriend.ResetOnClick();
    btnClose.ResetOnClick();
    btnCloseAsFriend.ResetOnClick();
    btnAddFriend.OnClick(() => r.SetFinish(true));
    btnClose.OnClick(() => r.SetFinish(false));
    btnCloseAsFriend.OnClick(() => r.SetFinish(false));
    yield return r.Wait();
    // Only the add button finishes with true; both close buttons finish with false.
    if (r.Result && !isOldFriend) {
      yield return CmdSocial.RequestFriendRoutine(friend, false);
    }
  }

  void ShowCardValues(DataCard card) {
    uiFriendCard.SetIcon(IconUtils.ToDisplayIconEx(card));
    cardName.SetTextEx(card.Name);
    cardLevel.SetTextEx(Locale.L("fightresult.cardoverlay", card.lv));
    // A missing card or leader skill shows the shared empty-skill text instead of a name.
    skillName.SetTextEx(card.CardSkill != null ? card.CardSkill.Name : Locale.L("mainmenu.cardview.emptyskill"));
    leaderSkillName.SetTextEx(card.LeaderSkill != null ? card.LeaderSkillName : Locale.L("mainmenu.cardview.emptyskill"));
    iconAtk.SetSpriteNameEx(AtlasPath.GetAtkSprite(card.Type));
    atk.SetTextEx(card.Atk);
    hp.SetTextEx(card.Hp);
    rcv.SetTextEx(card.Heal);
  }
}
