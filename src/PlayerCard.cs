using UnityEngine;

/// <summary>
/// A card shown on the table. In NORMAL and SELECTED it moves toward homingPos each frame; in
/// the two TAP states it stays where the drag handlers put it.
/// </summary>
public class PlayerCard : MonoBehaviour
{
    public const int STATE_NORMAL = 0;
    public const int STATE_TAP_FROM_NORMAL = 1;
    public const int STATE_SELECTED = 2;
    public const int STATE_TAP_FROM_SELECTED = 3;

    public Card card;
    public GamingPlayer player;
    public Vector3 homingPos;
    public int state = STATE_NORMAL;
    public GameObject outline;

    public int State
    {
        get { return state; }
    }

    public void SetState(int newState)
    {
        state = newState;
    }

    public void SetOutlineEffect(bool show)
    {
        outline.SetActive(show);
    }

    void Update()
    {
        if (state == STATE_NORMAL || state == STATE_SELECTED)
        {
            transform.position = Vector3.MoveTowards(transform.position, homingPos, Time.deltaTime * 15f);
        }
    }
}
