/*
 * Collects generated serializer source per type and writes it out. Register and RegisterStatic
 * pick a generator and record a Code entry holding the source and its hash. They then register
 * every type that code uses directly, so one call pulls in the whole reachable type graph. The
 * registeredTypes set stops repeats and cycles. ExportGeneratedFiles writes GeneratorVersion.cs
 * from all entries, plus one .cs file per entry that produced source.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace Dravonix
{
    public class SerializationCodeGenerator
    {
        /// <summary>
        /// One generated unit: the type, whether it is a polymorphic stub, the types its code uses,
        /// names used in emitted code, the output file name, the source, and the source's MD5 (null
        /// when there is no source).
        /// </summary>
        public class Code
        {
            public Type type;
            public bool isPolimorphStub;
            public Type[] refTypes;
            public string typeName;
            public string typeString;
            public string file;
            public string code;
            public byte[] codeMD5;
        }
    
        private readonly HashSet<Type> registeredTypes = new HashSet<Type>();
        private readonly List<Code> generatedFiles = new List<Code>();
    
        public SerializationCodeGenerator()
        {
        }
        
        public void Register(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (registeredTypes.Contains(type)) return;
            registeredTypes.Add(type);
            // A concrete polymorphic type gets two entries, the stub and the precise serializer;
            // an abstract polymorphic type gets only the stub.
            if (Generators.IsPolimorph(type))
            {
                GenCode(type, Generators.GetPolimorphGenerator(type));
            }
            if (!type.IsAbstract)
            {
                GenCode(type, Generators.GetPreciseGenerator(type));
            }
        }
    
        public void RegisterStatic(Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (registeredTypes.Contains(type)) return;
            registeredTypes.Add(type);
            // Static registration uses one shared generator and skips the polymorphism check.
            GenCode(type, Generators.GetStaticFieldGenerator());
        }
    
        public void ExportGeneratedFiles(string folder)
        {
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            var version = new VersionGenerator(generatedFiles);
            File.WriteAllText(Path.Combine(folder, "GeneratorVersion.cs"), version.GenVersionFile());
            foreach (var code in generatedFiles)
            {
                // Entries with null source, such as TimeSpan's, still take part in versioning but
                // produce no file.
                if (code.code != null)
                {
                    File.WriteAllText(Path.Combine(folder, code.file + ".cs"), code.code);
                }
            }
        }
    
        private void GenCode(Type type, GeneratorBase gen)
        {
            string code = gen.GenerateSerializerClassCode(type);
            var directlyUsedTypes = gen.DirectlyUsedTypesExcludeSelf(type);
            // Each entry is added before its used types are registered, so it precedes their
            // entries in generatedFiles.
            generatedFiles.Add(new Code{
                                   type = type,
                                   isPolimorphStub = gen is PolimorphGenerator,
                                   refTypes = directlyUsedTypes,
                                   typeName = gen.TypeName(type),
                                   typeString = gen.TypeString(type),
                                   file = gen.SerializerTypeName(type),
                                   code = code,
                                   codeMD5 = code == null ? null : MD5Utils.MD5(code)
                               });
            foreach (var t in directlyUsedTypes)
            {
                Register(t);
            }
        }
    }
}
