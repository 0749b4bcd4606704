using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Who clicked the played pile first, and how fast, in hundredths of a second.
/// </summary>
public struct ClickResult
{
    public string playerName;
    public int timeElapse;
    public Color playerColor;
    public NetworkInstanceId clickerNetId;
}
