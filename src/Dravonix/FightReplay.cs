/*
 * Converts a DataFightReplay to and from an XML string with XmlSerializer. Null or empty input
 * throws DravonixException with its own Result code. Any failure while deserializing is logged as
 * a warning and rethrown as DravonixException with ReplayXMLDeserializeFailed.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Dravonix
{
public class FightReplay
{
	public FightReplay()
	{
	}

	static public string Serialize(DataFightReplay replay)
	{
		if (replay == null)
			throw new DravonixException (Result.ReplaySerailzeFail_InputInEmpty);
		StringWriter wr = new StringWriter ();
		XmlSerializer xs = new XmlSerializer (typeof(DataFightReplay));
		xs.Serialize (wr, replay);
		return wr.ToString ();
	}

	static public DataFightReplay Deserialize(string xmlReplay)
	{
		if (string.IsNullOrEmpty (xmlReplay))
			throw new DravonixException (Result.ReplayXMLIsEmpty);
		StringReader sw = new StringReader (xmlReplay);
		XmlSerializer xs = new XmlSerializer (typeof(DataFightReplay));
		try {
			return xs.Deserialize (sw) as DataFightReplay;
		} catch (System.Exception ex) {
			LogMan.Warning("can not deserialize replay: " + ex);
			throw new DravonixException (Result.ReplayXMLDeserializeFailed);
		}
	}
}

}
