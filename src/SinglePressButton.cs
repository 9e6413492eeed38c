/*
 * Exposes two public colours, MidGraphicsOnColor and BotGraphicsOnColor, which can be edited on
 * each instance in the Unity inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class SinglePressButton : MonoBehaviour
{
    public Color MidGraphicsOnColor = new Color(0.0f, 0.5f, 0.5f, 1.0f);
    public Color BotGraphicsOnColor = new Color(0.0f, 1.0f, 1.0f, 1.0f);
}
