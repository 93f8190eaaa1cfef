/*
 * Records the player's level, experience, experience needed for the next level, and the SP, team
 * and friend caps, before and after some action. Dispose calls StopTrack, so a using block can
 * bracket the action. ShowIfLevelUp builds one localized alert naming the new level and each cap
 * that rose, and shows it only when the level went up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dravonix.Unity
{
	public class LevelUpTracker : System.IDisposable
	{
		private int oldLevel;
		private int oldExp;
		private int oldLvlUpExp;
		private int oldSpMax;
		private int oldTeamMax;
		private int oldFriendMax;

		private int newExp;
		private int newLvlUpExp;
		private int newLevel;
		private int newSpMax;
		private int newTeamMax;
		private int newFriendMax;
		
		private bool tracking = false;
		
		public LevelUpTracker ()
		{
			// A role must exist, because StartTrack reads its stats straight away.
			Global.Assert(Bean<GameData>.Instance.HasRole);
			
			StartTrack();
		}

		public int OldLevel
		{
			get { return this.oldLevel; }
		}

		public int OldSpMax
		{
			get { return this.oldSpMax; }
		}

		public int OldTeamMax
		{
			get { return this.oldTeamMax; }
		}

		public int OldFriendMax
		{
			get { return this.oldFriendMax; }
		}

		public int NewLevel
		{
			get { return this.newLevel; }
		}

		public int NewSpMax 
		{
			get { return this.newSpMax; }
		}

		public int NewTeamMax
		{
			get { return this.newTeamMax; }
		}

		public int NewFriendMax
		{
			get { return this.newFriendMax; }
		}
	
		/// <summary>
		/// Compares the stored fields without stopping. Before any StopTrack, newLevel stays at its
		/// default of 0.
		/// </summary>
		public bool IsLevelUp
		{
			get { return this.newLevel > this.oldLevel; }
		}
		
		public int OldExp
		{
			get { return this.oldExp; }
		}
		
		public int NewExp
		{
			get { return this.newExp; }
		}
		
		public int OldLevelUpExp
		{
			get { return this.oldLvlUpExp; }
		}
		
		public int NewLevelUpExp
		{
			get { return this.newLvlUpExp; }
		}
		
		public void StartTrack ()
		{
			this.tracking = true;
			var roleSys = Bean<GameData>.Instance.net.role;
			this.oldLevel = roleSys.level;
			this.oldSpMax = roleSys.SpMax;
			// The team cap comes from CostMax and the friend cap from FriendMaxBase.
			this.oldTeamMax = roleSys.CostMax;
			this.oldFriendMax = roleSys.FriendMaxBase;
			this.oldExp = roleSys.exp;
			this.oldLvlUpExp = roleSys.ExpMax;
		}
		
		public void StopTrack ()
		{
			this.tracking = false;
			var roleSys = Bean<GameData>.Instance.net.role;
			this.newLevel = roleSys.level;
			this.newSpMax = roleSys.SpMax;
			this.newTeamMax = roleSys.CostMax;
			this.newFriendMax = roleSys.FriendMaxBase;
			this.newExp = roleSys.exp;
			this.newLvlUpExp = roleSys.ExpMax;
		}
		
		public void Dispose()
		{
			this.StopTrack();
		}
		
		public IEnumerator ShowIfLevelUp()
		{
			if (this.tracking) {
				this.StopTrack();
			}
			
			// Gaining several levels still yields a single alert that names only the final level.
			if (this.OldLevel < this.NewLevel) {
				string lvlUpInfo = Locale.L("mainmenu.role.levelup", this.NewLevel);
				if (this.OldSpMax < this.NewSpMax) {
					// Each cap line carries the gain, e.g. SP max going from 50 to 53 appends a
					// line with 3.
					lvlUpInfo += "\n" + Locale.L("mainmenu.role.levelup.statusup", Locale.L("mainmenu.role.levelup.sp"), this.NewSpMax - this.OldSpMax);
				}
				if (this.OldFriendMax < this.NewFriendMax) {
					lvlUpInfo += "\n" + Locale.L("mainmenu.role.levelup.statusup", Locale.L("mainmenu.role.levelup.friend"), this.NewFriendMax - this.OldFriendMax);
				}
				if (this.OldTeamMax < this.NewTeamMax) {
					lvlUpInfo += "\n" + Locale.L("mainmenu.role.levelup.statusup", Locale.L("mainmenu.role.levelup.team"), this.NewTeamMax - this.OldTeamMax);
				}
				// This closing line is added to every level-up alert, whichever caps changed.
				lvlUpInfo += "\n" + Locale.L("mainmenu.role.levelup.recsp");
				yield return Bean<SceneMainMenu>.Instance.ShowAlert(lvlUpInfo).Wait();
			}
		}
	}
}
