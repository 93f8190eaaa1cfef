/*
 * Walks every ODataAttribute field of Config recursively and runs the ValidateAttribute checks on
 * each field's value, logging a Chinese warning that names the file, id and field path of each
 * failure. ValidateConfigField descends through dictionaries, lists and class-valued fields,
 * ValidateConfigClass stops at types outside Dravonix namespaces, and ValidateConfigObject runs
 * the attributes. A path string such as /items/5/name is built along the way and turned into a
 * readable location by ParsePath. Subclasses can supply per-attribute-type actions through
 * GetActions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;


namespace Dravonix {
    public class ConfigValidation {
        private static readonly char[] Delimiters = new char[] { '/' };

        /// <summary>
        /// Filled once by a virtual call in the constructor, so an override of GetActions runs
        /// before the derived class's own constructor body and cannot rely on fields that body
        /// sets; a null map gives every ResValidateAttribute a null action.
        /// </summary>
        private readonly Dictionary<Type, ResAction> actions;

        public ConfigValidation() {
            actions = GetActions();
        }

        protected virtual Dictionary<Type, ResAction> GetActions() {
            return null;
        }

        public void ValidateConfigs() {
            foreach (var field in TypeUtil.GetTagedFields(typeof(Config), typeof(ODataAttribute))) {
                Global.Assert(field != null);

                ValidateConfigField(field, null);
            }

        }

        /// <summary>
        /// Containers are checked element by element, with the key or list index added to path, and
        /// afterwards the field's own ValidateAttribute list still runs on the whole value; a null
        /// field value stops the descent.
        /// </summary>
        private void ValidateConfigField(FieldInfo field, object parent, string path = "") {
            if (TypeUtil.IsSubclassOfDictionary(field.FieldType) || TypeUtil.IsSubclassOfObjectDictionary(field.FieldType)) {
                var valueType = TypeUtil.GetDictionaryValueType(field.FieldType);
                var value = field.GetValue(parent);

                // may be null if extra value type instance (threads) is stored in config, for instance 无名的雕像
                if (value == null)
                    return;
                var pair = value is IDictionary ? ((IDictionary)value).GetEnumerator() : ((IObjectDictionary)value).GetEnumerator();
                while (pair.MoveNext()) {
                    ValidateConfigClass(valueType, pair.Value, path + "/" + field.Name + "/" + pair.Key);
                }
            }
            else if (TypeUtil.IsSubclassOfList(field.FieldType)) {
                var valueType = TypeUtil.GetListValueType(field.FieldType);
                var value = field.GetValue(parent) as IList;

                // may be null if extra value type instance (threads) is stored in config, for instance 无名的雕像
                if (value == null)
                    return;
                
                for (int i=0; i<value.Count; i++) {
                    ValidateConfigClass(valueType, value[i], path + "/" + field.Name + "/" + i);
                }
            }
            else if (field.FieldType.IsClass) {
                var value = field.GetValue(parent);
                
                // may be null if extra value type instance (threads) is stored in config, for instance 无名的雕像
                if (value == null)
                    return;
                
                ValidateConfigClass(field.FieldType, value, path + "/" + field.Name);
            }

            var attributes = field.GetCustomAttributes(typeof(ValidateAttribute), true) as ValidateAttribute[];
            if (attributes != null && attributes.Length > 0) {
                ValidateConfigObject(field, field.GetValue(parent), parent, attributes, path + "/" + field.Name);
            }
        }

		private void ValidateConfigClass(Type type, object value, string path)
		{
			// Only types in a namespace starting with "Dravonix" are entered. String and other
			// system types stop here.
			if (type.Namespace == null || !type.Namespace.StartsWith("Dravonix"))
				return;
			
			var fields = type.GetFields();
			foreach (var field in fields)
			{
				ValidateConfigField(field, value, path);
			}
		}
		
		private void ValidateConfigObject(FieldInfo info, object value, object parent, ValidateAttribute[] attrs, string path)
		{
			if (value == null)
                return;

			foreach (var attr in attrs)
			{
                // Actions are looked up by the attribute's exact runtime type, so a subclass of a
                // registered attribute type gets null.
                var action = (actions != null && actions.ContainsKey(attr.GetType())) ? actions[attr.GetType()] : null;
                // Any attribute that is not a ResValidateAttribute also runs the plain
                // Validate(value, path), so a RelValidateAttribute outside that hierarchy must
                // pass both its parent-aware check and the plain one; each failing attribute logs
                // one warning.
                if (attr is ResValidateAttribute && !((ResValidateAttribute)attr).Validate(value, path, action)
					|| attr is RelValidateAttribute && !((RelValidateAttribute)attr).Validate(value, parent, path)
					|| ! (attr is ResValidateAttribute)
                    && !attr.Validate(value, path))
                {
					Warning(attr.LastErrorStr(), path, StringUtil.FormatForDesigner(value));
				}
			}
		}

        public static void Warning(string error, string path, string value) {
            // The message puts the path first, then the value, then the attribute's error text.
            LogMan.Warning("{1} 的值不能为{2}。 {0}", error, ParsePath(path), ParseValue(value));
		}

		/// <summary>
		/// Shows an empty value as the Chinese words for empty string so it is visible in the log.
		/// </summary>
		private static string ParseValue(string value)
		{
			if (value == string.Empty)
				return "空字符串";
			return value;
		}

		/// <summary>
		/// Turns /items/5/name/sub into parts items, 5, name, sub and then into items.xml id = 5
		/// name.sub: the first part is shown as an .xml file, the second as the id, and the rest
		/// are joined by dots after a space.
		/// </summary>
		private static string ParsePath(string path)
		{
			var parts = path.Split(Delimiters, StringSplitOptions.RemoveEmptyEntries);
			var b = new StringBuilder();
			if (parts.Length > 0) {
				b.Append(parts [0] + ".xml");
			}
			if (parts.Length > 1) {
                b.Append(" id = " + parts[1]);
			}
			for (int i=2; i<parts.Length; i++) {
				if (i == 2)
					b.Append(" ");
				else
					b.Append(".");
				b.Append(parts[i]);
			}
			return b.ToString();
		}
    }
}
