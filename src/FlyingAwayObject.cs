/*
 * Launches an object upward with a random tilt and impulse, then puts it back under its original
 * parent and pose. Awake records the parent and the local position, rotation and scale. It also
 * keeps the Rigidbody2D asleep and the Animator off. Play detaches the object, wakes the physics,
 * and starts the animator and a five-second timer. Stop undoes all of this and can be called by
 * that timer, by OnDisable or from outside. Play and Stop share autoStopCoroutine, so only one
 * timer runs at a time.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(Animator))]
public class FlyingAwayObject : MonoBehaviour {
    /// <summary>
    /// Each launch adds a random 0–2 to this, giving an impulse between 9 and 11.
    /// </summary>
    private const float BASE_FORCE_TO_ADD = 9;
    private const float AUTO_STOP_TIMER = 5;

    [SerializeField]
    Transform rotatingChild;

    Animator animator;
    Rigidbody2D rb;
    Vector3 startPosition;
    Quaternion startRotation;
    Vector3 startScale;
    Transform startParent;
    Coroutine autoStopCoroutine;

    void Awake() {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        // The object stays idle with physics and animation off until Play is called.
        animator.enabled = false;
        rb.sleepMode = RigidbodySleepMode2D.StartAsleep;
        rb.Sleep();
        startParent = transform.parent;
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
        startScale = transform.localScale;
    }

    void OnDisable() {
        Stop();
    }

    public void Play() {
        // Detaching lets the flight run in world space, free of the parent's movement; Stop
        // reattaches it to startParent.
        transform.parent = null;
        // Only the z angle is randomized, within ±20 degrees, and transform.up then aims the
        // impulse along that tilt.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range(-20f, 20f));
        rb.WakeUp();
        rb.AddForce(transform.up * (BASE_FORCE_TO_ADD + Random.Range(0f, 2f)), ForceMode2D.Impulse);
        // Ensures the object returns after five seconds even if Stop is never called. A timer from
        // an earlier Play is dropped, so it can't cut this flight short.
        if (autoStopCoroutine != null) {
            StopCoroutine(autoStopCoroutine);
        }
        autoStopCoroutine = StartCoroutine(AutoStop());
        animator.enabled = true;
    }

    public void Stop() {
        if (autoStopCoroutine != null) {
            StopCoroutine(autoStopCoroutine);
        }
        rb.Sleep();
        animator.enabled = false;
        // The parent is restored before the local values, because those values were recorded
        // relative to startParent.
        transform.parent = startParent;
        // Resets the child's pose, which the animator may have changed during the flight.
        rotatingChild.localRotation = Quaternion.identity;
        rotatingChild.localPosition = Vector3.zero;
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
        transform.localScale = startScale;
    }

    IEnumerator AutoStop() {
        yield return new WaitForSeconds(AUTO_STOP_TIMER);
        Stop();
    }
}
