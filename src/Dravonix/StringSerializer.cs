/*
 * Converts values of type int, bool, long or string, and of any enum type, to and from text.
 * Create picks a concrete subclass by exact type comparison and throws DravonixException with
 * Result.UnsupportedType for any other type. Supports runs the same checks in the same order, so a
 * caller can test a type before calling Create. Each subclass's Deserialize returns its value
 * boxed as object.
 */
using System;

namespace Dravonix
{
	// Serializer for arbitrary types to and from the string representation used
	// in game data files.
	public abstract class StringSerializer
	{
		public abstract string Serialize(object o);
		public abstract object Deserialize(string s);

		protected StringSerializer() {}

		// Factory method.
		public static StringSerializer Create(System.Type type)
		{
			if (type == typeof(int))
				return new IntStringSerializer();

			if (type == typeof(bool))
				return new BooleanStringSerializer();
			
			if (type == typeof(long))
				return new LongStringSerializer();

			if (type == typeof(string))
				return new StringStringSerializer();
			
			// Checks compare exact types, so typeof(int?) or an array type matches none of them
			// and reaches the throw.
			if (type.IsEnum)
				return new EnumStringSerializer(type);

			// Supports returns false for exactly the types that reach this throw, so both methods
			// must gain any new type together.
			throw new DravonixException(Result.UnsupportedType);
		}

		// Returns true if Create() can build a serializer for the given type.
		public static bool Supports(System.Type type)
		{
			if (type == typeof(int))
				return true;

			if (type == typeof(bool))
				return true;
			
			if (type == typeof(long))
				return true;

			if (type == typeof(string))
				return true;
			
			if (type.IsEnum)
				return true;	
			
			return false;
		}
	}

	// Serializer implementations below.
	internal class EnumStringSerializer : StringSerializer
	{
		private readonly System.Type enumType;
			
		public EnumStringSerializer(System.Type type)
		{
			enumType = type;
		}

		public override string Serialize(object o) {
			// Enum.GetName returns null when o matches no single named constant, for example a
			// combined flags value.
			return System.Enum.GetName(enumType, o);
		}

		public override object Deserialize(string s) {
			return System.Enum.Parse(enumType, s);
		}
	}

	internal class StringStringSerializer : StringSerializer
	{
		public StringStringSerializer() {}

		public override string Serialize(object o) {
			// For non-string input the as cast yields null.
			Global.Assert(o is string);
			return (o as string);
		}
		
		public override object Deserialize(string s) {
			return s;
		}
	}

	internal class BooleanStringSerializer : StringSerializer
	{
		public BooleanStringSerializer() {}

		public override string Serialize(object o) {
			// ToString gives "True" or "False", which Boolean.Parse reads back case-insensitively.
			return o.ToString();
		}
		
		public override object Deserialize(string s) {
			return System.Boolean.Parse(s);
		}
	}
	
	internal class IntStringSerializer : StringSerializer
	{
		public IntStringSerializer() {}

		public override string Serialize(object o) {
			return o.ToString();
		}
		
		public override object Deserialize(string s) {
			// Parse throws FormatException on non-numeric text and OverflowException outside the
			// int range, such as "3000000000".
			return System.Int32.Parse(s);
		}
	}
	
	internal class LongStringSerializer : StringSerializer
	{
		public LongStringSerializer() {}
		
		public override string Serialize(object o) {
			return o.ToString();
		}
		
		public override object Deserialize(string s) {
			return System.Int64.Parse(s);
		}
	}
}
