using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// A serializable implementation of the base C# list.  Should be internally threadsafe.
/// </summary>
[System.SerializableAttribute]
[XmlRootAttribute("list")]
public class SerializableList<T> : List<T>, IXmlSerializable
{
    public SerializableList() :
        base()
    {
    }


    public SerializableList(int capacity) :
        base(capacity)
    {
    }


    #region IXMLSerializable implementation


    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null;
    }


    /// <summary>
    /// Items are appended after any already in the list. An empty element adds nothing.
    /// </summary>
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
            Add(value);
        }
        reader.ReadEndElement();
    }


    /// <summary>
    /// Items are written in list order with no wrapper, and ReadXml reads them back in that same
    /// order.
    /// </summary>
    public void WriteXml(XmlWriter writer)
    {
        foreach (T value in this)
        {
            ValueSerializer.Serialize(writer, value);
        }
    }
    #endregion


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
