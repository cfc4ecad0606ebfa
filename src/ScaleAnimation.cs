/*
 * Pulses the object's scale around the scale it had when enabled by adding delta times a sine of
 * time to every axis, and restores the original scale on disable. With onlyPositiveValue the sine
 * is squared, so the scale only grows; speed is halved once so the squared wave keeps the plain
 * wave's period.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour
{
    [SerializeField] private float delta;
    [SerializeField] private float speed;
    [SerializeField] private bool onlyPositiveValue;
    private Vector3 originalScale;
    private bool speedHalved;

	private void OnEnable()
	{
        // Read before any pulse is applied, so the current scale here is the resting scale.
        originalScale = transform.localScale;

        if (onlyPositiveValue && !speedHalved)
        {
            speed *= 0.5f;
            speedHalved = true;
        }

        transform.localScale = CalculateScale();
    }

    private void OnDisable()
    {
        transform.localScale = originalScale;
    }

    private void Update ()
	{
        transform.localScale = CalculateScale();
    }

    private Vector3 CalculateScale()
    {
        float factor = Mathf.Sin(Time.time * speed);

        if (onlyPositiveValue)
        {
            factor *= factor;
        }

        // With delta 0.1, a factor of 1 adds 0.1 on each axis and a factor of -1 subtracts 0.1.
        return originalScale + Vector3.one * delta * factor;
    }
}
