/*
 * Turns pointer input on a card into selection and submission gestures: a tap raises a card into
 * the player's cards_selected list or lowers it back out, and a vertical drag moves every selected
 * card together. The static DraggedInstance is shared by all cards, and OnPointerDown ignores
 * presses while another card holds it. OnPointerDown claims it, and OnPointerUp or OnEndDrag
 * releases it. Releasing a drag far enough upward submits the selection, far enough downward
 * clears it, and anything shorter restores it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(PlayerCard))]
public class DragSelectHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Raising and lowering homingPos both use this value, so a select followed by a deselect
    /// leaves homingPos where it started.
    /// </summary>
    public static readonly float y_offset_delta = 0.75f;
    /// <summary>
    /// Static, so every card instance sees the same value; null means no card currently owns the
    /// pointer.
    /// </summary>
    public static GameObject DraggedInstance = null;
    private Vector3 _startPosition;
    private Vector3 _offsetToMouse;
    /// <summary>
    /// Drag start time in units of 10 ms: DateTime ticks are 100 ns, divided by 100000. OnPointerUp
    /// resets it to 0.
    /// </summary>
    public static long drag_time;
    /// <summary>
    /// Separates a tap from a drag in OnPointerUp; OnBeginDrag sets it and the end of OnEndDrag
    /// clears it.
    /// </summary>
    private bool dragging = false;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("Begin");
        drag_time = DateTime.Now.Ticks/100000;
        dragging = true;
        DraggedInstance = gameObject;
        _startPosition = DraggedInstance.transform.position;
        // Only the vertical part of the pointer is converted (screen x and z are 0), and only the
        // y of this offset is used later, so the card keeps its vertical distance from the pointer
        // while dragging.
        _offsetToMouse = _startPosition - Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0));
    }

    public void OnDrag(PointerEventData eventData)
    {
        // While more than one touch is down, no card is moved.
        if (Input.touchCount > 1)
        {
            return;
        }

        Vector3 tmpPosition = Vector3.one;
        tmpPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0)).y + _offsetToMouse.y;
        tmpPosition.x = _startPosition.x;
        tmpPosition.z = _startPosition.z;
        PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
        // Every selected card, not just the one under the pointer, is moved to the same height
        // with its own x and z kept, and is marked TAP_FROM_SELECTED while the drag lasts.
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
        // The threshold is divided by the card's local y scale: with a scale of 0.5 a card must
        // rise 2.4 units, and with a scale of 2 only 0.6.
        if (dy > 1.2f / DraggedInstance.transform.localScale.y)
        {
            PlayerCard pc = DraggedInstance.gameObject.GetComponent<PlayerCard>();
            // A card whose parent is not tagged onhandpanel counts as coming from the selected
            // panel and goes through SubmitCardsFromSelectedPanel instead of SubmitCards.
            bool fromSelected =  ! DraggedInstance.transform.parent.gameObject.tag.Equals("onhandpanel");
            if (fromSelected == true)
            {
                // When the submit call returns false, the selection is kept and each card goes
                // back to SELECTED.
                if(pc.player.SubmitCardsFromSelectedPanel(DraggedInstance) == true)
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
                tmpVector.y -= y_offset_delta;
                s_pc.homingPos = tmpVector;
                s_pc.SetState(PlayerCard.STATE_NORMAL);
                s_pc.SetOutlineEffect(false);
            }
            pc.player.cards_selected.Clear();
        }
        else
        {
            // A short drag keeps the selection; only the dragged card itself is moved back to
            // _startPosition.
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
        // Releases the shared claim so the next OnPointerDown on any card can proceed.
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
            // A tap without a drag on a card that was selected deselects it and undoes the raise.
            // If the press became a drag, the later branch returns the card to SELECTED instead.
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
            // While dragging, DraggedInstance is left set because OnEndDrag needs it to measure
            // dy.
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
            // A NORMAL card is selected at once on press: it is raised, outlined and added to
            // cards_selected, and OnPointerUp then marks it SELECTED.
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
