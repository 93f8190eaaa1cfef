/*
 * Payload types for map commands. GUIMapCmdCreator picks the activity or world detail payload
 * based on the dungeon's region. UIMapCommand keeps one region map command in a static field and
 * hands it out again, cleared, on later requests.
 */
using Dravonix;
using UnityEngine;

namespace Dravonix.Unity
{
	public class GUIMapCmdAfterCreateRole
	{

	}

	public class GUIMapCmdUnlockRegion
	{
		/// <summary>
		/// Both regions and the cleared dungeon count are set once, in the constructor.
		/// </summary>
		public readonly MapRegion
			prev,
			income;
		public readonly int clearedDungeon;

		public GUIMapCmdUnlockRegion(MapRegion prev, MapRegion income, int clearedDungeon)
		{
			this.income = income;
			this.prev = prev;
			this.clearedDungeon = clearedDungeon;
		}
	}

	public class GUIMapCmdShowWorldDungeonDetails
	{
		public readonly MapDungeon dungeon;

		public GUIMapCmdShowWorldDungeonDetails(MapDungeon dungeon)
		{
			this.dungeon = dungeon;
		}
	}

	public class GUIMapCmdShowActivityDungeonDetails
	{
		public readonly MapDungeon dungeon;

		public GUIMapCmdShowActivityDungeonDetails(MapDungeon dungeon)
		{
			this.dungeon = dungeon;
		}
	}

	//For ActivityRegin
	public class GUIMapCmdShowActivityDungeonList
	{
		public readonly MapRegion region;
		public readonly MapDungeon dungeon;

		public GUIMapCmdShowActivityDungeonList(MapRegion region, MapDungeon dungeon)
		{
			this.region = region;
			this.dungeon = dungeon;
		}

		public GUIMapCmdShowActivityDungeonList(MapRegion region, int dungeonId)
		{
			// The dungeon is resolved through MapMan by id, and whatever that lookup returns is
			// stored unchecked.
			MapDungeon realDungeon = Bean<MapMan>.Instance.GetMapDungeon(dungeonId);
			this.region = region;
			this.dungeon = realDungeon;
		}
	}

	public static class GUIMapCmdCreator
	{
		public static object CreateMapCmdShowDungeonDetails(MapDungeon dungeon)
		{
			// Reads the dungeon's region with no null check, so both the dungeon and its region
			// must be set.
			if (dungeon.Region.IsActivity)
			{
				return new GUIMapCmdShowActivityDungeonDetails(dungeon);
			}
			else
			{
				return new GUIMapCmdShowWorldDungeonDetails(dungeon);
			}
		}
	}

	public class GUIMapCmdShowActivityRegions
	{
		public readonly int activityMapIndex;

		public GUIMapCmdShowActivityRegions(int index)
		{
			activityMapIndex = index;
		}
	}

	public class UIMapCommand
	{
		/// <summary>
		/// Shared by every caller for the whole process.
		/// </summary>
		private static GUIRegionMap.Cmd lastRegionCmd;

		public static GUIRegionMap.Cmd GetCurrentRegionCmd()
		{
			// The first call builds a command for the current world region. Later calls clear and
			// return that same instance, so a later change of world region is not picked up unless
			// SetCurrentRegionCmd replaces it.
			if (lastRegionCmd == null)
				lastRegionCmd = new GUIRegionMap.Cmd(Bean<MapMan>.Instance.GetCurrentWorldRegion());
			else
				lastRegionCmd.Clear();
			return lastRegionCmd;
		}

		public static void SetCurrentRegionCmd(GUIRegionMap.Cmd cmd)
		{
			// Passing null makes the next GetCurrentRegionCmd build a new command.
			lastRegionCmd = cmd;
		}
	}

}
