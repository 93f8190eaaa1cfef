/*
 * Shows a team's 3D models under a rotating root: the first file at leader[0], the last at
 * leader[1], and those in between at member slots. ShowTeamModels lazily initialises, restarts the
 * rotation animator and lays out models. It compares each index of the new file list with the
 * previous one, discharges models whose file changed with an effect, and clones and places newly
 * loaded ones with a born effect. Dragging turns the root and pressing pauses the animator.
 * Disabling clears everything, so the next call rebuilds from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dravonix.Unity;
using Dravonix.UI;

[ExecuteInEditMode]
public class GUITeamMonsterView : MonoBehaviour {

	public GameObject monsterCamera;
	public GameObject teamRotationRoot;
	public float initTeamRotate;
	public Transform[] leader;
	public Transform[] member;
	public GameObject bgRoot;
	public string bornEffect;
	public string dischargeEffect;

	const float ANGULAR_SPEED = 0.5f;
	const float BORN_EFFECT_LIFETIME = 1.5f;

	tp_transformAnimator animator;
	GameObject[] loadedModels;
	Dravonix.UI.GameObjectPool bornEffectPool;
	Dravonix.UI.GameObjectPool dischargeEffectPool;
	string[] loadedFiles;
	bool start;

	/// <summary>
	/// modelEventListener, when given, is indexed in parallel with teamModelFiles.
	/// </summary>
	public void ShowTeamModels(string[] teamModelFiles, bool refreshPartner, GameObject[] modelEventListener = null) {
		Start ();
		animator.Start ();
		ShowTeamModel (teamModelFiles, refreshPartner, modelEventListener);
	}

	/// <summary>
	/// The start flag lets ShowTeamModels and OnDisable call this before Unity does, and ensures
	/// the setup runs once.
	/// </summary>
	protected void Start() {
		if (start) {
			return;
		}

		start = true;
		animator = teamRotationRoot.GetComponentEx<tp_transformAnimator>();

		var gameObjectTransform = teamRotationRoot.transform;
		gameObjectTransform.localEulerAngles = new Vector3 (0 ,initTeamRotate,0);
	}

	protected void OnEnable() {
		bgRoot.SetActive (false);
	}

	/// <summary>
	/// Clear releases both effect pools and nulls loadedFiles, so the next ShowTeamModels treats
	/// every slot as new.
	/// </summary>
	protected void OnDisable() {
		Start ();
		Clear ();

		// When this view gameobject being disabled by parent deactivating, the bgRoot may have been deactivated
		if (bgRoot != null)
			bgRoot.SetActive (true);
	}

	/// <summary>
	/// Auto-rotation stops while the view is pressed.
	/// </summary>
	protected void OnPress(bool pressed) {
		animator.enabled = !pressed;
	}

	protected void OnDrag(Vector2 delta) {
		// Yaw changes by -0.5 degrees per pixel of horizontal drag. For example, delta.x = 20
		// turns the root -10 degrees.
		teamRotationRoot.transform.localRotation *= Quaternion.Euler (0.0f, -ANGULAR_SPEED*delta.x, 0.0f);
		animator.Start ();		
	}

	void Clear() {
		if (bornEffectPool != null) {
			bornEffectPool.Release ();
			bornEffectPool = null;
		}

		if (dischargeEffectPool != null) {
			dischargeEffectPool.Release ();
			dischargeEffectPool = null;
		}


		if (loadedModels == null)
			return;

		foreach (var mod in loadedModels) {
			if (mod != null)
				GameObject.Destroy(mod);
		}
		loadedModels = null;
		loadedFiles = null;
	}

	void ShowTeamModel(string[] files, bool refreshPartner, GameObject[] modelEventListener) {
		using (new Dravonix.OProfiler ("load and layout models")) {
			LoadResource (files);

			// True right after a Clear. It is passed as noeffect, so the first layout places
			// models without the born effect.
			var indifferent = (loadedFiles == null);

			// Both arrays take the length of files at first use, and later calls index them by the
			// new files array.
			if (loadedFiles == null)
				loadedFiles = new string[files.Length];

			if (loadedModels == null)
				loadedModels = new GameObject[files.Length];

			for (int i = 0; i < files.Length; i++) {
				var file = files [i];
				// A slot whose file differs loses its old model through DischargeModel. This
				// includes a file set to null, which is then skipped below.
				bool changed = (file != loadedFiles [i]);

				if (changed && loadedModels [i] != null)
					DischargeModel (i);

				// A file whose bundle is not yet loaded leaves the slot empty for this call.
				if (file == null || !Dravonix.Bean<Dravonix.Unity.BundleLoader>.Instance.IsLoaded (file))
					continue;

				if (loadedFiles [i] != file) {
					var model = Dravonix.Bean<Dravonix.Unity.BundleLoader>.Instance.CloneLoaded<GameObject> (file);
					Dravonix.Global.Assert (model != null);
					loadedModels [i] = model;

					if (modelEventListener != null && modelEventListener [i] != null)
						Dravonix.Unity.UIEventUtils.ForwardAll (gameObject, modelEventListener [i]);
				}
			}

			// Models are placed only when their file changed, that is, when they were cloned this
			// call.
			if(loadedModels[0] != null && leader.Length > 0 && loadedFiles[0] != files[0])
			{
				ShowModelAt(loadedModels[0], leader[0], indifferent);
			}

			// refreshPartner re-places the last model, with the born effect, even when its file is
			// unchanged.
			if (loadedModels.Last () != null && leader.Length > 1) {
				if (loadedFiles.Last () != files.Last() || refreshPartner) {
					ShowModelAt(loadedModels.Last(), leader[1], indifferent);
				}
			}

			// With 5 files, i runs 0..2, putting files 1..3 at member[0..2]. File 4 went to
			// leader[1] above.
			for (int i = 0; i < loadedModels.Length - 2 && i < member.Length; i++) {
				if (loadedModels [i + 1] != null && loadedFiles [i + 1] != files [i + 1]) {
					ShowModelAt (loadedModels [i + 1], member [i], indifferent);
				}
			}

			loadedFiles = files;
		}
	}

	/// <summary>
	/// First marks every earlier TeamModel allocation for release, then marks each non-null file
	/// and both effects for allocation, and lets LoadAndUnload apply the marks.
	/// </summary>
	void LoadResource(IEnumerable<string> files) {
		Dravonix.Bean<Dravonix.Unity.ResourceMan>.Instance.MarkDelloc (Dravonix.Unity.ResourceMan.Reason.TeamModel);

		foreach (var file in files) {
			if (file != null) {
				Dravonix.Bean<Dravonix.Unity.ResourceMan>.Instance.MarkAllocMainAndDependent (file, Dravonix.Unity.ResourceMan.Reason.TeamModel);
			}
		}

		Dravonix.Bean<Dravonix.Unity.ResourceMan>.Instance.MarkAllocMainAndDependent (Dravonix.BundlePath.GetByName (bornEffect), Dravonix.Unity.ResourceMan.Reason.TeamModel);
		Dravonix.Bean<Dravonix.Unity.ResourceMan>.Instance.MarkAllocMainAndDependent (Dravonix.BundlePath.GetByName (dischargeEffect), Dravonix.Unity.ResourceMan.Reason.TeamModel);

		Dravonix.Bean<Dravonix.Unity.ResourceMan>.Instance.LoadAndUnload ();
	}

	/// <summary>
	/// Returns the effect prefab only if its bundle is already loaded, otherwise null.
	/// </summary>
	GameObject LoadEffect(string effectName) {
		var file = Dravonix.BundlePath.GetByName (effectName);

		if (Dravonix.Bean<Dravonix.Unity.BundleLoader>.Instance.IsLoaded (file))
			return Dravonix.Bean<Dravonix.Unity.BundleLoader>.Instance.GetLoadedMainAsset<GameObject> (file);

		return null;
	}

	/// <summary>
	/// Index 0 maps to leader[0] and 1..member.Length to member[index-1], while other indices map
	/// to leader[1]. With 3 members, index 4 gives leader[1]. If the effect cannot be loaded, the
	/// model is destroyed without it.
	/// </summary>
	void DischargeModel(int index) {
		if (dischargeEffectPool == null) {
			var prefab = LoadEffect (dischargeEffect);

			if (prefab == null) {
				Dravonix.LogMan.Error("Cannot load effect {0}", dischargeEffect);
				GameObject.Destroy (loadedModels [index]);
				loadedModels [index] = null;
				return;
			}

			dischargeEffectPool = new Dravonix.UI.GameObjectPool(LoadEffect (dischargeEffect));
		}

		Transform pos;
		
		if (index == 0) {
			pos = leader [0];
		} else if(index>0 && index <= member.Length){
			pos = member [index - 1];
		}
		else{
			pos = leader [1];
		}

		// The effect goes back to the pool through DeferredDelloc after BORN_EFFECT_LIFETIME (1.5
		// s).
		var effect = dischargeEffectPool.Alloc ().DeferredDelloc (dischargeEffectPool, BORN_EFFECT_LIFETIME);
		pos.gameObject.AddChild (effect);

		GameObject.Destroy (loadedModels [index]);
		loadedModels [index] = null;
	}

	/// <summary>
	/// The model is parented and its stand animation played even when the born effect is missing or
	/// noeffect is set.
	/// </summary>
	void ShowModelAt(GameObject obj, Transform pos, bool noeffect) {
		if (bornEffectPool == null) {
			var prefab = LoadEffect (bornEffect);

			if (prefab == null) {
				Dravonix.LogMan.Error("Cannot load effect {0}", bornEffect);
				// If the spawn effect is not loaded, the model is still attached, without the
				// effect.
			} else {
				bornEffectPool = new Dravonix.UI.GameObjectPool(prefab);
			}
		}
		
		pos.gameObject.AddChild (obj);

		if (!noeffect && bornEffectPool != null) {
			var effect = bornEffectPool.Alloc ().DeferredDelloc (bornEffectPool, BORN_EFFECT_LIFETIME);
			pos.gameObject.AddChild (effect);
		}

		var anim = obj.GetComponentInChildrenEx<Animation>(Dravonix.ErrorBehaviour.LogWarn, Dravonix.ErrorBehaviour.LogWarn, false);
		if (anim != null)
			anim.Play (Dravonix.Config.cardconst.stand_animation);
	}
}
