namespace Dravonix.Unity 
{
    using System;

    /* could be a dynamic element of the final view,
     * which can be altered in an async way
     */
    public interface IUIDynamicElem
    {
        /// <summary>
        /// Add and Remove should be used in pairs with the same delegate so the listener does not
        /// outlive its owner.
        /// </summary>
        void AddOnContentChange(Action action);
        void RemoveOnContentChange(Action action);
    }
}
