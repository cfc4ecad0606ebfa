/*
 * Animates the "_Size" float on a blur Image's material between 0 and maxBlurValue at a fixed rate
 * per second. Enable and Disable each cancel the running coroutine first, so a reversal mid-way
 * starts from the value the material holds now. The image is enabled for the whole animation and
 * disabled once the blur reaches 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlurEffect : MonoBehaviour
{
    const string BLUR_VALUE_NAME = "_Size";

    [SerializeField] Image blurImage;
    [SerializeField] float maxBlurValue;
    [SerializeField] float speed;

    Coroutine changeValueCoroutine;

    public void Enable()
    {
        if (changeValueCoroutine != null)
        {
            StopCoroutine(changeValueCoroutine);
        }
        changeValueCoroutine = StartCoroutine(IncreaseBlurValue());
    }

    public void Disable()
    {
        if (changeValueCoroutine != null)
        {
            StopCoroutine(changeValueCoroutine);
        }
        changeValueCoroutine = StartCoroutine(DecreaseBlurValue());
    }

    IEnumerator IncreaseBlurValue()
    {
        blurImage.enabled = true;

        // Reads the starting value from the material instead of assuming 0, so an interrupted
        // fade-out resumes smoothly.
        float currentValue = blurImage.material.GetFloat(BLUR_VALUE_NAME);

        while (currentValue < maxBlurValue)
        {
            // Example: with speed 10 and maxBlurValue 5 at 50 fps, each step adds 0.2, so the blur
            // reaches its maximum in 25 frames.
            currentValue += speed * Time.deltaTime;
            blurImage.material.SetFloat(BLUR_VALUE_NAME, currentValue);
            yield return new WaitForEndOfFrame();
        }
        // Writes the exact maximum to remove the last frame's overshoot.
        blurImage.material.SetFloat(BLUR_VALUE_NAME, maxBlurValue);
    }

    IEnumerator DecreaseBlurValue()
    {
        blurImage.enabled = true;

        float currentValue = blurImage.material.GetFloat(BLUR_VALUE_NAME);

        while (currentValue > 0)
        {
            currentValue -= speed * Time.deltaTime;
            blurImage.material.SetFloat(BLUR_VALUE_NAME, currentValue);
            yield return new WaitForEndOfFrame();
        }
        blurImage.material.SetFloat(BLUR_VALUE_NAME, 0);
        blurImage.enabled = false;
    }
}
