/*
 * Alternates the color of an Image under this object between two colors once per second. Blink
 * only stores the colors and sets a flag, and the coroutine starts in OnEnable, so blinking begins
 * the next time the object is enabled. Unity stops coroutines when an object is disabled, so
 * re-enabling restarts the cycle from the first color. StopBlinking stops the running coroutine
 * and clears the flag, so later enables stay static.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Blink the color of components by changing the color of background image.
/// </summary>
public class ButtonBlink : MonoBehaviour
{
    private GameObject go;
    private Image image;
    private Coroutine blinkRoutine;
    private Color color1;
    private Color color2;
    private bool isBlinking;

    private void Awake()
    {
        go = gameObject;
        image = go.transform.GetChild(0).GetComponent<Image>();

        // In VR the first Image found on this object or its children is used; otherwise the Image
        // on the first child transform is used.
        if (PlatformConfigurator.Instance.ISVR)
        {
            image = go.GetComponentInChildren<Image>();
        } else
        {
            image = go.transform.GetChild(0).GetComponent<Image>();
        }
    }

    private void OnEnable()
    {
        if (isBlinking)
        {
            blinkRoutine = StartCoroutine(BlinkButton(color1, color2));
        }
    }

    public void Blink(Color color1, Color color2)
    {
        isBlinking = true;
        this.color1 = color1;
        this.color2 = color2;
    }

    private IEnumerator BlinkButton(Color color1, Color color2)
    {
        float duration = 1;
        int colorIndex = 0;
        Color[] colors = new Color[2] { color1, color2 };
        while (true)
        {
            image.color = colors[colorIndex];
            // The index runs 0, 1, 0, 1 and so on, so color1 shows first and the color flips each
            // second.
            colorIndex = (colorIndex + 1) % colors.Length;
            yield return new WaitForSeconds(duration);
        }
    }

    public void StopBlinking()
    {
        if (blinkRoutine != null)
        {
            StopCoroutine(blinkRoutine);
        }
        isBlinking = false;
    }
}
