/*
 * Tints a button's icon and its child "Frame" image as the pointer enters, presses, releases and
 * exits. It can also alternate the background between two colours. Blink only arms the blinking;
 * the coroutine starts in OnEnable, so the object must be enabled after Blink is called.
 * StopBlinking halts a running blink and tints the background as visited.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FlowsheetButtonColorBehaviour : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler,
                                                IPointerExitHandler,IPointerUpHandler
{
    /// <summary>
    /// background and icon image
    /// </summary>
    [SerializeField]
    private Image icon;
    private Image background;
    private Image frame;

    private Button button;

    private Color normalColor;
    private Color highlightedColor;
    private Color pressedColor;

    private bool isBlinking;
    private Color color1;
    private Color color2;

    private Coroutine blinkRoutine;
    private void Awake()
    {
        background = GetComponent<Image>();
        button = GetComponent<Button>();
        frame = gameObject.transform.Find("Frame").GetComponent<Image>();
        // Each tint is the frame's starting colour multiplied component by component with the
        // Button's transition colour. For example, a white frame with a normal colour of (1,1,1,1)
        // stays white. A child named "Frame" with an Image is required.
        normalColor = frame.color * button.colors.normalColor;
        highlightedColor = frame.color * button.colors.highlightedColor;
        pressedColor = frame.color * button.colors.pressedColor;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Start runs after Awake, so the three tints already exist here.
        ChangeForegroundColor(normalColor);
    }

    void OnEnable()
    {
        if (isBlinking)
        {
            // Keeps the handle so that StopBlinking can stop this specific coroutine.
            blinkRoutine = StartCoroutine(BlinkButton(color1, color2));
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        ChangeForegroundColor(pressedColor);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ChangeForegroundColor(highlightedColor);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ChangeForegroundColor(normalColor);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ChangeForegroundColor(normalColor);
    }

    private void ChangeForegroundColor(Color color)
    {
        icon.color = color;
        frame.color = color;
    }

    public void MarkVisited()
    {
        background.color = new Color(0.3f, 0.6f, 0.6f, 0.4f);
    }

    /// <summary>
    /// Only stores the colours and the flag; nothing visible changes until the next OnEnable.
    /// </summary>
    public void Blink(Color color1, Color color2)
    {
        isBlinking = true;
        this.color1 = color1;
        this.color2 = color2;
    }

    private IEnumerator BlinkButton(Color color1, Color color2)
    {
        float duration = 1f;
        int colorIndex = 0;

        Color[] colors = new Color[]{color1, color2};

        while(true)
        {
            // Steps the index 0, 1, 0, … and shows each colour for one second. The loop ends only
            // through StopCoroutine or when the object is disabled.
            background.color = colors[colorIndex];
            colorIndex = (colorIndex + 1) % colors.Length;
            yield return new WaitForSeconds(duration);
        }
    }
    public void StopBlinking()
    {
        // MarkVisited runs only if a blink coroutine was actually started, but the flag is cleared
        // either way.
        if(blinkRoutine != null)
        {
            StopCoroutine(blinkRoutine);
            MarkVisited();
        }
        isBlinking = false;
    }
}
