/*
 * Pans and zooms an orthographic camera from drag, scroll, click and press messages, and through
 * public move and zoom calls. Zoom is turned into orthographicSize as 1/zoom on every Update.
 * Positions are kept inside soft and critical bounds, each blended between a min-zoom collider and
 * a max-zoom collider. Soft bounds resist with damping, and critical bounds clamp hard. Elastic
 * drag release, zoom and viewport moves run as coroutines, each wrapped with a Breaker that
 * StopAnim can break. Public members call Start first, so they work before Unity has called it.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Attaching this script to a camera allows to pan+zoom it's contents by responding to NGUI's drag and scroll wheel events.
/// </summary>

[RequireComponent(typeof(Camera))]
public class UIZoomViewport : MonoBehaviour
{
    /// <summary>
    /// Runs co inside the Co wrapper, so Break on b ends it at its next step, and records co on the
    /// breaker.
    /// </summary>
    Coroutine StartCoroutine(IEnumerator co, Breaker b)
    {
        var rst = StartCoroutine(Co(co, b));
        b.co = co;

        return rst;    
    }

    /// <summary>
    /// Checks the breaker both before and after MoveNext, so a Break made during the inner step
    /// keeps that step's yielded value from reaching Unity. Disposing the inner iterator runs its
    /// own finally blocks, which is how ViewportAnim's onFinish still runs when it is broken.
    /// </summary>
    IEnumerator Co(IEnumerator co, Breaker b)
    {
        try
        {
            while ((b == null || !b.isBroken) && co.MoveNext())
            {
                if (b != null && b.isBroken) 
                    break;
                
                yield return co.Current;
            }
        }
        finally
        {
            if (co is IDisposable)
                (co as IDisposable).Dispose();
        }
    }

    #region Hooks
    
    /// <summary>
    /// The bool is true when a call reports a target position and zoom. It is false on the
    /// per-frame updates from UpdateDragPosition and ViewportAnim.
    /// </summary>
    public event Action<Vector3, float, bool> OnViewportChanged;  // Invokes when viewport changed
    public event Action<bool>                 OnViewportAnim;     // Invokes when viewport anim occurred, true when start

    #endregion

    /// <summary>
    /// Update sets orthographicSize to 1/zoom, so zoom 2 shows half the world height that zoom 1
    /// shows.
    /// </summary>
    [NonSerialized]
    public float zoom = 1f, maxZoom = 3f, minZoom = 1f, clickZoom = 2f;   // Current zoom, max zoom, min zoom, and click zoom
    /// <summary>
    /// Share of the soft-bounds overshoot that is taken back on each drag update. With 0.95, a
    /// 2-unit overshoot is pulled back 1.9, and 0.1 stays visible.
    /// </summary>
    [NonSerialized]
    public float dampOutOfBounds = 0.95f;                          // Percentage amount that the map will move when goes out of the soft bound box

    // The bounds below are replaced by colliders since the collider rotates with the Y-axis while the Bounds struct does not

    [Tooltip("The cube bounds to be used as soft bounds at max zoom")] public Collider boundsSoftAtMaxZoom;
    [Tooltip("The cube bounds to be used as soft bounds at min zoom")] public Collider boundsSoftAtMinZoom;
    [Tooltip("The cube bounds to be used as critical bounds at max zoom")] public Collider boundsCritAtMaxZoom;
    [Tooltip("The cube bounds to be used as critical bounds at min zoom")] public Collider boundsCritAtMinZoom;

    // Used when truing to show bounds game object
    [Tooltip("Optional debug bounds on tracker at drag xor anim")] public BoxCollider debug;

    #region Private fields

    /// <summary>
    /// Speed at or below which DragElasticAnim and ViewportAnim stop looping.
    /// </summary>
    const float TOLERANCE = 0.01f;
    const float MaxDragSpeed = 3f;
    const float DragSmoothTime = .2f;
    const float MaxSpeed = 3f;
    const float ZoomTime = .3f;

    Camera    mCam;
    Transform mCamTrans;
    Vector3   mCamExtent;

    /// <summary>
    /// started lets Start run once, whether Unity calls it or a public member calls it first.
    /// </summary>
    bool      isDragging, started;
    /// <summary>
    /// One breaker per animation kind. StopAnim breaks all of them, and each Start*Anim creates a
    /// fresh breaker.
    /// </summary>
    Breaker   dragElasticAnimBreaker, zoomAnimBreaker, viewportAnimBreaker;
    /// <summary>
    /// Unconstrained drag target. The camera shows it only after the soft and critical constraints
    /// in UpdateDragPosition.
    /// </summary>
    Vector3   dragPos;

    #endregion

    #region Private Methods, Hooks, Event Handlers

    void Start()
    {
        if (started) return;
        started = true;

        mCam = GetComponent<Camera>();
        mCamTrans = mCam.transform;
        dragPos = mCamTrans.position;

        if (!mCam.isOrthoGraphic)
            Debug.LogWarning("UIZoomViewport only works with orthographic cameras");
    }

    void Update()
    {
        mCam.orthographicSize = 1f / zoom;
    }

    /// <summary>
    /// The delta is turned into a world offset and added to dragPos. UpdateDragPosition then places
    /// the camera within the bounds.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        Vector3 dragWorldMove = CameraDelta(delta);
        dragPos += dragWorldMove;

        UpdateDragPosition();

        if (OnViewportChanged != null)
            OnViewportChanged(mCamTrans.position, zoom, true);
    }

    /// <summary>
    /// Clamps the zoom to [minZoom, maxZoom]: at 2.8, a delta of +0.5 gives 3.3, which becomes 3.
    /// While a drag is in progress, the camera is not constrained here but on the next drag update.
    /// </summary>
    void OnZoom(float delta)
    {
        StopAnim();

        zoom += delta;

        if (zoom > maxZoom)
            zoom = maxZoom;
        if (zoom < minZoom)
            zoom = minZoom;

        if (!isDragging)
            UpdateDragPosition();

        if (OnViewportChanged != null)
            OnViewportChanged(mCamTrans.position, zoom, true);
    }

    /// <summary>
    /// Zoom into the clicked pos
    /// </summary>
    void OnClick(Vector3 mousePos)
    {
        StopAnim();
        isDragging = false;

        // A click animates only when the zoom is below clickZoom. The view is then centered on the
        // clicked world point at clickZoom and shifted inside the soft bounds for that zoom.
        if (!IsFullViewZoom())
        {
            float targetZoom = clickZoom;

            Vector3 vpClickPos = mCam.ScreenToWorldPoint(mousePos);  // Viewport pos of clicked pos

            Bounds targetBounds = GetViewportBoundsAtTarget(vpClickPos, targetZoom);

            targetBounds.center += ConstrianOffset(targetBounds.center, targetBounds.extents, GetBoundsSoftAtZoom(targetZoom));

            ViewportAnimEvent(true);
            StartMoveAnim(targetBounds, onFinish: () =>
            {
                ViewportAnimEvent(false);

                // The event fires once with the target when the animation starts and again when it
                // ends.
                if (OnViewportChanged != null)
                    OnViewportChanged(targetBounds.center, targetZoom, true);
            });

            if (OnViewportChanged != null)
                OnViewportChanged(targetBounds.center, targetZoom, true);
        }
    }

    /// <summary>
    /// Begin viewport dragging if press, and interplate back when released
    /// </summary>
    void OnPress(bool isPress)
    {
        // A press cancels animations and starts the drag from the camera's current position.
        // Releasing after a drag starts the elastic glide.
        if (isPress)
        {
            StopAnim();

            isDragging = true;
            dragPos = mCamTrans.position;
        }
        else if (isDragging)
        {
            isDragging = false;

            // The fling speed is clamped to length 3, and the target is placed 0.2 times that
            // speed ahead. A full-speed fling therefore aims 0.6 units past dragPos, and the
            // target is then pulled inside the soft bounds.
            Vector3 speed = CameraDelta(UIMultiTouchCamera.dragSpeed);
            if (speed.magnitude > MaxDragSpeed)
                speed = speed.normalized * MaxDragSpeed;

            Vector3 targetPos = dragPos + speed * DragSmoothTime;
            targetPos += ConstrianOffset(targetPos, CameraExtent, GetBoundsSoftAtZoom());

            StartDragAnim(targetPos, speed);

            if (OnViewportChanged != null)
                OnViewportChanged(targetPos, zoom, true);
        }
    }

    #endregion

    #region Properties

    public Vector3 position
    {
        get { Start(); return mCamTrans.position; }
        // Assigning animates toward the value at the current zoom; it does not jump.
        set { Start(); MoveTo(value, zoom); }
    }

    public bool IsDragging
    {
        get { return isDragging; }
    }

    #endregion

    #region Public methods (APIs)

    /// <summary>
    /// Moves the screen point to world point
    /// </summary>
    public void MoveScreenPointToPos(Vector2 screenPos, Vector3 worldPos, float targetZoom, bool immediate = false)
    {
        Start();

        MoveTo(CalcScreenPointToPos(screenPos, worldPos, targetZoom), targetZoom, immediate);
    }

    /// <summary>
    /// Returns the camera position at which worldPos will appear at screenPos once zoom becomes
    /// targetZoom. The offset from the screen center shrinks by zoom/targetZoom: at zoom 1 with
    /// target 2, a point 4 units right of center is 2 world units from center after the zoom.
    /// </summary>
    public Vector3 CalcScreenPointToPos(Vector2 screenPos, Vector3 worldPos, float targetZoom)
    {
        Start();

        var wpos = mCam.ScreenToWorldPoint(screenPos);
        var scrCenter = mCam.ScreenToWorldPoint(new Vector2(Screen.width / 2f, Screen.height / 2f));

        var worldOffset = (wpos - scrCenter) * zoom / targetZoom;  // not normalize to the center, but the targetzoom proportion

        var targetPos = mCamTrans.position + worldPos - (scrCenter + worldOffset);
        return targetPos;
    }

    /// <summary>
    /// Moves to position and zoom
    /// </summary>
    public void MoveTo(Vector3 target, float targetZoom, bool immediate = false)
    {
        Start();

        StopAnim();
        isDragging = false;

        Bounds targetBounds = GetViewportBoundsAtTarget(target, targetZoom);
        targetBounds.center += ConstrianOffset(targetBounds.center, targetBounds.extents, GetBoundsSoftAtZoom(targetZoom));

        // The immediate path sets the position and zoom directly, without raising OnViewportAnim
        // or OnViewportChanged.
        if (immediate)
        {
            var toPos = targetBounds.center;
            // Scaling by Vector2.one, which becomes (1,1,0), sets z to 0.
            toPos.Scale(Vector2.one);
            mCamTrans.position = toPos;
            zoom = targetZoom;
        }
        else
        {
            ViewportAnimEvent(true);
            StartMoveAnim(targetBounds, onFinish: () =>
            {
                ViewportAnimEvent(false);

                if (OnViewportChanged != null)
                    OnViewportChanged(targetBounds.center, targetZoom, true);
            });

            if (OnViewportChanged != null)
                OnViewportChanged(targetBounds.center, targetZoom, true);
        }
    }

    /// <summary>
    /// Return IEnumerator, caller can use 'yield return MoveToAnime(...)' to wait the anim done
    /// </summary>
    public IEnumerator MoveToAnim(Vector3 target, float targetZoom, float duration = -1)
    {
        Start();

        Bounds targetBounds = GetViewportBoundsAtTarget(target, targetZoom);
        targetBounds.center += ConstrianOffset(targetBounds.center, targetBounds.extents, GetBoundsSoftAtZoom(targetZoom));
        // Waits on the move coroutine, so the event below fires only after the animation ends, and
        // only if the caller keeps iterating. No OnViewportAnim events are raised here.
        yield return StartMoveAnim(targetBounds, duration);

        if (OnViewportChanged != null)
            OnViewportChanged(targetBounds.center, targetZoom, true);
    }

    /// <summary>
    /// Zoom to screen center
    /// </summary>
    /// <param name="targetZoom"></param>
    public void ZoomTo(float targetZoom)
    {
        // The zoom animates about the current position, and targetZoom is not clamped to minZoom
        // and maxZoom.
        Start();
        StopAnim();

        zoomAnimBreaker = new Breaker();
        StartCoroutine(ZoomAnim(targetZoom), zoomAnimBreaker);

        if (OnViewportChanged != null)
            OnViewportChanged(mCamTrans.position, targetZoom, true);
    }

    public Vector3 WorldToScreenPoint(Vector3 point)
    {
        return mCam.WorldToScreenPoint(point);
    }

    #endregion

    #region Utils

    /// <summary>
    /// Half-size of the view in world units, scaled by the camera rect. At 1920x1080 with a full
    /// rect and orthographicSize 0.5, this gives (0.889, 0.5, 0).
    /// </summary>
    private Vector3 CameraExtent
    {
        get
        {
            Vector2 extent = new Vector2((float) Screen.width / Screen.height, 1);
          
            extent.Scale(new Vector3(mCam.rect.width, mCam.rect.height));
            extent *= mCam.orthographicSize;
            return extent;
        }
    }

    /// <summary>
    /// World offset of the screen point at the center minus delta. Dragging a screen delta
    /// therefore moves the camera the opposite way in world space.
    /// </summary>
    private Vector3 CameraDelta(Vector3 delta)
    {
        var cd = NGUIToolsEx.Round(mCam.ScreenToWorldPoint(new Vector3(Screen.width / 2f - delta.x, Screen.height / 2f - delta.y)) - mCamTrans.position, 3);
        return cd;
    }
    private Coroutine StartDragAnim(Vector3 targetPos, Vector3 speed)
    {
        StopAnim();

        ShowDebugBounds(GetViewportBoundsAtTarget(targetPos, zoom));

        dragElasticAnimBreaker = new Breaker();
        return StartCoroutine(DragElasticAnim(new DragAnim() { current = dragPos, to = targetPos, speed = speed }), dragElasticAnimBreaker);
    }

    private Coroutine StartMoveAnim(Bounds target, float duration = -1, Action onFinish = null)
    {
        // A negative duration means the default, DragSmoothTime (0.2 s).
        if (duration < 0)
            duration = DragSmoothTime;

        StopAnim();

        ShowDebugBounds(target);

        viewportAnimBreaker = new Breaker();
        return StartCoroutine(ViewportAnim(target, duration, onFinish), viewportAnimBreaker);
    }

    /// <summary>
    /// Only sets the flags. Each coroutine stops when Co next steps it.
    /// </summary>
    private void StopAnim()
    {
	    if (dragElasticAnimBreaker != null)
		    dragElasticAnimBreaker.Break();

	    if (zoomAnimBreaker != null)
		    zoomAnimBreaker.Break();

        if (viewportAnimBreaker != null)
            viewportAnimBreaker.Break();
    }

    #region Anim

    /// <summary>
    /// A class, so SmoothDamp's ref speed field stays in the object across the coroutine's frames.
    /// </summary>
    class DragAnim
    {
        public Vector3 current;
        public Vector3 to;
        public Vector3 speed;
    }

    class Breaker
    {
        public bool isBroken = false;
        public IEnumerator co = null;
        public void Break()
        {
            isBroken = true;
        }
    }

    #region Coroutines


    /// <summary>
    /// Glides dragPos from the release point toward the target, starting at the fling speed, and
    /// re-applies the bounds each frame. The loop runs at least once and stops when the speed is
    /// 0.01 or less.
    /// </summary>
    IEnumerator DragElasticAnim(DragAnim anim)
    {
        do
        {
            anim.current = Vector3.SmoothDamp(anim.current, anim.to, ref anim.speed, DragSmoothTime, MaxDragSpeed, Time.deltaTime);
            dragPos = anim.current;
            UpdateDragPosition();
            yield return null;
        } while (anim.speed.magnitude > TOLERANCE);
    }

    /// <summary>
    /// Interpolates the zoom linearly over 0.3 s of Time.time, then sets it exactly to the target.
    /// </summary>
    IEnumerator ZoomAnim(float targetZoom)
    {
        float time = Time.time;
        float startZoom = zoom;
        while(Time.time < time + ZoomTime)
        {
            zoom = Mathf.Lerp(startZoom, targetZoom, (Time.time - time) / ZoomTime);
            yield return null;
        }
        zoom = targetZoom;
    }

    /// <summary>
    /// Animation the viewport to the specific bounds
    /// </summary>
    /// <param name="boundsTo">The target bounds</param>
    /// <param name="duration">Duration to animation to the target bounds</param>
    /// <param name="onFinish">Callback when animation done or interpretted</param>
    IEnumerator ViewportAnim(Bounds boundsTo, float duration, Action onFinish)
    {
        try
        {
            // Target minmax
            Vector3 toMin = boundsTo.min;
            Vector3 toMax = boundsTo.max;

            // From minmax
            var ext = CameraExtent;
            var baseZoom = zoom * ext.y * 2;
            Vector3 fromMin = mCamTrans.position - ext;
            Vector3 fromMax = mCamTrans.position + ext;

            float speed = 0; float p = 0;
            do
            {
                // The speed is capped at 2/duration. The loop ends when the speed falls to 0.01,
                // so p ends near 1, not necessarily at exactly 1.
                p = Mathf.SmoothDamp(p, 1f, ref speed, duration, 2f / duration);  // halve the speed

                // Position
                var curMin = Vector3.Lerp(fromMin, toMin, p);
                var curMax = Vector3.Lerp(fromMax, toMax, p);

                Vector3 pos = (curMin + curMax) / 2;
                pos.Scale(Vector2.one);

                mCamTrans.position = pos;

                // Zoom
                zoom = baseZoom / (curMax - curMin).y;

                if (OnViewportChanged != null)
                    OnViewportChanged(mCamTrans.position, zoom, false);

                yield return null;
            } while (Math.Abs(speed) > TOLERANCE);

        }
        finally
        {
            // Runs on normal completion and also after a Break, through Co's Dispose.
            if (onFinish != null)
                onFinish();
        }
    }
    #endregion

    /// <summary>
    /// Offset that NGUIMath.ConstrainRect returns for the rectangle center±extent against the
    /// bounds' min and max in x and y. Going through Vector2 drops z.
    /// </summary>
    private Vector3 ConstrianOffset(Vector2 center, Vector2 extent, Bounds bounds)
    {
        return NGUIMath.ConstrainRect(center - extent, center + extent, bounds.min, bounds.max);
    }

    /// <summary>
    /// Return the critical bounds at specific zoom level
    /// </summary>
    /// <param name="z">zoom</param>
    private Bounds GetBoundsCritAtZoom(float z = -1)
    {
        if (z < 0) z = zoom;

        var b = new Bounds();
        if (z <= minZoom)
        {
            b.center = boundsCritAtMinZoom.bounds.center;
            b.size = boundsCritAtMinZoom.bounds.size;
        }
        else if (z >= maxZoom)
        {
            b.center = boundsCritAtMaxZoom.bounds.center;
            b.size = boundsCritAtMaxZoom.bounds.size;
        }
        else
        {
            float percentage = (z - minZoom) / (maxZoom - minZoom);
            b.center = Vector3.Lerp(boundsCritAtMinZoom.bounds.center, boundsCritAtMaxZoom.bounds.center, percentage);
            b.size = Vector3.Lerp(boundsCritAtMinZoom.bounds.size, boundsCritAtMaxZoom.bounds.size, percentage);
        }

        return b;
    }

    /// <summary>
    /// Return the soft bounds at specific zoom level
    /// </summary>
    /// <param name="z">zoom</param>
    private Bounds GetBoundsSoftAtZoom(float z = -1)
    {
        if (z < 0) z = zoom;

        var b = new Bounds();
        if (z <= minZoom)
        {
            b.center = boundsSoftAtMinZoom.bounds.center;
            b.size = boundsSoftAtMinZoom.bounds.size;
        }
        else if (z >= maxZoom)
        {
            b.center = boundsSoftAtMaxZoom.bounds.center;
            b.size = boundsSoftAtMaxZoom.bounds.size;
        }
        else
        {
            float percentage = (z - minZoom) / (maxZoom - minZoom);
            b.center = Vector3.Lerp(boundsSoftAtMinZoom.bounds.center, boundsSoftAtMaxZoom.bounds.center, percentage);
            b.size = Vector3.Lerp(boundsSoftAtMinZoom.bounds.size, boundsSoftAtMaxZoom.bounds.size, percentage);
        }

        return b;
    }

    /// <summary>
    /// The view extent scales with 1/zoom, so the current extent is rescaled by zoom/targetZoom.
    /// For example, an extent of (1.78,1) at zoom 1 gives a size of (1.78,1) at zoom 2.
    /// </summary>
    private Bounds GetViewportBoundsAtTarget(Vector3 targetPos, float targetZoom)
    {
        return new Bounds
        {
            center = targetPos,
            size = CameraExtent * 2 * zoom / targetZoom
        };
    }

    /// <summary>
    /// Most of the soft overshoot is corrected for display, but that part is left in dragPos so the
    /// release glide can pull it back. The critical correction is applied both to the camera and to
    /// dragPos, so the drag cannot build up past the hard limit.
    /// </summary>
    private void UpdateDragPosition()
    {
        var softOffset = ConstrianOffset(dragPos, CameraExtent, GetBoundsSoftAtZoom());
        var dampDragPos = dragPos + softOffset * dampOutOfBounds;
        var critOffset = ConstrianOffset(dampDragPos, CameraExtent, GetBoundsCritAtZoom());
        dampDragPos += critOffset;

        dragPos += critOffset;  // To let the anim back

        dampDragPos.Scale(Vector2.one);  // Flatten zpos
        if (mCamTrans.position != dampDragPos)
            mCamTrans.position = dampDragPos;

        if (OnViewportChanged != null)
            OnViewportChanged(mCamTrans.position, zoom, false);
    }

    /// <summary>
    /// Moves and sizes only the debug collider, keeping the camera's z.
    /// </summary>
    private void ShowDebugBounds(Bounds b)
    {
        if (debug == null) return;

        var center = new Vector3(b.center.x, b.center.y, mCamTrans.position.z);

        debug.center = center;
        debug.size = b.size;
    }

    private void ViewportAnimEvent(bool start)
    {
        if (OnViewportAnim != null)
            OnViewportAnim(start);
    }

    /// <summary>
    /// True from clickZoom − 0.05 upward: with clickZoom 2, a zoom of 1.96 gives 2.01 &gt; 2, so
    /// the click does nothing.
    /// </summary>
    private bool IsFullViewZoom()
    {
        return zoom + 0.05 > clickZoom;  // Float number precision
    }

    #endregion

}

#endregion
