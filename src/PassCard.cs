using UnityEngine;

/// <summary>
/// A card flying to a player; on arrival it joins that player's hand.
/// </summary>
public class PassCard : MonoBehaviour
{
    public float speed = 30f;
    private GamingPlayer toPlayer;
    private Card card;

    public void initialize(GamingPlayer toPlayer, Card card)
    {
        this.toPlayer = toPlayer;
        this.card = card;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, toPlayer.transform.position, Time.deltaTime * speed);
        if (transform.position == toPlayer.transform.position)
        {
            toPlayer.AddCard(card);
            Destroy(gameObject);
        }
    }
}
