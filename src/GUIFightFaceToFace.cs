/*
 * Stages a face-to-face cutscene on top of the dungeon view. Play blends the dungeon camera onto
 * this object's camera anchor over one second. It then copies the staged camera and npc poses onto
 * the dungeon camera and monsters every frame until Finish sets finished, and finally blends back.
 * SetUI must run before Play, because it fills dungeonCameraPos, dungeonNPC and monsterCount from
 * the GUIFight. The model loaders mark bundles with ResourceMan, apply them in one LoadAndUnload
 * pass, and clone the loaded models under the player slots or loadList anchors.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using Dravonix;
using Dravonix.Unity;

public class GUIFightFaceToFace : MonoBehaviour
{
	public GameObject npc;
	public GameObject[] players;
	public GameObject cameraPos;
	public GameObject[] loadList;

	GUIDungeonScene dungeonScene;

	GameObject dungeonCameraPos;
	GameObject dungeonNPC;

	int monsterCount;

	GUIFight uiFight;
	List<GameObject> playerModelList;

	/// <summary>
	/// Starts true, so the sync loop in UpdateTransforms runs only after Play clears it, and stops
	/// on the next frame after Finish sets it again.
	/// </summary>
	bool finished = true;

	/// <summary>
	/// Expects a query-style string such as "target=load2&amp;anim=attack", which crossfades clip
	/// attack on loadList[2]; "all" reaches both the npc pair and every player, and a missing key
	/// does nothing.
	/// </summary>
	public void PlayModelAnimation (string animParams)
    {
		var d = GetParams(animParams);
		if (!d.ContainsKey("target") || !d.ContainsKey("anim")) return;

		if (d["target"] == "npc" || d["target"] == "all") {
			// Both the dungeon's first monster and the staged npc get the clip, so whichever one
			// is visible animates.
			PlaySingleAnimation(dungeonNPC, d["anim"]);
            PlaySingleAnimation(npc, d["anim"]);
		}

		if (d["target"] == "players" || d["target"] == "all") {
			foreach (var p in players) {
                PlaySingleAnimation(p, d["anim"]);
			}
		}

		if (d["target"].StartsWith("load")) {
			// The text after "load" must be an integer; an index outside loadList is ignored.
			int index = int.Parse(d["target"].Substring(4));
			if (index >= 0 && index < loadList.Length) {
				PlaySingleAnimation(loadList[index], d["anim"]);
			}
		}
	}

	public void StartConversation (int id)
	{
		ShowConversation(id);
		if (id > 0) PauseAnimation();
	}

	public void Finish()
	{
		finished = true;
	}

	/// <summary>
	/// Records each monster's starting localPosition once, then each frame places it at that offset
	/// plus the npc's localPosition, so the group keeps its formation while following the npc; e.g.
	/// offset (1,0,0) with npc at (0,0,5) gives (1,0,5).
	/// </summary>
	IEnumerator UpdateTransforms()
	{
		if (dungeonCameraPos == null || cameraPos == null
           || dungeonNPC == null || npc == null) yield break;

		var offsets = new List<Vector3>();
		for (int i = 0; i < monsterCount; ++i) {
			var m = GetMonster(i);
			// One offset per index, so offsets[i] always matches monster i; a missing monster gets zero.
			offsets.Add(m != null ? m.localPosition : Vector3.zero);
		}

		while (!finished) {
			dungeonCameraPos.transform.position = cameraPos.transform.position;
			dungeonCameraPos.transform.rotation = cameraPos.transform.rotation;
			dungeonNPC.transform.position = npc.transform.position;
			dungeonNPC.transform.rotation = npc.transform.rotation;
			// The dungeon npc is hidden whenever the staged npc is inactive.
			dungeonNPC.SetActive(npc.activeInHierarchy);

			for (int i = 0; i < monsterCount; ++i) {
				var m = GetMonster(i);
				if (m != null) {
					m.transform.localPosition = offsets[i] + npc.transform.localPosition;
					m.transform.localRotation = npc.transform.localRotation;
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Speed 0 freezes every clip on this object's Animation in place; ResumeAnimation sets speed 1
	/// after the conversation ends.
	/// </summary>
	void PauseAnimation()
	{
		foreach (AnimationState s in animation)
		{
			s.speed = 0;
		}
	}

	void ResumeAnimation()
	{
		foreach (AnimationState s in animation)
		{
			s.speed = 1;
		}
	}

	/// <summary>
	/// A null target, a missing Animation or a missing clip is silently skipped.
	/// </summary>
	void PlaySingleAnimation(GameObject target, string animName)
	{
        if (target == null) return;
		var anim = target.GetComponentInChildren<Animation>();
		if (anim != null && anim.GetClip(animName) != null) {
			anim.CrossFade(animName);
		}
	}

	/// <summary>
	/// Splits on '&amp;' and then '='; tokens without exactly one '=' are dropped and later keys
	/// overwrite earlier ones, so "a=1&amp;b&amp;c=2=3&amp;a=4" gives {a:"4"}, and null or empty
	/// gives an empty map.
	/// </summary>
	Dictionary<string, string> GetParams (string strParams)
	{
		var result = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(strParams)) return result;
		string[] tokens = strParams.Split(new char[]{'&'});
		foreach (var t in tokens) {
			string[] kv = t.Split(new char[]{'='});
			if (kv.Length == 2) {
				result[kv[0]] = kv[1];
			}
		}

		return result;
	}

	// Use this for initialization
	void Start ()
	{
		// Keeps the timeline still until Play starts it.
		animation.playAutomatically = false;
	}

	public IEnumerator Play ()
	{
		var posFrom = dungeonCameraPos.transform.position;
		var rotFrom = dungeonCameraPos.transform.rotation;
		var posTo = cameraPos.transform.position;
		var rotTo = cameraPos.transform.rotation;

		// The timeline starts together with the first camera blend.
		animation.Play();
		yield return MoveCamera(posFrom, rotFrom, posTo, rotTo);

		// Must be cleared before UpdateTransforms, or its loop exits at once.
		finished = false;
		yield return UpdateTransforms();

		yield return MoveCamera(posTo, rotTo, posFrom, rotFrom);
		// MoveCamera dragged cameraPos along with each blend, so the anchor is put back where it
		// started.
		cameraPos.transform.position = posTo;
		cameraPos.transform.rotation = rotTo;
	}

	public void SetUI(GUIFight uiFight)
	{
		this.uiFight = uiFight;
		// With no scene root, the camera, npc and monster count stay unset.
		dungeonScene = uiFight.dungeonSceneMan.currentScene.root;
		if (dungeonScene != null) {
			dungeonCameraPos = uiFight.uiDungeonContainer.cameraDungeon.gameObject;
			var monsterList = uiFight.dungeonSceneMan.currentScene.monsterList;
			monsterCount = monsterList.Count;
			if (monsterList.Count > 0) {
				// An empty monster list leaves dungeonNPC null, which makes UpdateTransforms
				// return at once.
				dungeonNPC = monsterList[0].gameObject;
			}
		}
	}

	/// <summary>
	/// Uses only the first min(cards, slots) cards, e.g. 5 cards and 3 slots use 3; a null card
	/// adds a null path to keep indexes aligned.
	/// </summary>
	public void LoadPlayers(List<DataFightCard> cardList)
	{
		var modelList = new List<string>();
		// Marking the old team models for release before marking the new ones lets LoadAndUnload
		// keep models that both teams share.
		Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.TeamModel);
		for (int i = 0; i < Math.Min(cardList.Count, players.Length); ++i) {
			string modelPath = null;
			if (cardList[i] != null) {
				modelPath = BundlePath.GetByName(cardList[i].Conf.model);
				Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(modelPath, ResourceMan.Reason.TeamModel);
			}
			modelList.Add(modelPath);
		}
		Bean<ResourceMan>.Instance.LoadAndUnload();

		playerModelList = new List<GameObject>();
		// Index i matches the card index; a null card leaves its player slot empty.
		for (int i = 0; i < modelList.Count; ++i) {
			var path = modelList[i];
			if (path == null || !Bean<BundleLoader>.Instance.IsLoaded(path)) continue;
			var m = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(path).gameObject;
			Global.Assert(m != null);
			var trans = m.transform;
			trans.parent = players[i].transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
			// Clones stay hidden until ShowPlayers.
			m.SetActive(false);
			playerModelList.Add(m);
		}
	}

	/// <summary>
	/// Needs a prior LoadPlayers, since DestroyPlayers and the initial state leave playerModelList
	/// null.
	/// </summary>
	public void ShowPlayers()
	{
        foreach (var m in playerModelList) {
            m.SetActive(true);
            GUIMonsterShadow.AddShadow(m, uiFight.uiDungeonContainer.protoMonsterShadow);
			PlaySingleAnimation(m, "stand_01");
		}
	}

	public void DestroyPlayers()
	{
		foreach (var m in playerModelList) {
			if (m != null) {
				UnityEngine.Object.Destroy(m);
			}
		}
		playerModelList = null;
	}

	/// <summary>
	/// Each file maps by index to a loadList anchor; files beyond the anchors are ignored, and the
	/// clones stay active, unlike player models.
	/// </summary>
	public void LoadStageItems (params string[] files)
	{
		var decorList = (from f in files select BundlePath.GetByName(f)).ToArray();
		Bean<ResourceMan>.Instance.MarkDelloc(ResourceMan.Reason.SingleModel);
		for (int i = 0; i < Math.Min(loadList.Length, files.Length); ++i) {
			if (decorList[i] != null) {
				Bean<ResourceMan>.Instance.MarkAllocMainAndDependent(decorList[i], ResourceMan.Reason.SingleModel);
			}
		}
		Bean<ResourceMan>.Instance.LoadAndUnload();

		for (int i = 0; i < Math.Min(loadList.Length, files.Length); ++i) {
			if (loadList[i] == null || decorList[i] == null || !Bean<BundleLoader>.Instance.IsLoaded(decorList[i]))
				continue;
			var m = Bean<BundleLoader>.Instance.CloneLoaded<GameObject>(decorList[i]).gameObject;
			Global.Assert(m != null);
			var trans = m.transform;
			trans.parent = loadList[i].transform;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}
	}

	void ShowConversation (int id)
	{
		// Ids of zero or less show no dialogue, and StartConversation does not pause for them.
		if (id > 0)
		{
            Co.Start(ShowCoversationImpl(id), null);
		}
	}

	IEnumerator ShowCoversationImpl(int id)
	{
        yield return Bean<TutorialMan>.Instance.PlayConversation(id);
		ResumeAnimation();
	}

	Transform GetMonster(int index)
	{
		var m = uiFight.dungeonSceneMan.currentScene.GetMonster(index);
		return m != null ? m.transform : null;
	}

	/// <summary>
	/// Interpolates by elapsed/1 second, so 0.25 s in is a quarter of the way; the loop ends on the
	/// last frame under one second without writing the exact end pose.
	/// </summary>
	IEnumerator MoveCamera(Vector3 posFrom, Quaternion rotFrom, Vector3 posTo, Quaternion rotTo)
	{
		if (dungeonCameraPos == null || cameraPos == null) yield break;
		var time = Time.time;

		while (Time.time - time < 1f) {
			dungeonCameraPos.transform.position = Vector3.Lerp(posFrom, posTo, (Time.time - time) / 1f);
			cameraPos.transform.position = dungeonCameraPos.transform.position;
			dungeonCameraPos.transform.rotation = Quaternion.Lerp(rotFrom, rotTo, (Time.time - time) / 1f);
			cameraPos.transform.rotation = dungeonCameraPos.transform.rotation;
			yield return null;
		}
	}

}
