/*
 * Holds the full-screen panel used to black out the screen between scenes. FadeIn locks the UI
 * cameras and fades the panel in over 0.2 s of real time; FadeOut unlocks them and fades it out.
 * Both return routines that the caller must run.
 */
using UnityEngine;
using System.Collections;

// 场景过渡时的黑屏操作
public class SceneFade: MonoBehaviour
{
	private static SceneFade instance;

	[HasComponent(typeof(UIPanel))] public GameObject panel;
	bool toShow;

	public static SceneFade Instance { get { return instance; } }

	void Awake()
	{
		Dravonix.Global.Assert(instance == null);
		instance = this;
        Dravonix.Unity.UIExtension.SetActiveEx(panel, true);		
	}

	public IEnumerator FadeIn()
	{
		Dravonix.Bean<Dravonix.Unity.UiMan>.Instance.LockCameras(Dravonix.Unity.UiMan.LockReason.SceneFade);
        return Dravonix.Unity.AnimationController.FadeIgnoreTimeScale.FadeIn(panel, 0.2f);
	}

	public IEnumerator FadeOut()
	{
		Dravonix.Bean<Dravonix.Unity.UiMan>.Instance.UnlockCameras(Dravonix.Unity.UiMan.LockReason.SceneFade);
        return Dravonix.Unity.AnimationController.FadeIgnoreTimeScale.FadeOut(panel, Dravonix.Unity.AnimationConst.DURAION_MODERATE);
	}
}
