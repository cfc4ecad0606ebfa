/*
 * Controls the player character: animation state, landing on platforms, dandelion particles,
 * visibility and colliders, flying-away child objects, and customization pieces. A landing is
 * armed by CheckCollision, recorded when a 2D trigger is entered by a "Platform"-tagged collider,
 * and read through CheckLand. Customization is shown by replaying a particle burst and swapping
 * the element lists halfway through it in a coroutine. Awake caches children including inactive
 * ones, so later calls also reach objects that are switched off at the time.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private const string PLATFORM_TAG = "Platform";

    public static readonly int IDLE_ANIMATION = Animator.StringToHash("idle");
    public static readonly int FLY_ANIMATION = Animator.StringToHash("fly");
    public static readonly int START_FLYING_ANIMATION = Animator.StringToHash("startFlying");
    public static readonly int STOP_FLYING_ANIMATION = Animator.StringToHash("stopFlying");
    public static readonly int PLAY_BUTTON_ANIMATION = Animator.StringToHash("playButton");
    public static readonly int JUMP_ANIMATION = Animator.StringToHash("jump");
    /// <summary>
    /// Every bool that SetAnimation clears; an Animator bool not listed here stays set when another
    /// animation is chosen.
    /// </summary>
    private static readonly int[] ANIMATION_IDs = new int[]
    {
        IDLE_ANIMATION,
        FLY_ANIMATION,
        START_FLYING_ANIMATION,
        STOP_FLYING_ANIMATION,
        PLAY_BUTTON_ANIMATION,
        JUMP_ANIMATION
    };
    public ParticleSystem showParticles;
    public GameObject[] customizationElementsToShow;
    public GameObject[] customizationElementsToHide;

    private bool _checkingCollision = false;
    /// <summary>
    /// Latched: once true it stays true until CheckCollision is called again.
    /// </summary>
    private bool landed = false;
    private Animator playerAnimator;
    private ParticleSystem dandelionParticleSystem;
    private ParticleSystem.MainModule showParticlesMainModule;
    private Renderer dandelionRenderer;
    private Renderer[] renderers;
    private Collider[] colliders;
    private FlyingAwayObject[] flyingAwayObjects;
    private Coroutine showCustomizationCoroutine;

	void Awake ()
    {
        playerAnimator = GetComponent<Animator>();
        dandelionParticleSystem = transform.Find("Dandelion/Particle").GetComponent<ParticleSystem>();
        dandelionRenderer = transform.Find("Dandelion/Particle").GetComponent<Renderer>();
        showParticlesMainModule = showParticles.main;
        renderers = GetComponentsInChildren<Renderer>(true);
        colliders = GetComponentsInChildren<Collider>(true);
        flyingAwayObjects = GetComponentsInChildren<FlyingAwayObject>(true);
    }

    public void CheckCollision(bool checkingCollision)
    {
       // Landed is reset on every call, whether collision checking is being armed or disarmed.
       _checkingCollision = checkingCollision;
        landed = false;
    }

    public bool CheckLand()
    {
        return landed;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Both the tag and the armed state are needed; a platform entered while disarmed is not
        // remembered later.
        if (other.tag == PLATFORM_TAG && _checkingCollision)
        {
            landed = true;
        }
    }

    /// <summary>
    /// Clears each listed bool and then sets one, so at most one listed state is true;
    /// SetAnimation(JUMP_ANIMATION) leaves only "jump" set.
    /// </summary>
    public void SetAnimation(int animationId)
    {
        for (int i = 0; i < ANIMATION_IDs.Length; i++)
        {
            playerAnimator.SetBool(ANIMATION_IDs[i], false);
        }

        playerAnimator.SetBool(animationId, true);
    }

    public void ShowCustomization()
    {
        // Does nothing when both lists are null or empty.
        if ((customizationElementsToShow != null && customizationElementsToShow.Length > 0) || (customizationElementsToHide != null && customizationElementsToHide.Length > 0))
        {
            // Stopping before playing restarts the burst even when it is already running; true
            // includes child particle systems.
            showParticles.Stop(true);
            showParticles.Play(true);
            // Elements swap at half the burst's duration, so a 2-second burst swaps them after 1
            // second.
            showCustomizationCoroutine = StartCoroutine(ShowCustomizationElementsWithDelay(showParticlesMainModule.duration * 0.5f));
        }
    }

    public void SetDandelionParticles(bool enabled)
    {
        if (enabled)
        {
            dandelionParticleSystem.Play();
            dandelionRenderer.enabled = true;
        }
        else
        {
            dandelionParticleSystem.Stop();
            dandelionRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Exact inverse of ShowCustomizationElements. A delayed show still pending is stopped, so it
    /// can't undo the hide.
    /// </summary>
    public void HideCustomization()
    {
        if (showCustomizationCoroutine != null)
        {
            StopCoroutine(showCustomizationCoroutine);
        }

        if (customizationElementsToShow != null)
        {
            for (int i = 0; i < customizationElementsToShow.Length; i++)
            {
                customizationElementsToShow[i].SetActive(false);
            }
        }

        if (customizationElementsToHide != null)
        {
            for (int i = 0; i < customizationElementsToHide.Length; i++)
            {
                customizationElementsToHide[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Null lists are skipped; this runs either directly or from the delayed coroutine.
    /// </summary>
    public void ShowCustomizationElements()
    {
        if (customizationElementsToShow != null)
        {
            for (int i = 0; i < customizationElementsToShow.Length; i++)
            {
                customizationElementsToShow[i].SetActive(true);
            }
        }

        if (customizationElementsToHide != null)
        {
            for (int i = 0; i < customizationElementsToHide.Length; i++)
            {
                customizationElementsToHide[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Covers every renderer cached in Awake, the dandelion renderer included, so this also
    /// overrides SetDandelionParticles' visibility until it is called again.
    /// </summary>
    public void EnableCharacter(bool enable)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = enable;
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = enable;
        }
    }

    /// <summary>
    /// Starts each FlyingAwayObject that was found among the children in Awake.
    /// </summary>
    public void PlayFlyingAwayObjects()
    {
        for (int i = 0; i < flyingAwayObjects.Length; i++)
        {
            flyingAwayObjects[i].Play();
        }
    }

    public void StopFlyingAwayObjects()
    {
        for (int i = 0; i < flyingAwayObjects.Length; i++)
        {
            flyingAwayObjects[i].Stop();
        }
    }

    private IEnumerator ShowCustomizationElementsWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        ShowCustomizationElements();
    }
}
