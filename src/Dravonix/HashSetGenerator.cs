/*
 * Emits serializer source for HashSet types. The generated reader reads an Int32 count, creates a
 * new set and adds that many elements. The writer emits the count and then each element. Element
 * handling goes through the polymorphic lookup, so an element type with XmlInclude is read and
 * written by tag.
 */
using System;
using System.Linq;

namespace Dravonix
{
	class HashSetGenerator : GeneratorBase
	{
		public override bool Accept (Type type)
		{
			return TypeUtil.IsSubclassOfHashSet(type);
		}

		public override string TypeString (Type type)
		{
			Type elemType = TypeUtil.GetHashSetValueType(type);		
			var elemGen = Generators.GetPolimorphGenerator(elemType);
			// Joins the generic name and the element's TypeString with an underscore. For example,
			// generic name "HashSet" with element TypeString "int" gives "HashSet_int".
			return string.Format("{0}_{1}", TypeUtil.GetGenericTypeName(type), elemGen.TypeString(elemType));
		}

		public override string TypeName (Type type)
		{
			Type elemType = TypeUtil.GetHashSetValueType(type);		
			var elemGen = Generators.GetPolimorphGenerator(elemType);
			// Uses the private overload, which builds source-style "Name<ElemTypeName>" rather
			// than the underscore form.
			return TypeString(type, elemType, elemGen);
		}

		///////////////////////////////////////////////////
		public override string ReadExpression (Type type, string value)
		{
			// Emits an assignment from the generated serializer class's Read on stream o.
			return string.Format("{0} = {1}.Read(o)", value, SerializerTypeName(type));
		}

		public override string WriteExpression (Type type, string value)
		{
			return string.Format("{1}.Write(o, {0})", value, SerializerTypeName(type));
		}

		/////////////////////////////////////////////////////////////
		public override string GenerateSerializerClassCode (Type type)
		{
			Type elemType = TypeUtil.GetHashSetValueType(type);
			var elemGen = Generators.GetPolimorphGenerator(elemType);

			string read = GenListReadCode(type, elemType, elemGen);
			string write = GenListWriteCode(type, elemType, elemGen);

			return GenSerializerClassCodeByTemplate(type, TypeNameReferencedTypes(type), "null", read, write); 
		}

		public override Type[] TypeNameReferencedTypes (Type type)
		{
			Type elemType = TypeUtil.GetHashSetValueType(type);
			var elemGen = Generators.GetPolimorphGenerator(elemType);
			// Union keeps the set type first and removes duplicates that the element generator
			// also reports.
			return new Type[]{type}.Union(elemGen.TypeNameReferencedTypes(elemType)).ToArray();
		}

		public override Type[] DirectlyUsedTypesExcludeSelf (Type type)
		{
			Type elemType = TypeUtil.GetHashSetValueType(type);
			// int is listed because the generated code reads and writes the element count as an
			// Int32.
			return new Type[]{elemType, typeof(int)};
		}

		private string GenListReadCode(Type type, Type elemType, GeneratorBase elemGen)
		{
			// Braces are doubled for string.Format. The snippet uses the names o for the stream
			// and d for the result, and declares each element as "elem" so that the element's
			// ReadExpression can assign it.
			return string.Format(
@"			int size = o.ReadInt32();
			d = new {0}();
			for(int i = 0; i < size; ++i)
			{{
				{1} elem;
				{2};
				d.Add(elem);
			}}
", TypeString(type, elemType, elemGen), elemGen.TypeName(elemType), elemGen.ReadExpression(elemType, "elem")); 
		}

		private string GenListWriteCode(Type type, Type elemType, GeneratorBase elemGen)
		{
			// The count is written before the elements, matching the order GenListReadCode reads
			// them in.
			return string.Format(
@"			int size = d.Count;
			o.Write(size);
			foreach(var elem in d)
			{{
				{0};
			}}
", elemGen.WriteExpression(elemType, "elem"));
		}

		private string TypeString(Type type, Type elemType, GeneratorBase elemGen)
		{
			return string.Format("{0}<{1}>", TypeUtil.GetGenericTypeName(type), elemGen.TypeName(elemType));
		}
	}
}
