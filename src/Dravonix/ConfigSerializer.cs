/*
 * Loads and saves the static fields of a config holder type. In the xml and bin formats each
 * static field tagged ODataAttribute and not NonXMLAttribute has its own file named after the
 * field, read or written through XMLUtil or BinaryUtil; in the codegen format all of Config or
 * AppConfig goes to one .conf file through generated serializers. Dictionary fields are stored as
 * a plain array of their values and rebuilt on load, keyed by the value field named in
 * ODataAttribute.key. Each load ends with ConfigMapInit.InitTypeMap and then, unless turned off,
 * the super-type map rebuild, so fields are filled before maps are built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Dravonix.Generated;

namespace Dravonix
{
	public class ConfigSerializer
	{
        /// <summary>
        /// folder is a search list: each field is read from the first folder holding its file, and
        /// a field whose file is found nowhere gets a default instance. InitTypeMap runs even when
        /// rebuildmap is false; only the super-type map rebuild is skipped.
        /// </summary>
        public static void ReadStaticFields(System.Type type, string[] folder, DravonixDataFormat format, bool rebuildmap = true) {
            if (format != DravonixDataFormat.DATA_FORMAT_CODEGEN) {
                var fields = TypeUtil.GetTagedFields(type, typeof(ODataAttribute));

                foreach (var field in fields) {
                    if (field.IsDefined(typeof(NonXMLAttribute), false))
                        continue;

                    ReadStaticFieldOrSetDefault(LocateConfigFilePath(folder, field.Name, format), field, format);
                }
            } else {
                ReadByCodeGen(type, folder);
            }

            ConfigMapInit.InitTypeMap();
            if (rebuildmap) RebuildMap(type);
        }

	/// <summary>
	/// Uses a single folder and never checks whether files exist; a failure on one field is logged
	/// and the remaining fields are still written, while exceptions from the codegen path reach the
	/// caller.
	/// </summary>
	public static void WriteStaticFields(System.Type type, string folder, DravonixDataFormat format) {
        if (format != DravonixDataFormat.DATA_FORMAT_CODEGEN) {
            var fields = TypeUtil.GetTagedFields(type, typeof(ODataAttribute));

            foreach (var field in fields) {
                if (field.IsDefined(typeof(NonXMLAttribute), false))
                    continue;

                WriteStaticFields(LocateConfigFilePath(folder, field.Name, format), field, format);
            }
        } else {
            WriteByCodeGen(type, folder);
        }
	}

	/// <summary>
	/// Reloads only the fields that have a matching file in folder, leaving every other field as it
	/// is, then rebuilds the maps. A file items.xml with the XML format sets the field named items;
	/// the extension test ignores case but GetField matches the name case-sensitively, and files
	/// with no matching field are skipped.
	/// </summary>
	public static void PatchStaticFields(System.Type type, string folder, DravonixDataFormat format)
	{
		foreach (var file in Directory.GetFiles(folder))
		    {
				if (!file.ToLower().EndsWith(GetExt(format)))
				    continue;
					
				var field = type.GetField(GetFieldName(file));
				if (field == null)
				    continue;

				ReadStaticFieldOrSetDefault(file, field, format);
		    }

        ConfigMapInit.InitTypeMap();
		RebuildMap(type);
	}

    /// <summary>
    /// For folders {a, b}, name items and XML it tries a/items.xml, then b/items.xml; if neither
    /// exists it returns a/items.xml, or null when nullIfNonexists is set or folders is empty.
    /// </summary>
    public static string LocateConfigFilePath(string[] folders, string name, DravonixDataFormat format, bool nullIfNonexists = false) {
        var ext = GetExt(format);
        foreach (var folder in folders) {
            var p = Path.Combine(folder, name+"."+ext);

            if (File.Exists(p))
                return p;
        }

        // use the first one if not exists
        if (!nullIfNonexists && folders.Length > 0)
            return Path.Combine(folders[0], name + "." + ext);
        
        return null;
    }

        /// <summary>
        /// Only Config and AppConfig have generated serializers; any other type throws
        /// NotImplementedException before any file is opened.
        /// </summary>
        private static void ReadByCodeGen(Type type, string[] folder) {
            if (type == typeof(Config)) {
                ReadCodeGen(type, folder, "config", Dravonix.Generated.StaticConfigSerializer.Read);
            } else if (type == typeof(AppConfig)) {
                ReadCodeGen(type, folder, "appconfig", Dravonix.Generated.StaticAppConfigSerializer.Read);
			} else {
				throw new NotImplementedException(type.Name);
			}
        }

		private static void WriteByCodeGen(Type type, string folder) {
            if (type == typeof(Config)) {
                WriteCodeGen(type, folder, "config", Dravonix.Generated.StaticConfigSerializer.Write);
            } else if (type == typeof(AppConfig)) {
                WriteCodeGen(type, folder, "appconfig", Dravonix.Generated.StaticAppConfigSerializer.Write);
			} else {
				throw new NotImplementedException(type.Name);
			}
        }

        /// <summary>
        /// The header is read for type before ReadData runs, so the generated reader starts on the
        /// stream just past it.
        /// </summary>
        private static void ReadCodeGen(Type type, string[] folder, string filename, Action<BinaryReader> ReadData) {
            var filePath = LocateConfigFilePath(folder, filename, DravonixDataFormat.DATA_FORMAT_CODEGEN);
            using (var reader = new CodeGenFileReader(filePath)) {
                reader.ReadHead(type);
                ReadData(reader.Stream);
            }
        }

        /// <summary>
        /// Mirrors ReadCodeGen: header first, then data, on the same stream.
        /// </summary>
        private static void WriteCodeGen(Type type, string folder, string filename, Action<BinaryWriter> WriteData) {
            var filePath = LocateConfigFilePath(folder, filename, DravonixDataFormat.DATA_FORMAT_CODEGEN);
            using (var writer = new CodeGenFileWriter(filePath)) {
                writer.WriteHead(type);
                WriteData(writer.Stream);
            }
        }

		/// <summary>
		/// A null result from ReadData, from a missing file or an unusable key field, replaces the
		/// field with a freshly constructed default instead of keeping its earlier value.
		/// </summary>
		private static void ReadStaticFieldOrSetDefault(string file, FieldInfo field, DravonixDataFormat format)
		{
			
			var odata = GetODataAttribute(field);
					
			var data = ReadData(file, field.FieldType, odata.key, format);
					
			if (data != null)
			{
				field.SetValue(null, data);
			}
			else
			{
				field.SetValue(null, TypeUtil.InvokeDefaultConstructor(field.FieldType));
            }
		}
		
		/// <summary>
		/// A null path or a null field value writes nothing, and any exception is logged with the
		/// path rather than rethrown.
		/// </summary>
		private static void WriteStaticFields(string file, FieldInfo field, DravonixDataFormat format)
		{
			try {
				var data = field.GetValue(null);
                if (file != null && data != null)
					WriteData(file, data, field.FieldType, format);
			} catch (Exception ) {
				LogMan.Warning("Failed to write example config: "+file);
			}
		}
        
        private static void RebuildMap(System.Type config) {
            RebuildSuperTypeMap (config);
        }

		/// <summary>
		/// Returns null for a missing file, and for a dictionary type whose value type has no
		/// public field named key or has one that is neither int nor enum.
		/// </summary>
		private static object ReadData(string file, Type type, string key, DravonixDataFormat format)
		{
			if (!File.Exists(file))
			{
				LogMan.Warning ("ReadData {0} for type {1}: file not found", file, type);
				return null;
			}
			
			if (TypeUtil.IsDictionary(type)
                || TypeUtil.IsObjectDictionary(type))
			{
				var valueType = TypeUtil.GetDictionaryValueType(type);

				FieldInfo keyField = valueType.GetField(key);
                
                if (keyField == null || (!keyField.FieldType.IsEnum && keyField.FieldType != typeof(int)))
                {
					LogMan.Warning ("ReadData {0} for type {1}: want key field '{2}' as int or enum not exist", file, valueType, key);
					return null;
				}
				
				// The file holds an array of values, not key/value pairs, and the keys are
				// recovered from keyField; for file items.xml and key id the prefix passed to
				// UpdateDictionary is items/id.
				var valueArrayType = valueType.MakeArrayType();
					
                var prefix = Path.GetFileNameWithoutExtension(file) +"/"+key;
				var array = ReadByFormat(file, valueArrayType, format);
					
                // Plain dictionary types are filled directly; object dictionaries are built from a
                // Dictionary<int, object> through their copy constructor.
                if (TypeUtil.IsDictionary(type)) {
                    var dict = (IDictionary)TypeUtil.InvokeDefaultConstructor(type);
                    TypeUtil.UpdateDictionary<int>(dict, (ICollection)array, keyField, prefix);
                    return dict;
                }

				var standardDict = new Dictionary<int, object>();
				TypeUtil.UpdateDictionary<int>(standardDict, (ICollection)array, keyField, prefix);
				return TypeUtil.InvokeCopyConstructor(type, standardDict);
			}
			
			return ReadByFormat(file, type, format);
		}

		/// <summary>
		/// Inverse of ReadData: a dictionary's values are copied into an array in enumeration order
		/// and its keys are dropped, since ReadData rebuilds them from the key field.
		/// </summary>
		private static void WriteData(string path, object data, Type type, DravonixDataFormat format)
		{
			if (TypeUtil.IsDictionary(type)) {
				var valueType = TypeUtil.GetDictionaryValueType(type);
				var valueArrayType = valueType.MakeArrayType();
                var dict = data as IDictionary;
                var array = Array.CreateInstance(valueType, dict.Count);
                int index = 0;
                foreach (var v in dict.Values) {
                    array.SetValue(v, index++);
                }
				WriteByFormat(path, array, valueArrayType, format);
                return;
			}

            if (TypeUtil.IsObjectDictionary(type)) {
                var valueType = TypeUtil.GetDictionaryValueType(type);
                var valueArrayType = valueType.MakeArrayType();
                var dict = data as IObjectDictionary;
                var array = Array.CreateInstance(valueType, dict.Count);
                int index = 0;
                foreach (var v in dict.Values) {
                    array.SetValue(v, index++);
                }
                WriteByFormat(path, array, valueArrayType, format);
                return;
            }

			WriteByFormat(path, data, type, format);
		}

        /// <summary>
        /// Anything other than XML, including bin, goes to BinaryUtil.
        /// </summary>
        private static void WriteByFormat(string path, object array, Type arrayType, DravonixDataFormat format) {
            switch (format) {
                case DravonixDataFormat.DATA_FORMAT_XML:
                    XMLUtil.Write(path, array, arrayType); break;
                default:
                    BinaryUtil.Write(path, array, arrayType); break;
            }
        }

        private static object ReadByFormat(string file, Type arrayType, DravonixDataFormat format) {
            switch (format) {
                case DravonixDataFormat.DATA_FORMAT_XML:
                    return XMLUtil.Read(file, arrayType);
                default:
                    return BinaryUtil.Read(file, arrayType);
            }
        }

        /// <summary>
        /// Takes the first ODataAttribute, so a field without one throws IndexOutOfRangeException.
        /// </summary>
        private static ODataAttribute GetODataAttribute(FieldInfo field) {
            return (ODataAttribute)field.GetCustomAttributes(typeof(ODataAttribute), true)[0];
        }
		
		/// <summary>
		/// Unlike the public overload, this one does not check whether the file exists.
		/// </summary>
		private static string LocateConfigFilePath(string folder, string name, DravonixDataFormat format) {
		    return Path.Combine(folder, name+"."+GetExt(format));
		}
		
		/// <summary>
		/// The extension has no dot; callers add it.
		/// </summary>
		private static string GetExt(DravonixDataFormat format) {
		    switch (format) {
		        case DravonixDataFormat.DATA_FORMAT_XML:
		            return "xml";
                case DravonixDataFormat.DATA_FORMAT_CODEGEN:
                    return "conf";
		        default:
		            return "bin";
			}
		}
		
		private static string GetFieldName(string file) {
			return Path.GetFileNameWithoutExtension(file);
		}
		
		/// <summary>
		/// For each map type name only the first field that uses it passes true to AddToMap; fields
		/// are taken in GetTagedFields order, so with two fields mapped to X the first gets true
		/// and the second false.
		/// </summary>
		private static void RebuildSuperTypeMap(System.Type config)
		{
            var keyDict = new HashSet<string>();
			var fields = TypeUtil.GetTagedFields(config, typeof(ODataAttribute));
			foreach (var field in fields)
			{
				var odata = (ODataAttribute)(field.GetCustomAttributes(typeof(ODataAttribute), true)[0]);
                if (odata.map != null) {
                    odata.AddToMap(field, !keyDict.Contains(odata.map.Name));
                    keyDict.Add(odata.map.Name);
                }
			}
		}
	}
}
