using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Dravonix
{
    /// <summary>
    /// XML files of config tables and saves. The root element is named after the file (the
    /// field name), so a table of rows reads as &lt;battles&gt;&lt;battle&gt;…&lt;/battle&gt;&lt;/battles&gt;,
    /// each row named by its type's XmlType.
    /// </summary>
    public static class XMLUtil
    {
        private static XmlSerializer CreateSerializer(Type type, string root)
        {
            return new XmlSerializer(type, new XmlRootAttribute(root));
        }

        /// <summary>
        /// Null, with a warning, for a missing file or one that does not parse.
        /// </summary>
        public static object Read(string file, Type type)
        {
            if (!File.Exists(file))
            {
                LogMan.Warning("XMLUtil.Read {0}: file not found", file);
                return null;
            }
            try
            {
                using (var stream = File.OpenRead(file))
                {
                    return CreateSerializer(type, Path.GetFileNameWithoutExtension(file)).Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                LogMan.Warning("XMLUtil.Read {0} as {1} failed: {2}", file, type, e.InnerException != null ? e.InnerException.Message : e.Message);
                return null;
            }
        }

        /// <summary>
        /// Writes indented UTF-8, creating the folder if needed.
        /// </summary>
        public static void Write(string file, object obj, Type type)
        {
            var folder = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            using (var writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
            {
                CreateSerializer(type, Path.GetFileNameWithoutExtension(file)).Serialize(writer, obj);
            }
        }

        public static string EncodeToString(object obj, Type type)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(type).Serialize(writer, obj);
                return writer.ToString();
            }
        }
    }
}
