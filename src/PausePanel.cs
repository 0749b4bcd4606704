/*
 * Shows the pause panel with Animator itemState 1, and hides it after setting itemState to 0.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public void PlayAnimationExpand()
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetInteger("itemState", 1);
    }

    public void PlayAnimationShrink()
    {
        GetComponent<Animator>().SetInteger("itemState", 0);
        gameObject.SetActive(false);
    }
}
