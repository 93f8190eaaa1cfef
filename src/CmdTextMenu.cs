/*
 * Turns an enumerable into a text menu: each element becomes a row, and clicking a row either
 * pushes a sub-menu onto the SceneMainMenu navigator or hands the element to OnSelectItem.
 * Sub-menus are plain CmdTextMenu levels linked to the top-level menu, which decides their labels,
 * titles, sub-menus and selections, so a subclass overrides those hooks once for every depth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix;
using Dravonix.Unity;

public class CmdTextMenu : CmdTextListSelection
{
    readonly IEnumerable root;
    /// <summary>
    /// Null on a top menu; sub-menus get rootCmd ?? this, so at any depth it is the top menu, not
    /// the parent.
    /// </summary>
    readonly CmdTextMenu rootCmd; // Sub-menu's root

    /// <summary>
    /// For subclasses that implement IEnumerable and list themselves; any other subclass throws
    /// ArgumentException.
    /// </summary>
    protected CmdTextMenu()
    {
        var enumerable = this as IEnumerable;
        if (enumerable != null)
        {
            this.root = enumerable;
        }
        else
        {
            throw new ArgumentException("Only Subclasses with IEnumerator should use this default constructor");
        }
    }

    public CmdTextMenu(IEnumerable root)
    {
        this.root = root;
    }

    protected CmdTextMenu(IEnumerable root, CmdTextMenu rootCmd)
    {
        this.rootCmd = rootCmd;
        this.root = root;
    }

    protected override IEnumerable<ITextListItem> GetDataUnordered()
    {
        foreach (var each in root)
        {
            if (each is TextListMenuItem)
            {
                var menu = each as TextListMenuItem;
                // The caller's row is changed in place; an onClick it already has is kept.
                if (menu.Item is IEnumerable && menu.onClick == null)
                    menu.onClick = OnClickAction(menu);
                yield return menu;
            }
            else if (each is ITextListItem)
            {
                yield return (each as ITextListItem);
            }
            else
            {
                // Any other element gets a new row on each enumeration, labelled by the
                // overridable getters.
                var menu = new TextListMenuItem
                {
                    EventInfo = GetEventLabel(each),
                    Icon = GetIcon(each).ToDisplayIconEx(status: DisplayIconStatus.Normal),
                    NewInfo = GetNewLabel(each),
                    TimeInfo = GetTimeLabel(each),
                    Title = GetMainLabel(each),
                    Item = each,
                };
                menu.onClick = OnClickAction(menu);
                yield return menu;
            }
        }
    }

    Action OnClickAction(TextListMenuItem item)
    {
        return () =>
        {
            // Sub-menus are looked up at click time; a CmdTextMenu item is pushed itself, anything
            // else is wrapped in a level bound to the top menu.
            var subMenu = GetSubMenu(item.Item);
            if (subMenu != null)
            {
                Bean<SceneMainMenu>.Instance.NavigatorAdvance(
                    item.Item is CmdTextMenu ? item.Item : new CmdTextMenu(subMenu, rootCmd ?? this));
            }
            else
            {
                OnClick(item);
            }
        };
    }

    protected void Open(Submenu menu)
    {
        Bean<SceneMainMenu>.Instance.NavigatorAdvance(new CmdTextMenu(menu, rootCmd ?? this));
    }
    protected void Open(TextListMenuItem menu)
    {
        // A row that already has onClick goes to OnClick, not to its own onClick.
        if (menu.Item is IEnumerable && menu.onClick == null)
            OnClickAction(menu)();
        else
            OnClick(menu);
    }

    public override void OnClick(ITextListItem item)
    {
        // Leaf clicks at every depth reach the top menu's OnSelectItem.
        if (rootCmd != null)
        {
            rootCmd.OnSelectItem(item.Item);
        }
        else
        {
            OnSelectItem(item.Item);
        }
    }

    protected virtual void OnSelectItem(object item)
    {
        if (item is Action)
        {
            (item as Action)();
        }
        else if (item is MenuItem)
        {
            (item as MenuItem).OnClick();
        }
        else
        {
            // Neither Action nor MenuItem: the element itself becomes the next navigator screen.
            Bean<SceneMainMenu>.Instance.NavigatorAdvance(item);
        }
    }

    public override string Title
    {
        get
        {
            // On a sub-level, root is the sub-menu enumerable.
            return GetTitle(root);
        }
    }

    protected virtual string GetTitle(object obj)
    {
        if (rootCmd != null) return rootCmd.GetTitle(obj);
        return obj.ToStringEx();
    }

    protected virtual string GetMainLabel(object obj)
    {
        if (rootCmd != null) return rootCmd.GetMainLabel(obj);
        return GetTitle(obj);
    }

    protected virtual string GetTimeLabel(object obj)
    {
        if (rootCmd != null) return rootCmd.GetTimeLabel(obj);
        return null;
    }

    protected virtual string GetEventLabel(object obj)
    {
        if (rootCmd != null) return rootCmd.GetEventLabel(obj);
        return null;
    }

    protected virtual string GetNewLabel(object obj)
    {
        if (rootCmd != null) return rootCmd.GetNewLabel(obj);
        return null;
    }

    protected virtual string GetIcon(object obj)
    {
        if (rootCmd != null) return rootCmd.GetIcon(obj);
        return null;
    }

    /// <summary>
    /// Returns null iff obj doesn't have sub menu.
    /// </summary>
    protected virtual IEnumerable GetSubMenu(object obj)
    {
        // By default any IEnumerable element counts as a sub-menu.
        if (rootCmd != null) return rootCmd.GetSubMenu(obj);
        if (obj is IEnumerable) return obj as IEnumerable;
        return null;
    }
}
