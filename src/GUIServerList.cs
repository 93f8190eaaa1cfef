/*
 * Runs the server choice screen with two panels: a start panel showing the chosen server, and a
 * scrollable server list. Show selects the last server if it exists and matches the test-server
 * mode, and otherwise a random one. It then displays the start panel and waits until Play is
 * pressed. Picking a server in the list returns to the start panel with that choice. Play records
 * the chosen server's index in the full config list.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;
using static Dravonix.Unity.AnimationController;

public class GUIServerList : MonoBehaviour
{
	public GameObject startPlayRoot;
	public Collider btnPlay;
	public Collider btnSelect;
	public UILabel labelRecentServer;
	public GameObject selectServerRoot;
	public Collider backCollider;

	public GameObject listArea;
	[HasComponent(typeof(UIList))]
	public GameObject serverList;
	[HasComponent(typeof(GUIServerListItem))]
	public GameObject recentServer;

	/// <summary>
	/// Show calls Start directly, possibly before Unity does. This flag keeps the setup from
	/// running twice.
	/// </summary>
	bool started = false;

	ConfServer lastServer = null;
	ConfServer selectServer = null;
	WaitResult wait;

	// list ui
	UIList uiList;
	UIListLayout uiListLayout;
	GUIServerListItem uiLastServer;

	void Start()
	{
		// On a second call the method returns here, so click handlers are not registered twice.
		if (started) { return; }
		started = true;

		selectServerRoot.SetActiveEx(false);
		startPlayRoot.SetActiveEx(false);
		UIEventUtils.OnClick (btnPlay, OnPlay);
		UIEventUtils.OnClick (btnSelect, OnSelect);
		UIEventUtils.OnClick (backCollider, OnClose);
		UIEventUtils.OnClick (recentServer, () => OnSelectServer (lastServer));

		this.uiList = serverList.GetComponentEx<UIList>();
		this.uiListLayout = serverList.GetComponentEx<UIListLayout>();
		this.uiLastServer = recentServer.GetComponentEx<GUIServerListItem>();
	}

	public IEnumerator Show(int lastId)
	{
		Start();

		// FindServer gives null for an unknown id or a server of the wrong mode, which leads to
		// the random choice.
		lastServer = FindServer(lastId);
		if (lastServer == null)
		{
			selectServer = GetRandomServer();
		}
		else
		{
			selectServer = lastServer;
		}

		yield return ShowStartToPlay ();

		// The wait is created after the start panel has faded in, so a Play before that point
		// finishes nothing.
		wait = new WaitResult();
		yield return wait.Wait ();
	}

	public IEnumerator ShowStartToPlay ()
	{
		selectServerRoot.SetActiveEx (false);
		startPlayRoot.SetActiveEx (true);
		labelRecentServer.SetTextEx (selectServer.name);
		Fade.Reset (startPlayRoot, false);
		yield return Fade.FadeIn (startPlayRoot, 0.1f, false, 1f);
	}

	public void ShowServerList ()
	{
		selectServerRoot.SetActiveEx (true);
		startPlayRoot.SetActiveEx (false);
		// Status 0 is used when there is no last server and 1 when there is one.
		UIStatus.SetStatus (selectServerRoot, lastServer == null ? 0 : 1, false);

		var items = GetListData().Select((ConfServer conf) => { return new GUIServerListItem.Data{conf = conf, onSelect = OnSelectServer}; }).ToList();
		this.uiList.SetData (new ListProvider (items));

		this.uiListLayout.margin = MarginOfList ();

		// The last-server row gets no onSelect. Its clicks are handled by the click handler
		// registered in Start instead.
		if (lastServer != null && this.uiLastServer != null)
		{
			this.uiLastServer.SetDataAsLastServer (new GUIServerListItem.Data{conf = lastServer});
		}
	}

	void OnPlay ()
	{
		if (wait != null ) { wait.SetFinish();}
		// The index is searched in the full server list, not the filtered one. If no id matches,
		// choice keeps its old value.
		var list = Config.serverconst.server_list;
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i].serverid == selectServer.serverid)
			{
				AppConfig.server.choice = i;
				break;
			}
		}
	}
	void OnSelect ()
	{
		ShowServerList ();
	}

	void OnClose ()
	{
		Co.Start (ShowStartToPlay ());
	}

	void OnSelectServer (ConfServer conf)
	{
		selectServer = conf;
		OnClose ();
	}

	ConfServer FindServer (int id)
	{
		var server = Config.serverconst.server_list.FirstOrDefault(o => o.serverid == id);
		if (server != null)
		{
			// The server is kept only when its test flag equals the redirect-to-test setting.
			if ( (!server.test && !Bean<ResourceMan>.Instance.redirectToTestServer) || 
				 ( server.test &&  Bean<ResourceMan>.Instance.redirectToTestServer))
			{ // go on
			}
			else
			{ // not match, drop it
				server = null;
			}
		}
		return server;
	}

	ConfServer GetRandomServer()
	{
		ConfServer conf;
		// On standalone Windows this takes the first entry of the full list, without the test-mode
		// filter. Elsewhere it picks a random new server from the filtered list, or any listed
		// server when that draw gives null.
		if (PlatformInfo.Platform == Platform.StandaloneWindows)
		{
			conf = Config.serverconst.server_list[0];
		}
		else
		{
			var listData = GetListData();
			conf = Rand.RandomSelect (listData.Where (o => o.is_new));
			if (conf == null)
			{
				conf = Rand.RandomSelect (listData);
			}
		}

		return conf;
	}

	IEnumerable<ConfServer> GetListData()
	{
		return Config.serverconst.server_list.Where(conf => conf.test == Bean<ResourceMan>.Instance.redirectToTestServer);
	}

	/// <summary>
	/// Returns null when no active UIRootFillWidth exists.
	/// </summary>
	Margin MarginOfList ()
	{
		var nguiRoot = NGUITools.FindActive<UIRootFillWidth>().FirstOrDefault();
		if (nguiRoot == null)
		{
			return null;
		}
		return GameObjectUtil.GetMargin (nguiRoot.transform, this.listArea.transform, nguiRoot.ViewportRect, null);
	}
}
