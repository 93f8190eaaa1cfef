/*
 * Serializes a ConfBoard as a presence flag and eleven fields in alphabetical order: column and
 * row counts, a drop switch, the id, six dictionaries keyed by cell state or cell type, and the
 * cell matrix. The dictionaries go through SerializableDictionary_CellState_Int32Serializer or
 * SerializableDictionary_CellType_Int32Serializer by key type, and matrix through
 * SerializableListSerializableListConfCellSerializer.
 */
using System.IO;
using Dravonix;
using Dravonix.Generated;

namespace Dravonix.Generated
{
    public class ConfBoardSerializer
    {
        public ConfBoardSerializer() { } // constructor
        public static ConfBoard Read(BinaryReader o)
        {
            if( !o.ReadBoolean() ){
                return null;
            }

            return new ConfBoard(){
                col_count = o.ReadInt32(),
                disable_drop = o.ReadBoolean(),
                drop_state_weight = SerializableDictionary_CellState_Int32Serializer.Read(o),
                drop_type_weight = SerializableDictionary_CellType_Int32Serializer.Read(o),
                fixed_state_count = SerializableDictionary_CellState_Int32Serializer.Read(o),
                fixed_type_count = SerializableDictionary_CellType_Int32Serializer.Read(o),
                id = o.ReadInt32(),
                init_state_weight = SerializableDictionary_CellState_Int32Serializer.Read(o),
                init_type_weight = SerializableDictionary_CellType_Int32Serializer.Read(o),
                matrix = SerializableListSerializableListConfCellSerializer.Read(o),
                row_count = o.ReadInt32(),
            };
        }
        public static void Write(BinaryWriter o, ConfBoard c)
        {
            o.Write(c != null);
            if (c == null) {
                return;
            }
            o.Write(c.col_count);
            o.Write(c.disable_drop);
            SerializableDictionary_CellState_Int32Serializer.Write(o, c.drop_state_weight);
            SerializableDictionary_CellType_Int32Serializer.Write(o, c.drop_type_weight);
            SerializableDictionary_CellState_Int32Serializer.Write(o, c.fixed_state_count);
            SerializableDictionary_CellType_Int32Serializer.Write(o, c.fixed_type_count);
            o.Write(c.id);
            SerializableDictionary_CellState_Int32Serializer.Write(o, c.init_state_weight);
            SerializableDictionary_CellType_Int32Serializer.Write(o, c.init_type_weight);
            // matrix is written after the dictionaries and before row_count, matching the
            // initializer order in Read.
            SerializableListSerializableListConfCellSerializer.Write(o, c.matrix);
            o.Write(c.row_count);
        }
    }
}
