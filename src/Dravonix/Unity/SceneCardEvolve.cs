/*
 * Runs the card evolve screen as an additive UI scene and shows two models. CardEvolveAnim loads
 * the scene or shows it again, loads both cards' model bundles, sets the before and after star
 * rows, and fills the property panel. It then parents clones of the base and new models under
 * their roots and waits on the next button and on the animator's end state.
 */
using System.Collections;
using UnityEngine;

namespace Dravonix.Unity
{
	public class SceneCardEvolve : Bean<SceneCardEvolve>, IUIScene
	{
		[LeakCheck] private GUICardEvolveAnimation gui = null;
		
		public string GetSceneFile()
		{
			return ScenePath.GetExternalSceneFileById(SceneId.SCENE_CARD_EVOLVE);
		}

		public SceneType GetSceneType()
		{
			return SceneType.SCENE_TYPE_ADDITIVE;
		}

		public void SetUi(GUICardEvolveAnimation gui)
		{
			this.gui = gui;
		}
		
		/// <summary>
		/// Ignores any GUI other than the registered one, so an old GUI leaving keeps the current
		/// one.
		/// </summary>
		public void ClearUi(GUICardEvolveAnimation gui)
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
		
		public IEnumerator CardEvolveAnim(DataCard baseCard, DataCard newCard)
		{
			if (gui == null)
			{
				yield return Bean<UISceneMan>.Instance.LoadIfNeed(this);
			}
			else
			{
				gui.SetActiveEx(true);
			}
			// Both models are marked for the SingleModel reason before a single LoadAndUnload
			// applies them, since both clones below need their bundles.
			Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.SingleModel);
			string fileSource = BundlePath.GetByName(baseCard.Conf.model);
			Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(fileSource, ResourceMan.Reason.SingleModel);
			string fileTarget = BundlePath.GetByName(newCard.Conf.model);
			Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(fileTarget, ResourceMan.Reason.SingleModel);
			Bean<ResourceMan>.Instance.LoadAndUnload();
			int srcStar = baseCard.Conf.star;
			int dstStar = newCard.Conf.star;
			int srcBgsNum = gui.beforeBgStars.Length;
			int srcStarsNum = gui.beforeStars.Length;
			// For the before row, with five of each, star 2 shows backgrounds 0-3 and stars 0-1,
			// and star 5 shows only star 4. Other sizes hide everything. The after row follows the
			// same rule.
			if (srcBgsNum == 5 && srcStarsNum == 5)
			{
				bool showBg = srcStar > 0 && srcStar < 5;
				gui.beforeBgStars[0].SetActiveEx(showBg);
				gui.beforeBgStars[1].SetActiveEx(showBg);
				gui.beforeBgStars[2].SetActiveEx(showBg);
				gui.beforeBgStars[3].SetActiveEx(showBg);
				gui.beforeStars[0].SetActiveEx(srcStar > 0 && srcStar < 5);
				gui.beforeStars[1].SetActiveEx(srcStar > 1 && srcStar < 5);
				gui.beforeStars[2].SetActiveEx(srcStar > 2 && srcStar < 5);
				gui.beforeStars[3].SetActiveEx(srcStar > 3 && srcStar < 5);
				gui.beforeStars[4].SetActiveEx(srcStar == 5);
			}
			else
			{
				for(int i = 0; i < srcBgsNum; ++i)
				{
					gui.beforeBgStars[i].SetActiveEx(false);
				}
				for(int i = 0; i < srcStarsNum; ++i)
				{
					gui.beforeStars[i].SetActiveEx(false);
				}
			}
			int dstBgsNum = gui.afterBgStars.Length;
			int dstStarsNum = gui.afterStars.Length;
			if (dstBgsNum == 5 && dstStarsNum == 5)
			{
				bool showBg = dstStar > 0 && dstStar < 5;
				gui.afterBgStars[0].SetActiveEx(showBg);
				gui.afterBgStars[1].SetActiveEx(showBg);
				gui.afterBgStars[2].SetActiveEx(showBg);
				gui.afterBgStars[3].SetActiveEx(showBg);
				gui.afterStars[0].SetActiveEx(dstStar > 0 && dstStar < 5);
				gui.afterStars[1].SetActiveEx(dstStar > 1 && dstStar < 5);
				gui.afterStars[2].SetActiveEx(dstStar > 2 && dstStar < 5);
				gui.afterStars[3].SetActiveEx(dstStar > 3 && dstStar < 5);
				gui.afterStars[4].SetActiveEx(dstStar == 5);
			}
			else
			{
				for(int i = 0; i < dstBgsNum; ++i)
				{
					gui.afterBgStars[i].SetActiveEx(false);
				}
				for(int i = 0; i < dstStarsNum; ++i)
				{
					gui.afterStars[i].SetActiveEx(false);
				}
			}
			try
			{
				var property = gui.infoRoot.GetComponentInChildrenEx<GUIUpgradeProperty>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn);
				if(property)
				{
					property.SetCardInfo(baseCard, newCard);
				}
				var monSource = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(fileSource);
				// The nested usings tie each clone to its block, so on exit the target clone is
				// released first and then the source.
				using (GameObjectUtil.AutoDestroy( monSource ))
				{
					var monTarget = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(fileTarget);
					using (GameObjectUtil.AutoDestroy( monTarget ))
					{
						monSource.transform.parent = gui.monsterSourceRoot;
						monSource.transform.localPosition = Vector3.zero;
						monSource.transform.localRotation = Quaternion.identity;
						monSource.transform.localScale = Vector3.one;
						monSource.SetActive(true);
						// Only the configured stand animation is started; a model without that
						// clip stays still.
						var anim = monSource.GetComponentInChildrenEx<Animation>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn);
						string animName = Config.cardconst.stand_animation;
						if(anim != null && anim[animName] != null)
						{
							anim.clip = anim[animName].clip;
							anim.playAutomatically = true;
							anim.Play(animName);
						}		
						monTarget.transform.parent = gui.monsterEvolveRoot;
						monTarget.transform.localPosition = Vector3.zero;
						monTarget.transform.localRotation = Quaternion.identity;
						monTarget.transform.localScale = Vector3.one;
						monTarget.SetActive(true);
						anim = monTarget.GetComponentInChildrenEx<Animation>(ErrorBehaviour.LogError, ErrorBehaviour.LogWarn);
						// The target gets its stand clip and autoplay but no Play call, unlike the
						// source.
						if(anim != null && anim[animName] != null)
						{
							anim.clip = anim[animName].clip;
							anim.playAutomatically = true;
						}		
						var r = new WaitResult();
						gui.btnNext.ResetOnClick();
						gui.btnNext.OnClick(()=>{r.SetFinish();});
						yield return r.Wait();
						var state = gui.anim.GetCurrentAnimatorStateInfo(0);
						// If the animator is already in the end state at the first click, the
						// method ends at once; otherwise it checks every 0.3 s until the animator
						// gets there.
						if(state.IsName(gui.endStateName))
						{
							yield break;
						}
						while(!state.IsName(gui.endStateName))
						{
							yield return new WaitForSeconds(0.3f);
							state = gui.anim.GetCurrentAnimatorStateInfo(0);
						}
						// After the end state the property panel jumps to its final values, and a
						// second click closes the screen.
						property.GoToEndState();
						gui.btnNext.ResetOnClick();
						r = new WaitResult();
						gui.btnNext.OnClick(()=>{r.SetFinish();});
						yield return r.Wait();
					}
				}
			}
			finally
			{
				// Hides the GUI on every exit, so the next run shows it again instead of reloading
				// the scene.
				gui.SetActiveEx(false);
			}
		}
	}
}
