/*
 * Stores one snapshot per status of the local position, rotation, scale and active flag in
 * parallel arrays, and switching status applies that snapshot to the transform and GameObject.
 * Growing StatusCount fills the new slots from the object's current state. Before the snapshot is
 * applied, an OnStatusChanging message carries the target values unless the transition is ignored.
 * A receiver can skip the snap by setting the static CancelStatusChange. Setting CurrentStatus
 * also pushes the same index to every UIStatus below, and the static SetStatus does this for a
 * whole subtree, inactive objects included.
 */
using UnityEngine;

public class UIStatus : MonoBehaviour
{
    [SerializeField]
    int currentStatus;

    [SerializeField]
    Vector3[] positions;

    [SerializeField]
    Quaternion[] rotations;

    [SerializeField]
    Vector3[] scales;

    [SerializeField]
    bool[] enables;

    public int StatusCount
    {
        get
        {
            return positions == null ? 0 : positions.Length;
        }
        // Resizing keeps the overlapping entries. If the current status falls off the end, it
        // moves to the new last index through CurrentStatus, which applies that snapshot. For
        // example, a count of 3 at status 2 resized to 2 applies status 1.
        set
        {
            if (positions == null || value != positions.Length)
            {
                positions = CreateArray(positions, value, transform.localPosition);
                rotations = CreateArray(rotations, value, transform.localRotation);
                scales = CreateArray(scales, value, transform.localScale);
                enables = CreateArray(enables, value, gameObject.activeSelf);

                if (CurrentStatus >= value)
                {
                    CurrentStatus = value - 1;
                }
                // After a shrink to zero has left the status at -1, growing again resets it to 0
                // without applying that snapshot.
                if (currentStatus < 0 && value > 0)
                {
                    currentStatus = 0;
                }
            }
        }
    }
    public int CurrentStatus
    {
        get
        {
            return currentStatus;
        }
        set
        {
            this.SetStatus(value, true, false);
        }
    }
    /// <summary>
    /// Calls each component non-recursively, because the search already covers the root and every
    /// descendant.
    /// </summary>
    public static void SetStatus(GameObject root, int status, bool ignoreTransition = false)
    {
        foreach (var item in root.GetComponentsInChildren<UIStatus>(true))
        {
            item.SetStatus(status, false, ignoreTransition);
        }
    }
    void SetStatus(int value, bool recursive, bool ignoreTransition)
    {
        // Indexes past the end are ignored. A negative index is stored but applies nothing, so it
        // acts as "no status".
        if (value >= this.StatusCount)
        {
            return;
        }
        // Setting the same status again does nothing, not even the propagation to children.
        if (currentStatus != value)
        {
            this.currentStatus = value;
            if (currentStatus >= 0)
            {
                // The flag is static and shared by all instances, so it is cleared right before
                // each message and read right after it.
                CancelStatusChange = false;
                if (!ignoreTransition)
                {
                    // SendMessage calls the receivers on this GameObject synchronously, so a
                    // receiver's change to CancelStatusChange is already visible on the next
                    // check.
                    this.SendMessage("OnStatusChanging",
                        new StatusChanging()
                        {
                            activeSelf = this.CurrentActive,
                            localPosition = this.CurrentPosition,
                            localRotation = this.CurrentRotation,
                            localScale = this.CurrentScale
                        }
                    , SendMessageOptions.DontRequireReceiver);
                }
                if (!CancelStatusChange)
                {
                    transform.localPosition = this.CurrentPosition;
                    transform.localRotation = this.CurrentRotation;
                    transform.localScale = this.CurrentScale;
                    gameObject.SetActive(this.CurrentActive);
                    if (CurrentActive)
                    {
                        var widget = gameObject.GetComponent<UIWidget>();
                        if (widget != null)
                        {
                            widget.CreatePanel();
                        }
                    }
                }
            }
            if (recursive)
            {
                // The result includes this component, but its status already equals value, so the
                // call on itself returns at once.
                foreach (var item in gameObject.GetComponentsInChildren<UIStatus>(true))
                {
                    item.SetStatus(value, false, ignoreTransition);
                }
            }
        }
    }

    public Vector3 CurrentPosition
    {
        get
        {
            // With no status (a negative index) the neutral transform values are returned.
            return currentStatus < 0 ? Vector3.zero : positions[currentStatus];
        }
        set
        {
            // Writes are dropped when there is no status or the index is beyond the array.
            if (this.currentStatus >= 0 && positions.Length > currentStatus)
            {
                positions[currentStatus] = value;
            }
        }
    }
    public Quaternion CurrentRotation
    {
        get
        {
            return currentStatus < 0 ? Quaternion.identity : rotations[currentStatus];
        }
        set
        {
            if (this.currentStatus >= 0 &&  rotations.Length > currentStatus)
            {
                rotations[currentStatus] = value;
            }
        }
    }
    public Vector3 CurrentScale
    {
        get
        {
            return currentStatus < 0 ? Vector3.one : scales[currentStatus];
        }
        set
        {
            if (this.currentStatus >= 0 && scales.Length > currentStatus)
            {
                scales[currentStatus] = value;
            }
        }
    }
    public bool CurrentActive
    {
        get
        {
            // Unlike the other getters, this one also checks the array length and returns false
            // when the index is out of range.
            return currentStatus >= 0 && currentStatus < enables.Length && enables[currentStatus];
        }
        set
        {
            if (currentStatus >= 0 && enables.Length > currentStatus)
            {
                enables[currentStatus] = value;
            }
        }
    }

    /// <summary>
    /// Copies the first min(old, new) entries and fills the rest with newvalue. For example,
    /// resizing length 2 to 4 keeps entries 0 and 1 and sets entries 2 and 3 to the current
    /// transform value.
    /// </summary>
    Vector3[] CreateArray(Vector3[] old, int newlength, Vector3 newvalue)
    {
        var arr = new Vector3[newlength];
        int i = 0;
        if (old != null)
        {
            for (; i < arr.Length && i < old.Length; i++)
            {
                arr[i] = old[i];
            }
        }
        for (; i < arr.Length; i++)
        {
            arr[i] = newvalue;
        }
        return arr;
    }
    Quaternion[] CreateArray(Quaternion[] old, int newlength, Quaternion newvalue)
    {
        var arr = new Quaternion[newlength];
        int i = 0;
        if (old != null)
        {
            for (; i < arr.Length && i < old.Length; i++)
            {
                arr[i] = old[i];
            }
        }
        for (; i < arr.Length; i++)
        {
            arr[i] = newvalue;
        }
        return arr;
    }
    bool[] CreateArray(bool[] old, int newlength, bool newvalue)
    {
        var arr = new bool[newlength];
        int i = 0;
        if (old != null)
        {
            for (; i < arr.Length && i < old.Length; i++)
            {
                arr[i] = old[i];
            }
        }
        for (; i < arr.Length; i++)
        {
            arr[i] = newvalue;
        }
        return arr;
    }

    /// <summary>
    /// Static, so one receiver's cancel decision applies globally; SetStatus resets it before each
    /// message.
    /// </summary>
    public static bool CancelStatusChange;

    /// <summary>
    /// Target values of the status being applied, passed to OnStatusChanging receivers before the
    /// transform changes.
    /// </summary>
    public class StatusChanging
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;
        public bool activeSelf;
    }
}
