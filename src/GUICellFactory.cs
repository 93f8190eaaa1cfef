/*
 * Builds and recycles GUICell objects. Init maps each cell type to its GUICellProto and makes a
 * pool of GUICell shells plus one BaseCellPool of icon sprites per type. AllocCell then assembles
 * a shell from a base sprite and the state objects the prototype defines for the requested state.
 * DeallocCell takes the cell apart again, pooling the shell and base sprite and destroying the
 * state and effect objects. Init must run before AllocCell or DeallocCell, which assert it.
 */
using System.Collections.Generic;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using UnityEngine;
using UIExtension = Dravonix.Unity.UIExtension;

public class GUICellFactory : MonoBehaviour
{
	/// <summary>
	/// Reserve count passed to each base-cell pool and reported in Init's profiler label.
	/// </summary>
	private const int InitReserveForEachCellType = 0;

	/// <summary>
	/// Pool of bare icon sprites cut out of a base-cell prototype.
	/// </summary>
	public class BaseCellPool : GameObjectPoolBase
	{
		public BaseCellPool(GameObject prototype, Transform root)
			: base(InitReserveForEachCellType)
		{
			this.prototype = prototype;
			this.root = root;
		}

		public override GameObject Alloc()
		{
			var result = base.Alloc();
			// Pooled sprites are kept inactive, so they are reactivated on the way out.
			result.SetActive(true);
			return result;
		}

		public override void Dealloc(GameObject obj)
		{
			// Returned sprites go back under the pool root and are deactivated.
			GameObjectUtil.SetParent(obj, root, true);
			obj.SetActive(false);
			base.Dealloc(obj);

		}

		protected override GameObject Clone()
		{
			// The whole prototype is cloned, then only its iconSprite child is kept and moved
			// under the pool root, and the rest of the clone is destroyed.
			var cloned = Instantiate(prototype) as GameObject;

			GUICellBaseSprite component =  cloned.GetComponent<GUICellBaseSprite>();

			GameObject result = component.iconSprite.gameObject;
			GameObjectUtil.SetParent(result, root, true);
			Destroy(cloned);

			return result;
		}

		protected override void Destroy(GameObject obj)
		{
			UnityEngine.Object.Destroy(obj);
		}

		private readonly GameObject prototype;
		private readonly Transform root;
	}

	[HasComponent(typeof(GUICell))]
	public GameObject protoCell;


	public GameObject protoAdobe;
	public GameObject protoAny;
	public GameObject protoBlue;
	public GameObject protoBombAny;
	public GameObject protoDropBottom;
	public GameObject protoGold;
	public GameObject protoGreen;
	public GameObject protoIron;
	public GameObject protoLife;
	public GameObject protoPurple;
	public GameObject protoRed;
	public GameObject protoYellow;


	public string[] showAnimationNames;
	public string removeTipAnimationName;
	public string idleAnimationName;
	public string beforeRemoveAnimationName;
	public string landAnimationName;

	/// <summary>
	/// Set by Init; AllocCell and DeallocCell assert on it.
	/// </summary>
	private bool stated = false;
	private Transform poolRoot;
	private GameObjectPool cellPool;
	private Animation animationProto;

	private readonly Dictionary<CellType, GUICellProto> cellProto =
		new Dictionary<CellType, GUICellProto>();
	private readonly Dictionary<CellType, BaseCellPool> baseCellPools =
		new Dictionary<CellType, BaseCellPool>();

	public void Init(Transform poolRoot)
	{
		this.stated = true;
		this.poolRoot = poolRoot;

		using (new OProfiler(string.Format("Create pool for cells, reserve {0}", InitReserveForEachCellType)))
		{
			cellProto[CellType.CELL_TYPE_ADOBE] = protoAdobe.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_BLUE] = protoBlue.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_BOMB_ANY] = protoBombAny.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_DROP_BOTTOM] = protoDropBottom.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_GOLD] = protoGold.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_GREEN] = protoGreen.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_IRON] = protoIron.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_LIFE] = protoLife.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			// The match-any-attack type uses protoAny.
			cellProto[CellType.CELL_TYPE_MACTH_ANY_ATTACK] = protoAny.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_PURPLE] = protoPurple.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_RED] = protoRed.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);
			cellProto[CellType.CELL_TYPE_YELLOW] = protoYellow.GetComponentEx<GUICellProto>(ErrorBehaviour.LogError);

			cellPool = new GameObjectPool(protoCell);

			foreach (var item in cellProto)
			{
				// One base-sprite pool per mapped type; types without an entry never get a cell.
				baseCellPools[item.Key] = new BaseCellPool(item.Value.cellBase, poolRoot);
			}

			var main = protoCell.GetComponentEx<GUICell>(ErrorBehaviour.LogError);
			if (main != null)
			{
				// Keeps the shell prototype's Animation so clip lengths can be read without a live
				// cell.
				animationProto = main.root;
			}
		}
	}

	public GUICell AllocCell(CellType type, CellState state)
	{
		// Empty and unmapped types yield null.
		if(type == CellType.CELL_TYPE_EMPTY)
		{
			return null;
		}

		Global.Assert(stated);
		if (cellProto.ContainsKey(type))
		{
			GUICellProto proto = cellProto[type];

			var main = GameObjectUtil.SetParent(cellPool.Alloc(), poolRoot, false)
				.GetComponentEx<GUICell>(ErrorBehaviour.LogError);
			GameObject cell = null;
			GameObject moreState = null;
			GameObject overlayState = null;
			// A base sprite is taken only when the prototype has no replace object for this state:
			// freeze shows just its replace object, while a cross state keeps the base sprite and
			// adds an overlay.
			if (proto.IsBaseCellVisible(state))
			{
				cell = baseCellPools[type].Alloc();
			}
			// Normal and null states get no state objects; the others are instantiated fresh, not
			// pooled.
			if (proto.HasState(state))
			{
				moreState = TryInstantiate(proto.GetReplaceStateProto(state));
				overlayState = TryInstantiate(proto.GetOverlayStateProto(state));

				if (moreState != null)
				{
					// Added so the shell can drive the replace object's depth in MoveToTop.
					moreState.AddComponent<GUICellState>();
				}
			}

			main.Attach(this, cell, moreState, overlayState);

			main.Show(type, state);
			return main;
		}
		else
		{
			return null;
		}
	}

	public void DeallocCell(GUICell cell)
	{
		Global.Assert(stated);
		UnityEngine.Object pureCell;
		UnityEngine.Object replaceState;
		UnityEngine.Object overlayState;
		GameObject[] gfx;
		cell.Detach(out pureCell, out replaceState, out overlayState, out gfx);
		if(pureCell != null)
		{
			// Goes back to the pool of the cell's cellType, so that type must still be the one
			// Show stored at allocation.
			baseCellPools[cell.cellType].Dealloc(pureCell as GameObject);
		}
		if(replaceState != null)
		{
			Destroy(replaceState);
		}
		if(overlayState != null)
		{
			Destroy(overlayState);
		}
		if(gfx != null)
		{
			foreach(var go in gfx)
			{
				// Effect objects are destroyed here, not returned to their pools.
				Destroy(go);
			}
		}

		// The shell is returned last, after Detach has emptied it.
		cellPool.Dealloc(cell.mGameObject);
	}

	public void Release()
	{
		foreach (var item in baseCellPools)
		{
			item.Value.Release();
		}

		cellPool.Release();
	}

	public string GetRandomShowAnimationName()
	{
		// Null when no show animation names are configured.
		return showAnimationNames == null ? null : Rand.RandomSelect(showAnimationNames);
	}

	/// <summary>
	/// Length of the named clip on the shell prototype; 0 if Init found no prototype or the name is
	/// unknown.
	/// </summary>
	public float GetAnimationTime(string aniName)
	{
		if (animationProto != null)
		{
			AnimationState clip = animationProto[aniName];
			if (clip != null)
				return clip.length;
		}
		return 0;
	}

	/// <summary>
	/// Frees every pool when the factory is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		Release();
	}

	private static GameObject TryInstantiate(GameObject proto)
	{
		if (proto != null)
		{
			return Instantiate(proto) as GameObject;
		}
		return null;
	}
}
