/*
 * Shows the 3D chest for the chosen lottery type and plays its animations. LoadLotteryScene picks
 * the chest and location bundle by type, releases the previous location's resources and clones the
 * new location. PlayEnterAnimation then shows the chest and plays the enter animation followed by
 * a looping stand, while the roll animations play once and wait out their clip. OnEnable and
 * OnDisable hide everything, and OnDisable also destroys the cloned location and unloads its
 * resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Dravonix;
using Dravonix.Unity;

/// <summary>
/// 用于抽卡界面，管理3d模型的类
/// </summary>
public class GUILotteryScene : MonoBehaviour
{
	public Camera cameraLottery;
	public string cashLocation;
	public string friendLocation;
	public string vipLocation;
	
	public GameObject cashBox;
	public GameObject friendBox;
	public GameObject vipBox;
	public GameObject sceneBg;
	
	public string enterAnim;
	public string rollOneAnim;
	public string rollTenAnim;
	public string standAnim;
	
    [HasComponent(typeof(GUIVipLotteryCardScene))]
    public GameObject vip3dCardScene;
	
	/// <summary>
	/// Looked up once from the chest's children and then reused. OnEnable clears it, so the next
	/// visit looks it up again.
	/// </summary>
	private Animation boxAnimation;
	private GameObject lotteryBox;
	private string lotterySceneName;
	private GameObject sceneLocation;
    private GUIVipLotteryCardScene uiVipCardScene;

	void OnEnable()
	{
		// Cleared so that a different chest on this visit is not driven by the previous chest's
		// Animation.
		boxAnimation = null;
		HideBoxesAndBg();
	}
	
	void OnDisable()
	{
		if (sceneLocation != null) {
			Destroy(sceneLocation);
		}
		Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.Location);
		Bean<ResourceMan>.Instance.UnloadUnused();
		HideBoxesAndBg();
	}
	
	private void HideBoxesAndBg()
	{
		cashBox.SetActiveEx(false);
		friendBox.SetActiveEx(false);
		vipBox.SetActiveEx(false);
		sceneBg.SetActiveEx(false);
		vip3dCardScene.SetActiveEx(false);
	}
	
	public void SetSceneBgShow(bool beShow)
	{
		sceneBg.SetActiveEx(beShow);
	}
	
	/// <summary>
	/// Must run before PlayEnterAnimation, because it sets lotteryBox. The coroutine never yields a
	/// value, so all its work happens on the first step. A failed clone is only logged and leaves
	/// sceneLocation null.
	/// </summary>
	public IEnumerator LoadLotteryScene(LotteryType lotteryType)
	{
		ConnectLotteryBoxAndSceneName(lotteryType);
		// The previous Location marks are cleared before the new file is marked, so the single
		// LoadAndUnload call handles both.
		Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.Location);
		string file = BundlePath.GetByName(lotterySceneName);
		Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(file, ResourceMan.Reason.Location);
		Bean<ResourceMan>.Instance.LoadAndUnload();
		sceneLocation = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(file);
		if (sceneLocation == null) {
			LogMan.Error("Load Lottery Scene Fail: {0}", lotterySceneName);
			yield break;
		}
	}
	
	public IEnumerator PlayEnterAnimation()
	{
		lotteryBox.SetActiveEx(true);
		CheckAndExtractBoxAnimation();
		yield return PlayAnimation(enterAnim);
		yield return PlayStandAnimation();
	}

    public IEnumerator ShowVip3DCardScene(LotteryType lotteryType, ConfActivityLotteryWeight confActivity)
    {
	    if (lotteryType == LotteryType.LotteryType_VIP) {
            vip3dCardScene.SetActiveEx(true);
            uiVipCardScene = vip3dCardScene.GetComponentEx<GUIVipLotteryCardScene>();
	        if (uiVipCardScene != null) {
	            // The preview loads only when the activity lists cards to show, and confActivity
	            // must not be null.
	            if (confActivity.show_cards != null && confActivity.show_cards.Length > 0) {
	                yield return uiVipCardScene.LoadLotteryCardScene(confActivity);
	            }
	        } else {
                vip3dCardScene.SetActiveEx(false);
	        }
	    }
	    yield return null;
    }

    public void SetVip3DCardSceneShow(bool isShow)
    {
        vip3dCardScene.SetActiveEx(isShow);
        if (isShow && uiVipCardScene != null) {
            uiVipCardScene.ShowLotteryCardScene();
        }
    }
	
	public IEnumerator PlayStandAnimation()
	{
		// Starts the looping stand and returns after one frame, without waiting for it. Nothing
		// plays if the chest has no such clip.
		if (lotteryBox != null && boxAnimation != null && boxAnimation[standAnim] != null) {
	        boxAnimation.wrapMode = WrapMode.Loop;
			boxAnimation.Play(standAnim);
		}
		yield return null;
	}
	
	public IEnumerator PlayRollOneAnimation()
	{
		yield return PlayAnimation(rollOneAnim);
	}
	
	public IEnumerator PlayRollTenAnimation()
	{
		yield return PlayAnimation(rollTenAnim);
	}
	
	private IEnumerator PlayAnimation(string aniName)
	{
		CheckAndExtractBoxAnimation();
		if (lotteryBox != null && boxAnimation != null && boxAnimation[aniName] != null) {
	        boxAnimation.wrapMode = WrapMode.Once;
			boxAnimation.Play(aniName);
			
			// Waits the clip's length plus one second, so a 2 s clip holds the coroutine for 3 s.
			// A missing clip skips the wait.
			yield return new WaitForSeconds(boxAnimation[aniName].length + 1f);
		}
		yield return null;
	}
	
	private void CheckAndExtractBoxAnimation()
	{
		if (boxAnimation == null) {
			boxAnimation = lotteryBox.GetComponentInChildrenEx<Animation>();
		}
	}
	
	/// <summary>
	/// Types other than cash, friendship and VIP leave lotteryBox and lotterySceneName as set by
	/// the previous call.
	/// </summary>
	private void ConnectLotteryBoxAndSceneName(LotteryType lotteryType)
	{
		if (lotteryType == LotteryType.LotteryType_Cash) {
			lotteryBox = cashBox;
			lotterySceneName = cashLocation;
		} else if (lotteryType == LotteryType.LotteryType_FriendShip) {
			lotteryBox = friendBox;
			lotterySceneName = friendLocation;
		} else if (lotteryType == LotteryType.LotteryType_VIP) {
			lotteryBox = vipBox;
			lotterySceneName = vipLocation;
		}
	}
}
