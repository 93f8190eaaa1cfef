/*
 * Serializes ConfSimulator as a presence flag, then auto_fight, dungeon_id, max_round and silent,
 * and then three integer lists through ListInt32Serializer, in the same order on both sides.
 */
namespace Dravonix.Generated
{
	public class ConfSimulatorSerializer
	{
		public ConfSimulatorSerializer()
		{
		}
		
		public static ConfSimulator Read(System.IO.BinaryReader o)
		{
			if(!o.ReadBoolean()){
				return null;
			}
			return new ConfSimulator
			{
				auto_fight = o.ReadBoolean()
				,dungeon_id = o.ReadInt32()
				,max_round = o.ReadInt32()
				,silent = o.ReadBoolean()
				,team_card_ids = Dravonix.Generated.ListInt32Serializer.Read(o)
				,team_card_lvs = Dravonix.Generated.ListInt32Serializer.Read(o)
				,team_card_skill_lvs = Dravonix.Generated.ListInt32Serializer.Read(o)
			};
		}
		
		public static void Write(System.IO.BinaryWriter o, ConfSimulator d)
		{
			o.Write(d!=null);
			if(d == null){
				return;
			}
			o.Write(d.auto_fight);
			o.Write(d.dungeon_id);
			o.Write(d.max_round);
			o.Write(d.silent);
			// The three lists are written independently, and nothing here ties their lengths to
			// one another; each list carries its own encoding.
			Dravonix.Generated.ListInt32Serializer.Write(o, d.team_card_ids);
			Dravonix.Generated.ListInt32Serializer.Write(o, d.team_card_lvs);
			Dravonix.Generated.ListInt32Serializer.Write(o, d.team_card_skill_lvs);
		}
	}
}
