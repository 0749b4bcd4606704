using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Bonus-round card. Dragging it up more than 0.5 world units plays it against the computer's drawn
/// card and awards coins. A shorter drag snaps it back.
/// </summary>
[RequireComponent(typeof(PlayerCard))]
public class DragLoginCardHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public static readonly float y_offset_delta = 0.75f;
    /// <summary>
    /// Static, so it is shared by every card with this handler. OnPointerDown ignores presses while
    /// it is set, so only one card is handled at a time.
    /// </summary>
    public static GameObject DraggedInstance = null;
    private Vector3 _startPosition;
    private Vector3 _offsetToMouse;
    public static long drag_time;
    private bool dragging = false;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("Begin");
        // Ticks are 100 ns, so dividing by 100000 gives 10 ms units. For example, one second is
        // 10,000,000 ticks, which is 100 units.
        drag_time = DateTime.Now.Ticks / 100000;
        dragging = true;
        DraggedInstance = gameObject;
        _startPosition = DraggedInstance.transform.position;
        // Only the pointer's y is used. The offset keeps the gap between card and pointer, so the
        // card does not jump to the touch point.
        _offsetToMouse = _startPosition - Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0));
    }

    public void OnDrag(PointerEventData eventData)
    {
        // A second finger freezes the card instead of letting it follow either touch.
        if (Input.touchCount > 1)
        {
            return;
        }

        Vector3 tmpPosition = Vector3.one;
        tmpPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0)).y + _offsetToMouse.y;
        // x and z stay at the start, so the card only moves vertically.
        tmpPosition.x = _startPosition.x;
        tmpPosition.z = _startPosition.z;
        DraggedInstance.transform.position = tmpPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("End");
        float dy = DraggedInstance.transform.position.y - _startPosition.y;
        // Only an upward drag past 0.5 counts as playing the card.
        if (dy > 0.5f)
        {
            UnityEngine.Object[] objs = FindObjectsOfType(typeof(MagicHand));
            if (objs.Length == 0)
            {
                if (Settings.DEBUG)
                    Debug.Log("Cards missing");
                DraggedInstance = null;
                dragging = false;
                return;
            }
            MagicHand mh = (MagicHand)objs[0];
            mh.StopShowHelp();
            GameObject other_player_card_claimer = mh.GetComputerDrawCard();
            if (other_player_card_claimer == null)
            {
                if (Settings.DEBUG)
                    Debug.Log("Cards missing");
                DraggedInstance = null;
                dragging = false;
                return;
            }
            PlayerCard pc_against = other_player_card_claimer.gameObject.GetComponent<PlayerCard>();
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            Vector3 tmpPosition = pc_against.transform.position;
            // The target mirrors the opponent's card across y = 0. An opponent card at y = 3 sends
            // this card to y = -3.
            tmpPosition.y = - tmpPosition.y;
            pc.homingPos = tmpPosition;
            // The card must be opened before the sprite lookup so that the face sprite is
            // returned.
            pc.card.coverState = Card.OPENED;
            //update sprite
            DraggedInstance.gameObject.GetComponent<SpriteRenderer>().sprite = mh.CardSpriteResource(pc.card);
            mh.DeleteUnusedPlayerCards(DraggedInstance.gameObject);
            int coin = 0;
            // Coin rule: a lower card earns 5, and an equal or higher card earns 10. A card
            // numbered 12 that is not lower earns 30.
            if (pc_against.card.number > pc.card.number)
            {
                coin = 5;
            }
            else
            {
                coin = 10;
                if (pc.card.number == 12)
                {
                    coin = 30;
                }
            }
            Settings.UpdateCoin(coin);
            mh.ShowCoinGainDialog(coin,0);
        }
        else
        {
            DraggedInstance.transform.position = _startPosition;
        }
        // Clearing the shared instance lets the next press start a new interaction.
        DraggedInstance = null;
        _startPosition = Vector3.zero;
        dragging = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("Up");

        if (DraggedInstance != null)
        {
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            // This undoes the 0.75 lift applied on press, for the start of a drag too.
            if (pc.State == PlayerCard.STATE_TAP_FROM_NORMAL)
            {
                Vector3 tmp = DraggedInstance.gameObject.transform.position;
                tmp.y -= y_offset_delta;
                DraggedInstance.transform.position = tmp;
                _startPosition.y -= y_offset_delta;
                pc.SetState(PlayerCard.STATE_NORMAL);
            }
            drag_time = 0;
            // OnPointerUp fires before OnEndDrag, and OnEndDrag still dereferences
            // DraggedInstance, so it is kept during a drag.
            if (!dragging)
            {
                DraggedInstance = null;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("Down");

        if (DraggedInstance == null)
        {
            DraggedInstance = gameObject;
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            if (pc.State == PlayerCard.STATE_NORMAL || pc.state == PlayerCard.STATE_TAP_FROM_NORMAL)
            {
                pc.SetState(PlayerCard.STATE_TAP_FROM_NORMAL);
                Vector3 tmp = DraggedInstance.gameObject.transform.position;
                tmp.y +=  y_offset_delta;
                DraggedInstance.transform.position = tmp;
            }
        }
    }

}
/// <summary>
/// Hand card. A tap toggles selection, and dragging moves every selected card vertically. Dragging
/// up past the threshold submits them, dragging down past it deselects them all, and anything in
/// between restores the selection.
/// </summary>
[RequireComponent(typeof(PlayerCard))]
public class DragSelectHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Unlike the bonus handler, this one shifts homingPos rather than the transform.
    /// </summary>
    public static readonly float y_offset_delta = 0.75f;
    public static GameObject DraggedInstance = null;
    private Vector3 _startPosition;
    private Vector3 _offsetToMouse;
    public static long drag_time;
    private bool dragging = false;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("Begin");
        drag_time = DateTime.Now.Ticks/100000;
        dragging = true;
        DraggedInstance = gameObject;
        _startPosition = DraggedInstance.transform.position;
        _offsetToMouse = _startPosition - Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0));
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (Input.touchCount > 1)
        {
            return;
        }

        Vector3 tmpPosition = Vector3.one;
        tmpPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0)).y + _offsetToMouse.y;
        tmpPosition.x = _startPosition.x;
        tmpPosition.z = _startPosition.z;
        PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
        // All selected cards follow the pointer's y and are marked as being dragged from
        // selection.
        foreach (GameObject go in pc.player.cards_selected)
        {
            Vector3 cpos = go.transform.position;
            cpos.y = tmpPosition.y;
            go.transform.position = cpos;
            PlayerCard s_pc = go.gameObject.GetComponent<PlayerCard>();
            s_pc.SetState(PlayerCard.STATE_TAP_FROM_SELECTED);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("End");
        float dy = DraggedInstance.transform.position.y - _startPosition.y;
        // The threshold is divided by the card's y scale: scale 2 gives 0.6 and scale 0.5 gives
        // 2.4.
        if (dy > 1.2f / DraggedInstance.transform.localScale.y)
        {
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            // Any parent not tagged "onhandpanel" is treated as the selected panel, which has its
            // own submit path.
            bool fromSelected =  ! DraggedInstance.transform.parent.gameObject.tag.Equals("onhandpanel");
            if (fromSelected == true)
            {
                if(pc.player.SubmitCardsFromSelectedPanel(DraggedInstance) == true)
                {
                    // Cards leave the player only when the submit succeeds. On failure they return
                    // to SELECTED and stay.
                    pc.player.RemoveCards(pc.player.cards_selected);
                }else
                {
                    foreach (GameObject go in pc.player.cards_selected)
                    {
                        PlayerCard s_pc = go.gameObject.GetComponent<PlayerCard>();
                        s_pc.SetState(PlayerCard.STATE_SELECTED);
                    }
                }
            }else
            {
                if (pc.player.SubmitCards(DraggedInstance) == true)
                {
                    pc.player.RemoveCards(pc.player.cards_selected);
                }else
                {
                    foreach (GameObject go in pc.player.cards_selected)
                    {
                        PlayerCard s_pc = go.gameObject.GetComponent<PlayerCard>();
                        s_pc.SetState(PlayerCard.STATE_SELECTED);
                    }
                }
            }
        }else if(dy < -(1.2f / DraggedInstance.transform.localScale.y))
        {
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            if (Settings.DEBUG)
                Debug.Log("Submit s: " + pc.player.cards_selected.Count);
            foreach (GameObject go in pc.player.cards_selected)
            {
                PlayerCard s_pc = go.gameObject.GetComponent<PlayerCard>();
                Vector3 tmpVector = s_pc.homingPos;
                // This undoes each card's 0.75 lift before it returns to normal.
                tmpVector.y -= y_offset_delta;
                s_pc.homingPos = tmpVector;
                s_pc.SetState(PlayerCard.STATE_NORMAL);
                s_pc.SetOutlineEffect(false);
            }
            // The list is cleared only after the loop, because the loop iterates it.
            pc.player.cards_selected.Clear();
        }
        else
        {
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            if (Settings.DEBUG)
                Debug.Log("Submit s: " + pc.player.cards_selected.Count);
            foreach (GameObject go in pc.player.cards_selected)
            {
                PlayerCard s_pc = go.gameObject.GetComponent<PlayerCard>();
                s_pc.SetState(PlayerCard.STATE_SELECTED);
            }
            DraggedInstance.transform.position = _startPosition;
        }
        DraggedInstance = null;
        _startPosition = Vector3.zero;
        dragging = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("Up");

        if (DraggedInstance != null)
        {
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            // A tap with no drag on an already selected card deselects it: it is lowered,
            // unoutlined and removed from the list.
            if (!dragging && pc.State == PlayerCard.STATE_TAP_FROM_SELECTED)
            {
                Vector3 tmp = pc.homingPos;
                tmp.y -= y_offset_delta;
                pc.homingPos = tmp;
                pc.SetState(PlayerCard.STATE_NORMAL);
                pc.SetOutlineEffect(false);
                pc.player.cards_selected.Remove(DraggedInstance);
            }
            else if (pc.State == PlayerCard.STATE_TAP_FROM_NORMAL)
            {
                pc.SetState(PlayerCard.STATE_SELECTED);
            }
            else if (pc.State == PlayerCard.STATE_TAP_FROM_SELECTED)
            {
                pc.SetState(PlayerCard.STATE_SELECTED);
            }
            drag_time = 0;
            if (!dragging)
            {
                DraggedInstance = null;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("Down");

        if (DraggedInstance == null)
        {
            DraggedInstance = gameObject;
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            // A tap on a normal card selects it at once. A tap on a selected card is only marked
            // here, and the release decides between deselecting and dragging.
            if (pc.State == PlayerCard.STATE_NORMAL )
            {
                pc.SetState(PlayerCard.STATE_TAP_FROM_NORMAL);
                Vector3 tmp = pc.homingPos;
                tmp.y +=  y_offset_delta;
                pc.homingPos = tmp;
                pc.SetOutlineEffect(true);
                pc.player.cards_selected.Add(DraggedInstance);
            }
            else if( pc.State == PlayerCard.STATE_SELECTED)
            {
                pc.SetState(PlayerCard.STATE_TAP_FROM_SELECTED);
            }
        }
    }

}
