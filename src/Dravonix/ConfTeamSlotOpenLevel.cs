/*
 * Holds the open_levels list for one dungeon; RefID requires the id to exist as a key in the
 * ConfDungeon config dictionary.
 */
namespace Dravonix
{
   	[System.SerializableAttribute,System.Xml.Serialization.XmlType("teamslotopenlevel")]
	public class ConfTeamSlotOpenLevel {
		[RefIDAttribute(dict=typeof(ConfDungeon)),IDAttribute] 		
		 public  int id;
		public  int[] open_levels;
	

		
	}
}
