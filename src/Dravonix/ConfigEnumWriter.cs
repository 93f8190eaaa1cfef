/*
 * Collects every enum type reachable from Config's field types, warns about member names shared by
 * more than one enum, and writes all of them with their integer values into one XML file.
 * CheckAndWriteAllEnum runs these steps in that order, and a name clash only logs a warning, so
 * the file is still written.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace Dravonix {
	public class ConfigEnumWriter {
		public static void CheckAndWriteAllEnum(string file) {
            List<Type> enums = ListRelatedEnums(typeof(Config));
			CheckNoEnumNameConflict (enums);
			WriteEnumToFile (enums, file);
        }

		static private List<Type> ListRelatedEnums(Type type) {
			// Sorting by type name keeps the output order the same from run to run.
			return TypeUtil.TraversalGetRelatedFieldTypes (type).Where (t => t.IsEnum).OrderBy (t => t.Name).ToList<Type> ();
		}

		static private void CheckNoEnumNameConflict(List<Type> enumTypes) {
			var allEnumMemberNames = new Dictionary<string, Type> (Singleton<stringEqualityComparer>.Instance);
			foreach (var t in enumTypes) {
				if (!t.IsEnum)
					continue;
				var names = Enum.GetNames (t);
				foreach (var name in names) {
					if (allEnumMemberNames.ContainsKey (name)) {
                        LogMan.Warning("CheckNoEnumNameConflict(): enum {0}.{1} has same name as enum {2}.{1}", t.Name, name, allEnumMemberNames[name]);
					}
					// Overwriting after the check means a name found in three enums is reported
					// against the most recently seen one.
					allEnumMemberNames [name] = t;
				}
			}
		}

		static private void WriteEnumToFile(List<Type> enumTypes, string path) {
			// The false argument truncates an existing file; Encoding.UTF8 writes a byte order
			// mark first.
			using (var writer = new StreamWriter(path, false, Encoding.UTF8)) {
				// windows style
				writer.NewLine = "\r\n";
				writer.WriteLine ("<enums>");
			    foreach (var t in enumTypes) {
					if (!t.IsEnum)
						continue;
					WriteEnumType (writer, t);
				}
				writer.WriteLine ("</enums>");
			}
		}

		static private void WriteEnumType(StreamWriter stream, Type type) {
			stream.WriteLine ("\t<{0}>", type.Name);
			var names = Enum.GetNames (type);
			// GetNames and GetValues are both ordered by underlying value, so index i pairs each
			// name with its value; the int cast throws for enums whose underlying type is not int.
			var values = Enum.GetValues (type);
			for (int i = 0; i < names.Length; i++) {
				var name = names [i];
				var attr = type.GetField(name, BindingFlags.Public | BindingFlags.Static).GetCustomAttributes(typeof(CommentAttribute), false).FirstOrDefault() as CommentAttribute;
				var value = (int)values.GetValue(i);
				// For a member Ready = 3 with a Comment attribute x this writes <Ready
				// comment="x">3</Ready>, indented by two tabs.
				stream.WriteLine ("\t\t<{0}{2}>{1}</{0}>", name, value, 
					attr != null ? " comment=\"" + attr.comment + "\"" : string.Empty
				);
			}
			stream.WriteLine ("\t</{0}>", type.Name);
		}
    }
}
