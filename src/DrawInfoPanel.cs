/*
 * Shows a banner naming the drawing and drawn players, then replays its animation and sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawInfoPanel : MonoBehaviour
{
    public Text leftText;
    public Text rightText;
	public AudioSource drawInfoSound;
	
    void Start()
    {
    }

    void Update()
    {

    }

    public void PlayAnimation(string drawerName, string beDrawnName)
    {
        leftText.text = drawerName;
        rightText.text = beDrawnName;
        Animator anim = GetComponent<Animator>();
        // If the hint animation is already playing on layer 0, only the texts change; otherwise
        // the object is toggled off and on to restart it and the sound plays.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("draw_Card_hints"))
        {
            if(gameObject.activeSelf){
				gameObject.SetActive(false);
			}
			gameObject.SetActive(true);
			Settings.PlaySFX(drawInfoSound);
        }
    }
}
