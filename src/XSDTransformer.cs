/*
 * Rewrites an XSD produced by the xsd tool into the schema form used for config files.
 * TransformXSD runs fixed steps on one loaded document. It inlines base-type elements into derived
 * complex types and turns multi-element sequences into xs:all. It optionally wraps the root
 * element in a list type named after the field, sets minOccurs to 0 on fields marked Optional, and
 * then saves. The order matters: SequenceToAll converts the sequences that ProcessAbstractType
 * builds.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Dravonix;

public class XSDTransformer
{
	private const string ns = "http://www.w3.org/2001/XMLSchema";
	private XmlDocument mDoc;
	private string mRootName;
	private XmlNamespaceManager mNSManager;
	private Type mType;

	public XSDTransformer(string source, string rootName, Type type)
	{
		mRootName = rootName;
		mDoc = new XmlDocument();
		// With a null XmlResolver, loading does not fetch external resources referenced by the
		// file.
		mDoc.XmlResolver = null;
		mDoc.Load(source);
		mNSManager = new XmlNamespaceManager(mDoc.NameTable);
		mNSManager.AddNamespace("xs", ns);
		mType = type;
	}

	private void ProcessAbstractType()
	{
		XmlElement element;
		// Maps each top-level complexType name to its element so that types named in an
		// extension's base can be found. Add throws on a duplicate name.
		Dictionary<string, XmlElement> nameTypeMap = new Dictionary<string, XmlElement>();
		XmlNodeList nodes = mDoc.SelectNodes("/xs:schema/xs:complexType", mNSManager);
		for(int i = 0; i < nodes.Count; i ++)
		{
			element = nodes.Item(i) as XmlElement;
			nameTypeMap.Add(element.GetAttribute("name"), element);
		}
		bool isChanged = true;
		nodes = mDoc.SelectNodes("/xs:schema/xs:complexType", mNSManager);
		// Repeats until a pass changes nothing. A type is flattened only once its base has no
		// extension left, so a chain A extends B extends C may take several passes: C into B
		// first, then B into A.
		while(isChanged)
		{
			isChanged = false;
			for(int i = 0; i < nodes.Count; i ++)
			{
				element = nodes.Item(i) as XmlElement;
				if(element.FirstChild != null &&
					element.FirstChild.Name == "xs:complexContent")
				{
					XmlElement extension = element.SelectSingleNode("xs:complexContent/xs:extension", mNSManager) as XmlElement;
					if(extension == null)
					{
						continue;
					}
					string baseName = extension.GetAttribute("base");
					if(!nameTypeMap.ContainsKey(baseName))
					{
						continue;
					}
					if(nameTypeMap[baseName].SelectSingleNode("xs:complexContent/xs:extension", mNSManager) != null)
					{
						continue;
					}
					XmlElement sequence = mDoc.CreateElement("xs", "sequence", ns);
					// The derived type's complexContent is replaced by the new sequence. Its own
					// elements are moved in last to first, then the base elements follow. Own
					// elements x, y and base elements a, b give y, x, a, b.
					element.ReplaceChild(sequence, element.FirstChild);
					XmlNodeList childs = extension.SelectNodes("*/xs:element", mNSManager);
					for(int j = childs.Count - 1; j >= 0; j --)
					{
						XmlNode child = childs.Item(j);
						if(child == null)
						{
							continue;
						}
						if(child.ParentNode != null)
						{
							child.ParentNode.RemoveChild(child);
						}
						sequence.AppendChild(child);
					}
					// Base elements are cloned, not moved, because the base type and any other
					// derived types still use them.
					childs = nameTypeMap[baseName].SelectNodes("*/xs:element", mNSManager);
					for(int j = 0; j < childs.Count; j ++)
					{
						XmlNode child = childs.Item(j);
						if(child == null)
						{
							continue;
						}
						sequence.AppendChild(child.CloneNode(true));
					}
					isChanged = true;
				}
			}
		}
	}

	private void SequenceToAll()
	{
		XmlNodeList list = mDoc.SelectNodes("/xs:schema/xs:complexType/xs:sequence", mNSManager);
		for(int i = 0; i < list.Count; i ++)
		{
			XmlNode parent = list.Item(i);
			// With several children the sequence becomes xs:all, so in XSD terms the elements may
			// appear in any order.
			if(parent.ChildNodes.Count > 1)
			{
				XmlElement all = mDoc.CreateElement("xs", "all", ns);
				for(int j = parent.ChildNodes.Count - 1; j >= 0; j --)
				{
					XmlElement child = parent.ChildNodes[j] as XmlElement;
					// An element whose maxOccurs is exactly 1 gets minOccurs 1, which makes it
					// required inside xs:all.
					if(child.GetAttribute("maxOccurs") == "1")
					{
						child.SetAttribute("minOccurs", "1");
					}
					// An inline anonymous complexType under an element is stripped, here and in
					// the single-child branch below.
					if(child.FirstChild != null &&
						child.FirstChild.Name == "xs:complexType")
					{
						child.RemoveChild(child.FirstChild);
					}
					parent.RemoveChild(child);
					all.AppendChild(child);
				}
				if(parent.ParentNode != null)
				{
					parent.ParentNode.ReplaceChild(all, parent);
				}
			}
			else if(parent.ChildNodes.Count == 1)
			{
				XmlElement child = parent.ChildNodes[0] as XmlElement;
				if(child.FirstChild != null &&
					child.FirstChild.Name == "xs:complexType")
				{
					child.RemoveChild(child.FirstChild);
				}
			}
		}
	}

	private void SetListNodes()
	{
		// Renames the first top-level element and its type to the root name. It then adds a
		// complexType of that name holding zero or more of the original element. Element X of type
		// T becomes root R of type R containing 0 to unbounded X of type T.
		XmlElement element = mDoc.SelectSingleNode("/xs:schema/xs:element", mNSManager) as XmlElement;
		string name = element.GetAttribute("name");
		string type = element.GetAttribute("type");
		element.SetAttribute("name", mRootName);
		element.SetAttribute("type", mRootName);
		element = mDoc.CreateElement("xs", "complexType", ns);
		element.SetAttribute("name", mRootName);
		XmlElement parent = mDoc.SelectSingleNode("/xs:schema", mNSManager) as XmlElement;
		parent.AppendChild(element);
		XmlElement sequence = mDoc.CreateElement("xs", "sequence", ns);
		element.AppendChild(sequence);
		XmlElement child = mDoc.CreateElement("xs", "element", ns);
		child.SetAttribute("minOccurs", "0");
		child.SetAttribute("maxOccurs", "unbounded");
		child.SetAttribute("name", name);
		child.SetAttribute("type", type);
		sequence.AppendChild(child);
	}

	/// <summary>
	/// Builds XPath for every field marked Optional, recursing into element types whose namespace
	/// starts with "Dravonix"; the XPath uses the XmlType name when one is set.
	/// </summary>
	private List<string> GetOptionalFields(Type type)
	{
		XmlTypeAttribute typeAttribute = TypeUtil.GetAttribute<XmlTypeAttribute>(type);
		string typename = typeAttribute != null ? typeAttribute.TypeName : type.Name;
		List<string> fields = new List<string>();
		FieldInfo[] infos = type.GetFields();
		foreach(FieldInfo info in infos)
		{
			// The attribute check includes inherited attributes.
			if(info.IsDefined(typeof(OptionalAttribute), true))
			{
				// Paths are relative to /xs:schema; the * step matches whichever container,
				// sequence or all, holds the element.
				fields.Add("/xs:complexType[@name='"+typename+"']/*/xs:element[@name='"+info.Name+"']");
			}
			if(info.FieldType.IsArray)
			{
				Type elementType = info.FieldType.GetElementType();
				// Recursion follows element types only when their namespace starts with Dravonix;
				// the plain-field branch below also excludes enums.
				if(elementType.Namespace != null && elementType.Namespace.StartsWith("Dravonix"))
				{
					fields.AddRange(GetOptionalFields(elementType));
				}
			}
			else if(TypeUtil.IsCollection(info.FieldType))
			{
				Type valueType = TypeUtil.GetCollectionValueType(info.FieldType);
				if(valueType.Namespace != null && valueType.Namespace.StartsWith("Dravonix"))
				{
					fields.AddRange(GetOptionalFields(valueType));
				}
			}
			else if(info.FieldType.Namespace != null && info.FieldType.Namespace.StartsWith("Dravonix") && !info.FieldType.IsEnum)
			{
				fields.AddRange(GetOptionalFields(info.FieldType));
			}
		}
		return fields;
	}

	private void ProcessOptionalElements()
	{
		List<string> list = GetOptionalFields(mType);
		foreach(string path in list)
		{
			XmlNodeList nodes = mDoc.SelectNodes("/xs:schema" + path, mNSManager);
			for(int i = 0; i < nodes.Count; i ++)
			{
				XmlElement element = nodes.Item(i) as XmlElement;
				// Only elements that already carry minOccurs are changed; the rest keep the XSD
				// default of 1.
				if(element != null && element.HasAttribute("minOccurs"))
				{
					element.SetAttribute("minOccurs", "0");
				}
			}
		}
	}

	public void TransformXSD(string dist, bool isList)
	{
		ProcessAbstractType();
		SequenceToAll();
		// isList is true when the field was an array or collection, which is when the root must be
		// wrapped as a list.
		if(isList)
		{
			SetListNodes();
		}
		ProcessOptionalElements();
		mDoc.Save(dist);
	}
}
