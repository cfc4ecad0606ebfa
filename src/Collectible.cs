/*
 * Sits on a child of a pooled collectible and drives the parent object, which holds the Animator.
 * MoveToPool stops any running animation and parks the parent at (1000, 1000), detached and
 * inactive. It also resets the flags, the speed and the animator triggers. SpawnInPositionAsChild
 * places and activates the parent under a given transform. Touching a collider tagged "Player"
 * plays the collect particles, returns the object to the pool and raises OnCollect.
 * StartToDisappear instead triggers the fly-away animation, waits 1.5 seconds and then moves the
 * parent upward with rising speed until it passes the target height, after which it returns to the
 * pool.
 */
using System;
using System.Collections;
using UnityEngine;

public class Collectible : MonoBehaviour
{
    const string PLAYER_TAG = "Player";

    [SerializeField] GameObject[] trailParticleSystems;
    [SerializeField] ParticleSystem collectParticleSystem;

    static readonly int FLY_AWAY_ANIM = Animator.StringToHash("FlyAway");
    static readonly int IDLE_ANIM = Animator.StringToHash("Idle");

    private Animator parentAnimator;

    private Vector2 poolPosition = new Vector2(1000, 1000);
    /// <summary>
    /// One cached wait object is reused by every disappear run.
    /// </summary>
    WaitForSeconds timeToWaitAnimation = new WaitForSeconds(1.5f);

    bool spawned;
    bool disappearing;
    float disappearSpeed = 1;

    Vector2 disappearStartPos, disappearEndPos;
    float disappearStartTime;
    float disappearLength;
    Vector2 fakeDisappearPoint;

    Coroutine DisappearAnimationCoroutine;

    public event Action OnCollect;

    void Awake()
    {
        // The script needs a parent that has an Animator; the animator calls below use this
        // reference.
        parentAnimator = transform.parent.GetComponent<Animator>();
    }

    public void MoveToPool()
    {
        if (DisappearAnimationCoroutine != null)
        {
            StopCoroutine(DisappearAnimationCoroutine);
        }
        transform.parent.position = poolPosition;
        transform.parent.parent = null;
        transform.parent.gameObject.SetActive(false);
        spawned = false;
        disappearing = false;
        disappearSpeed = 1;

        ResetAnimatorTriggers();

        if (parentAnimator.isActiveAndEnabled)
        {
            parentAnimator.SetTrigger(IDLE_ANIM);
        }

        EnableTrailParticleSystems(false);
    }

    public void SpawnInPositionAsChild(Vector2 position, Transform parent)
    {
        transform.parent.position = position;
        transform.parent.SetParent(parent);
        transform.parent.gameObject.SetActive(true);
        gameObject.SetActive(true);
        spawned = true;
        collectParticleSystem.Stop();
        // Moving the collect particles under the spawn parent keeps them in the scene, so they can
        // still play after the collectible itself is pooled.
        collectParticleSystem.transform.SetParent(parent);
    }

    IEnumerator DisappearAnimation()
    {
        yield return timeToWaitAnimation;

        disappearStartTime = Time.time;

        // The lerp heads toward a point straight above at local y 100, which gives only the
        // direction and distance; the loop stops once the world y reaches disappearEndPos.y.
        while (transform.parent.position.y < disappearEndPos.y)
        {
            // Distance is total elapsed time times the current speed, and the speed grows by 2.5
            // per second. Example: from local (0,0) toward (0,100), after 1 second the speed is
            // about 3.5, so the fraction is 0.035 and y is about 3.5.
            float distCovered = (Time.time - disappearStartTime) * disappearSpeed;
            float fracJourney = distCovered / disappearLength;

            transform.parent.localPosition = Vector2.Lerp(disappearStartPos, fakeDisappearPoint, fracJourney);
            disappearSpeed += 2.5f * Time.deltaTime;

            yield return null;
        }

        disappearing = false;
        MoveToPool();
    }

    public void StartToDisappear(Vector2 pointToDisappear)
    {
        // The guard keeps repeated calls from restarting an animation that is already running.
        if (!disappearing)
        {
            disappearStartPos = transform.parent.localPosition;
            disappearEndPos = pointToDisappear;
            fakeDisappearPoint = new Vector2(disappearStartPos.x, 100);

            disappearLength = Vector2.Distance(disappearStartPos, fakeDisappearPoint);
            disappearing = true;

            ResetAnimatorTriggers();

            if (parentAnimator.isActiveAndEnabled)
            {
                parentAnimator.SetTrigger(FLY_AWAY_ANIM);
            }

            EnableTrailParticleSystems(true);

            DisappearAnimationCoroutine = StartCoroutine(DisappearAnimation());
        }
    }

    #region used when spawned

    public bool IsVisible(float screenRightSideLimit)
    {
        // Only a spawned collectible to the left of the given x limit counts as visible.
        return spawned && (transform.position.x < screenRightSideLimit);
    }
    #endregion

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == PLAYER_TAG)
        {
            collectParticleSystem.transform.position = transform.position;
            collectParticleSystem.Play();

            MoveToPool();

            if (OnCollect != null)
            {
                OnCollect();
            }
        }
    }

    /// <summary>
    /// Both triggers are cleared before one is set, so a leftover trigger cannot fire the wrong
    /// animation later.
    /// </summary>
    private void ResetAnimatorTriggers()
    {
        if (parentAnimator.isActiveAndEnabled)
        {
            parentAnimator.ResetTrigger(FLY_AWAY_ANIM);
            parentAnimator.ResetTrigger(IDLE_ANIM);
        }
    }

    public void EnableTrailParticleSystems(bool enable)
    {
        for (int i = 0; i < trailParticleSystems.Length; i++)
        {
            trailParticleSystems[i].SetActive(enable);
        }
    }
}
