/*
 * Loads the XML config to validate it, writes it back as codegen binary, and stamps each output
 * folder with a config.rev file. Extra argument pairs name a patch folder and an output folder for
 * each patched variant. Before export it writes example XML and enum definitions, then hashes the
 * game-logic XML. The rev file records the revision string, the Config serializer hash taken from
 * the generated GeneratorVersion, and that XML hash.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Dravonix.Generated;

namespace Dravonix
{
    public class ConfigGen
    {
        public static void Main(string[] args)
        {
            // typeMd5 comes from the generated GeneratorVersion class, so it reflects the
            // serializer code this binary was built with.
            string serializerMd5 = GeneratorVersion.typeMd5[typeof (Config)];
            Console.WriteLine("SerilizerMd5: {0}", serializerMd5);
            if (args.Length < 2)
            {
                Console.WriteLine("Reads XML config, generates codegen binary config, optionally patchs XML and export patched codegen binary. Also export example xml.\nUsage: gen <revstring> <srcfolder> [<patchfolder> <patchoutfolder>]");
                return;
            }

            string revision = args[0];
            string srcFolder = args[1];
            Console.WriteLine("Reversion: {0}", revision);
            AppConfig.path_context = new ConfPathContext
            {
                external_folder = srcFolder,
            };
            LogMan.EventReceiveLog += LogManOnEventReceiveLog;
            
            //在export Config之前就要生成例子，因为有的config是通过xml自动化生成的。
            ExportExampleConfig.ExportExampleConfigAndEnum();
            string gameLogicMd5 = GameLogicConfigXMLMD5.GetMD5();
            // The rev file holds six lines: "rev", the revision, "serializer", the serializer
            // hash, "xml", the XML hash.
            string rev = string.Format("rev\n{0}\nserializer\n{1}\nxml\n{2}", revision, serializerMd5, gameLogicMd5);
            Console.WriteLine("XmlMd5: {0}", gameLogicMd5);
            Config.version = new ConfConfigDataMD5
                             {
                                 gameLogic = gameLogicMd5,
                                 rev = revision
                             };
            Console.WriteLine("Export Config");
            //我们先读取一次xml，然后写出一次codegen。这样我们的codegen的内容是经过校验的。
            ConfigSerializer.ReadStaticFields(typeof(Config), AppConfig.path.ExternalXMLConfigFolders, DravonixDataFormat.DATA_FORMAT_XML, true);
            ConfigSerializer.WriteStaticFields(typeof(Config), AppConfig.path.ExternalBinaryConfigFolder, DravonixDataFormat.DATA_FORMAT_CODEGEN);
            File.WriteAllText(Path.Combine(AppConfig.path.ExternalBinaryConfigFolder, "config.rev"), rev);
            // Remaining arguments are taken in pairs. With 5 arguments, index 2 pairs args[2] with
            // args[3], and index 4 stops because 5 is not less than 5, so an unpaired trailing
            // argument is ignored.
            for (int index = 2; index + 1 < args.Length; index += 2)
            {
                string patchFolder = args[index];
                string girlFolder = args[index + 1];
                Console.WriteLine("Export patch {0}", patchFolder);
                ConfigSerializer.ReadStaticFields(typeof(Config), AppConfig.path.ExternalXMLConfigFolders, DravonixDataFormat.DATA_FORMAT_XML, true);//需要清空之前的patch，因为是一个程序跑多套配置生成多个patch
                ConfigSerializer.PatchStaticFields(typeof(Config), patchFolder, DravonixDataFormat.DATA_FORMAT_XML);
                ConfigSerializer.WriteStaticFields(typeof(Config), girlFolder, DravonixDataFormat.DATA_FORMAT_CODEGEN);
                File.WriteAllText(Path.Combine(girlFolder, "config.rev"), rev);
            }
        }

        /// <summary>
        /// Forwards every log line to the console as tag, thread and message.
        /// </summary>
        private static void LogManOnEventReceiveLog(LogLine log)
        {
            Console.WriteLine("{0} [{1}]: {2}", log.tag, log.thread, log.msg);
        }
    }
}
