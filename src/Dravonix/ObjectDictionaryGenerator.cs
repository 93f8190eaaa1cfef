/*
 * Reuses DictionaryGenerator for types that TypeUtil classes as object dictionaries, replacing
 * only the write loop.
 */
using System;

namespace Dravonix
{
	class ObjectDictionaryGenerator : DictionaryGenerator
	{
		public override bool Accept (Type type)
		{
			return TypeUtil.IsSubclassOfObjectDictionary(type);
		}

		/// <summary>
		/// Each entry is written as its key and then its value, which is fetched by indexing d.
		/// </summary>
		protected override string GenListWriteCode (Type type, Type keyType, Type elemType, GeneratorBase keyGen, GeneratorBase elemGen)
		{
			return string.Format(
@"			int size = d.Count;
			o.Write(size);
			foreach(var elem in d.Keys)
			{{
				{0};
				{1};
			}}
", keyGen.WriteExpression(keyType, "elem"), elemGen.WriteExpression(elemType, "d[elem]"));
		}
	}
}
