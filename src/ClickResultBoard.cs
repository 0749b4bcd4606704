/*
 * Shows one click result (player name, time and colour) on a board that glides toward homingPos.
 * When its animation ends, it gives the next turn to the clicker and starts the rule's animation
 * of taking cards from the submit panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ClickResultBoard : MonoBehaviour {

	public Text uiNameText;
	public Text uiTimeText;
	public ClickResult clickResult;

	public Vector3 homingPos;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Moves at most 15 units per second, so the board settles on homingPos and stays there.
		transform.position = Vector3.MoveTowards(transform.position,homingPos,Time.deltaTime * 15f);
	}

	public void Initialize(ClickResult res)
	{
		uiNameText.text = res.playerName + ":";
		// The elapsed time is divided by 100 for display, so 250 shows as 2.5s.
		uiTimeText.text = (res.timeElapse / 100f)+"s";
		GetComponent<Image>().color = res.playerColor;
		clickResult = res;
	}

	public void PlayAnimation(){
		GetComponent<Animator> ().SetInteger ("itemState", 1);
	}

	public void EndAnimation(){
		if (Settings.DEBUG) {
			Debug.Log ("End Animation of click success");
		}

		GetComponent<Animator> ().SetInteger ("itemState", 0);

		// Only the server sets the next turn. The animation call below runs on every instance.
		if (NetworkServer.active) {
			GlobalGameData.INSTANCE.SetNextTurnDirect_S (clickResult.clickerNetId);
		}

		GlobalGameData.RunningGameRule.AnimationGetCardFromSubmitPanel_SRPC (clickResult.clickerNetId);

	}
}
