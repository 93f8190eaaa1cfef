/*
 * Serializes ConfRandomNames as a presence flag and seven arrays: five string arrays through
 * ArrayStringSerializer, the int array random_name_constitute_rule_ratios, and an array of
 * NameConstituteRule records.
 */
namespace Dravonix.Generated {
    public class ConfRandomNamesSerializer {
        public ConfRandomNamesSerializer() {
        }
        public static ConfRandomNames Read(System.IO.BinaryReader o) {
            if (!o.ReadBoolean()) {
                return null;
            }
            // Arrays are read in alphabetical order of field name, from name_food to
            // random_name_constitute_rules; since the five string arrays share a type, putting one
            // call out of order would swap lists without an error.
            return new ConfRandomNames(){name_food = ArrayStringSerializer.Read(o), name_independent = ArrayStringSerializer.Read(o), name_middle = ArrayStringSerializer.Read(o), name_postfix = ArrayStringSerializer.Read(o), name_prefix = ArrayStringSerializer.Read(o), random_name_constitute_rule_ratios = ArrayInt32Serializer.Read(o), random_name_constitute_rules = ArrayConfRandomNames_NameConstituteRuleSerializer.Read(o)};
        }
        public static void Write(System.IO.BinaryWriter o, ConfRandomNames d) {
            o.Write(!(d == null));
            if (d == null) {
                return;
            }
            ArrayStringSerializer.Write(o, d.name_food);
            ArrayStringSerializer.Write(o, d.name_independent);
            ArrayStringSerializer.Write(o, d.name_middle);
            ArrayStringSerializer.Write(o, d.name_postfix);
            ArrayStringSerializer.Write(o, d.name_prefix);
            ArrayInt32Serializer.Write(o, d.random_name_constitute_rule_ratios);
            ArrayConfRandomNames_NameConstituteRuleSerializer.Write(o, d.random_name_constitute_rules);
        }
    }
}
