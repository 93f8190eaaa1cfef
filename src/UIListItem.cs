/*
 * Abstract list item component whose data hooks do nothing unless overridden.
 */
using UnityEngine;

public abstract class UIListItem:MonoBehaviour
{
    public virtual void DataUpdate(object dataItem)
    {
    }
    public virtual void DataClear()
    {
    }
}
