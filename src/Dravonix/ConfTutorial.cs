/*
 * One tutorial entry read from XML: a trigger type and a subject id select when a TutorialType
 * runs, and auto_save_after_finish stays true unless the XML sets it.
 */
namespace Dravonix
{
   	[System.SerializableAttribute,System.Xml.Serialization.XmlType("dungeontutorial")]
	public class ConfTutorial {
		[IDAttribute] 		
		 public  int id;
		 public  TutorialTrigger trigger_type;
		 public  int trigger_subject_id;
		 public  bool show_once;
		 public  TutorialType tutorial;
		[OptionalAttribute] 
		 public  int additional_id;
		 public  bool auto_save_after_finish = true;
	}
}
