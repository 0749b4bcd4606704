/*
 * Moves cards in the hand. A press lifts and outlines a normal card, and a drag moves it only up
 * and down. On release, a card raised far enough is submitted through its owning player; otherwise
 * it snaps back to its start position. The static DraggedInstance links the press, drag and
 * release handlers of all cards.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[RequireComponent (typeof (PlayerCard))]
public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Shared by all DragHandler instances, so a press on a second card is ignored while one card
	/// is held or dragged.
	/// </summary>
	public static GameObject DraggedInstance;
	public readonly static float y_offset_delta = 0.75f;
	Vector3 _startPosition;
	Vector3 _offsetToMouse;

	/// <summary>
	/// Measured in hundredths of a second: DateTime ticks are 100 ns, divided here by 100000.
	/// OnPointerUp resets it to zero.
	/// </summary>
	public static long drag_time = 0;
	bool dragging = false;

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (Settings.DEBUG)
		{
			Debug.Log("Begin");
		}
		drag_time = System.DateTime.Now.Ticks/100000;
		dragging = true;
		DraggedInstance = gameObject;

		_startPosition = DraggedInstance.transform.position;
	   
		// Only the vertical screen coordinate counts, so the offset keeps the card at the same
		// height relative to the pointer.
		_offsetToMouse = (_startPosition - Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0)));
	}

	public void OnDrag(PointerEventData eventData)
	{
		// Frames with more than one touch are skipped, so a second finger does not move the card.
		if (Input.touchCount > 1)
		{
			return;
		}
		if (DraggedInstance == null)
		{
			return;
		}
		Vector3 pos = Vector3.one;
		// x and z stay at the start position, so the card moves only vertically.
		pos.y = Camera.main.ScreenToWorldPoint(new Vector3(0, Input.mousePosition.y, 0)).y + _offsetToMouse.y;
		pos.x = _startPosition.x;
		pos.z = _startPosition.z;


		DraggedInstance.transform.position = pos;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (Settings.DEBUG)
		{
			Debug.Log("End");
		}
		if (DraggedInstance == null)
		{
			return;
		}

		float yoffset = DraggedInstance.transform.position.y - _startPosition.y;

		// The threshold shrinks as the card grows. At localScale.y 2, the card must rise more than
		// 0.6 units.
		if (yoffset > 1.2f / DraggedInstance.transform.localScale.y)
		{
			PlayerCard playerCard = DraggedInstance.gameObject.GetComponent<PlayerCard>();
			// The card is added to the selection before the submit call. If the submit fails, it
			// is removed again and the card returns to its normal state.
			playerCard.player.cards_selected.Add(DraggedInstance);

			bool succ;
            // Cards whose parent is tagged onhandpanel go through SubmitCards. All other cards go
            // through SubmitCardsFromSelectedPanel.
            if (DraggedInstance.transform.parent.gameObject.tag.Equals("onhandpanel")){
				succ = playerCard.player.SubmitCards(DraggedInstance);
			}else{
				succ = playerCard.player.SubmitCardsFromSelectedPanel(DraggedInstance);
			}

			if (succ)
			{
				if (Settings.DEBUG)
				{
					Debug.Log("submit success");
				}
				playerCard.player.RemoveCard(DraggedInstance);
			}
			else
			{
				if (Settings.DEBUG)
				{
					Debug.Log("submit failed");
				}
				playerCard.player.cards_selected.Remove(DraggedInstance);
				playerCard.SetOutlineEffect(false);
				playerCard.SetState(PlayerCard.STATE_NORMAL);
			}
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
		{
			Debug.Log("Up");
		}

		if (DraggedInstance != null) {
			PlayerCard playerCard = DraggedInstance.gameObject.GetComponent<PlayerCard>();
			// Undoes the lift from OnPointerDown, so a tap raises the card only while it is held;
			// the start of a drag is lowered with it.
			if (playerCard.State == PlayerCard.STATE_TAP_FROM_NORMAL) {
				var tmp = DraggedInstance.gameObject.transform.position;
				tmp.y -=  y_offset_delta;
				DraggedInstance.transform.position = tmp;
				_startPosition.y -= y_offset_delta;
				playerCard.SetOutlineEffect (false);
				playerCard.SetState (PlayerCard.STATE_NORMAL);
			}
			drag_time = 0;
			// During a drag the reference is kept, so OnEndDrag can still find the card. Otherwise
			// it is cleared for the next press.
			if(!dragging){
				DraggedInstance = null;
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (Settings.DEBUG)
		{
			Debug.Log("Down");
		}
		if (DraggedInstance == null)
		{
			DraggedInstance = gameObject;
			
			PlayerCard playerCard = DraggedInstance.gameObject.GetComponent<PlayerCard>();
			// A card in any other state is still held but is neither lifted nor outlined.
			if (playerCard.State == PlayerCard.STATE_NORMAL || playerCard.state == PlayerCard.STATE_TAP_FROM_NORMAL) {
				playerCard.SetState (PlayerCard.STATE_TAP_FROM_NORMAL);
				var tmp = DraggedInstance.gameObject.transform.position;
				tmp.y += y_offset_delta;
				DraggedInstance.transform.position = tmp;
				playerCard.SetOutlineEffect (true);
			}
		}
	}
}
