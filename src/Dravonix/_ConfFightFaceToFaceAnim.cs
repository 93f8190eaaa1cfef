using System.Xml.Serialization;
using Dravonix;

namespace Dravonix {
	/// <summary>
	/// 小CG
	/// </summary>
	[XmlType("fightfacetofaceanim")]
	[System.Serializable]
	public class ConfFightFaceToFaceAnim {
		/// <summary>
		/// 哪个副本的CG
		/// </summary>
		[RefID(dict = typeof(ConfDungeon))]
		public int dungeon_id;
		
		/// <summary>
		/// Animation for the dungeon's short face-to-face cutscene, with the trigger that starts
		/// it.
		/// </summary>
		public FightFaceToFaceAnim anim;

		/// <summary>
		/// UI的prefab
		/// </summary>
		[Prefab]
		public string ui_file;
		
		public FightFaceToFaceTrigger trigger;

		/// <summary>
		/// 是否只显示一次
		/// </summary>
		public bool show_once;
	}
}
