/*
 * Reset hides this panel's own object; the class holds nothing else.
 */
using UnityEngine;

public class ScorePanel : MonoBehaviour
{
    public void Reset()
    {
        gameObject.SetActive(false);
    }
}
