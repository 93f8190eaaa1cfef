/*
 * Routes escape presses through a stack of receivers, newest first, stopping at the first that
 * returns true; a tutorial can block escape entirely.
 */
using System;
using System.Collections.Generic;

namespace Dravonix.Unity
{
    public class UIEscapeMan : Singleton<UIEscapeMan>
    {
        readonly List<IUIEscapeReceivor> receivorStack = new List<IUIEscapeReceivor>();
        readonly UIStageEscapeReceivor uiStageReceivor = new UIStageEscapeReceivor();

        public void Clear()
        {
            receivorStack.Clear();
            // After Clear the stage receiver sits at the bottom as the fallback.
            receivorStack.Add(uiStageReceivor);
        }

        public void Push(IUIEscapeReceivor receivor)
        {
            Global.Assert(receivor != null);
            // Pushing a receiver already present moves it to the top instead of adding it twice.
            if (receivorStack.Contains(receivor))
                receivorStack.Remove(receivor);
            receivorStack.Add(receivor);
        }

        public void Remove(IUIEscapeReceivor receivor)
        {
            Global.Assert(receivor != null);
            if (receivorStack.Contains(receivor))
                receivorStack.Remove(receivor);
        }

        public void OnEscapeDown()
        {
            //这里只要用当前的教学状态来判断是否响应ESC建就好了
            if(Bean<TutorialMan>.Instance.IsTutorialStopEscape())
            {
                return ;
            }
            // The i < Count check ends the loop if a receiver shrinks the stack during OnEscape.
            for (int i = receivorStack.Count - 1; i >= 0 && i < receivorStack.Count; i--)
            {
                if (receivorStack[i].OnEscape())
                    break;
            }
        }
    }
}
