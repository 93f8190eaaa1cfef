using System;

namespace Dravonix
{
    /// <summary>
    /// Marks an attribute as meant for editor tools only; nothing at runtime reads it.
    /// </summary>
    public interface IEditorMark
    {
    }

    public enum DataGenCode
    {
        DEEP,
        KEY,
        SKIP,
    }

    public enum GenLength
    {
        INT64,
    }

    public enum DataGenCodeSeq
    {
        SERIAL,
    }

    /// <summary>
    /// How a save data field takes part in generated data code: its mode, key order, length and
    /// sequence. Nothing in this build reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
    public class ODataGenCodeAttribute : Attribute
    {
        public DataGenCode Code;
        public GenLength Length;
        public int Order;
        public DataGenCodeSeq Seq;

        public ODataGenCodeAttribute(DataGenCode code)
        {
            Code = code;
        }

        public ODataGenCodeAttribute(GenLength length)
        {
            Length = length;
        }
    }

    /// <summary>
    /// Editor marker: the field keeps its name when scripts are renamed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class PreventRenameAttribute : Attribute
    {
    }

    /// <summary>
    /// Editor marker: the order in which a class's properties are listed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SortPropertyAttribute : Attribute
    {
        public int order;

        public SortPropertyAttribute(int order)
        {
            this.order = order;
        }
    }
}
