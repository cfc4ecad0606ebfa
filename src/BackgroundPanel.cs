/*
 * Fades a UI Image in and out by animating its alpha, taking the alpha it has at Awake as the
 * fully shown level. Enable and Disable each stop any running fade before starting their own, so
 * only one coroutine writes the color at a time. A reversal mid-fade continues from the current
 * alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class BackgroundPanel : MonoBehaviour
{
    [SerializeField] float speed;

    Image imageToFade;
    float maxAlphaValue;
    Coroutine changeValueCoroutine;

    void Awake()
    {
        imageToFade = GetComponent<Image>();
        // Awake must run before Enable, or the fade-in target is not yet known.
        maxAlphaValue = imageToFade.color.a;
    }

    public void Enable()
    {
        if (changeValueCoroutine != null)
        {
            StopCoroutine(changeValueCoroutine);
        }
        changeValueCoroutine = StartCoroutine(IncreaseAlphaValue());
    }

    public void Disable()
    {
        if (changeValueCoroutine != null)
        {
            StopCoroutine(changeValueCoroutine);
        }
        changeValueCoroutine = StartCoroutine(DecreaseBlurValue());
    }

    IEnumerator IncreaseAlphaValue()
    {
        imageToFade.enabled = true;

        Color currentColor = imageToFade.color;

        // Alpha rises by speed times deltaTime each frame. Example: with speed 2 at 60 fps, each
        // step is about 0.033, so 0 to 0.8 takes about 24 frames.
        while (currentColor.a < maxAlphaValue)
        {
            currentColor.a += speed * Time.deltaTime;
            imageToFade.color = currentColor;
            yield return new WaitForEndOfFrame();
        }
        // Clamps the last step's overshoot to exactly the target.
        currentColor.a = maxAlphaValue;
        imageToFade.color = currentColor;
    }

    IEnumerator DecreaseBlurValue()
    {
        // The image stays enabled while fading out and is disabled only once alpha reaches 0, so a
        // fully faded panel is not drawn.
        imageToFade.enabled = true;

        Color currentColor = imageToFade.color;

        while (currentColor.a > 0)
        {
            currentColor.a -= speed * Time.deltaTime;
            imageToFade.color = currentColor;
            yield return new WaitForEndOfFrame();
        }
        currentColor.a = 0;
        imageToFade.color = currentColor;
        imageToFade.enabled = false;
    }
}
