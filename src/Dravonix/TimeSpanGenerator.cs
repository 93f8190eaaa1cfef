/*
 * Serializes TimeSpan inline as its tick count in an Int64 rather than through a generated class.
 * The read expression rebuilds the TimeSpan from a read Int64, and the write expression writes
 * Ticks. It produces no class code and reports Int64 as its only used type, so that type gets
 * registered as well.
 */
using System;
using Dravonix.Generated;

namespace Dravonix
{
    class TimeSpanGenerator : GeneratorBase
    {
        public override bool Accept(Type type)
        {
            return type == typeof(TimeSpan);
        }
    
        public override string TypeString(Type type)
        {
            return type.Name;
        }
    
        public override string TypeName(Type type)
        {
            return type.Name;
        }
    
        public override string ReadExpression(Type type, string value)
        {
            return string.Format("{0} = new TimeSpan(o.ReadInt64())", value);
        }
    
        public override string WriteExpression(Type type, string value)
        {
            return string.Format("o.Write({0}.Ticks)", value);
        }
    
        /// <summary>
        /// Returning null means no file is written for TimeSpan.
        /// </summary>
        public override string GenerateSerializerClassCode (Type type)
        {
            return null;
        }
    
        public override Type[] TypeNameReferencedTypes(Type type)
        {
            return new[]{type};
        }
    
        public override Type[] DirectlyUsedTypesExcludeSelf(Type type)
        {
            return new[]{typeof(Int64)};
        }
    }
}
