/*
 * Contracts for binary reading and writing in untyped and generic forms, a choice between XML and
 * code-generated data formats, and a pair holding a reflected field with its attribute of type T.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;

namespace Dravonix
{
    public enum DravonixDataFormat
    {
        DATA_FORMAT_XML, //使用xml数据
        DATA_FORMAT_CODEGEN, //使用codegen序列化的数据
    }

    public interface ICodeGenSerializer
    {
        System.Object Read(BinaryReader reader);

        void Write(BinaryWriter writer, System.Object data);
    }

    public interface ICodeGenSerializer<T> {
        T Read(BinaryReader reader);

        void Write(BinaryWriter writer, T data);
    }

    public struct FieldAndAttribute<T> where T : Attribute
    {
        public FieldInfo field;
        public T attribute;
    }
}
