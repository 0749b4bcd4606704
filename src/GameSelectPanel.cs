/*
 * An empty component that gives the canvas a typed reference to its panel.
 */
using UnityEngine;

public class GameSelectPanel : MonoBehaviour
{
}
