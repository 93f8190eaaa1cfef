/*
 * Commands for a map list panel that turn a selection into a data provider, which exposes a count,
 * an indexer and a display name. CmdMapRegionList wraps a region list it is given.
 * CmdMapDungeonList picks among three outcomes: no provider when it has no region, the region
 * config's own dungeons for a world region, and otherwise the dungeons of the region named by the
 * activity that MapMan returns for the region id. Each provider fixes its name when it is built
 * and returns it from ToString.
 */
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using UnityEngine;


//==============================================================================
//                               ActivityList Cmd
//==============================================================================
public class CmdMapRegionList : GUIMapList.Cmd
{
	/// <summary>
	/// Set by the constructor and read each time ToDataProvidor runs, so changing it afterwards
	/// affects only later providers.
	/// </summary>
	public List<MapRegion> regions;
	public string title;

	public CmdMapRegionList(GUIMapPanels mapPanels, List<MapRegion> regions, string title)
		: base(mapPanels)
	{
		this.regions = regions;
		this.title = title;
	}

	public override IDataProvoider ToDataProvidor()
	{
		return new RegionListProvider(regions);
	}

	public override string Title
	{
		get { return title; }
	}
}

public class RegionListProvider : IDataProvoider
{
	private readonly List<MapRegion> regions;
	private readonly string name;

	public RegionListProvider(List<MapRegion> regions)
	{
		this.regions = regions;
		// The name comes from the list's own ToString and is taken once, at construction.
		this.name = regions.ToString();
	}

	public int Count
	{
		get { return regions.Count; }
	}

	public object this[int index]
	{
		get { return regions[index]; }
	}

	public override string ToString()
	{
		return name;
	}
}

//==============================================================================
//                               ActivityDungeonList Cmd
//==============================================================================
public class CmdMapDungeonList : GUIMapList.Cmd
{
	public MapRegion region;
	public CmdMapDungeonList(GUIMapPanels mapPanels, MapRegion region)
		: base(mapPanels)
	{
		this.region = region;
	}

	/// <summary>
	/// Returns null when there is no region. For an activity region, the dungeons come from the
	/// region id stored on the activity config, not from this region's own config.
	/// </summary>
	public override IDataProvoider ToDataProvidor()
	{		
		if(region == null)
			return null;
		if (region.IsWorld)
			return new DungeonListProvider(region.Conf);
		return new ActivityDungeonListProvider(Bean<MapMan>.Instance.GetActivity(region.regionid));
	}

	public override string Title
	{
		// Null with no region, otherwise the localized name of the region config.
		get { return region == null ? null : Locale.L(region.Conf.name); }
	}
}

public class DungeonListProvider : IDataProvoider
{
	private readonly List<MapDungeon> dungeons;
	private readonly string name;
	private readonly ConfRegion region;
	public DungeonListProvider(ConfRegion region)
	{
		this.region = region;
		// ToList copies the sequence, so Count and the indexer work on a list that stays fixed
		// once the provider exists.
		this.dungeons = region.MapDungeons.ToList();
		this.name = region.Name;
	}

	public int Count
	{
		get { return dungeons.Count; }
	}

	public object this[int index]
	{
		get { return dungeons[index]; }
	}

	public override string ToString()
	{
		return name;
	}

	/// <summary>
	/// Exposes the config the list was built from; only this provider type offers it.
	/// </summary>
	public ConfRegion Region
	{
		get { return region; }
	}
}

public class ActivityDungeonListProvider : IDataProvoider
{
	private readonly List<MapDungeon> dungeons = new List<MapDungeon>();
	private readonly string name;

	public ActivityDungeonListProvider(ConfActivityDungeon ad)
	{
		// Both the activity config and the region it points to are asserted to exist before any
		// dungeon is read.
		Global.Assert(ad != null);

		ConfRegion region = Config.Get<ConfRegion>(ad.region_id);
		Global.Assert(region != null);
		name = region.Name;
		// Dungeons are copied one by one into the list the field initializer created, in the order
		// the region yields them.
		foreach (MapDungeon dungeon in region.MapDungeons)
		{
			dungeons.Add(dungeon);
		}
	}

	public int Count
	{
		get { return dungeons.Count; }
	}

	public object this[int index]
	{
		get { return dungeons[index]; }
	}

	public override string ToString()
	{
		return name;
	}
}
