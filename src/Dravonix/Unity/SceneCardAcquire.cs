/*
 * Runs the card acquisition screen as an additive UI scene. The scene's GUI registers itself
 * through SetUi, and that field also serves as the awake flag. CardAcquiredAnim loads the scene or
 * shows it again, swaps in the card's model bundle, sets the stars and the tip, shows a clone of
 * the model, and then waits on the next button.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
	public class SceneCardAcquire : Bean<SceneCardAcquire>, IUIScene
	{
		[LeakCheck] private GUICardAcquire gui = null;
		
		public string GetSceneFile()
		{
			return ScenePath.GetExternalSceneFileById(SceneId.SCENE_CARD_ACQUIRE);
		}

		public SceneType GetSceneType()
		{
			return SceneType.SCENE_TYPE_ADDITIVE;
		}

		public void SetUi(GUICardAcquire gui)
		{
			this.gui = gui;
		}
		
		/// <summary>
		/// Clears only when the same GUI is passed, so an old GUI leaving does not drop a newer
		/// one.
		/// </summary>
		public void ClearUi(GUICardAcquire gui)
		{
			if (this.gui == gui)
				this.gui = null;
		}

		public bool IsSceneAwaken()
		{
			return gui != null;
		}

		public void DestroyScene()
		{
			if (gui != null)
			{
				Object.Destroy(gui.gameObject);
				gui = null;
			}
		}
		
		public IEnumerator CardAcquiredAnim(DataCard card)
		{
			// A missing GUI means the scene is not loaded; an existing one was only hidden by the
			// finally block of an earlier run.
			if (gui == null)
			{
				yield return Bean<UISceneMan>.Instance.LoadIfNeed(this);
			}
			else
			{
				gui.SetActiveEx(true);
			}
			MusicPlayer.Instance.PlayMusic(Config.music.new_card, false);
			// Marks earlier SingleModel resources for release, marks this card's model and its
			// dependencies, then applies both, because the clone further down takes this file from
			// the bundle loader.
			Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.SingleModel);
			string file = BundlePath.GetByName(card.Conf.model);
			Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(file, ResourceMan.Reason.SingleModel);
			Bean<ResourceMan>.Instance.LoadAndUnload();
			int star = card.Conf.star;
			int bgNum = gui.bgStars.Length;
			int starEffectNum = gui.effectStars.Length;
			// With exactly five of each, star 3 shows backgrounds 0-3 and effects 0-2, star 5
			// hides those backgrounds and shows only effect 4, and star 0 hides everything this
			// branch sets. Any other array size hides every star.
			if (bgNum == 5 && starEffectNum == 5)
			{
				bool showBg = star > 0 && star < 5;
				gui.bgStars[0].SetActiveEx(showBg);
				gui.bgStars[1].SetActiveEx(showBg);
				gui.bgStars[2].SetActiveEx(showBg);
				gui.bgStars[3].SetActiveEx(showBg);
				gui.effectStars[0].SetActiveEx(star > 0 && star < 5);
				gui.effectStars[1].SetActiveEx(star > 1 && star < 5);
				gui.effectStars[2].SetActiveEx(star > 2 && star < 5);
				gui.effectStars[3].SetActiveEx(star > 3 && star < 5);
				gui.effectStars[4].SetActiveEx(star == 5);
			}
			else
			{
				for(int i = 0; i < bgNum; ++i)
				{
					gui.bgStars[i].SetActiveEx(false);
				}
				for(int i = 0; i < starEffectNum; ++i)
				{
					gui.effectStars[i].SetActiveEx(false);
				}
			}
			string tip = string.Empty;
			CardAddResult playerCard = card.CardAddResult;
			if(playerCard.type == CardAddResult.AddTye.ADD_WITH_LOWER_CARD_THROWED)
			{
				tip = Locale.L("mainmenu.card.acquire.tip.0", card.CardAddResult.count.ToString() );
			}
			else if(playerCard.type == CardAddResult.AddTye.THROWED_BY_HIGHER_CARD)
			{
				tip = Locale.L("mainmenu.card.acquire.tip.1", card.CardAddResult.count.ToString() );
			}
			gui.cardTipLabel.SetTextEx( tip );
			
			gui.infoRoot.SetActiveEx(false);
			gui.clickNextTip.SetActiveEx(true);
			// The finally hides the GUI and restores the looping main menu music on every exit,
			// including the early break.
			try
			{
				var mon = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(file);
				using (GameObjectUtil.AutoDestroy( mon ))
				{
					mon.transform.parent = gui.monsterRoot;
					mon.transform.localPosition = Vector3.zero;
					mon.transform.localRotation = Quaternion.identity;
					mon.transform.localScale = Vector3.one;
					NGUITools.SetLayer(mon, gui.gameObject.layer);
					mon.SetActive(true);
					var anim = mon.GetComponentInChildrenEx<Animation>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn);
					string animName = Config.cardconst.stand_animation;
					if(anim != null && anim[animName] != null)
					{
						anim.clip = anim[animName].clip;
						anim.playAutomatically = true;
						anim.Play(animName);
					}		
					var r = new WaitResult();
					// Clearing first keeps a handler from an earlier run from finishing this wait.
					gui.btnNext.ResetOnClick();
					gui.btnNext.OnClick(()=>{r.SetFinish();});
					var mcard = gui.cardIcon.GetComponentEx<GUICardUpgradeMaterialCard>(ErrorBehaviour.LogError);
					var icon = mcard.cardIcon.GetComponentEx<GUICardIcon>(ErrorBehaviour.LogError);
					icon.SetAtlasAndSprite(card.Icon);
					mcard.ShowCard(card);
					yield return r.Wait();
					// On the first click, if layer 0 is already in the end state, the method
					// lingers 0.75 s and finishes; otherwise it plays end and waits for a second
					// click.
					var state = gui.anim.GetCurrentAnimatorStateInfo(0);
					if(state.IsName("end"))
					{
						yield return new WaitForSeconds(0.75f);
						yield break;
					}
					gui.anim.Play("end");
					gui.btnNext.ResetOnClick();
					r = new WaitResult();
					gui.btnNext.OnClick(()=>{r.SetFinish();});
					yield return r.Wait();
				}
			}
			finally
			{
				gui.SetActiveEx(false);
				MusicPlayer.Instance.PlayMusic(Config.music.main_menu, true);
			}
		}
	}
}
