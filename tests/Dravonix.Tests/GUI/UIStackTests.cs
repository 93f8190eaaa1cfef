/*
 * Checks that UIStack sends each pushed command to the panel that OnStateUIFactory maps to the
 * command's type, and that popping hands a result back to the pusher's callback and to the panel
 * shown again beneath. It also checks what the factory does when a command type is claimed twice.
 * The fake Panel stands in for real UI, recording what it was shown with and whether it is
 * visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dravonix.Unity;
using Xunit;

namespace Dravonix.Tests
{
    public class UIStackTests
    {
        class CmdA { }
        class CmdB { }

        /// <summary>
        /// Records the command and last result from Show and tracks visibility. GetCommandTypes
        /// returns the constructor's types, and the factory routes commands by these.
        /// </summary>
        class Panel : IUIElem
        {
            readonly Type[] types;
            public object Command { get; private set; }
            public object LastResult;
            public bool Visible;

            public Panel(params Type[] types) { this.types = types; }

            public void Show(object command, UIStack stack, object lastResult)
            {
                Command = command;
                LastResult = lastResult;
                Visible = true;
            }

            public void Hide() { Visible = false; }
            /// <summary>
            /// Ends at once, so the animation takes no frames.
            /// </summary>
            public IEnumerator PlayAnimation(UIElemAnimation anim) { yield break; }
            public ICollection<Type> GetCommandTypes() { return types; }
        }

        [Fact]
        public void CommandsGoToThePanelOfTheirTypeAndPopReturnsTheResult()
        {
            var panelA = new Panel(typeof(CmdA));
            var panelB = new Panel(typeof(CmdB));
            var stack = new UIStack(new OnStateUIFactory(panelA, panelB));
            var cmdA = new CmdA();
            var cmdB = new CmdB();
            object finished = null;

            stack.PushAndShowImmidiate(cmdA);
            // Only cmdB is pushed with a callback, so `finished` receives the result of popping
            // cmdB.
            stack.PushAndShowImmidiate(cmdB, r => finished = r);

            Assert.Same(panelB, stack.Top);
            Assert.Same(cmdB, panelB.Command);
            Assert.True(panelB.Visible);
            Assert.False(panelA.Visible);
            Assert.Equal(2, stack.Count);

            // Popping B with "picked" hides B, passes "picked" to B's callback and shows A again
            // with "picked" as its last result. A keeps cmdA as its command.
            Assert.True(stack.PopAndReturn("picked", immediate: true));

            Assert.Equal("picked", finished);
            Assert.Same(panelA, stack.Top);
            Assert.Same(cmdA, panelA.Command);
            Assert.Equal("picked", panelA.LastResult);
            Assert.False(panelB.Visible);
            Assert.Equal(1, stack.Count);
        }

        [Fact]
        public void PopOnAnEmptyStackSignalsItsWait()
        {
            var stack = new UIStack(new OnStateUIFactory(new Panel(typeof(CmdA))));
            var wait = new WaitResult();

            // On an empty stack the pop reports false, yet it still finishes the given wait, so a
            // caller waiting on it is not left hanging.
            Assert.False(stack.PopAndReturn(null, false, wait));
            Assert.True(wait.IsFinished);
        }

        [Fact]
        public void ACommandTypeClaimedTwiceStaysWithTheFirstPanel()
        {
            var first = new Panel(typeof(CmdA));
            var second = new Panel(typeof(CmdA), typeof(CmdB));
            var factory = new OnStateUIFactory(first, second);

            Assert.Same(first, factory.Alloc(typeof(CmdA)));
            // The expected result is that the second panel, which repeats the already claimed
            // CmdA, gets no panel for CmdB either.
            Assert.Null(factory.Alloc(typeof(CmdB)));
        }
    }
}
