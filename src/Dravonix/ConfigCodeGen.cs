/*
 * Generates serializer source code into the folder given as the only argument. Config and
 * AppConfig get static-field serializers, while GameData and DataFightDebugReplay get instance
 * serializers along with every type they use, recursively. The output of ConfigInitCodeGen is
 * added to the same folder. A wrong argument count prints usage and exits.
 */
using System;

namespace Dravonix
{
    public class ConfigCodeGen
    {
        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: gen <outfolder>");
                return;
            }

            string folder = args[0];
            SerializationCodeGenerator gen = new SerializationCodeGenerator();
            gen.RegisterStatic(typeof (Config));
            gen.RegisterStatic(typeof (AppConfig));
            gen.Register(typeof (GameData));
            gen.Register(typeof(DataFightDebugReplay));
            // This export also writes GeneratorVersion.cs with a hash for each generated type.
            gen.ExportGeneratedFiles(folder);
            
            ConfigInitCodeGen codeGen = new ConfigInitCodeGen();
            codeGen.ExportGeneratedFiles(folder);
            Console.WriteLine("Generate code complete");
        }
    }
}
