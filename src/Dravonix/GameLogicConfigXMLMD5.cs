/*
 * Computes one hash over the XML config files of every Config field not marked NonGameLogic. Each
 * existing file is hashed, and the per-file hashes are concatenated in sorted path order. That
 * concatenation is hashed again and turned into a string. Missing files only log a warning and are
 * left out of the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Dravonix
{
    public static class GameLogicConfigXMLMD5
    {
        public static string GetMD5()
        {
            var md5 = new List<byte>();
            var files = EachGameLogicXml();
            foreach (string file in files)
            {
                if (File.Exists(file))
                {
                    md5.AddRange(MD5Utils.MD5(File.ReadAllBytes(file)));
                }
                else
                {
                    LogMan.Warning("Generate md5 of gamelogic related xml: file {0} not exsit", file);
                }
            }
            return MD5Utils.Md5ToString(MD5Utils.MD5(md5.ToArray()));
        }

        private static List<string> EachGameLogicXml()
        {
            List<string> paths = new List<string>();
            foreach (var field in ConfigExampleBuilder.GetOXMLFields(typeof(Config)))
            {
                if (!field.IsDefined(typeof (NonGameLogicAttribute), false))
                    paths.Add(ConfigSerializer.LocateConfigFilePath(AppConfig.path.ExternalXMLConfigFolders, field.Name,DravonixDataFormat.DATA_FORMAT_XML,false));
            }
            // Sorting makes the combined hash independent of the order reflection returns fields.
            paths.Sort();
            return paths;
        }
    }
}
