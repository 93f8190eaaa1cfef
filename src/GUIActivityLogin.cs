/*
 * Lists the daily login awards from GameData in a grid, building one pooled list item per award.
 * OnActivityChanged returns the old items to the pool, allocates a fresh item for each entry in
 * logindays.All and asks the grid to reposition. It also resets hasSetDefaultMove, so the next
 * LateUpdate scrolls to the position that logindays reports. Start, which OnEnable also calls,
 * builds the pool from the template and hides the template.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;
using Dravonix.UI;

public class GUIActivityLogin : MonoBehaviour
{
    public GameObject							rootLoginList;
    public GameObject							listItemTemplate;
    public UIScrollBar          				listScrollBar;

    private bool								isStarted = false;

    private UIGrid              				uiLoginItemGrid;
    private List<GUIActivityLoginListItem>		loginItems = new List<GUIActivityLoginListItem>();

    private Dravonix.UI.GameObjectPool 			pool;

	/// <summary>
	/// Stays false until LateUpdate has applied the default scroll position after the latest
	/// rebuild.
	/// </summary>
	private bool								hasSetDefaultMove = false;
    private GameData									data;

    public GUIActivityLogin()
    {
    }

    void Start()
    {
        if (isStarted) return;
        isStarted = true;

        data = Dravonix.Bean<GameData>.Instance;

        uiLoginItemGrid = rootLoginList.GetComponentEx<UIGrid>(ErrorBehaviour.LogError);
        if (uiLoginItemGrid != null && listItemTemplate != null)
        {
            pool = new Dravonix.UI.GameObjectPool(listItemTemplate);            
        }
        listItemTemplate.SetActiveEx(false);
    }

    protected void OnDestroy()
    {
    }

    protected void OnEnable()
    {
        Start();
		OnActivityChanged();
        Dravonix.Bean<ActivityMan>.Instance.OnActivityDataChange += OnActivityChanged;
    }

    protected void OnDisable()
    {
        Dravonix.Bean<ActivityMan>.Instance.OnActivityDataChange -= OnActivityChanged;
    }

	/// <summary>
	/// Runs once per rebuild: it sets the scroll value from logindays and asks the grid to
	/// reposition again.
	/// </summary>
	void LateUpdate()
    {
        if (listScrollBar != null)
        {
            if (!hasSetDefaultMove)
            {
				listScrollBar.scrollValue = data.net.logindays.GetScrollBarPos();
                hasSetDefaultMove = true;

				uiLoginItemGrid.repositionNow = true;
            }
        }

    }

    private void OnActivityChanged()
    {
        hasSetDefaultMove = false;

        if (rootLoginList == null || uiLoginItemGrid == null)
        {
            return;
        }

        // Walks the list backwards, deactivating each item and giving its GameObject back to the
        // pool; each slot is set to null instead of being removed.
        for (int i = loginItems.Count - 1; i >= 0; --i)
        {
            if (loginItems[i] != null)
            {
                loginItems[i].gameObject.SetActive(false);
                pool.Dealloc(loginItems[i].gameObject);
                loginItems[i] = null;
            }
        }
        foreach (DataLoginAward award in data.net.logindays.All)
        {
            GameObject loginGo = pool.Alloc();
            loginGo.SetActiveEx(false);
            if (loginGo != null)
            {
                GUIActivityLoginListItem loginListItem = loginGo.GetComponentEx<GUIActivityLoginListItem>(ErrorBehaviour.LogError);
                if (loginListItem != null)
                {
                    loginListItem.DataUpdate(award);
                    loginItems.Add(loginListItem);
                    rootLoginList.AddChild(loginGo);
                    loginGo.SetActive(true);
                }
            }
        }

        uiLoginItemGrid.repositionNow = true;
    }

}
