/*
 * Builds the GeneratorVersion.cs source, which maps each generated type to a hash over its own
 * serializer code and the code of types it reaches. The constructor sorts Code entries into
 * polymorphic-stub and direct maps. It then walks the reference graph depth-first, computing for
 * each type a sorted set of related types that have source and an MD5 over their code hashes.
 * GenVersionFile emits a static constructor that fills typeMd5 with those hashes as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dravonix.Generated;

namespace Dravonix
{
    public class VersionGenerator
    {
        public const int InitStringBuilderCapacity = 1024;
        public const string ClassName = "GeneratorVersion";
    
        /// <summary>
        /// allRelatedTypes lists, in sorted order, the types whose code hashes feed into md5.
        /// </summary>
        class ClassMetaData
        {
            public Type[] allRelatedTypes;
            public byte[] md5;
        }
    
        /// <summary>
        /// Guards the depth-first walk. A type is marked before its references are visited, so a
        /// cycle leading back to it returns before its metadata exists, and that type is then left
        /// out of the referrer's set.
        /// </summary>
        private readonly HashSet<Type> visited = new HashSet<Type>();
        private readonly Dictionary<Type, ClassMetaData> meta = new Dictionary<Type, ClassMetaData>();
        private readonly Dictionary<Type, SerializationCodeGenerator.Code> directCodes = new Dictionary<Type, SerializationCodeGenerator.Code>();
        private readonly Dictionary<Type, SerializationCodeGenerator.Code> poliCodes = new Dictionary<Type, SerializationCodeGenerator.Code>();
        /// <summary>
        /// Holds one entry per type, preferring the polymorphic stub when a type has both kinds.
        /// </summary>
        private readonly Dictionary<Type, SerializationCodeGenerator.Code> codes = new Dictionary<Type, SerializationCodeGenerator.Code>();
    
        public VersionGenerator(List<SerializationCodeGenerator.Code> codeList)
        {
            foreach (var c in codeList)
            {
                if (c.isPolimorphStub)
                {
                    poliCodes[c.type] = c;
                    codes[c.type] = c; 
                }
                else
                {
                    directCodes[c.type] = c;
                    if (!codes.ContainsKey(c.type))
                    {
                        codes[c.type] = c;
                    }
                }
    
            }
            BuildMetaData();
        }
    
        public string GenVersionFile()
        {
            var builder = new StringBuilder(InitStringBuilderCapacity);
            GeneratorBase.GenHeaderComment(builder);
            GeneratorBase.GenUsingDirectives(builder, codes.Keys.ToArray(), new string[0]);
            builder.Append(string.Format("\nnamespace Dravonix.Generated\n{{\n\tpublic class {0}\n\t{{\n\t\tpublic static Dictionary<Type, string> typeMd5 = new Dictionary<Type, string>();\n\t\t\n\t\tstatic {0}()\n\t\t{{\n{1}\t\t}}\n\t}}\n}}", ClassName, GenTypeMd5Code()));
            return builder.ToString();
        }
    
        private void BuildMetaData()
        {
            foreach (var kv in codes)
            {
                AddMetaRecursive(kv.Key, null);
            }
        }
    
        void AddMetaRecursive(Type type, Type parentType)
        {
            if (IsVisited(type)) return;
            visited.Add(type);
            if (!directCodes.ContainsKey(type) && !poliCodes.ContainsKey(type))
            {
                // Any referenced type without a Code entry is an error that names the referencing
                // type.
                throw new Exception(string.Format("{0} referenced type {1} is not is generated code set", parentType, type));
            }
            var types = new List<Type>();
            if (directCodes.ContainsKey(type))
            {
                types.AddRange(directCodes[type].refTypes);
            }
            if (poliCodes.ContainsKey(type))
            {
                types.AddRange(poliCodes[type].refTypes);
            }
    
            foreach (var t in types)
            {
                AddMetaRecursive(t, type);
            }
    
            // Merges the related sets of referenced types that already have metadata, ignoring
            // self-references. It then adds the type itself, drops types with no source, and sorts
            // by typeString. For example, if A uses B and B's set is {B, C}, A's set becomes {A,
            // B, C}.
            var allassociateTypes = types.Where(o => o != type && meta.ContainsKey(o))
                .SelectMany(o => meta[o].allRelatedTypes).Distinct().Union(new[]{type}).Where(o => codes[o].code != null).OrderBy(o => codes[o].typeString).ToArray();
            var md5 = CodeListMD5(allassociateTypes);
            meta[type] = new ClassMetaData{allRelatedTypes = allassociateTypes, md5 = md5};
        }
    
        bool IsVisited(Type type)
        {
            return visited.Contains(type);
        }
    
        byte[] CodeListMD5(Type[] sortedTypes)
        {
            var collection = new List<byte>();
            foreach (var t in sortedTypes)
            {
                // A type with both entries contributes the stub's hash first, then the direct one.
                if (poliCodes.ContainsKey(t))
                {
                    collection.AddRange(poliCodes[t].codeMD5);
                }
                if (directCodes.ContainsKey(t))
                {
                    collection.AddRange(directCodes[t].codeMD5);
                }
            }
            return MD5Utils.MD5(collection.ToArray());
        }
    
        string GenTypeMd5Code()
        {
            var builder = new StringBuilder(InitStringBuilderCapacity);
            foreach (var c in codes.Values.OrderBy(o=>o.typeName))
            {
                // One assignment per type is emitted, ordered by typeName, so the generated text
                // is the same across runs for the same input.
                builder.Append(string.Format("\t\t\ttypeMd5[typeof({0})] = \"{1}\";\n", c.typeName, MD5Utils.Md5ToString(meta[c.type].md5)));
            }
            return builder.ToString();
        }
    }
}
