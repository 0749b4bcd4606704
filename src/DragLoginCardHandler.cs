/*
 * Lets the player drag a bonus-round card straight up to play it against MagicHand's computer
 * card. On press the card is lifted 0.75 units and put into STATE_TAP_FROM_NORMAL, so PlayerCard
 * stops homing it. Dragging moves it on y only, following the pointer. Unity sends pointer-up
 * before end-drag, so OnPointerUp lowers both the card and _startPosition back by 0.75 but keeps
 * DraggedInstance while a drag is in progress. OnEndDrag then compares the two. A rise of more
 * than 0.5 plays the card face up, pays coins and removes the other cards; a smaller one snaps the
 * card back. DraggedInstance is static, so only one card is held at a time across every instance.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(PlayerCard))]
public class DragLoginCardHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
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
        // Ticks count 100 nanoseconds, so dividing by 100000 gives hundredths of a second;
        // pointer-up sets it back to 0.
        drag_time = DateTime.Now.Ticks / 100000;
        dragging = true;
        DraggedInstance = gameObject;
        _startPosition = DraggedInstance.transform.position;
        // The y gap between card and pointer keeps the card from jumping to the pointer; x is
        // passed as 0 because only y is used.
        _offsetToMouse = _startPosition - Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0));
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Frames with more than one touch leave the card where it is.
        if (Input.touchCount > 1)
        {
            return;
        }

        Vector3 tmpPosition = Vector3.one;
        tmpPosition.y = Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0)).y + _offsetToMouse.y;
        tmpPosition.x = _startPosition.x;
        tmpPosition.z = _startPosition.z;
        DraggedInstance.transform.position = tmpPosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (Settings.DEBUG)
            Debug.Log("End");
        // Both positions have already been lowered by OnPointerUp: pressed at -3, lifted to -2.25,
        // dragged to -1, then lowered to -1.75 with start at -3, which gives dy 1.25.
        float dy = DraggedInstance.transform.position.y - _startPosition.y;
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
            // The card homes to the computer card's position mirrored across y = 0, so a computer
            // card at (0, 3) sends it to (0, -3).
            tmpPosition.y = - tmpPosition.y;
            pc.homingPos = tmpPosition;
            pc.card.coverState = Card.OPENED;
            //update sprite
            DraggedInstance.gameObject.GetComponent<SpriteRenderer>().sprite = mh.CardSpriteResource(pc.card);
            mh.DeleteUnusedPlayerCards(DraggedInstance.gameObject);
            int coin = 0;
            // A tie counts as a win: 7 against 7 pays 10; a 12 that is not beaten pays 30.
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

        // A press on another card is ignored while one is held.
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
