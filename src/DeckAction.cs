/*
 * Acts as the draw deck. It spawns face-down cards that fly to players and shrinks its own height
 * as the deck empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeckAction : MonoBehaviour {

	public GameObject closedCard;
	/// <summary>
	/// Captured in Start so that Reset can restore the full height after the shrink steps.
	/// </summary>
	public Vector3 orginalScale;

	// Use this for initialization
	void Start () {
		orginalScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Reset()
	{
		gameObject.SetActive (true);
		transform.localScale = orginalScale;
	}

	public GameObject SendClosedCard(GamingPlayer toPlayer,Card card)
	{
		List<Card> list = GlobalGameData.INSTANCE.GetDeckCardListLocalCopy();
		// Integer division sets the thresholds. With 52 cards in the game, the height halves when
		// 26 cards remain and halves again at 13.
		if (list.Count == GlobalGameData.RunningGameRule.CardsInGameCount()/2) {
			transform.localScale -= new Vector3 (0, transform.localScale.y / 2f, 0);
		} else if (list.Count == GlobalGameData.RunningGameRule.CardsInGameCount()/4) {
			transform.localScale -= new Vector3 (0, transform.localScale.y / 2f, 0);
		}
		return SendCard(closedCard, transform.position, toPlayer, card);
	}

	public static GameObject SendCard(GameObject instObject,Vector3 sourcePos ,GamingPlayer toPlayer, Card card)
	{
		// The tilt is the angle between the source and player positions, plus a random
		// whole-degree offset from -30 to 29.
		float rotAngle = Vector3.Angle (sourcePos, toPlayer.transform.position);
		Quaternion rotateQuaternion = Quaternion.Euler (0,0, rotAngle+Random.Range(-30,30));
		GameObject copy = Instantiate(instObject, sourcePos, rotateQuaternion);

		PassCard passCardAction = copy.GetComponent<PassCard> ();
		// PassCard handles the flight to the player. The copy is returned so the caller can keep
		// it.
		passCardAction.initialize (toPlayer, card);

		return copy;
	}
}
