/*
 * Fades a CanvasGroup's alpha from its current value to 1 or 0 over a given time. It can also
 * activate the GameObject before a fade-in and deactivate it after a fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanvasGroupFader : MonoBehaviour
{    
    /// <summary>
    /// Pause restart panel background
    /// </summary>
    [SerializeField]private CanvasGroup canvasGroup;
    
    public void Fade(float duration, bool isFadingIn, bool withGameObjectActivation)
    {
        // Activation must come before StartCoroutine, because Unity cannot start a coroutine on an
        // inactive GameObject.
        if(withGameObjectActivation & isFadingIn)
        {
            gameObject.SetActive(true);
        }
        StartCoroutine(StartFading(duration, isFadingIn, withGameObjectActivation));
    }
    
    public IEnumerator StartFading(float duration, bool isFadingIn, bool withGameObjectActivation)
    {
        float currentTime = 0f;
        float startAlpha = canvasGroup.alpha;
        float targetAlpha = isFadingIn ? 1f : 0f;
        
        // Interpolates from the alpha at the start of the call. For example, with duration 2 and
        // start alpha 0, alpha is 0.25 after 0.5 s when fading in. A duration of zero or less
        // skips the loop entirely.
        while (currentTime < duration)
        {
            canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, currentTime / duration);
            currentTime += Time.deltaTime;
            yield return null;
        }

        // The last loop step stops with a fraction below 1, so the exact target is set here.
        canvasGroup.alpha = targetAlpha;

        if (withGameObjectActivation && !isFadingIn)
        {
            this.gameObject.SetActive(false);
        }
    }
}
