/*
 * Shows the task list screen. It subscribes to TaskMan's change event for the object's whole life,
 * from Awake to OnDestroy, so every change rebuilds the list. Show activates the screen, draws the
 * cached task data straight away, then asks TaskMan to refresh, and that refresh fires the change
 * event again. Hide clears the shared award-in-progress flag that the list rows set while
 * claiming.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dravonix;
using Dravonix.Unity;

public class GUITask : MonoBehaviour, IUIElem, IUITitle
{
	public class Cmd
	{
		public Cmd()
		{
		}
	}

	public GameObject 	rootTask;
	public UIList		rootTaskList;

	private bool		isStarted;
	private Cmd			cmd = null;
	/// <summary>
	/// Set in Start. RefreshContent reads the task list from it.
	/// </summary>
	private GameData	data = null;
	
	void
	Awake()
	{
		Bean<TaskMan>.Instance.OnTaskDataChanged += this.OnTaskDataChanged;
	}
	
	void
	OnDestroy()
	{
		Bean<TaskMan>.Instance.OnTaskDataChanged -= this.OnTaskDataChanged;
	}
	
	private void
	Start()
	{
		if (isStarted) {
			return;
		}
		this.isStarted = true;
		
		this.data = Bean<GameData>.Instance;
		this.InitEvents();
	}
	
	private void
	InitEvents()
	{
	}

	public void
	Show(object command, UIStack stack, object lastResult)
	{
		this.Start();
		this.rootTaskList.NoDataTipText = Locale.L("mainmenu.no.data.tip.task");
		this.cmd = command as Cmd;
		this.gameObject.SetActiveEx(true);
		this.OnTaskDataChanged();
		Bean<TaskMan>.Instance.RefreshTasks(true);
	}
	
	public IEnumerator
	PlayAnimation(UIElemAnimation anim)
	{
		yield break;
	}

	public ICollection<Type>
	GetCommandTypes()
	{
		return new Type[] {typeof(Cmd)};
	}
	
	public void
	Hide()
	{
		// Clears the flag that GUITaskListItem raises while a claim runs, so claims are not
		// blocked after the screen closes.
		Bean<ActivityMan>.Instance.ActivtyAwardGoing = false;
		cmd = null;		
		this.gameObject.SetActiveEx(false);
	}

	public object
	Command
	{
		get {
			return cmd;
		}
	}

	public string
	Title
	{
		get {
			return Locale.L("mainmenu.task.name");
		}
	}

	private void
	OnTaskDataChanged()
	{
		this.RefreshContent();
	}

	private void
	RefreshContent()
	{
		this.rootTask.SetActiveEx(true);
		Bean<TaskMan>.Instance.OutputTaskData("@Kestrel GUITask--RefreshContent");
		// OrderBy is stable and the last one sets the main key, so rows sort by orderValue and
		// break ties by taskId. For example, (id 5, order 1), (id 2, order 1), (id 3, order 0)
		// comes out as 3, 2, 5.
		this.rootTaskList.SetData(new Dravonix.UI.ListProvider(data.net.task.TaskList.OrderBy(o => o.taskId).OrderBy(o => o.orderValue).ToList()));

	}
}
