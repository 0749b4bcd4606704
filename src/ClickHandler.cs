/*
 * Lets a card be picked by pressing it. A press outlines the card and passes it to the local
 * player's ClickSubmittedCard, and a release removes the outline.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ClickHandler : MonoBehaviour, IPointerDownHandler , IPointerUpHandler{

	/// <summary>
	/// Shared by every ClickHandler, so only one card can be held at a time. A press on another
	/// card is ignored until release.
	/// </summary>
	public static GameObject DraggedInstance;

	public void OnPointerUp(PointerEventData eventData)
	{
		if (Settings.DEBUG)
		{
			Debug.Log("Up");
		}

		if (DraggedInstance != null) {
			PlayerCard player_card = DraggedInstance.gameObject.GetComponent<PlayerCard>();
			player_card.SetOutlineEffect(false);
		}
		DraggedInstance = null;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (DraggedInstance == null)
		{
			DraggedInstance = gameObject;
			PlayerCard player_card = DraggedInstance.gameObject.GetComponent<PlayerCard>();
			player_card.SetOutlineEffect(true);

			GlobalGameData.INSTANCE.GetLocalPlayer().ClickSubmittedCard(DraggedInstance);
		}
	}
}
