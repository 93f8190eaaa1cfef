/*
 * Describes one task record read from XML: what triggers it, what finishes it and which bonuses it
 * grants. Each field is tagged with the validation attributes (ID, Icon, Locale, Min, Optional)
 * that the config checker applies.
 */
namespace Dravonix
{
   	[System.SerializableAttribute,System.Xml.Serialization.XmlType("task")]
	public class ConfTask {
		[IDAttribute] 		
		 public  int id;
		[IconAttribute] 		
		 public  string icon;
		[LocaleAttribute] 		
		 public  string name;
		 public  TaskType task_type;
		 public  TaskRefreshType task_refresh_type;
		/// <summary>
		/// Has no initializer, so it stays null when the XML has no trigger entries, unlike the two
		/// fields below.
		/// </summary>
		public  ConfTask.Trigger_Requirement[] task_trigger_requirements;
		 /// <summary>
		 /// Preset so that a record without a finish entry still has a non-null requirement and an
		 /// empty bonus array.
		 /// </summary>
		 public  ConfTask.Finish_Requirement task_finish_requirement = new ConfTask.Finish_Requirement();
		 public  ConfTask.Bonus[] task_bonuses = new ConfTask.Bonus[0];
	

		[System.SerializableAttribute,System.Xml.Serialization.XmlType("task_bonus")]
		public class Bonus{
			public BonusType bonus_type;
			[OptionalAttribute] 
			 public  int bonusid;
			[MinAttribute(0)]
			 public  int count;
			/// <summary>
			/// Carries a minimum of 1 and is also marked Optional.
			/// </summary>
			[MinAttribute(1),OptionalAttribute] 
			 public  int card_level;
		}

		[System.SerializableAttribute,System.Xml.Serialization.XmlType("task_trigger_requirement")]
		public class Trigger_Requirement{
			public TaskTriggerType trigger_type;
			[OptionalAttribute] 
			 public  int[] param_set;
			[OptionalAttribute] 
			 public  int param;
			[OptionalAttribute] 
			 public  int min_value;
			[OptionalAttribute] 
			 public  int max_value;
			[OptionalAttribute] 
			 public  System.DateTime min_date;
			[OptionalAttribute] 
			 public  System.DateTime max_date;
			[OptionalAttribute] 
			 public  string min_time;
			[OptionalAttribute] 
			 public  string max_time;
		}

		[System.SerializableAttribute,System.Xml.Serialization.XmlType("task_finish_requirement")]
		public class Finish_Requirement{
			public TaskFinishType finish_type;
			[OptionalAttribute] 
			 public  int key;
			[OptionalAttribute] 
			 public  int value;
		}


		
	}
}
