/*
 * Turns mouse presses on the card colliders into card-index events for GUICreateRole. It also
 * relays the current selection to child card items through broadcast messages. Start binds each
 * collider to a fixed-index handler, and Update raycasts under the pointer.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GUISelectRoleCard : MonoBehaviour
{

    public UISprite[] cards;

    public PolygonCollider2D[] cardBtns;
    private int currentIndex;

    public bool AllowClick { get; set; }

    public event Action<int> OnCardIndexChanged;
    private List<Action> clickActions;
    private Dictionary<Collider2D, Action> clickToActionDictionary;
    private Camera mCamera;

    public void Start()
    {
        clickActions = new List<Action>();
        clickToActionDictionary = new Dictionary<Collider2D, Action>();

        clickActions.Add(OnClickCardOne);
        clickActions.Add(OnClickCardTwo);
        clickActions.Add(OnClickCardThree);
        clickActions.Add(OnClickCardFour);

        var i = 0;
        // Buttons map to handlers by array position, so at most four entries fit. A null entry is
        // skipped but still uses up its index.
        foreach (var btn in cardBtns)
        {
            if (btn != null)
                clickToActionDictionary[btn] = clickActions[i];
            ++i;
        }

        AllowClick = true;
    }

    void Update()
    {
        if (!AllowClick)
            return;

        if (mCamera == null) mCamera = UICamera.currentCamera;

        // GetMouseButton is true on every frame the button is held, so holding over a card raises
        // OnCardIndexChanged repeatedly.
        if (mCamera != null && Input.GetMouseButton(0))
        {
            // A zero-direction ray tests only the point itself, giving the 2D collider under the
            // pointer.
            var hit = Physics2D.Raycast(mCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider != null)
            {
                Action action = null;
                if (clickToActionDictionary.TryGetValue(hit.collider, out action))
                    action();
            }
        }
    }

    public void SetCurrentItem(int value)
    {
        currentIndex = value;
        // Reaches OnCardSelectChange on this object and its children, such as
        // GUISelectRoleCardItem; objects without it are ignored.
        gameObject.BroadcastMessage("OnCardSelectChange", currentIndex, SendMessageOptions.DontRequireReceiver);
    }

    public void SendStatusChangedOver()
    {
        gameObject.BroadcastMessage("OnStatusChangedOver", currentIndex, SendMessageOptions.DontRequireReceiver);
    }

    private void OnClickCardOne()
    {
        OnClickCard(0);
    }
    private void OnClickCardTwo()
    {
        OnClickCard(1);
    }
    private void OnClickCardThree()
    {
        OnClickCard(2);
    }
    private void OnClickCardFour()
    {
        OnClickCard(3);
    }
    private void OnClickCard(int index)
    {

        if (OnCardIndexChanged != null)
            OnCardIndexChanged(index);
    }

}
