/*
 * A Dictionary that reads and writes itself as XML and also gives untyped access through
 * IObjectDictionary. WriteXml emits each entry as a key element followed by a value element, with
 * no wrapper per pair. ReadXml expects that same alternating sequence inside the enclosing
 * element. Each thread lazily builds its own XmlSerializer for TKey and TValue. The object-typed
 * members go through the non-generic IDictionary view, which converts object arguments to TKey and
 * TValue.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// A serializable implementation of the base C# dictionary.  Should be internally threadsafe.
/// </summary>
[SerializableAttribute]
[XmlRootAttribute("dictionary")]
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable, Dravonix.IObjectDictionary
{
    public SerializableDictionary()
        : base()
    {
    }

    public SerializableDictionary(IEqualityComparer<TKey> comparer)
        : base(comparer)
    {
    }

    public SerializableDictionary(int capacity)
        : base(capacity)
    {
    }

    public SerializableDictionary(int capacity, IEqualityComparer<TKey> equalityComparer)
        : base(capacity, equalityComparer)
    {
    }

    protected SerializableDictionary(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }


    #region IObjectDictionary implementation
    System.Collections.ICollection Dravonix.IObjectDictionary.Keys
    {
        get { return Keys; }
    }


    System.Collections.ICollection Dravonix.IObjectDictionary.Values
    {
        get { return Values; }
    }


    System.Collections.IDictionaryEnumerator Dravonix.IObjectDictionary.GetEnumerator()
    {
        // The non-generic enumerator yields DictionaryEntry items, which matches the
        // IDictionaryEnumerator return type.
        return ((System.Collections.IDictionary)this).GetEnumerator();
    }
    #endregion
    #region IXMLSerializable implementation


    public System.Xml.Schema.XmlSchema GetSchema()
    {
        return null;
    }


    public void ReadXml(XmlReader reader)
    {
        // An element such as <dictionary/> has no children and no separate end tag, so
        // ReadEndElement below would fail on it.
        if (reader.IsEmptyElement)
        {
            reader.Read();
            return;
        }

        // Moves past the wrapper's start tag onto its first child.
        reader.Read();
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            // Make sure we're at the start of the next element,
            // but not past the end of this object.
            reader.MoveToContent();
            // Each Deserialize call consumes one element, so the key must be read before its
            // value, in the same order WriteXml writes them.
            TKey key = (TKey)KeySerializer.Deserialize(reader);
            TValue value = (TValue)ValueSerializer.Deserialize(reader);
            // Add throws on a repeated key, and pairs read before that point stay in the
            // dictionary.
            Add(key, value);
        }
        // Consumes the wrapper's end tag so the caller's reader continues after this dictionary.
        reader.ReadEndElement();
    }


    public void WriteXml(XmlWriter writer)
    {
        foreach (TKey key in this.Keys)
        {
            TValue value = this[key];

            KeySerializer.Serialize(writer, key);
            ValueSerializer.Serialize(writer, value);
        }
    }
    #endregion


    /// <summary>
    /// The field is static per closed generic type, so each TKey/TValue combination on each thread
    /// gets its own serializer.
    /// </summary>
    [ThreadStatic]
    static XmlSerializer keySerializer;
    static XmlSerializer KeySerializer
    {
        get
        {
            if (keySerializer == null)
                keySerializer = new XmlSerializer(typeof(TKey));

            return keySerializer;
        }
    }


    [ThreadStatic]
    static XmlSerializer valueSerializer;
    static XmlSerializer ValueSerializer
    {
        get
        {
            if (valueSerializer == null)
                valueSerializer = new XmlSerializer(typeof(TValue));

            return valueSerializer;
        }
    }


    #region IObjectDictionary implementation
    public bool ContainsObjectKey(object key)
    {
        return ((System.Collections.IDictionary)this).Contains(key);
    }


    /// <summary>
    /// IDictionary.Add casts both objects to TKey and TValue, so a mismatched type or a duplicate
    /// key throws here.
    /// </summary>
    public void AddObjectKeyAndValue(object key, object value)
    {
        ((System.Collections.IDictionary)this).Add(key, value);
    }
    #endregion
}
