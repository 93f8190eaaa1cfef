using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// A serializable implementation of the base C# HashSet.  Should be internally threadsafe.
/// </summary>
[System.SerializableAttribute]
[XmlRootAttribute("hashset")]
public class SerializableHash<T> : HashSet<T>, IXmlSerializable
{
    public SerializableHash() :
        base()
    {
    }


    #region IXMLSerializable implementation


    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null;
    }


    public void ReadXml(XmlReader reader)
    {
        if (reader.IsEmptyElement)
        {
            reader.Read();
            return;
        }

        reader.Read();
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            // Make sure we're at the start of the next element,
            // but not past the end of this object.
            reader.MoveToContent();
            T value = (T)ValueSerializer.Deserialize(reader);
            // Duplicate values in the XML collapse silently, since HashSet.Add only returns false.
            this.Add(value);
        }
        reader.ReadEndElement();
    }


    /// <summary>
    /// Values are sorted so the output doesn't depend on hash order. Sorting throws when T has no
    /// default ordering and there are two or more values.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        //sort the values for consistency.
        T[] values = this.ToArray();
        Array.Sort(values);
        foreach (T value in values)
        {
            ValueSerializer.Serialize(writer, value);
        }
    }
    #endregion //IXMLSerializable implementation


    /// <summary>
    /// This is per thread because the field is ThreadStatic, so it is lazily created on each
    /// thread.
    /// </summary>
    [ThreadStatic]
    static XmlSerializer valueSerializer;
    static XmlSerializer ValueSerializer
    {
        get
        {
            if (valueSerializer == null)
                valueSerializer = new XmlSerializer(typeof(T));

            return valueSerializer;
        }
    }

}
