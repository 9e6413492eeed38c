/*
 * A pointer-driven 3D button. It tints its own material for the normal, highlighted and pressed
 * states, moves forward while held, and invokes OnClick only if the pointer is released while
 * still over it. MouseState works as bit flags: In is 1, Down is 2, and hovering while held is 3.
 * MarkVisited makes the marked colour the new normal colour. Blink only raises a flag; the
 * colour-cycling coroutine starts in OnEnable, so it begins the next time the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class Button3D : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    private enum MouseState
    {
        Clear = 0,
        In = 1,
        Down = 2
    }

    public UnityEvent OnClick;

    public Color normalColor = new Color(0f, 0.7f, 0.7f, 0.9f);
    public Color highlightedColor = new Color(0, 1f, 1f, 0.9f);
    public Color pressedColor = new Color(0f, 1f, 1f, 1f);

    public Color markedNormalColor = new Color(0.2f, 0.4f, 0.4f, 1f);

    [SerializeField]
    private Vector3 forwardDistance = Vector3.zero;

    public Text buttonText;

    private bool isBlinking;
    private Vector3 originalPosition;
    private MouseState mouseState;
    private Material mapButtonMaterial;
    private Coroutine blinkRoutine;

    private void Awake()
    {
        // Renderer.material hands this object its own material copy, so tinting one button leaves
        // others that share the asset unchanged.
        mapButtonMaterial = GetComponent<Renderer>().material;
    }

    private void OnEnable()
    {
        if (isBlinking)
        {
            blinkRoutine = StartCoroutine(BlinkButton());
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseState |= MouseState.In;
        ChangeToHighlightColor();
    }

    private void ChangeToHighlightColor()
    {
        mapButtonMaterial.color = highlightedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseState &= ~MouseState.In;
        ChangeToNormalColor();

        // Leaving while held moves the button back but keeps the Down flag, so releasing elsewhere
        // resets the colour without clicking.
        if ((mouseState & MouseState.Down) == MouseState.Down)
        {
            MoveBack();
        }
    }

    private void MoveBack()
    {
        transform.localPosition = originalPosition;
    }

    private void ChangeToNormalColor()
    {
        mapButtonMaterial.color = normalColor;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A second down while already held is ignored. Otherwise MoveForward would record the
        // pushed position as the rest position.
        if ((mouseState & MouseState.Down) != MouseState.Down)
        {
            mouseState |= MouseState.Down;
            ChangeToPressedColor();
            MoveForward();
        }
    }

    private void MoveForward()
    {
        originalPosition = transform.localPosition;

        if (forwardDistance != Vector3.zero)
        {
            transform.localPosition = originalPosition + forwardDistance;
        }
        else
        {
            // With no forwardDistance set, the push is half the local z scale along the world
            // forward direction: a z scale of 0.2 moves it 0.1.
            transform.localPosition = originalPosition + transform.forward * transform.localScale.z * 0.5f;
        }
    }

    private void ChangeToPressedColor()
    {
        mapButtonMaterial.color = pressedColor;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mouseState &= ~MouseState.Down;

        if ((mouseState & MouseState.In) == MouseState.In)
        {
            ChangeToHighlightColor();
            // The click fires only when the In flag survives to the release, meaning the press and
            // release both happen over the button.
            OnClick.Invoke();
        }
        else
        {
            ChangeToNormalColor();
        }

        MoveBack();
    }

    public void SetText(string text)
    {
        if (buttonText != null)
        {
            buttonText.text = text;
        }
    }

    private void PrintMouseState()
    {
        Debug.Log(mouseState.ToString());
    }

    public void MarkVisited()
    {
        normalColor = markedNormalColor;
        ChangeToNormalColor();
    }

    public void Blink()
    {
        isBlinking = true;
    }

    IEnumerator BlinkButton()
    {
        float duration = 1f;
        int colorIndex = 0;
        // The first colour equals the default normalColor, so the blink alternates between the
        // unvisited and the visited colour once per second.
        Color[] colors = { new Color(0f, 0.7f, 0.7f, 0.9f), markedNormalColor };

        while (true)
        {
            // The blink writes normalColor, so a pointer exit during blinking shows whichever
            // blink colour is current.
            normalColor = colors[colorIndex];
            colorIndex = (colorIndex + 1) % colors.Length;
            ChangeToNormalColor();
            yield return new WaitForSeconds(duration);
        }
    }

    public void StopBlinking()
    {
        // If the coroutine never started, stopping only clears the flag and does not mark the
        // button visited.
        if(blinkRoutine != null)
        {
            StopCoroutine(blinkRoutine);
            MarkVisited();
        }
        isBlinking = false;
    }
}
