/*
 * Manages one dungeon marker on a region map as up to three icon variants made from the map's
 * prefabs: the normal icon built in the constructor, plus cleared-star and new-dungeon icons built
 * when their animation runs. SetDungeonIconAndInfo fills any variant from the current Conf and the
 * dungeon and activity managers, and ShowIcon keeps one variant visible. Conf must be set before
 * UpdateIcon or either animation, since filling reads its id, icon and type.
 */
using System;
using UnityEngine;
using System.Collections;
using Dravonix.Unity;

public class UIRegionMapIconWraper
{
    GUIRegionMapIcon iconNormal;
    GUIRegionMapIcon iconNew;
    GUIRegionMapIcon iconStar;

    readonly Transform trans;
    readonly GUIRegionMap map;
    Dravonix.ConfDungeon conf;

    public Dravonix.ConfDungeon Conf
    {
        set
        {
            conf = value;
        }
        get
        {
            return conf;
        }
    }

    public
    UIRegionMapIconWraper(Transform trans, GUIRegionMap map)
    {
        this.trans = trans;
        this.map = map;
        CreateAsNormal();
    }

    public void
    UpdateIcon()
    {
        SetDungeonIconAndInfo(iconNormal);
    }

    public GUIRegionMapIcon GetDefaultIcon()
    {
        return iconNormal;
    }

    public IEnumerator
    ShowClearedAnim(int oldStar, int newStar)
    {
        // Each run builds a fresh star icon and stores it in iconStar.
        iconStar = CreateIcon(map.regionMapStar);
        if (iconStar == null)
            yield break;

        SetDungeonIconAndInfo(iconStar);
        ShowIcon(iconStar);
        // Stars held before this clear are shown with their animators disabled and their sprite
        // on, so they appear static while only the newly earned ones animate.
        for (int i = 0; i < 3; i++)
        {
            iconStar.stars[i].SetActiveEx(i < oldStar);

            if (i < oldStar)
            {
                foreach (var anim in iconStar.stars[i].GetComponentsInChildren<Animator>())
                {
                    anim.enabled = false;
                }

                iconStar.stars[i].GetComponentInChildren<UISprite>().SetActiveEx(true);
            }
        }

        yield return new WaitForSeconds(0.5f);
        // Reveals stars from oldStar up to newStar one at a time: with oldStar 0 and newStar 3 it
        // waits 0.5 s, then 0.7 s after the first star and 0.3 s after each of the other two, 1.8
        // s in all.
        for (int i = oldStar; i < newStar; ++i)
        {
            iconStar.stars[i].SetActiveEx(true);
            yield return new WaitForSeconds(i == 0 ? 0.7f : 0.3f);
        }

        // Switches back to the normal icon, which keeps the stars from its last fill; UpdateIcon
        // refreshes it.
        ShowIcon(iconNormal);
    }

    public IEnumerator
    ShowNewAnim()
    {
        iconNew = CreateIcon(map.regionMapNew);
        if (iconNew == null)
            yield break;

        SetDungeonIconAndInfo(iconNew);

        // The new icon is filled but shown only after half a second, then held for one second
        // before the normal icon returns.
        yield return new WaitForSeconds(0.5f);
        ShowIcon(iconNew);
        yield return new WaitForSeconds(1.0f);
        ShowIcon(iconNormal);
    }

    /// <summary>
    /// A variant that has not been created yet is skipped, as SetActiveEx ignores null.
    /// </summary>
    void
    ShowIcon(GUIRegionMapIcon icon)
    {
        if (icon != null)
        {
            // Each variant is active only if it is the one requested, so at most one is visible.
            iconNormal.SetActiveEx(iconNormal == icon);
            iconStar.SetActiveEx(iconStar == icon);
            iconNew.SetActiveEx(iconNew == icon);
        }
    }

    void
    CreateAsNormal()
    {
        iconNormal = CreateIcon(map.regionMapNormal);
    }

    GUIRegionMapIcon
    CreateIcon(GameObject proto)
    {
        var iconGo = UnityEngine.Object.Instantiate(proto) as GameObject;
        // If no GUIRegionMapIcon is found the instance is not parented, and the animations stop
        // early on the null result.
        var icon = iconGo.GetComponentEx<GUIRegionMapIcon>(Dravonix.ErrorBehaviour.LogError);

        if (icon != null)
            GameObjectUtil.SetParent(icon.gameObject, trans);

        return icon;
    }

    void
    SetDungeonIconAndInfo(GUIRegionMapIcon mapIcon)
    {
        if (mapIcon == null)
            return;

        var dungeonMan = Dravonix.Bean<Dravonix.DungeonMan>.Instance;
        var activityMan = Dravonix.Bean<Dravonix.ActivityMan>.Instance;

        var isUnlocked = dungeonMan.IsAccessible(conf);
        // A dungeon counts as new until it is cleared, which turns on its new effect.
        var isNew = !dungeonMan.IsCleared(conf.id);
        var isActivity = activityMan.GetDungeonUIFlag(conf.id) == Dravonix.MapReginFlag.MAP_REGION_FLAG_ACTIVITY_SHOW;

        // Variants take the normal icon's position so they sit exactly over it; this needs
        // iconNormal, which the constructor creates.
        mapIcon.transform.localPosition = iconNormal.transform.localPosition;
        mapIcon.icon.SetAtlasAndSprite(conf.icon, false);
        // Locked dungeons are darkened and, below, show no stars.
        mapIcon.icon.SetDarkenEx(!isUnlocked);
        mapIcon.background.SetDarkenEx(!isUnlocked);

        mapIcon.background.SetSpriteNameEx(FrameSprite(conf.dungeon_type), false);
        mapIcon.title.SetTextEx(conf.Name);
        mapIcon.newEffect.SetActiveEx(isNew);
        mapIcon.activityEffect.SetActiveEx(isActivity);

        if (!isUnlocked)
        {
            foreach (var star in mapIcon.stars)
                star.SetActiveEx(false);
        }
        else
        {
            var s1 = dungeonMan.HasGotStar(conf.id, 0);
            var s2 = dungeonMan.HasGotStar(conf.id, 1);
            var s3 = dungeonMan.HasGotStar(conf.id, 2);

            // Star backgrounds appear once any of the three stars is earned; stars 0 to 2 follow
            // the same indices passed to HasGotStar.
            foreach (var starbg in mapIcon.starBackgrounds)
                starbg.SetActiveEx(s1 || s2 || s3);

            if (!s1 && !s2 && !s3)
            {
                foreach (var star in mapIcon.stars)
                    star.SetActiveEx(false);
            }
            else
            {
                mapIcon.stars[0].SetActiveEx(s1);
                mapIcon.stars[1].SetActiveEx(s2);
                mapIcon.stars[2].SetActiveEx(s3);
            }
        }
    }

    string FrameSprite(Dravonix.ConfDungeon.DungeonType dungeonType)
    {
        // Big boss, little boss and tutorial dungeons each get their own frame; every other type
        // uses the default frame.
        switch (dungeonType)
        {
            case Dravonix.ConfDungeon.DungeonType.DUNGEON_TYPE_BIGBOSS:
                return "bossframe_04";
            case Dravonix.ConfDungeon.DungeonType.DUNGEON_TYPE_LITTLEBOSS:
                return "bossframe_03";
            case Dravonix.ConfDungeon.DungeonType.DUNGEON_TYPE_TUTORIAL:
                return "bossframe_01";
        }

        return "bossframe_02";
    }
}
