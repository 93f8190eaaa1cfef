/*
 * Converts the positions of fight UI elements (board cells, cards, attack stores, the player HP
 * bar and monsters) into coordinates local to the fight panel, so effects on that panel can be
 * placed over them. Cards and monsters are taken through the 3D camera to screen space and then
 * through the 2D camera back into world space first. The Vector2 results drop the z coordinate.
 */
using UnityEngine;
using Dravonix;

namespace Dravonix.Unity
{
	public class FightElementLocator
	{

		readonly GUIFight gui;

		public FightElementLocator(GUIFight gui)
		{
			this.gui = gui;
		}

		// cell
		public Vector2 GetCellPos(int row, int col)
		{
			var p1 = gui.uiBoard.CalcCellPos(row, col);
			var p2 = GameObjectUtil.GetRelativePos(gui.uiFightPanel.transform, gui.uiBoard.transform, p1);
			return (Vector2)p2;
		}

		// cell
		public Vector2 GetCellPos(DataCellPos cellPos)
		{
			return GetCellPos(cellPos.Row, cellPos.Col);
		}

		// card
		public Vector2 GetCardPos(int cardIndex)
		{
			// The card point goes from card-list space to world, to screen via the 3D camera, to
			// world via the 2D camera, then into panel space.
			Vector3 p0 = gui.cardList.transform.TransformPoint(gui.uiCardList.GetCardPos(cardIndex));
			Vector2 p1 = gui.ui3DCamera.WorldToScreenPoint(p0);
			Vector3 p2 = gui.ui2DCamera.ScreenToWorldPoint(p1);
			return gui.uiFightPanel.transform.InverseTransformPoint(p2);
		}

		// store
		public Vector2 GetStorePos(CellType type)
		{
			var p0 = gui.uiAttackStore.GetStorePos(type);
			var p1 = gui.uiAttackStore.transform.TransformPoint(p0);
			return gui.uiFightPanel.transform.InverseTransformPoint(p1);
		}

		// hp
		public Vector2 CalcHpBarPos()
		{
			// The bar's own origin is used as its position.
			var p1 = Vector2.zero; // hardcoded
			var p2 = GameObjectUtil.GetRelativePos(gui.uiFightPanel.transform, gui.uiPlayerHpBar.transform, p1);
			return p2;
		}

		// monster
		public Vector2 CalcMonsterPos(int monsterIndex)
		{
			var monster = gui.dungeonSceneMan.currentScene.GetMonster(monsterIndex);
			if (monster != null) {
				var vp = gui.ui3DCamera.WorldToScreenPoint(monster.transform.position);
				Vector2 wp = gui.ui2DCamera.ScreenToWorldPoint(vp);
				Vector2 lp = gui.uiFightPanel.transform.InverseTransformPoint(wp);
				// The result is raised 50 units above the monster's pivot; when no monster has
				// this index, the panel origin (0, 0) is returned.
				lp += new Vector2(0, 50);
				return lp;
			}
			return Vector2.zero;
		}
	}	
}
