/*
 * Serializes types marked with XmlInclude. The writer emits an Int32 tag, which is the position of
 * the runtime type in the name-sorted list of non-abstract included types. It then delegates to
 * that subtype's precise generator, and the reader switches on the same tag. Because tags are list
 * positions, adding or renaming included types shifts the tags of existing data.
 */
using System;
using System.Text;
using System.Linq;
using System.Xml.Serialization;

namespace Dravonix
{
	class PolimorphGenerator : GeneratorBase
	{
		public override bool Accept (Type type)
		{
			// Any XmlInclude attribute on the type makes it polymorphic.
			return TypeUtil.GetAttribute<XmlIncludeAttribute>(type) != null;
		}

		public override string TypeString (Type type)
		{
			// The "Poli_" prefix distinguishes this serializer's name from the precise
			// serializer's name for the same type.
			return "Poli_" + GetFullNestTypeString(type);
		}

		public override string TypeName (Type type)
		{
			return TypeUtil.GetTypeNameWithNest(type);
		}

		///////////////////////////////////////////////////
		public override string ReadExpression (Type type, string value)
		{
			return string.Format("{0} = {1}.Read(o)", value, SerializerTypeName(type));
		}

		public override string WriteExpression (Type type, string value)
		{
			return string.Format("{1}.Write(o, {0})", value, SerializerTypeName(type));
		}

		/////////////////////////////////////////////////////////////
		public override string GenerateSerializerClassCode (Type type)
		{
			Type[] subTypes = GetSortedDerivedTypes(type);
			// Abstract types get no case. Tags are indices into this filtered array, so sorted [A,
			// B(abstract), C] gives A=0 and C=1.
			Type[] instanceSubTypes = subTypes.Where(t => !t.IsAbstract).ToArray();

			// typeof(Type) is added because the generated write code declares a Type variable.
			return GenSerializerClassCodeByTemplate(type, subTypes.Union(new[]{typeof(Type)}).ToArray(), "null", GenReadCode(instanceSubTypes), GenWriteCode(instanceSubTypes)); 
		}

		public override Type[] TypeNameReferencedTypes (Type type)
		{
			return new []{type};
		}

		public override Type[] DirectlyUsedTypesExcludeSelf (Type type)
		{
			return GetSortedDerivedTypes(type);
		}

		private Type[] GetSortedDerivedTypes(Type type)
		{
			// Sorting by Name makes the tags independent of the order the attributes are declared
			// in.
			return TypeUtil.GetXmlIncludeTypes(type).OrderBy((o) => o.Name).ToArray();
		}

		private string GenReadCode(Type[] subTypes)
		{
			var builder = new StringBuilder(InitStringBuilderCapacity);

			builder.Append(
@"			int type = o.ReadInt32();
			switch(type)
			{
");

			for(int i = 0; i < subTypes.Length; i++)
			{
				Type subType = subTypes[i];
				// The precise generator is used so that a subtype carrying its own XmlInclude is
				// not routed back through the polymorphic serializer.
				GeneratorBase gen = Generators.GetPreciseGenerator(subType);

				builder.Append(string.Format(
@"				case {0}:
					{1};
					break;
", i, gen.ReadExpression(subType, "d")));
			}

			builder.Append(
@"			}
");

			return builder.ToString();
		}

		private string GenWriteCode(Type[] subTypes)
		{
			var builder = new StringBuilder(InitStringBuilderCapacity);
			// The write code compares with ==, so only exact listed types match a branch.
			builder.Append(string.Format(@"			Type type = d.GetType();
"));

			for(int i = 0; i < subTypes.Length; ++i)
			{
				Type subType = subTypes[i];
				GeneratorBase gen = Generators.GetPreciseGenerator(subType);

				// The first subtype opens an if chain, and every later one adds an else if.
				if(i == 0)
				{
					builder.Append(string.Format("			if(type == typeof({0}))\n", gen.TypeName(subType))); 
				}
				else
				{
					builder.Append(string.Format("			else if(type == typeof({0}))\n", gen.TypeName(subType))); 
				}

				// The tag i is written before the payload, and d is cast to the subtype for that
				// subtype's WriteExpression.
				builder.Append(string.Format(
@"			{{
				o.Write({0});
				{1};
			}}
", i, gen.WriteExpression(subType, string.Format("d as {0}", gen.TypeName(subType)))));
			}

			return builder.ToString();
		}
	}
}
