using Dravonix.UI;
using UnityEngine;
using Xunit;

namespace Dravonix.Tests
{
    public class ListItemParentingTests
    {
        // The activity lists (login days, chapters, collect groups) hang each new row under their
        // root with AddChild: the row keeps the pose it was built with and draws on the root's layer.
        [Fact]
        public void AddedRowKeepsItsLocalPoseAndTakesTheRootLayer()
        {
            EngineLoop.Reset();
            var root = new GameObject("rootLoginList");
            root.layer = 8;
            root.transform.localPosition = new Vector3(100, 50, 0);
            var row = new GameObject("loginItem");
            row.transform.localPosition = new Vector3(0, -120, 0);
            row.transform.localScale = new Vector3(2, 2, 1);

            root.AddChild(row);

            Assert.Same(root.transform, row.transform.parent);
            Assert.Equal(new Vector3(0, -120, 0), row.transform.localPosition);
            Assert.Equal(new Vector3(2, 2, 1), row.transform.localScale);
            Assert.Equal(8, row.layer);
        }
    }
}
