/*
 * One row of the server list. DataUpdate fills in the name and the new marker and clears the
 * recent marker, and SetDataAsLastServer turns that marker back on. A click passes the row's
 * server to its onSelect callback.
 */
using System;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;
using UnityEngine;

public class GUIServerListItem : UIListItem
{
	public UILabel labelName;
	public GameObject spriteNew;
	public GameObject spriteRecent;

	Data data;

	public class Data
	{
		public ConfServer conf;
		public Action<ConfServer> onSelect;
	}

	public override void DataUpdate (object item)
	{
		// Items of other types are ignored, and the previous data is kept.
		if (!(item is Data)) { return; }
		data = item as Data;

		labelName.SetTextEx (data.conf.name);
		spriteNew.SetActiveEx (data.conf.is_new);
		spriteRecent.SetActiveEx (false);
	}

	public void SetDataAsLastServer (Data d)
	{
		DataUpdate(d);
		spriteRecent.SetActiveEx (true);
	}

	/// <summary>
	/// Rows built without onSelect, such as the last-server row, do nothing when clicked.
	/// </summary>
	protected void OnClick()
	{
		if (data != null && data.onSelect != null)
		{
			data.onSelect(data.conf);
		}
	}
}
