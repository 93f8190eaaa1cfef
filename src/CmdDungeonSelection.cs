/*
 * Builds a two-level text menu of map regions and their dungeons. The constructor hands the base
 * menu the region list from MapMan, GetSubMenu expands a region into its dungeons, and GetTitle
 * names either kind. Picking a dungeon moves on to battle team setup, and equality depends on
 * runtime type alone.
 */
using System.Collections;
using Dravonix;
using Dravonix.Unity;

public class CmdDungeonSelection : CmdTextMenu
{
    public CmdDungeonSelection() : base(GetMapRegions())
    {
    }

    private static IEnumerable GetMapRegions()
    {
        return new Dravonix.Unity.Submenu(Bean<MapMan>.Instance.GetTestRegions(),
                                       Locale.L("mainmenu.dungeonlist.title"));
    }

	protected override IEnumerable GetSubMenu (object obj)
	{
		var reg = obj as ConfRegion;
		if(reg != null)
		{
			return new Submenu(reg.MapDungeons, Locale.L(reg.name));
		}
		
		// Anything that is not a region, such as a dungeon, gets no submenu and so acts as a leaf
		// of the menu.
		return null;
	}

	protected override string GetTitle (object obj)
	{
		{
			var reg =  obj as ConfRegion;
			if(reg != null)
			{
				return Locale.L(reg.name);
			}
		}
		{
			var dungeon = obj as MapDungeon;
			if(dungeon != null)
			{
				return Locale.L(dungeon.Name);
			}
		}
	
		
		return null;
	}

	protected override void OnSelectItem (object item)
	{
		{
			var dungeon = item as MapDungeon;
			if(dungeon != null)
			{
				Bean<SceneMainMenu>.Instance.NavigatorAdvanceBattleTeam(dungeon);
			}
		}
	}

    #region
    protected bool Equals(CmdDungeonSelection other)
    {
        return true;
    }

    /// <summary>
    /// Any two instances of exactly this runtime type compare equal, because the typed overload
    /// always returns true; an instance of a different or derived type does not.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != base.GetType()) return false;
        return Equals((CmdDungeonSelection) obj);
    }

    /// <summary>
    /// Built from the runtime type only, so it agrees with Equals: menus that compare equal share
    /// one hash.
    /// </summary>
    public override int GetHashCode()
    {
        return base.GetType().GetHashCode().GetHashCode();
    }
    #endregion
}
