/*
 * Picks the GeneratorBase that emits serializer source for a given Type. Precise lookup walks a
 * fixed, ordered array and returns the first generator that accepts the type. Polymorphic lookup
 * tries the XmlInclude-based generator first and otherwise falls back to precise lookup.
 */
using System;

namespace Dravonix
{
	public class Generators
	{
		/// <summary>
		/// Lookup returns the first match, so an earlier entry wins over any later one that would
		/// also accept the same type.
		/// </summary>
		static readonly GeneratorBase[] generators = {new AtomGenerator(),
													new EnumGenerator(),
													new StringGenerator(),
													new ArrayGenerator(),
													new ListGenerator(),
													new DictionaryGenerator(),
													new ObjectDictionaryGenerator(),
													new HashSetGenerator(),
													new DataTimeGenerator(),
													new TimeSpanGenerator(),
													new FieldClassGenerator()
		};

		static readonly GeneratorBase staticGenerator = new StaticFieldClassGenerator();

		static readonly GeneratorBase polimorphGenerator = new PolimorphGenerator();

		public static bool IsPolimorph(Type type)
		{
			return polimorphGenerator.Accept(type);
		}

		public static GeneratorBase GetPolimorphGenerator(Type type)
		{
			if(polimorphGenerator.Accept(type))
			{
				return polimorphGenerator;
			}
			else
			{
				// Types without XmlInclude get their concrete-type generator.
				return GetPreciseGenerator(type);
			}
		}

		public static GeneratorBase GetPreciseGenerator(Type type)
		{
			foreach(var generator in generators)
			{
				if(generator.Accept(type))
				{
					return generator;
				}
			}
			// Reached only when no entry in the array accepts the type.
			throw new NotImplementedException("no generator for type: " + type.Name);
		}

		public static GeneratorBase GetStaticFieldGenerator()
		{
			return staticGenerator;
		}
	}
}
