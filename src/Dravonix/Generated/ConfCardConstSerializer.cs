/*
 * Reads and writes the single ConfCardConst record. After a presence flag come three 4-byte
 * floats, an int array, six 8-byte view bounds, a run of strings, some ints, a string array and
 * two final strings. Read and Write list the same 30 fields in the same order. Position alone
 * locates each value, since no field tags are written here.
 */
using System.IO;

namespace Dravonix.Generated
{
	public class ConfCardConstSerializer
	{
        public static ConfCardConst Read(BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            ConfCardConst d = new ConfCardConst();
			// The ability weights are 4-byte Single values, so ReadSingle must stay paired with
			// Write(float); reading them as ints would misplace everything after.
			d.ability_weight_atk = o.ReadSingle();
			d.ability_weight_heal = o.ReadSingle();
			d.ability_weight_hp = o.ReadSingle();
			// card_upgrade_levels_need_great_effect goes through ArrayInt32Serializer, so the
			// fields after it are found only once that array has been read in full.
			d.card_upgrade_levels_need_great_effect = ArrayInt32Serializer.Read(o);
			// The six card_view bounds are 8-byte longs, read high before low for atk, then hp,
			// then rcv, matching the Write order below.
			d.card_view_atk_high = o.ReadInt64();
			d.card_view_atk_low = o.ReadInt64();
			d.card_view_hp_high = o.ReadInt64();
			d.card_view_hp_low = o.ReadInt64();
			d.card_view_rcv_high = o.ReadInt64();
			d.card_view_rcv_low = o.ReadInt64();
			d.default_atlas_and_sprite = StringSerializer.Read(o);
			d.default_atlas_name = StringSerializer.Read(o);
			d.default_card_leader_skill_icon = StringSerializer.Read(o);
			d.default_card_null_icon = StringSerializer.Read(o);
			d.default_card_skill_icon = StringSerializer.Read(o);
			d.default_card_view_bar_bg_high = StringSerializer.Read(o);
			d.default_card_view_bar_bg_low = StringSerializer.Read(o);
			d.default_card_view_bar_high = StringSerializer.Read(o);
			d.default_card_view_bar_low = StringSerializer.Read(o);
			// default_cardicon_perfab_piccard_localscale sits among the strings as a 4-byte int,
			// not a string.
			d.default_cardicon_perfab_piccard_localscale = o.ReadInt32();
			d.default_sprite = StringSerializer.Read(o);
			d.default_system_notify_mail_icon = StringSerializer.Read(o);
			d.default_system_welfare_mail_icon = StringSerializer.Read(o);
			d.default_user_mail_icon = StringSerializer.Read(o);
			d.item_atlas = StringSerializer.Read(o);
			d.max_test_card_id = o.ReadInt32();
			d.min_test_card_suite_id = o.ReadInt32();
			// show_animations is a string array handed to ArrayStringSerializer, while the two
			// animation fields after it are single strings.
			d.show_animations = ArrayStringSerializer.Read(o);
			d.stand_animation = StringSerializer.Read(o);
			d.upgrade_animation = StringSerializer.Read(o);
			return d;
        }

        public static void Write(BinaryWriter o, ConfCardConst d)
        {
            o.Write(d != null);
            if (d == null) return;
			o.Write(d.ability_weight_atk);
			o.Write(d.ability_weight_heal);
			o.Write(d.ability_weight_hp);
			ArrayInt32Serializer.Write(o, d.card_upgrade_levels_need_great_effect);
			o.Write(d.card_view_atk_high);
			o.Write(d.card_view_atk_low);
			o.Write(d.card_view_hp_high);
			o.Write(d.card_view_hp_low);
			o.Write(d.card_view_rcv_high);
			o.Write(d.card_view_rcv_low);
			StringSerializer.Write(o, d.default_atlas_and_sprite);
			StringSerializer.Write(o, d.default_atlas_name);
			StringSerializer.Write(o, d.default_card_leader_skill_icon);
			StringSerializer.Write(o, d.default_card_null_icon);
			StringSerializer.Write(o, d.default_card_skill_icon);
			StringSerializer.Write(o, d.default_card_view_bar_bg_high);
			StringSerializer.Write(o, d.default_card_view_bar_bg_low);
			StringSerializer.Write(o, d.default_card_view_bar_high);
			StringSerializer.Write(o, d.default_card_view_bar_low);
			o.Write(d.default_cardicon_perfab_piccard_localscale);
			StringSerializer.Write(o, d.default_sprite);
			StringSerializer.Write(o, d.default_system_notify_mail_icon);
			StringSerializer.Write(o, d.default_system_welfare_mail_icon);
			StringSerializer.Write(o, d.default_user_mail_icon);
			StringSerializer.Write(o, d.item_atlas);
			o.Write(d.max_test_card_id);
			o.Write(d.min_test_card_suite_id);
			ArrayStringSerializer.Write(o, d.show_animations);
			StringSerializer.Write(o, d.stand_animation);
			StringSerializer.Write(o, d.upgrade_animation);
        }
	}
}
