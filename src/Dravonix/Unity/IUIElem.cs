/*
 * Contracts for UI elements driven by command objects and a UIStack. A factory allocates an
 * IUIElem for a command type and releases it through Delloc. Each element is shown with a command,
 * the stack and the previous result, plays a UIElemAnimation as an IEnumerator, and reports the
 * command types it handles. Commands receive push, pop and activation hooks, plus a save step
 * before they are popped.
 */
namespace Dravonix.Unity 
{
    using System;
    using System.Collections.Generic;
    using System.Collections;

    /// <summary>
    /// ui interface
    /// </summary>
    public interface IUIElem
    {
        /// <summary>
        /// 显示控件
        /// </summary>
        void Show( object command, UIStack stack, object lastResult );

        #region 用于动画
        object Command { get; }
        IEnumerator PlayAnimation( UIElemAnimation anim );
        ICollection<Type> GetCommandTypes();
        #endregion

        #region 用于回退, default not support, if not support back then throw
        void Hide();
        #endregion
    }

    public interface IUIElemFactory
    {
        IUIElem Alloc( Type cmdType );
        void Delloc( IUIElem elem );
    }

    public interface IUIElemCmd
    {
        void PushToStack();
        void PopFromStack();
        void OnActive();
        void OnInactive();
        /// <summary>
        /// 当弹出的时候存储必要信息 
        /// </summary>
        bool SaveBeforePopFromStack();
    }

    // both iphone and athenon
    public interface IUIMessageItem
    {
        string Message { get; }
    }

    // only on iphone
    public interface IUIProgressMessageItem : IUIMessageItem
    {
        int MaxProgress { get; }
        int CurrentProgress { get; }
    }

    // only on android
    public interface IUIEscapeReceivor
    {
        bool OnEscape();
    }
}
