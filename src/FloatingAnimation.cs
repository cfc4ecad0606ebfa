using UnityEngine;

public class FloatingAnimation : MonoBehaviour {
    /// <summary>
    /// The amount in units above or below the origin the object will float.
    /// </summary>
    [SerializeField]
    float delta;
    /// <summary>
    /// The speed of going up and down. Usually you want something small
    /// like 0.1 for floating but you decide! :)
    /// </summary>
    [SerializeField]
    float speed;
    /// <summary>
    /// If yes the object only floats on one side of its origin.
    /// </summary>
    [SerializeField]
    bool onlyPositiveValue;
    /// <summary>
    /// If yes floating will be calculated with your
    /// local position. It's useful in UI.
    /// </summary>
    [SerializeField]
    bool local;
    /// <summary>
    /// Reverses the floating. It uses -1 in calculations instead of 1
    /// so it will go down first. (Doesn't affect the onlyPositiveValue value)
    /// </summary>
    [SerializeField]
    bool reverse;

    Vector3 originalPosition;
    float sign;
    float animationSpeed;

    void OnEnable() {
        // The origin is captured on every enable, so moving the object while disabled shifts where
        // it floats.
        originalPosition = local ? transform.localPosition : transform.position;
        animationSpeed = speed;
        // if we won't recalculate speed changing that property will affect animation.
        if (onlyPositiveValue) {
            // Squaring a sine doubles its frequency, so halving the speed keeps the same period as
            // the two-sided float.
            animationSpeed *= 0.5f;
        }
        sign = reverse ? -1 : 1;

        ApplyPosition(CalculatePosition());
    }

    void OnDisable() {
        // Restores the origin so that disabling never leaves the object mid-float.
        ApplyPosition(originalPosition);
    }

    void Update() {
        ApplyPosition(CalculatePosition());
    }

    void ApplyPosition(Vector3 newPosition) {
        if (local) {
            transform.localPosition = newPosition;
        } else {
            transform.position = newPosition;
        }
    }

    /// <summary>
    /// Sine gives a factor in -1..1; squaring gives 0..1, so the object stays on one side of its
    /// origin.
    /// </summary>
    Vector3 CalculatePosition() {
        float factor = Mathf.Sin(Time.time * animationSpeed);
        if (onlyPositiveValue) {
            factor *= factor;
        }
        // With delta 0.5 and factor -1 the object sits 0.5 units below its origin.
        return originalPosition + Vector3.up * delta * sign * factor;
    }
}
