/*
 * Builds a fight-partner picker for one dungeon. The rows are built once in the constructor from
 * the recommended list, with an optional debug entry first. Partners without a main card are
 * skipped. Each partner is cloned, and the clone's card is capped at the player's level. A tap
 * calls OnChooseFriend directly; a hold opens a card view whose choose button calls the same
 * callback. Two instances are equal when their dungeons are equal.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix.Unity;

#endregion

namespace Dravonix
{
public class CmdSelectFightPartner : CmdFriendList
{
    private readonly MapDungeon dungeon;
    public Action<DataFriend> OnChooseFriend;
    /// <summary>
    /// A snapshot taken at construction; later friend changes appear only in a new instance.
    /// </summary>
    private readonly List<object> items;

    public CmdSelectFightPartner(MapDungeon dungeon)
    {
        this.dungeon = dungeon;
        items = GetFriends();
    }

    /// <summary>
    /// The only sort order offered, returned by GetOrders.
    /// </summary>
    private static readonly object order = FriendOrderType.CardLevel;

    public MapDungeon Dungeon
    {
        get { return dungeon; }
    }

    public override CmdTextListSelection.ListUIType ListUI
    {
        get { return CmdTextListSelection.ListUIType.CardIcon; }
    }

    public override IEnumerator GetEnumerator()
    {
        return items.GetEnumerator();
    }

    private List<object> GetFriends()
    {
        List<object> menus = new List<object> ();
        if (Config.env.is_debug_mode_ui) {
            var cmdDebugFightPartner = new CmdSelectDebugFightPartner () { dungeon = dungeon };
            menus.Add (new TextListMenuItem () {
                Title = cmdDebugFightPartner .Title,
                onClick = OnSelectDebugFightPartner (dungeon)
            });
        }
        foreach (DataFriend partner in Bean<FriendMan>.Instance.GenFightRecommendList ()) {
            if (partner .main_card == null) {
                continue;
            }
            bool is_friend = Bean<GameData>.Instance.net.friend.HasFriend (partner.id);
            string mutable_title = partner.Rolename.SensitiveFilter ();
            // Names longer than 4 characters are split after the fourth: "ABCDEFG" becomes
            // "ABCD\nEFG". Shorter names stay unchanged.
            if (mutable_title.Length > 4) {
                mutable_title = mutable_title.Substring (0, 4) + '\n' + mutable_title.Substring (4);
            }
            // The level cap is applied to the clone's card, and that clone is what the row's icon,
            // tap and hold handlers use.
            DataFriend _partner = partner.Clone ();
            _partner.main_card = partner.main_card.ToDataCard ();
            _partner.main_card.RestrictToLevel (Bean<RoleMan>.Instance.GetLevel ());
            menus.Add (new TextListMenuItem () {
                Item = _partner,
                Title = mutable_title,
                Icon = _partner .main_card .ToDisplayIconEx (null, "lv." + _partner .main_card .lv),
                onClick = OnClickFriend (_partner),
                onHold = StartCardView (_partner),
                status = is_friend ? TextListMenuItem.Status.STATUS_NOTSET : TextListMenuItem.Status.STATUS_LOCKED,
                tips = new [] { _partner .friendpoint .ToString ()},
                AdditionInfo = is_friend ? Locale.L("mainmenu.map.partner.friend") : Locale.L("mainmenu.map.partner.explorer"),
            });
        }
        return menus;
    }


    public override IEnumerable<object> GetOrders ()
	{
		yield return order;
	}

	private Action OnClickFriend(DataFriend partner)
	{
		return delegate
		{
			// If no callback is set, a tap does nothing.
			if (OnChooseFriend != null)
			{
				OnChooseFriend(partner);
			}
		};
	}

	private Action OnSelectDebugFightPartner(MapDungeon dungeon)
	{
		return delegate
		{
			Bean<SceneMainMenu>.Instance.NavigatorAdvanceDebugSelectFightPartner(dungeon);
		};
	}

	private Func<bool> StartCardView(DataFriend partner)
	{
		return delegate
		{
			Bean<SceneMainMenu>.Instance.NavigatorAdvanceCardView(partner.main_card, null, partner.Rolename.SensitiveFilter(), new MenuItem(delegate
			{
				if (OnChooseFriend != null)
				{
					OnChooseFriend(partner);
				}
			}, Locale.L("mainmenu.team.friend.choose")));
			return true;
		};
	}

	protected bool Equals(CmdSelectFightPartner other)
	{
		return Equals(dungeon, other.dungeon);
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(null, obj))
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return Equals((CmdSelectFightPartner)obj);
	}

	public override int GetHashCode()
	{
		// Uses the dungeon id, so instances that are equal through their dungeon share a hash as
		// long as equal dungeons have the same id.
		return dungeon.dungeonid;
	}

	public override string ToString()
	{
		return Locale.L("mainmenu.friends.fightpartner");
	}
}
}
