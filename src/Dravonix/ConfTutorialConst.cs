/*
 * Gathers fixed tutorial settings from XML. Board swaps are Swap values made of BoardPos row/col
 * cells, and conversations, dungeons, cards and lottery configs are given as int ids. Several
 * SerializableDictionary maps take a CellType, a CellState or an int as key and give an int.
 */
namespace Dravonix
{
   	[System.SerializableAttribute,System.Xml.Serialization.XmlType("tutorialconst")]
	public class ConfTutorialConst {
		 /// <summary>
		 /// Swap and BoardPos fields have no initializer, so they stay null when their XML element
		 /// is missing.
		 /// </summary>
		 public  ConfTutorialConst.Swap fightbasic_swap;
		public  int fightbasic_matchcells_conversation;
		public  int fightbasic_attackstore_conversation;
		public  int fightbasic_redattack_conversation;
		public  int[] first_skillcast_indices;
		public  int[] first_skillcast_conversation;
		public  SerializableDictionary<CellType, int> training_colors_conversation;
		public  int training_attackstore_conversation;
		public  int training_skill_conversation;
		public  int training_cardtips_conversation;
		 public  ConfTutorialConst.Swap training_four_swap;
		 public  ConfTutorialConst.Swap training_bomb_swap;
		 public  ConfTutorialConst.Swap training_life_swap;
		public  int training_hurt_conversation;
		public  int training_life_conversation;
		public  int training_condition_conversation;
		 public  ConfTutorialConst.Swap training_t_swap;
		 public  ConfTutorialConst.Swap training_cross_swap;
		 public  ConfTutorialConst.Swap training_five_swap;
		 public  ConfTutorialConst.Swap training_bome_any_swap;
		public  SerializableDictionary<CellType, int> leaderskill_cast_conversation;
		 public  int[] specialcell_ignore_dungeons;
		public  SerializableDictionary<CellType, int> special_celltype_conversation;
		public  SerializableDictionary<CellState, int> special_cellstate_conversation;
		 public  ConfTutorialConst.BoardPos dropbottom_cell;
		 public  ConfTutorialConst.Swap dropbottom_swap;
		 public  int dropbottom_conversation;
		 public  int columnremove_find_card_id;
		 public  int upgrade_find_card_id;
		 public  int endless_activity_dungeon_id;
		 public  int dungeonlist_newrole_dungeon;
		 public  int dungeonlist_newcard_dungeon;
		 public  int lottery_first_config;
		 public  int lottery_second_config;
		 public  int lottery_stone_id;
		 public  int summon_card_id;
		 public  int selectenemy_conversation_before;
		 public  int selectenemy_conversation_after;
		 public  int ability_test_task_id;
		 public  ConfTutorialConst.BoardPos strategy_icecube_cell;
		 public  ConfTutorialConst.Swap strategy_icecube_swap;
		 /// <summary>
		 /// The only map here keyed by int; the others are keyed by CellType or CellState.
		 /// </summary>
		 public  SerializableDictionary<int, int> strategy_monster_steps;
		/// <summary>
		/// The only field here with a preset value: 61 is kept when the XML omits this element.
		/// </summary>
		public  int monster_tips_conversation = 61;


		
		[System.Xml.Serialization.XmlType("boardpos")]
		public class BoardPos {
			public int row;
			public int col;
		}

		[System.Xml.Serialization.XmlType("swap")]
		public class Swap {
			public ConfTutorialConst.BoardPos from;
			public ConfTutorialConst.BoardPos to;
			public ConfTutorialConst.BoardPos boundleft;
			public ConfTutorialConst.BoardPos boundright;
		}
	}
}
