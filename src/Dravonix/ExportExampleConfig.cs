/*
 * Writes example XML for Config and AppConfig, plus an enums.xml definition, inside an OProfiler
 * scope. For each type, the static fields are filled with example values, written as XML, and then
 * cleared again.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix
{
    public class ExportExampleConfig
    {
        public static void ExportExampleConfigAndEnum()
        {
            using (new OProfiler("export example config"))
            {
                //boot config，可以重新生成，因为修改频繁，而且只会覆盖boot的config，不会覆盖game_logic的config，不影响外网
                System.IO.Directory.CreateDirectory(AppConfig.path.ExportExternalXMLConfigFolder);
                WriteEnumTypeDefinition(AppConfig.path.ExportExternalXMLConfigFolder + "/enums.xml");
                // Config examples go to the external XML export folder; AppConfig examples go to
                // the boot config folder.
                WriteExampleConfig(typeof(Config), AppConfig.path.ExportExternalXMLConfigFolder);
                WriteExampleConfig(typeof(AppConfig), AppConfig.path.ExportBootConfigFolder);
            }
        }

        public static void WriteEnumTypeDefinition(string file)
        {
            ConfigEnumWriter.CheckAndWriteAllEnum(file);
        }

        //输出的xml格式化配置，需要的话可以用于人读，同时可以在svn版本控制，方便diff和merge
        public static void WriteExampleConfig(Type type, string folder)
        {
            var oxmlfields = ConfigExampleBuilder.GetOXMLFields(type);
            ConfigExampleBuilder.SetStaticFieldsWithExample(oxmlfields);
            ConfigSerializer.WriteStaticFields(type, folder, DravonixDataFormat.DATA_FORMAT_XML);
            // Clearing matters because ConfigGen reads the real XML into these same static fields
            // right after exporting examples.
            ConfigExampleBuilder.ClearStaticFields(oxmlfields);
        }
    }
}
