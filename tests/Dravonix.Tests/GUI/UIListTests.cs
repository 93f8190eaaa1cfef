/*
 * Builds UIList instances in code, each with a 200 by 300 UIPanel clip window and a 100-high
 * prototype carrying RowProbe. The tests fill them through ListProvider, advance frames with
 * EngineLoop.Step, and read back which data each pooled row received and where it sits. Rows
 * leaves out the prototype, which stays a child of the list, and sorts the rest from top to
 * bottom. The tests cover scrolling with row reuse, a grid laid out again after a resize, and a
 * touch while the time scale is 0.
 */
using System.Collections.Generic;
using System.Linq;
using Dravonix.UI;
using UnityEngine;
using Xunit;

namespace Dravonix.Tests
{
    /// <summary>
    /// Stands in for a row prefab's script: remembers what the list bound to it.
    /// </summary>
    public class RowProbe : UIListItem
    {
        /// <summary>
        /// Holds the last object passed to DataUpdate, so a test can see which data a row shows.
        /// </summary>
        public object bound;
        public override void DataUpdate(object dataItem) { bound = dataItem; }
    }

    [Collection("Boot")]
    public class UIListTests
    {
        // A vertical list in a 200x300 clip window with 100 high rows: only the rows in the window
        // get a pooled row, stacked downwards; scrolling frees the rows that left and reuses them.
        [Fact]
        public void VerticalListBindsTheRowsInItsWindowAndRecyclesThemOnScroll()
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            var root = new GameObject("listArea");
            var listGo = new GameObject("serverList");
            listGo.transform.parent = root.transform;
            var panel = listGo.AddComponent<UIPanel>();
            panel.clipRange = new Vector4(0, 0, 200, 300);
            var row = new GameObject("row");
            row.transform.parent = listGo.transform;
            var bg = new GameObject("bg");
            bg.transform.parent = row.transform;
            bg.transform.localScale = new Vector3(200, 100, 1);
            // The scaled bg sprite is what gives the row its 200 by 100 size.
            bg.AddComponent<UISprite>().pivot = UIWidget.Pivot.Center;
            row.AddComponent<RowProbe>();
            var list = listGo.AddComponent<UIList>();
            list.type = UIList.Type.VerticalList;
            list.item = row;
            list.padding = new Margin();

            list.SetData(new ListProvider(Enumerable.Range(0, 10).Select(i => (object)("server" + i)).ToList()));
            EngineLoop.Step();

            var shown = Rows(listGo, row);
            // Four rows show from scroll 0, centred 100 apart. Ten 100-high rows make 1000 of
            // content, so ScrollMax is 1000 - 300 = 700.
            Assert.Equal(new object[] { "server0", "server1", "server2", "server3" }, shown.Select(r => r.bound));
            Assert.Equal(new float[] { 100, 0, -100, -200 }, shown.Select(r => r.transform.localPosition.y));
            Assert.Equal(700, list.ScrollMax);

            // Scrolling to 250 raises the list's transform by 250, and rows 2 to 5 are bound. Rows
            // 0 and 1 left the window, so their objects are reused.
            list.Scroll = 250;
            for (int i = 0; i < 4; i++) EngineLoop.Step();

            shown = Rows(listGo, row);
            Assert.Equal(new object[] { "server2", "server3", "server4", "server5" }, shown.Select(r => r.bound));
            Assert.Equal(new float[] { -100, -200, -300, -400 }, shown.Select(r => r.transform.localPosition.y));
            // Counting inactive probes too, four row objects exist besides the prototype. This
            // shows the rows that left were reused rather than new ones created.
            Assert.Equal(4, listGo.GetComponentsInChildren<RowProbe>(true).Count(r => r.gameObject != row));
            Assert.Equal(250f, listGo.transform.localPosition.y);
        }

        // A two-column grid whose window grows from 300 to 400 high (as UIListLayout sets it):
        // the cells already shown move to the new layout along with any new ones.
        [Fact]
        public void GridMovesItsShownCellsWhenTheWindowIsResized()
        {
            GameObject listGo, cell;
            var list = NewList(UIList.Type.VerticalGrid, 100, out listGo, out cell);
            // Two columns of 100-wide cells put ten cards in five grid rows.
            list.Cols = 2;

            list.SetData(new ListProvider(Enumerable.Range(0, 10).Select(i => (object)("card" + i)).ToList()));
            EngineLoop.Step();
            Assert.Equal(new float[] { 100, 0, -100, -200, -300 }, Rows(listGo, cell).Select(r => r.transform.localPosition.y).Distinct());

            // The window grows to 400 high. The five grid rows are laid out again 50 higher, from
            // 150 down to -250, and all ten cells are shown.
            list.Position = new NRect(-100, 200, 200, 400);
            EngineLoop.Step();

            var shown = Rows(listGo, cell);
            Assert.Equal(10, shown.Count);
            Assert.Equal(new float[] { 150, 50, -50, -150, -250 }, shown.Select(r => r.transform.localPosition.y).Distinct());
        }

        // While the game is paused (time scale 0) the user touches the list and lets go without
        // moving: the list stays where it was.
        [Fact]
        public void ListStaysPutWhenTouchedWhileTheGameIsPaused()
        {
            GameObject listGo, row;
            var list = NewList(UIList.Type.VerticalList, 200, out listGo, out row);
            list.SetData(new ListProvider(Enumerable.Range(0, 10).Select(i => (object)("server" + i)).ToList()));
            list.Scroll = 250;
            for (int i = 0; i < 4; i++) EngineLoop.Step();

            // Time scale 0 stops scaled time. A press and release with no drag must leave both
            // Scroll and the transform at 250.
            Time.timeScale = 0f;
            listGo.SendMessage("OnPress", true);
            for (int i = 0; i < 3; i++) EngineLoop.Step();
            listGo.SendMessage("OnPress", false);
            for (int i = 0; i < 3; i++) EngineLoop.Step();

            Assert.Equal(250, list.Scroll);
            Assert.Equal(250f, listGo.transform.localPosition.y);
        }

        /// <summary>
        /// Same setup as the first test, with the item width as a parameter. The caller sets any
        /// columns and calls SetData.
        /// </summary>
        static UIList NewList(UIList.Type type, float itemWidth, out GameObject listGo, out GameObject item)
        {
            EngineLoop.Reset();
            Debug.Quiet = true;
            var root = new GameObject("listArea");
            listGo = new GameObject("list");
            listGo.transform.parent = root.transform;
            listGo.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 200, 300);
            item = new GameObject("item");
            item.transform.parent = listGo.transform;
            var bg = new GameObject("bg");
            bg.transform.parent = item.transform;
            bg.transform.localScale = new Vector3(itemWidth, 100, 1);
            bg.AddComponent<UISprite>().pivot = UIWidget.Pivot.Center;
            item.AddComponent<RowProbe>();
            var list = listGo.AddComponent<UIList>();
            list.type = type;
            list.item = item;
            list.padding = new Margin();
            return list;
        }

        static List<RowProbe> Rows(GameObject list, GameObject prototype)
        {
            // Without the includeInactive flag, GetComponentsInChildren skips inactive pooled
            // rows. Ordering by y descending puts the top row at index 0.
            return list.GetComponentsInChildren<RowProbe>()
                .Where(r => r.gameObject != prototype)
                .OrderByDescending(r => r.transform.localPosition.y).ToList();
        }
    }
}
