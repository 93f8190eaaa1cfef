using UnityEngine;
using Xunit;

namespace Dravonix.Tests
{
    public class UIStatusTransitionTests
    {
        // A status object under a panel, shown at the origin in status 0 and hidden at x 10 in
        // status 1, with a transition: the hide ends hidden at its layout, and the show brings it back.
        [Fact]
        public void StatusThatHidesTheObjectHidesItThroughTheTransition()
        {
            EngineLoop.Reset();
            var root = new GameObject("tipPanel");
            root.AddComponent<UIPanel>();
            var tip = new GameObject("tip");
            tip.transform.parent = root.transform;
            var status = tip.AddComponent<UIStatus>();
            status.StatusCount = 2;
            status.CurrentStatus = 1;
            status.CurrentPosition = new Vector3(10, 0, 0);
            status.CurrentActive = false;
            status.CurrentStatus = 0;
            tip.AddComponent<UIStatusTransition>().duration = 0.1f;
            EngineLoop.Step();

            status.CurrentStatus = 1;
            for (int i = 0; i < 10; i++) EngineLoop.Step();

            Assert.False(tip.activeSelf);
            Assert.Equal(new Vector3(10, 0, 0), tip.transform.localPosition);

            status.CurrentStatus = 0;
            for (int i = 0; i < 10; i++) EngineLoop.Step();

            Assert.True(tip.activeSelf);
            Assert.Equal(Vector3.zero, tip.transform.localPosition);
        }
    }
}
