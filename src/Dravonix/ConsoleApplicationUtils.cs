/*
 * Points the path context at a resource folder, then fills the static Config either from XML or
 * from the codegen binary folder. It then adds the boot and external locale folders. The log
 * handler it subscribes turns any error-tagged line into an exception, so loading halts at the
 * first error.
 */
using System;

namespace Dravonix
{
    public class ConsoleApplicationUtils
    {
        public static void ReadConfig(string resource,bool isXML)
        {
            AppConfig.path_context = new ConfPathContext
            {
                external_folder = resource,
            };
            LogMan.EventReceiveLog += LogManOnEventReceiveLog;
            
            // 显式反射填充Config类型中的可写静态变量,如果要CodeGen一定要读取XML，所以强制
            // [注意]datafolder mode 不能用于codegen src
            if (isXML)
            {
                ConfigSerializer.ReadStaticFields(typeof(Config), AppConfig.path.ExternalXMLConfigFolders, DravonixDataFormat.DATA_FORMAT_XML, true);
            }
            else
            {
                ConfigSerializer.ReadStaticFields(typeof (Config), new[] {AppConfig.path.ExternalBinaryConfigFolder}, DravonixDataFormat.DATA_FORMAT_CODEGEN, true);
            }
            LocaleReader.AddLocaleFromFolder(AppConfig.path.BootLocaleFolder);
            LocaleReader.AddLocaleFromFolder(AppConfig.path.ExternalLocaleFolder);
        }
        private static void LogManOnEventReceiveLog(LogLine log)
        {
            if (log.tag == LogMan.Tag.Error)
            {
                // The exception is thrown before printing, so error lines never reach the console
                // through this handler.
                throw new Exception("stop on error");
            }
            Console.WriteLine("{0} [{1}]: {2}", log.tag, log.thread, log.msg);
        }
    }
}
