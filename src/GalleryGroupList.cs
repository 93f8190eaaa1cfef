/*
 * Serves the gallery's card groups as an indexable data source. It keeps the groups sorted by
 * award state and sums collected against total counts across all groups.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Dravonix;
using Dravonix.UI;
using Dravonix.Unity;

public class GalleryGroupList : Dravonix.UI.IDataProvoider
{
    List<IDisplayIcon> groupList;
    Dictionary<int,int> groupListIndexSet;
    int maxCount;
    int gotCount;
    public GalleryGroupList(CmdGallery cmd, Action<int> action = null)
    {
        groupList = cmd.GetGroupData(action).ToList();
        groupListIndexSet = new Dictionary<int, int>();
        RefreshIndexSet();
    }

    /// <summary>
    /// Refreshes each group for the chosen id and totals the got and max counts, then re-sorts and
    /// rebuilds the id map.
    /// </summary>
    public void RefreshSelf(int curChooseId)
    {
        gotCount = 0;
        maxCount = 0;
        CmdGallery.CardGalleryGroup group = null;
        int c = groupList.Count;
        for(int i = 0 ; i < c ; i++){
            group = groupList[i] as CmdGallery.CardGalleryGroup;
            group.Refresh(curChooseId);
            gotCount += group.GroupGotCount();
            maxCount += group.GroupMaxCount();
        }
        groupList.Sort(SortByAwardState);
        RefreshIndexSet();
    }

    public string GetCountInfo()
    {
        return string.Format("{0}/{1}", gotCount, maxCount);
    }
    public int Count { get{ return groupList.Count; } }
    
    /// <summary>
    /// The argument is a group config id, looked up in the id-to-position map rebuilt after each
    /// sort; it is not a list position.
    /// </summary>
    public object this[int index]
    {
        get
        {
            return groupList[groupListIndexSet[index]];
        }
    }
    
    public IEnumerator GetEnumerator()
    {
        return groupList.GetEnumerator();
    }

    void RefreshIndexSet()
    {
        int i = 0 ;
        foreach(IDisplayIcon value in groupList){
            CmdGallery.CardGalleryGroup group = value as CmdGallery.CardGalleryGroup;
            groupListIndexSet[group.Conf.id] = i;
            ++i;
        }
    }

    /// <summary>
    /// Higher SortNum comes first; equal SortNum values order by ascending group id.
    /// </summary>
    public static int SortByAwardState(IDisplayIcon _a, IDisplayIcon _b)
    {
        CmdGallery.CardGalleryGroup a = _a as CmdGallery.CardGalleryGroup;
        CmdGallery.CardGalleryGroup b = _b as CmdGallery.CardGalleryGroup;
        if(a.SortNum() == b.SortNum())
            return a.Conf.id - b.Conf.id;
        return b.SortNum() - a.SortNum();
    }
    
}
