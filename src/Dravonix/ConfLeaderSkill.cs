/*
 * Leader skill configuration from the "leaderskill" XML element: an id, name, description, icon
 * and an array of buff references, with Name and Desc passing the raw strings through Locale.L.
 */
using System;
using System.Xml.Serialization;

namespace Dravonix {
	[Serializable]
	[XmlType("leaderskill")]
	public class ConfLeaderSkill {
		[ID]
		public int id;
		[Locale]
		public string name;
		[Locale]
		public string desc;
		[Icon]
		public string icon;

		[RefID(dict = typeof(ConfBuff))]
		public int[] buff_ids;

		public ConfLeaderSkill() { }

		public string Name {
			get { return Locale.L(name); }
		}

		public string Desc {
			get { return Locale.L(desc); }
		}
	}
}
