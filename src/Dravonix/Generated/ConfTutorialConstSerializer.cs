/*
 * Converts the ConfTutorialConst record to and from a binary stream, mixing plain integers with
 * board positions, swaps, int arrays and dictionaries keyed by CellType, CellState or Int32. Each
 * nested value writes its own presence flag, so any one of them can be null without affecting the
 * others. Read and Write must list the fields in the same order, and in both the order is ordinal
 * by field name. The record's length varies with which nested values are null and how long the
 * arrays and dictionaries are, so its fields can't be reached at fixed offsets.
 */
using System.IO;

namespace Dravonix.Generated
{
    public class ConfTutorialConstSerializer
    {
        /// <summary>
        /// Reads happen in the initializer's written order, which is the stream order. The 23 plain
        /// integers alone take 92 bytes. With every position and swap null, the fixed part is 1 +
        /// 92 + 2 + 10 = 105 bytes, before the arrays and dictionaries.
        /// </summary>
        public static ConfTutorialConst Read(BinaryReader o)
        {
            // When the flag is false, none of the nested serializers run and the whole record
            // comes back as null.
            if (!o.ReadBoolean())
                return null;
            else return new ConfTutorialConst
            {
                ability_test_task_id = o.ReadInt32(),
                columnremove_find_card_id = o.ReadInt32(),
                dropbottom_cell = ConfTutorialConst_BoardPosSerializer.Read(o),
                dropbottom_conversation = o.ReadInt32(),
                dropbottom_swap = ConfTutorialConst_SwapSerializer.Read(o),
                dungeonlist_newcard_dungeon = o.ReadInt32(),
                dungeonlist_newrole_dungeon = o.ReadInt32(),
                endless_activity_dungeon_id = o.ReadInt32(),
                fightbasic_attackstore_conversation = o.ReadInt32(),
                fightbasic_matchcells_conversation = o.ReadInt32(),
                fightbasic_redattack_conversation = o.ReadInt32(),
                fightbasic_swap = ConfTutorialConst_SwapSerializer.Read(o),
                first_skillcast_conversation = ArrayInt32Serializer.Read(o),
                first_skillcast_indices = ArrayInt32Serializer.Read(o),
                leaderskill_cast_conversation = SerializableDictionary_CellType_Int32Serializer.Read(o),
                lottery_first_config = o.ReadInt32(),
                lottery_second_config = o.ReadInt32(),
                lottery_stone_id = o.ReadInt32(),
                monster_tips_conversation = o.ReadInt32(),
                selectenemy_conversation_after = o.ReadInt32(),
                selectenemy_conversation_before = o.ReadInt32(),
                special_cellstate_conversation = SerializableDictionary_CellState_Int32Serializer.Read(o),
                special_celltype_conversation = SerializableDictionary_CellType_Int32Serializer.Read(o),
                specialcell_ignore_dungeons = ArrayInt32Serializer.Read(o),
                strategy_icecube_cell = ConfTutorialConst_BoardPosSerializer.Read(o),
                strategy_icecube_swap = ConfTutorialConst_SwapSerializer.Read(o),
                strategy_monster_steps = SerializableDictionary_Int32_Int32Serializer.Read(o),
                summon_card_id = o.ReadInt32(),
                training_attackstore_conversation = o.ReadInt32(),
                training_bomb_swap = ConfTutorialConst_SwapSerializer.Read(o),
                training_bome_any_swap = ConfTutorialConst_SwapSerializer.Read(o),
                training_cardtips_conversation = o.ReadInt32(),
                training_colors_conversation = SerializableDictionary_CellType_Int32Serializer.Read(o),
                training_condition_conversation = o.ReadInt32(),
                training_cross_swap = ConfTutorialConst_SwapSerializer.Read(o),
                training_five_swap = ConfTutorialConst_SwapSerializer.Read(o),
                training_four_swap = ConfTutorialConst_SwapSerializer.Read(o),
                training_hurt_conversation = o.ReadInt32(),
                training_life_conversation = o.ReadInt32(),
                training_life_swap = ConfTutorialConst_SwapSerializer.Read(o),
                training_skill_conversation = o.ReadInt32(),
                training_t_swap = ConfTutorialConst_SwapSerializer.Read(o),
                upgrade_find_card_id = o.ReadInt32(),
            };
        }

        /// <summary>
        /// Must emit exactly the sequence Read consumes. Adding, removing or reordering a field
        /// means changing both methods together, or every field after the change is misread.
        /// </summary>
        public static void Write(BinaryWriter o, ConfTutorialConst d)
        {
            o.Write(d != null);
            if (d == null)
                return;

            o.Write(d.ability_test_task_id);
            o.Write(d.columnremove_find_card_id);
            // A BoardPos costs 1 byte when null and 9 when present. That is one reason this record
            // has no fixed size.
            ConfTutorialConst_BoardPosSerializer.Write(o, d.dropbottom_cell);
            o.Write(d.dropbottom_conversation);
            // Ten fields use the Swap serializer. Each costs 1 byte when null and between 5 and 37
            // bytes when present, depending on which of its positions are null.
            ConfTutorialConst_SwapSerializer.Write(o, d.dropbottom_swap);
            o.Write(d.dungeonlist_newcard_dungeon);
            o.Write(d.dungeonlist_newrole_dungeon);
            o.Write(d.endless_activity_dungeon_id);
            o.Write(d.fightbasic_attackstore_conversation);
            o.Write(d.fightbasic_matchcells_conversation);
            o.Write(d.fightbasic_redattack_conversation);
            ConfTutorialConst_SwapSerializer.Write(o, d.fightbasic_swap);
            // These two arrays are written independently, one after the other. Nothing here checks
            // that their lengths match.
            ArrayInt32Serializer.Write(o, d.first_skillcast_conversation);
            ArrayInt32Serializer.Write(o, d.first_skillcast_indices);
            // leaderskill_cast_conversation, special_celltype_conversation and
            // training_colors_conversation share the CellType-keyed serializer, while
            // special_cellstate_conversation uses the CellState-keyed one. Each field must keep
            // the serializer that matches its key type in both methods.
            SerializableDictionary_CellType_Int32Serializer.Write(o, d.leaderskill_cast_conversation);
            o.Write(d.lottery_first_config);
            o.Write(d.lottery_second_config);
            o.Write(d.lottery_stone_id);
            o.Write(d.monster_tips_conversation);
            o.Write(d.selectenemy_conversation_after);
            o.Write(d.selectenemy_conversation_before);
            SerializableDictionary_CellState_Int32Serializer.Write(o, d.special_cellstate_conversation);
            SerializableDictionary_CellType_Int32Serializer.Write(o, d.special_celltype_conversation);
            ArrayInt32Serializer.Write(o, d.specialcell_ignore_dungeons);
            ConfTutorialConst_BoardPosSerializer.Write(o, d.strategy_icecube_cell);
            ConfTutorialConst_SwapSerializer.Write(o, d.strategy_icecube_swap);
            // strategy_monster_steps is the only Int32-to-Int32 dictionary in the record.
            SerializableDictionary_Int32_Int32Serializer.Write(o, d.strategy_monster_steps);
            o.Write(d.summon_card_id);
            o.Write(d.training_attackstore_conversation);
            ConfTutorialConst_SwapSerializer.Write(o, d.training_bomb_swap);
            ConfTutorialConst_SwapSerializer.Write(o, d.training_bome_any_swap);
            o.Write(d.training_cardtips_conversation);
            SerializableDictionary_CellType_Int32Serializer.Write(o, d.training_colors_conversation);
            o.Write(d.training_condition_conversation);
            ConfTutorialConst_SwapSerializer.Write(o, d.training_cross_swap);
            ConfTutorialConst_SwapSerializer.Write(o, d.training_five_swap);
            ConfTutorialConst_SwapSerializer.Write(o, d.training_four_swap);
            o.Write(d.training_hurt_conversation);
            o.Write(d.training_life_conversation);
            ConfTutorialConst_SwapSerializer.Write(o, d.training_life_swap);
            o.Write(d.training_skill_conversation);
            ConfTutorialConst_SwapSerializer.Write(o, d.training_t_swap);
            // This is the last field, so the next byte in the stream belongs to whatever the
            // caller reads after this record.
            o.Write(d.upgrade_find_card_id);
        }
    }
}
