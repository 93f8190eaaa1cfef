/*
 * Represents one board cell on screen as a pooled shell that GUICellFactory fills. Attach hangs a
 * base sprite, a replace-state object and an overlay object under the animation root, Show sets
 * type and state and resets the look, and Detach hands the pieces back and clears the references
 * so the shell can be attached again. The movement calls share the isMoving flag, which is set
 * when a move starts and cleared in the tween or animation completion callback; starting another
 * move while it is set only logs a warning. Animations come from the legacy Animation on root,
 * with clip names from the factory, and from the base sprite's SpriteAnimation for stand, idle and
 * drag frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using UnityEngine;
using UIExtension = Dravonix.Unity.UIExtension;
using Object = UnityEngine.Object;

public class GUICell : MonoBehaviour
{
    /// <summary>
    /// Sprite depths used by MoveToTop: 10 lifts a highlighted cell's sprite and state above normal
    /// cells at 0.
    /// </summary>
    public const int DepthForHighLightCell = 10;
    public const int DepthForNormalCell = 0;

    /// <summary>
    /// Clip names played on the base sprite's SpriteAnimation, not on the legacy Animation.
    /// </summary>
    public const string StandAni = "single";
    public const string IdleAni1 = "loop01";
    public const string IdleAni2 = "loop02";

    public const string DragUpAni = "drag01";
    public const string DragDownAni = "drag02";
    public const string DragRightAni = "drag03";
    public const string DragLeftAni = "drag04";

    public Animation root;
    [System.NonSerialized]
    public Transform mTrans;
    [System.NonSerialized]
    public CellType cellType;
    [System.NonSerialized]
    public CellState cellState;
    [System.NonSerialized]
    public GameObject mGameObject;

    [System.NonSerialized]
    public Animation mAnim;

    /// <summary>
    /// Peak scale of PlayBubbleAni.
    /// </summary>
    public static readonly Vector3 HoverScale = new Vector3(1.2f, 1.2f, 1.2f);


    private Transform mChildRootTrans;

    /// <summary>
    /// Shared counter that gives each instance its own debugid for move warnings.
    /// </summary>
    private static int nextDebugId = 1;
    private GUICellFactory factory;
    private GameObject baseCell;
    private SpriteAnimation uiSpriteAni;
    private UISprite sprite;
	/// <summary>
	/// Set on the first Attach so the cached references are captured only once for a reused shell.
	/// </summary>
	private bool started = false;

    public bool HasDragAni
    {
        get
        {
            // Only normal-state cells whose type is one of the six colours (CELL_TYPE_ANY_6_COLOR) play the drag
            // sprite animation.
            return (cellType & CellType.CELL_TYPE_ANY_6_COLOR) != 0 &&
                   cellState == CellState.CELL_STATE_NORMAL;
        }
    }
    public void Attach(GUICellFactory factory, GameObject baseCell, GameObject state , GameObject overlayState)
    {
		// Caches the GameObject, transform and animation root; later Attach calls on the same
		// shell skip this.
		if (!started) {
			started = true;
			mGameObject = gameObject;
			mTrans = transform;
			mAnim = root;
			mChildRootTrans = root.transform;
		}
        // The asserts require a Detach since the last Attach, so pieces from a previous use are
        // never silently overwritten.
        Global.Assert(this.baseCell == null);
        Global.Assert(this.replaceState == null);
        Global.Assert(this.uiReplaceState == null);
       
        this.baseCell = baseCell;
        // Sprite and sprite animation are fetched with errors ignored; MoveToTop, PlayStandAni and
        // PlayDragAni check them for null.
        sprite = baseCell.GetComponentEx<UISprite>(ErrorBehaviour.Ignore);

        uiSpriteAni = baseCell.GetComponentEx<SpriteAnimation>(ErrorBehaviour.Ignore);

        GameObjectUtil.SetParent(baseCell, mChildRootTrans, true);

        // uiReplaceState is taken from the state object and stays null unless that object carries
        // GUICellState, which AllocCell adds to replace states.
        replaceState = state;
        GameObjectUtil.SetParent(state, mChildRootTrans, false);
		//如果状态容器是普通状态表现
        uiReplaceState = state.GetComponentEx<GUICellState>(ErrorBehaviour.Ignore);

        this.overlayState = overlayState;
        GameObjectUtil.SetParent(overlayState, mChildRootTrans, false);
        
        this.factory = factory;
    }
    /// <summary>
    /// Holds at most one effect per pool name; a second request for the same pool is ignored while
    /// the first is held. A non-negative timeToDestroy returns the effect to its pool after that
    /// many seconds; a negative one keeps it until DetachGfx or Detach.
    /// </summary>
    public void AttachGfx(GameObjectPool pool, float timeToDestroy = 1.0f)
    {
        if (gfx.ContainsKey(pool.name))
        {
            return;
        }

        GameObject attachGfx = pool.Alloc();
        if (attachGfx != null)
        {
            GameObjectUtil.SetParent(attachGfx, mChildRootTrans, false);
            gfx[pool.name] = attachGfx;

            if (timeToDestroy >= 0f)
            {
                Co.DeferredCall(() =>
                {
                    GameObject held;
                    // The deferred call frees the effect only if the dictionary still holds this
                    // exact instance; after DetachGfx, Detach or a replacement under the same name
                    // it does nothing, so the object is not returned to the pool twice.
                    if (attachGfx != null && gfx.TryGetValue(pool.name, out held) && held == attachGfx)
                    {
                        pool.Dealloc(attachGfx);
                        gfx.Remove(pool.name);
                        attachGfx = null;
                    }
                    
                }, timeToDestroy);
            }
        }
    }

    /// <summary>
    /// Returns the effect from this pool at once; nothing happens if none is held.
    /// </summary>
    public void DetachGfx(GameObjectPool pool)
    {
        if(gfx.ContainsKey(pool.name))
        {
            pool.Dealloc(gfx[pool.name]);
            gfx.Remove(pool.name);
        }
    }
    public void Detach(out UnityEngine.Object detachBaseCell,
                       out UnityEngine.Object detachState,
                       out UnityEngine.Object detachOverlayState,
                       out GameObject[] detachGfx)
    {
        WarningIfIsMoving();
        // Stopping tweens and sprite callbacks first keeps a pending completion from running on
        // the shell after its pieces are handed out.
        StopAllMoves();
        detachBaseCell = this.baseCell;
        detachState = this.replaceState;
        detachOverlayState = this.overlayState;
        // Effects are handed out as an array for the caller to dispose; clearing the fields below
        // lets the next Attach pass its asserts.
        detachGfx = gfx.Values.ToArray();

        this.baseCell = null;
        this.replaceState = null;
        this.uiReplaceState = null;
        this.overlayState = null;
        this.gfx.Clear();

    }

    /// <summary>
    /// Resets a reused shell: idle and stand animations restart, depth returns to normal, and scale
    /// and rotation return to identity, undoing bubble or highlight changes from an earlier use.
    /// </summary>
    public void Show(CellType type, CellState state)
    {
        this.cellType = type;
        this.cellState = state;
        PlayIdleAni();
        PlayStandAni();

        MoveToTop(false);

        mTrans.localScale = Vector3.one;
        mTrans.localRotation = Quaternion.identity;
    }

    public void Hide()
    {
        mGameObject.SetActiveEx(false);
    }

    private bool isMovedToTop = false;
    private bool isMoving = false;

    public void MoveToTop(bool toTop)
    {
        // isMovedToTop is also read by PlayRandomIdleAni, which stays still while the cell is
        // highlighted.
        isMovedToTop = toTop;

        if (sprite != null)
        {
            sprite.depth = toTop ? DepthForHighLightCell : DepthForNormalCell;
        }

        if (uiReplaceState != null)
        {
            uiReplaceState.SetDepthBase(toTop ? DepthForHighLightCell : DepthForNormalCell);
        }
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    /// <summary>
    /// Places the cell instantly; a running move is only warned about, not stopped.
    /// </summary>
    public void SetPosition(Vector3 newPos)
    {
        WarningIfIsMoving();
        mTrans.localPosition = newPos;
    }

    /// <summary>
    /// Tweens the local position over duration seconds; isMoving stays true until the tween's
    /// onFinished runs.
    /// </summary>
    public void MoveTo(Vector3 target, float duration)
    {
        WarningIfIsMoving();

        BeginMove();

		var twp = TweenPosition.Begin (mGameObject, duration, target);

        twp.onFinished = delegate(UITweener o)
        {
            EndMove();
        };
    }

    /// <summary>
    /// Drops by distance after delay using the configured gravity, then plays the factory's landing
    /// clip before clearing isMoving.
    /// </summary>
    public void DropTo(float delay, float distance)
    {
        WarningIfIsMoving();

        BeginMove();

        DropTweener tweener = DropTweener.Begin(mGameObject, Config.fightani.drop_gravity,
                                                distance, delay);

        tweener.onComplete = () =>
        {
            PlayLandAni();
            EndMove();
        };
    }

    /// <summary>
    /// The position changes only in the completion callback of the drag sprite clip, after the
    /// stand clip is restored, so the cell plays its drag frames in place and then snaps to newPos.
    /// </summary>
    public void DragMoveTo(Vector3 newPos, MoveDirection dir)
    {
        WarningIfIsMoving();
        BeginMove();

		PlayDragAni(dir, () =>
                             {
                                 PlayStandAni();
                                 mTrans.localPosition = newPos;
                                 EndMove();
                             });

    }

    private void BeginMove()
    {
        isMoving = true;
    }

    private void EndMove()
    {
        isMoving = false;
    }

    /// <summary>
    /// Taken from nextDebugId per instance: the first shell gets 1, the next 2, and so on.
    /// </summary>
    private readonly int debugid = nextDebugId++;

    private void WarningIfIsMoving()
    {
        if (isMoving)
        {
            LogMan.Warning("cell {0} ismoving", debugid);
        }
    }

    /// <summary>
    /// Tweeners are looked up on the shell itself and skipped if absent. isMoving is cleared here
    /// because the completion callbacks that would clear it no longer run.
    /// </summary>
    private void StopAllMoves()
    {
        TweenPosition tweenP = mGameObject.GetComponent(typeof (TweenPosition)) as TweenPosition;
        if (tweenP != null)
        {
            tweenP.Reset();
        }

        DropTweener drop = mGameObject.GetComponent(typeof (DropTweener)) as DropTweener;
        if (drop != null)
        {
            drop.Stop();
        }

        if (uiSpriteAni != null)
        {
            uiSpriteAni.ClearOnFinishCallback();
        }

        isMoving = false;
    }

    public void PlayBubbleAni()
    {
        // Scales up to 1.2 over 0.12 seconds, then back to 1 over another 0.12, 0.24 seconds in
        // all.
        UITweener tween = TweenScale.Begin(mGameObject, 0.12f, HoverScale);
        tween.onFinished = (tweenerP0) => TweenScale.Begin(mGameObject, 0.12f, Vector3.one);
    }

    public void PlayStandAni()
    {
        if (uiSpriteAni)
        {
            uiSpriteAni.PlayAnimation(StandAni,true);
        }
    }

    public void PlayRandomIdleAni()
    {
        if (isMovedToTop) // 防止在高亮cell的时候播放怪异動作
        {
            return;
        }

        // A random idle clip only replaces the stand clip; if another sprite clip such as a drag
        // is running, nothing changes. When Rand.Random() is below 0.3 loop01 plays, otherwise
        // loop02.
        if (uiSpriteAni && uiSpriteAni.Index == uiSpriteAni.GetAnimationIndex(StandAni))
        {
            if (Rand.Random() < 0.3)
            {
                uiSpriteAni.PlayAnimation(IdleAni1, false);
            }
            else
            {
                uiSpriteAni.PlayAnimation(IdleAni2, false);
            }
        }
    }
	/// <summary>
	/// Forces the factory's remove-tip clip to loop before playing it; these clip names come from
	/// the factory given to Attach, so a prior Attach is needed.
	/// </summary>
	public void PlayTipAni()
    {
        mAnim[factory.removeTipAnimationName].wrapMode = WrapMode.Loop;
        mAnim.Play(factory.removeTipAnimationName);
    }
    public void PlayIdleAni()
    {
        mAnim.Play(factory.idleAnimationName);
    }
    public void PlayLandAni()
    {
        mAnim.Play(factory.landAnimationName);
    }

    public void PlayBeforeRemoveAni()
    {
        mAnim.Play(factory.beforeRemoveAnimationName);
    }

    public void PlayShowAnimationByName(string anim)
    {
        if (mAnim != null)
        {
            mAnim.Play(anim);
        }
    }

    /// <summary>
    /// Returns 0 before the first Attach has cached mAnim.
    /// </summary>
    public float GetAnimationTime(string anim)
    {
        if (mAnim != null)
        {
            return mAnim.GetClip(anim).length;
        }
        return 0;
    }

    /// <summary>
    /// gfx is keyed by pool name; the three state fields hold the attached pieces until Detach
    /// clears them.
    /// </summary>
    private readonly Dictionary<string, GameObject> gfx = new Dictionary<string, GameObject>();
    private UnityEngine.GameObject replaceState;
    private Dravonix.Unity.GUICellState uiReplaceState;
    private UnityEngine.GameObject overlayState;
    
    /// <summary>
    /// Maps a direction to its drag clip, and any other value leaves aniName null. The callback is
    /// handed to the sprite animation and runs when its clip completes.
    /// </summary>
    private void PlayDragAni(MoveDirection dir, Action callback)
    {
        string aniName = null;
        switch (dir)
        {
            case MoveDirection.MOVE_LEFT:
                aniName = DragLeftAni;
                break;
            case MoveDirection.MOVE_RIGHT:
                aniName = DragRightAni;
                break;
            case MoveDirection.MOVE_DOWN:
                aniName = DragDownAni;
                break;
            case MoveDirection.MOVE_UP:
                aniName = DragUpAni;
            	break;
        }
        if(uiSpriteAni!=null)
            uiSpriteAni.PlayAnimation(aniName, true, callback);
    }
}
