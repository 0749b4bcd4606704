using UnityEngine;

public class WinLosePanel : MonoBehaviour
{
    /// <summary>
    /// Hidden until GameCanvas.ShowWinLoseAnimation shows it.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(false);
    }
}
