using Dravonix.Unity;
using UnityEngine;
using Xunit;

namespace Dravonix.Tests
{
    [Collection("Boot")]
    public class TransformAnimationTests
    {
        // ScaleHide over 0.3 s at the stand-in's 30 frames a second: the widget shrinks from its
        // recorded scale and ends at a thousandth of it, hidden.
        [Fact]
        public void ScaleHideShrinksTheWidgetsToNearZero()
        {
            EngineLoop.Reset();
            var root = new GameObject("panel");
            var widget = root.AddComponent<GUIAnimationWidget>();
            widget.children = new GUIAnimationComponent[0];
            root.transform.localScale = new Vector3(2, 2, 1);
            GUIAnimationComponent.Record(root);

            widget.StartCoroutine(AnimationController.Transform.ScaleHide(root));
            Assert.Equal(2f, root.transform.localScale.x, 3);
            for (int i = 0; i < 20; i++) EngineLoop.Step();

            Assert.Equal(0.002f, root.transform.localScale.x, 4);
        }
    }
}
