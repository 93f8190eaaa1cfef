/*
 * Hosts pooled fight effects: Init hands its own transform to the factory as the clone root and
 * caches it for ShowAtPos, so Init must come first. ShowObjectFromPool takes an object from a
 * pool, schedules its return after delayToDealloc, and shows it at pos. Release and OnDestroy both
 * forward to the factory, whose released flag makes the second call do nothing.
 */
using UnityEngine;
using Dravonix.UI;
using Dravonix.Unity;
using Dravonix;

public class GUIFightGFXLayer : MonoBehaviour 
{
    #region Fields
    [System.NonSerialized]
    public GUIFightGFXFactory uiFactory;
    #endregion

    #region Inspector
    [HasComponent(typeof(GUIFightGFXFactory))]
	public GameObject factory;
    #endregion

    #region UI
    public void Init()
    {
        uiFactory = factory.GetComponentEx<GUIFightGFXFactory>(ErrorBehaviour.LogError);
        uiFactory.Init(transform);

        mTrans = transform;
    }

    public void ShowAtPos(GameObject go, Vector2 pos)
    {
        Transform t = go.transform;
        t.parent = mTrans;
        t.localScale = Vector3.one;
        t.localPosition = pos;

        go.SetActiveEx(true);
    }
    
    public void ShowObjectFromPool(GameObjectPool pool, Vector2 pos, float delayToDealloc)
    {
        var obj = pool.Alloc();

        Co.DeferredCall(()
            =>
                {
                    pool.Dealloc(obj);
                }, delayToDealloc);

        ShowAtPos(obj, pos);
    }
    
    public void Release()
    {
        uiFactory.Release();
    }

    #endregion

    #region Monobehavior_Impl
    protected void OnDestroy()
    {
        uiFactory.Release();
    }
    #endregion

    #region Private
    private Transform mTrans;
    #endregion
}
