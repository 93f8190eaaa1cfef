/*
 * Moves an avatar object on the map in two dimensions, keeping the z value read from its world
 * position when it was created. MoveTo makes the object active and animates it for one second
 * along a Bezier curve through a randomly shifted midpoint. SetPos makes it active and places it
 * at once, and Update turns the rendered avatar to follow its current position.
 */
namespace Dravonix.Unity
{
	using UnityEngine;
	using System;

	public class MapAvatar
	{
		private readonly GameObject go;
		private readonly Transform goTrans;
		private readonly float globalZ;
		private GUIMainMenu mainMenu;
		private Vector3 moveFrom;
		private Vector3 moveTarget;
		public MapAvatar(GameObject go)
		{
			this.go = go;
			goTrans = go.transform;
			globalZ = goTrans.position.z;
		}

		public void MoveTo(Vector3 pos)
		{
			go.SetActiveEx(true);

			var movefrom = goTrans.localPosition;
			// The target is converted into the parent's local space before z is replaced, so it
			// matches the local start position.
			var target = To2DGlobalPos(goTrans.parent.InverseTransformPoint(pos));
			// The straight-line distance sets the size of the random offset given to the curve's
			// midpoint.
			var maxDis = (movefrom - target).magnitude;
			BeizerPathTweener.Begin(go, 1.0F, movefrom,
			CalcRandMidPos(movefrom, target, maxDis), target
			);
		}

		public void SetPos(Vector3 pos)
		{
			go.SetActiveEx(true);
			goTrans.position = To2DGlobalPos(pos);
		}

		public void Update()
		{
			// The menu GUI is fetched again on every call, and nothing happens while there is
			// none.
			mainMenu = Bean<SceneMainMenu>.Instance.GetGui();

			if (mainMenu != null)
			{
				mainMenu.uiRender3dToTexture.uiMapAvatar.SetDirectionAsUpdatePos(go.transform.position);
			}
		}
		

		private Vector2 CalcRandMidPos(Vector2 startPos, Vector2 endPos, float randomCircle)
		{
			// The Vector2 parameters drop z, so the midpoint returned here has z equal to 0.
			Vector2 midPos = (startPos + endPos) / 2;
			// Each axis moves by Rand.Random() times r minus r/2. A value of 0.5 leaves the
			// midpoint unchanged, for example (5,0) on a move from (0,0) to (10,0).
			midPos += new Vector2(Rand.Random() * randomCircle - randomCircle / 2, Rand.Random() * randomCircle -
				randomCircle / 2);
			
			return midPos;
		}

		private Vector3 To2DGlobalPos(Vector3 inverseTransformPoint)
		{
			inverseTransformPoint.z = globalZ;
			return inverseTransformPoint;
		}

	}
}
