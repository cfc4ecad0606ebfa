/*
 * Runs a one-button flying game on Unity: a character hops between randomly placed platforms while
 * background elements scroll past at different speeds. Start builds fixed pools of platform and
 * scenery objects, and NewGame parks them off-screen and lays out a fresh course from those pools.
 * Update is a per-frame state machine. Before play it runs the intro zoom and the play-button
 * hand-off. During play it chains these steps: PlayerMovementController handles the flight,
 * MovePlayerToCenter walks the player onto the landed platform, and MoveEnvironment scrolls the
 * world and recycles objects. The shown and free index lists must stay in step so that every
 * pooled object is either on screen or parked.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
    #region Inspector
    /// <summary>
    /// Selects which of the two store URL pairs VoteButton and MoreGamesButton open.
    /// </summary>
    [SerializeField] private bool AMAZON;
    /// <summary>
    /// Serialized for the inspector but not read anywhere in this class.
    /// </summary>
    [SerializeField] private float randomRangeScreenWidthPercent;
    /// <summary>
    /// Percent of screen height used as the random vertical spread for platforms and scenery; Start
    /// turns it into a 0–1 fraction.
    /// </summary>
    [SerializeField] private float randomRangeScreenHeightPercent;
    [SerializeField] private GuiController guiControllerScript;
    [SerializeField] private CharactersShop charactersShop;
    [SerializeField] private BackgroundPanel uiBackgroundPanel;
    [SerializeField] private Characters characters;
    [SerializeField] private CharactersPool charactersPool;
    [SerializeField] private CollectiblesAmount collectiblesAmount;
    #endregion
    #region private vars
    private Transform mainCameraTransform;
    private Camera mainCamera;
    private bool playerFlyUp;
    private bool playerFlyDown;
    private bool canFly;
    private SoundManager soundManager;
    private FacebookManager facebookManagerScript;
    private AdsManager adsManagerScript;
    private Transform screenArea;
    private PlayerController playerController;
    private Vector3 newPlayerPosition;
    /// <summary>
    /// Three slots into platforms, in this order: [0] is the platform the player stands on, [1] is
    /// the landing target, and [2] is the next platform further right. MoveEnvironment shifts them
    /// down one slot after each scroll.
    /// </summary>
    private int[] shownPlatformsIndex;
    /// <summary>
    /// Indices of pooled platforms that are not on screen. With 5 platforms and 3 shown, it holds 2
    /// between turns.
    /// </summary>
    private List<int> freePlatformsIndex;

    /// <summary>
    /// randomRangeScreenHeightPercent divided by 100; for example, 10 gives 0.1 of the screen
    /// height.
    /// </summary>
    private float randomRangeScreenHeightNormalized;
    /// <summary>
    /// Seconds since the current rise or fall began. Each call to SetFlightParameters resets it,
    /// and MovePlayer uses it to grow the vertical speed.
    /// </summary>
    private float elapseTime;
    /// <summary>
    /// +1 while rising and -1 while falling. It sets the sign of the accumulated acceleration term
    /// in MovePlayer.
    /// </summary>
    private int flightSign;
    private float flightAngle;
    private float acceleration;
    private float distanceTarget;

    /// <summary>
    /// Lets the help panel open automatically only once per session, and only when no record has
    /// been saved yet.
    /// </summary>
    private bool showTutorialAtStart = true;
    private bool dead;
    private bool gameOver;

    private Transform[] platforms;
    private Collider2D[] platformsColliders;
    /// <summary>
    /// Pooled scenery objects, indexed first by (int)EnvironmentElementsPositions and then by
    /// element number. Each entry stores the renderer so that bounds can be read without repeated
    /// lookups.
    /// </summary>
    private EnvironmentElement[][] environmentElements;
    /// <summary>
    /// For each layer, 7 indices into environmentElements for the elements currently laid out,
    /// ordered left to right. Slot 0 is the leftmost and is the first to be recycled.
    /// </summary>
    private int[][] shownEnvironment;
    /// <summary>
    /// For each layer, the element indices that are parked at (1000,1000,1000) and ready for reuse.
    /// </summary>
    private List<int>[] freeEnvironmentIndex;
    /// <summary>
    /// Per-layer multiplier on the scroll speed used in MoveEnvironment. Layers with a lower value
    /// lag behind and give a parallax effect.
    /// </summary>
    private float[] environmentSpeed;

    /// <summary>
    /// Target positions for the three shown platforms. The intro uses them as the risen positions
    /// and each scroll uses them as the shifted positions.
    /// </summary>
    private Vector3[] newPlatformsPositions;
    private Vector3[][] newEnvironmentPositions;
    private bool environmentMoving;
    private bool playerMovingToCenter;

    /// <summary>
    /// World x of the screen's left edge. Scenery whose right bound is past it gets recycled.
    /// </summary>
    private float screenLeftSide;
    /// <summary>
    /// World x at 70% of the screen width. Flying past it forces the fall to begin.
    /// </summary>
    private float screenRightSideLimit;

    /// <summary>
    /// Makes the fall call playerController.CheckCollision(true) only once per fall. The next rise
    /// clears it again.
    /// </summary>
    private bool checkCollisionEnabled;
    private float startFlyingTimer;
    private float petSoundTimer;

    private Transform platformsParent;
    private Transform environmentParent;

    private bool playStartAnimation;
    /// <summary>
    /// Where the player stood before the intro hid it. The play button travels here, and the player
    /// is put back here afterwards.
    /// </summary>
    private Vector3 playerOldPosition;
    private Transform playButton;
    private bool gameStarted;
    private bool playerStartAnimationBegin;
    private float playerStartAnimationTimer;

    private LangManager langManagerScript;
    private GameServicesController gameServicesControllerScript;

    /// <summary>
    /// Two-second window after a first back press, during which a second press returns to the start
    /// panel.
    /// </summary>
    private float backButtonTimer;
    private bool enableBackButtonTimer;
    private bool helpActive;
    private bool tutorialActive;

    private InputController inputControllerScript;
    private ParticleSystem windLeaves;
    private Animator cameraAnimator;
    private Collectible collectible;
    private Renderer[] platformsRenderers;
    private Score score;
    private bool subscribed;

    private struct EnvironmentElement {
        public Transform transform;
        public Renderer renderer;
    }

    private enum EnvironmentElementsPositions {
        FRONT_UP,
        FRONT_DOWN,
        BEHIND_UP,
        BEHIND_DOWN
    }

    private static readonly int FLY_CAMERA_ANIMATION = Animator.StringToHash("fly");
    private static readonly int SHAKE_CAMERA_ANIMATION = Animator.StringToHash("shake");
    private static readonly int RESET_CAMERA_ANIMATION = Animator.StringToHash("reset");

    /// <summary>
    /// Score value at which the next collectible spawns.
    /// </summary>
    private int nextSpawn;

    /// <summary>
    /// Half of the camera's visible width in world units, used to test whether the collectible is
    /// on screen.
    /// </summary>
    private float screenXLimit;

    /// <summary>
    /// Set after three zero-score games in a row, so that Update reopens the help panel in the next
    /// game.
    /// </summary>
    private bool needsToShowTutorial;

    private int consecutiveDeathWithZeroScore;

    #endregion

    /// <summary>
    /// Sets up objects that Start and other code depend on: the language manager, GUI labels, the
    /// character shop and its selection event, the score, game services and sharing. Awake runs
    /// before Start, so the shop's selected character is ready when Start asks the pool for it.
    /// </summary>
    private void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        langManagerScript = new LangManager(Application.systemLanguage);

        guiControllerScript.Init();
        guiControllerScript.TranslateLabels(langManagerScript);
        guiControllerScript.EnableChangePlayText();

        charactersShop.Init();
        charactersShop.OnNewCharacterSelected += OnNewCharacterSelected;

        score = new Score(guiControllerScript);

        gameServicesControllerScript = new GameServicesController();

        facebookManagerScript = new FacebookManager(langManagerScript);
    }

    /// <summary>
    /// Saves the shop's selected id under the shop's key and swaps playerController for the pooled
    /// character with the given id. Later movement then drives the new object.
    /// </summary>
    private void OnNewCharacterSelected(uint id) {
        PrefController.SetInt(CharactersShop.SELECTED_CHAR_ID_KEY, (int) charactersShop.SelectedCharacterId, true);

        playerController = charactersPool.UseCharacter(id);
    }

    /// <summary>
    /// Finds scene objects by name, builds the platform and scenery pools, sets the layer speeds
    /// and screen limits, and starts a new game with the intro animation. The pools must exist
    /// before SetEnvironmentColors and NewGame run, because both loop over them.
    /// </summary>
    private void Start() {
        mainCameraTransform = GameObject.Find("Main Camera").transform;
        mainCamera = mainCameraTransform.GetComponent<Camera>();
        cameraAnimator = mainCameraTransform.GetComponent<Animator>();

        // The orthographic size is half the visible height. The visible width is the height times
        // the aspect ratio, and screenXLimit is half of that width. For example, size 5 and aspect
        // 16/9 give 10 × 1.78 × 0.5 ≈ 8.9 units.
        float cameraWidth = 2 * mainCamera.orthographicSize;
        screenXLimit = cameraWidth * mainCamera.aspect * 0.5f;

        adsManagerScript = GameObject.Find("AdsManager").GetComponent<AdsManager>();

        collectible = GameObject.Find("Collectible").GetComponentInChildren<Collectible>();
        collectible.OnCollect += OnCollectedItem;
        // The collectible stays hidden until SpawnCollectible places it.
        collectible.gameObject.SetActive(false);

        soundManager = GameObject.Find("Audio").GetComponent<SoundManager>();
        // The saved "audio" bool defaults to false. The icon is set to its negation.
        bool savedAudioVolume = PrefController.GetBool("audio", false);
        soundManager.SetCurrentAudio(savedAudioVolume);
        guiControllerScript.SetAudioIcon(!savedAudioVolume);

        playButton = GameObject.Find("PlayButton").transform;

        InputController.Devices device = InputController.Devices.TOUCH;
        // Touch input applies only to Android and iPhone players. Every other platform uses the
        // mouse.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
            device = InputController.Devices.MOUSE;
        }
        inputControllerScript = new InputController(device);

        playerController = charactersPool.UseCharacter(charactersShop.SelectedCharacterId);

        platformsParent = GameObject.Find("Platforms").transform;
        environmentParent = GameObject.Find("Environment").transform;

        newPlatformsPositions = new Vector3[3];

        // Five platforms are loaded from Resources as Platforms/Platform_0 to Platform_4, so those
        // assets must exist. Only three are ever shown, and the other two sit in
        // freePlatformsIndex.
        platforms = new Transform[5];

        platformsColliders = new Collider2D[5];
        platformsRenderers = new Renderer[5];

        for (int i = 0; i < platforms.Length; i++) {
            platforms[i] = (Instantiate(Resources.Load("Platforms/Platform_" + i, typeof(GameObject))) as GameObject).transform;
            platforms[i].parent = platformsParent;

            platformsColliders[i] = platforms[i].GetComponent<Collider2D>();
            platformsRenderers[i] = platforms[i].GetComponent<Renderer>();
        }

        // One jagged row for each of the four layers. The element counts below must match the
        // Element_N assets under each folder, and each count must be at least 7 so the shown array
        // can be filled.
        environmentElements = new EnvironmentElement[Enum.GetNames(typeof(EnvironmentElementsPositions)).Length][];
        environmentElements[(int) EnvironmentElementsPositions.BEHIND_DOWN] = new EnvironmentElement[11];
        environmentElements[(int) EnvironmentElementsPositions.BEHIND_UP] = new EnvironmentElement[9];
        environmentElements[(int) EnvironmentElementsPositions.FRONT_DOWN] = new EnvironmentElement[10];
        environmentElements[(int) EnvironmentElementsPositions.FRONT_UP] = new EnvironmentElement[9];

        InstantiateEnvironmentElements(EnvironmentElementsPositions.FRONT_DOWN, "Environment/Front/Down/");
        InstantiateEnvironmentElements(EnvironmentElementsPositions.BEHIND_DOWN, "Environment/Behind/Down/");
        InstantiateEnvironmentElements(EnvironmentElementsPositions.FRONT_UP, "Environment/Front/Up/");
        InstantiateEnvironmentElements(EnvironmentElementsPositions.BEHIND_UP, "Environment/Behind/Up/");

        // Seven slots per layer. InstantiateEnvironmentElements must have produced more than 7
        // elements per layer so that one is always free for recycling.
        shownEnvironment = new int[Enum.GetNames(typeof(EnvironmentElementsPositions)).Length][];
        for (int i = 0; i < Enum.GetNames(typeof(EnvironmentElementsPositions)).Length; i++) {
            shownEnvironment[i] = new int[7];
        }

        shownPlatformsIndex = new int[3];

        newEnvironmentPositions = new Vector3[Enum.GetNames(typeof(EnvironmentElementsPositions)).Length][];
        for (int i = 0; i < newEnvironmentPositions.Length; i++) {
            newEnvironmentPositions[i] = new Vector3[7];
        }

        environmentSpeed = new float[Enum.GetNames(typeof(EnvironmentElementsPositions)).Length];
        environmentSpeed[(int) EnvironmentElementsPositions.BEHIND_DOWN] = 0.1f;
        environmentSpeed[(int) EnvironmentElementsPositions.BEHIND_UP] = 0.1f;
        environmentSpeed[(int) EnvironmentElementsPositions.FRONT_DOWN] = 0.5f;
        environmentSpeed[(int) EnvironmentElementsPositions.FRONT_UP] = 0.5f;

        randomRangeScreenHeightNormalized = randomRangeScreenHeightPercent / 100.0f;

        // Sets falling parameters at startup so that the flight fields hold defined values before
        // the first input.
        SetFlightParameters(false);

        // Both limits are taken from screen pixels at startup, so a later resolution change leaves
        // them stale.
        screenLeftSide = mainCamera.ScreenToWorldPoint(new Vector3(0, 0,
            mainCamera.nearClipPlane)).x;
        screenRightSideLimit = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.7f, 0,
            mainCamera.nearClipPlane)).x;

        SetEnvironmentColors();

        windLeaves = GameObject.Find("WindLeaves").GetComponent<ParticleSystem>();
        // Anchors the wind-leaves particle system at the screen's bottom-left corner.
        windLeaves.transform.position =
            mainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, mainCamera.nearClipPlane));

        windLeaves.Stop();

        soundManager.FadeMusic(SoundManager.BACKGROUND_MUSIC, 0.2f, true);
        NewGame(true);
    }

    /// <summary>
    /// Switches the scenery, platforms and background to fixed night tints between 20:00 and 8:59
    /// local time, and toggles the night and day particle groups. The tints are applied only at
    /// Start, so a session that crosses the boundary keeps its initial look.
    /// </summary>
    private void SetEnvironmentColors() {
        if (DateTime.Now.Hour >= 20 || DateTime.Now.Hour <= 8) {
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentElementsPositions)).Length; i++) {
                for (int j = 0; j < environmentElements[i].Length; j++) {
                    environmentElements[i][j].transform.GetComponent<SpriteRenderer>().color =
                        new Color(0.153f, 0.243f, 0.839f, 1f);
                }
            }

            for (int i = 0; i < platforms.Length; i++) {
                platformsRenderers[i]
                    .GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 1f);
            }

            GameObject.Find("BG").GetComponent<SpriteRenderer>().color
                = new Color(0.074f, 0.18f, 0.898f, 1f);

            GameObject.Find("EnvironmentParticles/Night").SetActive(true);
            GameObject.Find("EnvironmentParticles/Day").SetActive(false);
        } else {
            GameObject.Find("EnvironmentParticles/Night").SetActive(false);
            GameObject.Find("EnvironmentParticles/Day").SetActive(true);
        }
    }

    /// <summary>
    /// Prepares the intro state. It records each shown platform's laid-out position as a target and
    /// drops the platform to y = -14. It zooms the camera in to size 1.5 on the player, puts the
    /// play button where the player is, and parks the player far off-screen. PlayStartAnimation
    /// later reverses all of this.
    /// </summary>
    private void SetStartAnimation() {
        float hiddenPlatformsY = -14f;
        for (int i = 0; i < shownPlatformsIndex.Length; i++) {
            newPlatformsPositions[i] = platforms[shownPlatformsIndex[i]].position;
            platforms[shownPlatformsIndex[i]].position =
                new Vector2(platforms[shownPlatformsIndex[i]].position.x, hiddenPlatformsY);
        }

        mainCamera.orthographicSize = 1.5f;
        mainCameraTransform.position = new Vector3(playerController.transform.position.x, 0,
            mainCameraTransform.position.z);

        playerOldPosition = playerController.transform.position;

        playButton.position = new Vector3(playerController.transform.position.x, 0,
            playerController.transform.position.z);
        playerController.transform.position = new Vector3(1000, 1000, 1000);
    }

    /// <summary>
    /// Handler for the collectible's OnCollect event, subscribed in Start. It plays a sound and
    /// adds one to the stored amount.
    /// </summary>
    public void OnCollectedItem() {
        soundManager.PlaySound(SoundManager.COLLECTIBLE_GET, false);
        collectiblesAmount.IncrementAmount(1);
    }

    /// <summary>
    /// Starts the intro sequence, which Update then runs frame by frame through PlayStartAnimation.
    /// </summary>
    public void Play() {
        playStartAnimation = true;
        playerController.HideCustomization();
        uiBackgroundPanel.Disable();
    }

    /// <summary>
    /// Runs one frame of the intro. When the camera has zoomed out to size 5, centred on (0,0,-10),
    /// and every platform has reached its target, the intro ends. If those checks fail and the play
    /// button has reached the player's saved spot, the player is revealed. Otherwise the zoom,
    /// camera, platforms and button all step toward their targets at fixed per-second rates.
    /// </summary>
    private void PlayStartAnimation() {
        // These are exact Vector3 comparisons. They hold because MoveTowards lands exactly on its
        // target once the remaining distance is within one step.
        if (mainCamera.orthographicSize >= 5f && mainCameraTransform.position == new Vector3(0f, 0f, -10f) &&
            platforms[shownPlatformsIndex[0]].position == newPlatformsPositions[0] &&
            platforms[shownPlatformsIndex[1]].position == newPlatformsPositions[1] &&
            platforms[shownPlatformsIndex[2]].position == newPlatformsPositions[2]) {
            playStartAnimation = false;
        } else if (playButton.position == playerOldPosition) {
            PlayPlayerStartAnimation();
        } else {
            if (mainCamera.orthographicSize <= 5f) {
                // This can overshoot 5 by one frame's step, which still satisfies the >= 5 check
                // above.
                mainCamera.orthographicSize += 5f * Time.deltaTime;
            }

            mainCameraTransform.position =
                Vector3.MoveTowards(mainCameraTransform.position, new Vector3(0f, 0f, -10f),
                    5.5f * Time.deltaTime);
            for (int i = 0; i < shownPlatformsIndex.Length; i++) {
                // At 70 units per second, a platform dropped to y = -14 rises well before the
                // camera finishes zooming.
                platforms[shownPlatformsIndex[i]].position =
                    Vector3.MoveTowards(platforms[shownPlatformsIndex[i]].position, newPlatformsPositions[i],
                        70f * Time.deltaTime);
            }

            playButton.position =
                Vector3.MoveTowards(playButton.position, playerOldPosition, 5.5f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Swaps the play button out for the player at the saved spot and starts the one-second
    /// countdown that Update uses to begin play. The first interstitial timer is armed only if the
    /// ads manager has not set it yet.
    /// </summary>
    private void PlayPlayerStartAnimation() {
        playerController.SetAnimation(PlayerController.PLAY_BUTTON_ANIMATION);
        playButton.position = new Vector3(1000, 1000, 1000);
        playerController.transform.position = playerOldPosition;
        playerStartAnimationBegin = true;

        if (!adsManagerScript.FirstInterstitialTimerAlreadySet) {
            adsManagerScript.SetFirstInterstitialTimer();
        }
    }

    /// <summary>
    /// Loads root + "Element_i" for every slot of one layer, parks each instance at
    /// (1000,1000,1000) under the Environment parent, and caches its renderer.
    /// </summary>
    private void InstantiateEnvironmentElements(EnvironmentElementsPositions environmentElementsPositions,
        string root) {
        for (int i = 0; i < environmentElements[(int) environmentElementsPositions].Length; i++) {
            environmentElements[(int) environmentElementsPositions][i].transform =
                (Instantiate(Resources.Load(root + "Element_" + i, typeof(GameObject))) as
                    GameObject).transform;
            environmentElements[(int) environmentElementsPositions][i].transform.position =
                new Vector3(1000, 1000, 1000);

            environmentElements[(int) environmentElementsPositions][i].renderer =
                environmentElements[(int) environmentElementsPositions][i].transform.GetComponent<Renderer>();

            environmentElements[(int) environmentElementsPositions][i].transform.parent = environmentParent;
        }
    }

    public void ExitGame() {
        Application.Quit();
    }

    /// <summary>
    /// Resets a game round. It picks when the first collectible appears, resets the score, returns
    /// every platform and scenery element to its pool, and lays out a fresh course. It then clears
    /// all flight and scroll flags and stands the player on platform 0. With playAnimation set, it
    /// freezes the camera animator and prepares the intro. Without it, as on retry, play begins at
    /// once with the tutorial text shown.
    /// </summary>
    public void NewGame(bool playAnimation = false) {
        collectible.MoveToPool();

        if (collectiblesAmount.CurrentAmount == 0) {
            // A player with no collectibles gets one after the first point. Otherwise the first
            // spawn falls on a score from 10 to 19, because the integer Random.Range excludes its
            // upper bound.
            nextSpawn = 1;
        } else {
            nextSpawn = Random.Range(10, 20);
        }

        petSoundTimer = Random.Range(3f, 6f);

        score.Reset();

        checkCollisionEnabled = false;

        freePlatformsIndex = new List<int>();
        for (int i = 0; i < platforms.Length; i++) {
            platforms[i].position = new Vector3(1000, 1000, 1000);
            // Colliders stay off for parked platforms. ChooseNewPlatform turns on only the landing
            // target's collider.
            platformsColliders[i].enabled = false;

            freePlatformsIndex.Add(i);
        }

        // Must run after freePlatformsIndex is refilled, because it removes three indices from it.
        ChooseNewPlatform(true);

        freeEnvironmentIndex = new List<int>[Enum.GetNames(typeof(EnvironmentElementsPositions)).Length];
        for (int i = 0; i < freeEnvironmentIndex.Length; i++) {
            freeEnvironmentIndex[i] = new List<int>();
        }

        for (int i = 0; i < Enum.GetNames(typeof(EnvironmentElementsPositions)).Length; i++) {
            for (int j = 0; j < environmentElements[i].Length; j++) {
                environmentElements[i][j].transform.position = new Vector3(1000, 1000, 1000);
                freeEnvironmentIndex[i].Add(j);
            }
        }

        for (int i = 0; i < Enum.GetNames(typeof(EnvironmentElementsPositions)).Length; i++) {
            ChooseNewEnvironmentElement((EnvironmentElementsPositions) i, true);
        }

        playerFlyUp = false;
        playerFlyDown = false;
        canFly = true;
        playerMovingToCenter = false;
        environmentMoving = false;

        dead = false;
        gameOver = false;

        playerController.StopFlyingAwayObjects();

        // Places the player on the starting platform: at its x, and 0.5 below the top of its
        // renderer bounds.
        playerController.transform.position =
            new Vector2(platforms[shownPlatformsIndex[0]].position.x,
                platformsRenderers[shownPlatformsIndex[0]].bounds.max.y - 0.5f);
        playerController.SetAnimation(PlayerController.IDLE_ANIMATION);

        uiBackgroundPanel.Disable();

        if (playAnimation) {
            // Jumps the camera animator to the end (normalized time 1) of its current state and
            // stops it. The intro then drives the camera directly until Update re-enables the
            // animator with the reset trigger.
            AnimatorStateInfo stateInfo = cameraAnimator.GetCurrentAnimatorStateInfo(0);
            int stateHash = stateInfo.fullPathHash;

            cameraAnimator.Play(stateHash, 0, 1);
            cameraAnimator.speed = 0;
            cameraAnimator.enabled = false;

            playerStartAnimationTimer = 1.0f;
            gameStarted = false;
            playerStartAnimationBegin = false;
            SetStartAnimation();
        } else {
            gameStarted = true;
            // A retry skips the intro, so gameStarted is set here. SetStartAnimation and the
            // countdown are never run on this path.
            SetTutorialText(true);
        }
    }

    /// <summary>
    /// Lays out scenery for one layer. With init set, it draws 7 random free elements and chains
    /// them rightward from the screen's left edge. Without init, it fills the last shown slot with
    /// a new random element placed right after the previous one. Heights are random in screen
    /// space: near the bottom for DOWN layers and above the top for UP layers.
    /// </summary>
    private void ChooseNewEnvironmentElement(EnvironmentElementsPositions environmentElementsPositions,
        bool init = false) {
        Vector3 elementWorldPos = Vector3.zero;
        float posX = 0f;
        float posY = 0f;
        int randIndex = 0;
        // Screen-space y starts below the bottom edge for DOWN layers. UP layers replace it with
        // 115% of the height, which is above the top edge.
        float yPos = -Screen.height * 0.2f;
        if (environmentElementsPositions == EnvironmentElementsPositions.BEHIND_UP ||
            environmentElementsPositions == EnvironmentElementsPositions.FRONT_UP) {
            yPos = Screen.height + Screen.height * 0.15f;
        }

        if (init) {
            for (int i = 0; i < shownEnvironment[(int) environmentElementsPositions].Length; i++) {
                randIndex =
                    Random.Range(0, freeEnvironmentIndex[(int) environmentElementsPositions].Count);

                shownEnvironment[(int) environmentElementsPositions][i] =
                    freeEnvironmentIndex[(int) environmentElementsPositions][randIndex];
                freeEnvironmentIndex[(int) environmentElementsPositions].RemoveAt(randIndex);
            }

            for (int i = 0; i < shownEnvironment[(int) environmentElementsPositions].Length; i++) {
                // The lower bound's extra term is multiplied by zero, so y ranges from yPos to
                // yPos + height × fraction.
                posY = Random.Range(
                    yPos - Screen.height * randomRangeScreenHeightNormalized * 0f,
                    yPos + Screen.height * randomRangeScreenHeightNormalized);
                posX = 0;

                elementWorldPos = mainCamera.ScreenToWorldPoint(
                    new Vector3(posX, posY, mainCamera.nearClipPlane));

                // Each element after the first is placed so that its left bound touches the
                // previous element's right bound. For example, a previous element at x = 3 with
                // right bound 4 gives lengthLeft = 1. A new element with its left bound 1.5 from
                // its pivot gives a distance of 2.5, so its x becomes 5.5. The first element keeps
                // the screen-left x.
                if (i != 0) {
                    //left side length
                    float lengthLeft = Mathf.Abs(environmentElements[(int) environmentElementsPositions][
                                        shownEnvironment[(int) environmentElementsPositions][i - 1]].renderer
                                        .bounds.max.x -
                                    environmentElements[(int) environmentElementsPositions][
                                        shownEnvironment[(int) environmentElementsPositions][i - 1]].transform
                                        .position.x);

                    //right side length
                    float lengthRight =
                        Mathf.Abs(environmentElements[(int) environmentElementsPositions][
                            shownEnvironment[(int) environmentElementsPositions][i]].renderer.bounds.min.x -
                                  environmentElements[(int) environmentElementsPositions][
                                      shownEnvironment[(int) environmentElementsPositions][i]].transform
                                      .position.x);

                    //total length
                    float distance = lengthLeft + lengthRight;

                    //position of last platform + dimension
                    float distanceX = environmentElements[(int) environmentElementsPositions][
                                          shownEnvironment[(int) environmentElementsPositions][i - 1]].transform
                                          .position.x +
                                      distance;

                    elementWorldPos = new Vector3(distanceX, elementWorldPos.y, elementWorldPos.z);
                }

                environmentElements[(int) environmentElementsPositions][
                        shownEnvironment[(int) environmentElementsPositions][i]].transform.position =
                    new Vector2(elementWorldPos.x, elementWorldPos.y);
            }
        } else {
            // Expects MoveEnvironment to have already shifted the shown slots left. The new
            // element goes into the last slot, and its neighbour is the element now in the
            // second-to-last slot.
            randIndex = Random.Range(0, freeEnvironmentIndex[(int) environmentElementsPositions].Count);
            shownEnvironment[(int) environmentElementsPositions][
                    shownEnvironment[(int) environmentElementsPositions].Length - 1] =
                freeEnvironmentIndex[(int) environmentElementsPositions][randIndex];
            freeEnvironmentIndex[(int) environmentElementsPositions].RemoveAt(randIndex);

            posY = Random.Range(
                yPos - Screen.height * randomRangeScreenHeightNormalized * 0f,
                yPos + Screen.height * randomRangeScreenHeightNormalized);
            posX = 0;

            elementWorldPos = mainCamera.ScreenToWorldPoint(new Vector3(posX, posY, mainCamera.nearClipPlane));

            //left side length
            float lengthLeft =
                Mathf.Abs(
                    environmentElements[(int) environmentElementsPositions][
                        shownEnvironment[(int) environmentElementsPositions][
                            shownEnvironment[(int) environmentElementsPositions].Length - 2]].renderer
                        .bounds.max.x -
                    environmentElements[(int) environmentElementsPositions][
                        shownEnvironment[(int) environmentElementsPositions][
                            shownEnvironment[(int) environmentElementsPositions].Length - 2]].transform
                        .position.x);

            //right side length
            float lengthRight =
                Mathf.Abs(environmentElements[(int) environmentElementsPositions][
                    shownEnvironment[(int) environmentElementsPositions][
                        shownEnvironment[(int) environmentElementsPositions].Length - 1]].renderer.bounds.min
                    .x -
                          environmentElements[(int) environmentElementsPositions][
                              shownEnvironment[(int) environmentElementsPositions][
                                  shownEnvironment[(int) environmentElementsPositions].Length - 1]].transform
                              .position.x);

            //total length
            float distance = lengthLeft + lengthRight;

            //position of last platform + dimension
            float distanceX = environmentElements[(int) environmentElementsPositions][
                                  shownEnvironment[(int) environmentElementsPositions][
                                      shownEnvironment[(int) environmentElementsPositions].Length - 2]].transform
                                  .position.x +
                              distance;

            elementWorldPos = new Vector3(distanceX, elementWorldPos.y, elementWorldPos.z);

            environmentElements[(int) environmentElementsPositions][
                    shownEnvironment[(int) environmentElementsPositions][
                        shownEnvironment[(int) environmentElementsPositions].Length - 1]].transform.position =
                new Vector2(elementWorldPos.x, elementWorldPos.y);
        }
    }

    /// <summary>
    /// Picks and places platforms from the free pool. With init set, it first fills slots 0 and 1:
    /// the start platform at 10% of the width, and a landing platform at 60–85% of the width. It
    /// enables only the landing platform's collider. In every case it then puts a new platform in
    /// slot 2, 50–85% of a screen width to the right of slot 1, and randomly mirrors it about the y
    /// axis.
    /// </summary>
    private void ChooseNewPlatform(bool init = false) {
        Vector3 platformWorldPos = Vector3.zero;
        float posX = 0f;
        float posY = 0f;
        int randIndex = 0;

        if (init) {
            // Fills only slots 0 and 1 here. Slot 2 is filled by the shared code below, so init
            // removes three indices in total and leaves two of the five free.
            for (int i = 0; i < shownPlatformsIndex.Length - 1; i++) {
                randIndex = Random.Range(0, freePlatformsIndex.Count);
                shownPlatformsIndex[i] = freePlatformsIndex[randIndex];
                freePlatformsIndex.RemoveAt(randIndex);
            }

            posX = Screen.width / 10;
            // Screen-space y at minus 30% of the height is below the bottom edge. The platform's
            // sprite must extend upward into view.
            posY = -Screen.height * 0.3f;

            platformWorldPos =
                mainCamera.ScreenToWorldPoint(new Vector3(posX, posY, mainCamera.nearClipPlane));
            platforms[shownPlatformsIndex[0]].position = new Vector2(platformWorldPos.x, platformWorldPos.y);

            posX = Random.Range(Screen.width * 0.6f, Screen.width * 0.85f);
            posY = Random.Range(-Screen.height * 0.2f - Screen.height * randomRangeScreenHeightNormalized * 0,
                -Screen.height * 0.2f + Screen.height * randomRangeScreenHeightNormalized);

            platformWorldPos =
                mainCamera.ScreenToWorldPoint(new Vector3(posX, posY, mainCamera.nearClipPlane));
            platforms[shownPlatformsIndex[1]].position = new Vector2(platformWorldPos.x, platformWorldPos.y);
            platformsColliders[shownPlatformsIndex[1]].enabled = true;
        }

        randIndex = Random.Range(0, freePlatformsIndex.Count);
        shownPlatformsIndex[2] = freePlatformsIndex[randIndex];
        freePlatformsIndex.RemoveAt(randIndex);

        // Converts the landing platform's world position to screen space so the next gap can be
        // measured in screen widths. For example, on a 1000-pixel-wide screen, a landing platform
        // at x = 700 puts the next one between x = 1200 and 1550, off-screen to the right.
        Vector3 lastPlatformPosition = mainCamera.WorldToScreenPoint(
            platforms[shownPlatformsIndex[1]].position);

        posX = Random.Range(lastPlatformPosition.x + Screen.width * 0.5f, lastPlatformPosition.x + Screen.width * 0.85f);
        posY = Random.Range(-Screen.height * 0.2f - Screen.height * randomRangeScreenHeightNormalized * 0,
            -Screen.height * 0.2f + Screen.height * randomRangeScreenHeightNormalized);

        platformWorldPos =
            mainCamera.ScreenToWorldPoint(new Vector3(posX, posY, mainCamera.nearClipPlane));
        platforms[shownPlatformsIndex[2]].position = new Vector2(platformWorldPos.x, platformWorldPos.y);

        if (Random.Range(0f, 1f) > 0.5f) {
            platforms[shownPlatformsIndex[2]].eulerAngles = new Vector3(0, 0, 0);
        } else {
            platforms[shownPlatformsIndex[2]].eulerAngles = new Vector3(0, 180, 0);
        }
    }

    /// <summary>
    /// Runs once per death from Update. It swaps the in-game panel for the game-over panel, closes
    /// help if it is open, tries to show an interstitial, and saves and posts a new record. It then
    /// tracks zero-score streaks: three in a row arm the tutorial for the next round and reset the
    /// count.
    /// </summary>
    private void EndGameManagement() {
        guiControllerScript.inGamePanel.SetActive(false);
        if (helpActive) {
            SetHelpPanel(false);
        }

        adsManagerScript.TryToShowInterstitial();
        guiControllerScript.gameOverPanel.SetActive(true);
        uiBackgroundPanel.Enable();

        score.UpdateGOLabel();
        if (score.IsRecord()) {
            score.SetRecord();
            score.UpdateRecordGUI();

            gameServicesControllerScript.PostToLeaderboard(score.ScoreValue);
        }

        score.LastGameScore = score.ScoreValue;

        if (score.LastGameScore == 0) {
            consecutiveDeathWithZeroScore++;
        } else {
            consecutiveDeathWithZeroScore = 0;
        }

        if (consecutiveDeathWithZeroScore == 3) {
            consecutiveDeathWithZeroScore = 0;
            needsToShowTutorial = true;
        }
    }

    /// <summary>
    /// Sets up the scroll after a landing. The player's new x is the world x at 10% of the screen
    /// width, and offsetX is how far the player must move left. Platforms take targets offsetX
    /// further left, and every scenery element takes a target half that distance left, which gives
    /// the parallax.
    /// </summary>
    private void SetMovingEnvironmentParameters() {
        environmentMoving = true;
        collectible.EnableTrailParticleSystems(false);

        // Clears the wind particles so that leaves from the last flight do not drift during the
        // scroll.
        windLeaves.Clear();

        Vector3 center = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width / 10, Screen.height / 2,
            mainCamera.nearClipPlane));
        float playerXPos = playerController.transform.position.x;

        newPlayerPosition = new Vector3(center.x, playerController.transform.position.y,
            playerController.transform.position.z);
        // For example, a player at x = 2 and a target of x = -4 give offsetX = 6. Platforms shift
        // by 6 and scenery by 3.
        float offsetX = Mathf.Abs(playerXPos - newPlayerPosition.x);

        for (int i = 0; i < shownPlatformsIndex.Length; i++) {
            newPlatformsPositions[i] = new Vector3(platforms[shownPlatformsIndex[i]].position.x - offsetX,
                platforms[shownPlatformsIndex[i]].position.y, platforms[shownPlatformsIndex[i]].position.z);
        }

        for (int i = 0; i < Enum.GetNames(typeof(EnvironmentElementsPositions)).Length; i++) {
            for (int j = 0; j < shownEnvironment[i].Length; j++) {
                newEnvironmentPositions[i][j] = new Vector3(
                    environmentElements[i][shownEnvironment[i][j]].transform.position.x - offsetX * 0.5f,
                    environmentElements[i][shownEnvironment[i][j]].transform.position.y,
                    environmentElements[i][shownEnvironment[i][j]].transform.position.z
                );
            }
        }
    }

    /// <summary>
    /// Walks the player horizontally at 4 units per second onto the x of the platform it landed on,
    /// keeping its height. Once the player's x matches exactly, the walk stops and the scroll is
    /// set up.
    /// </summary>
    private void MovePlayerToCenter() {
        playerController.transform.position = Vector3.MoveTowards(playerController.transform.position,
            new Vector3(platforms[shownPlatformsIndex[1]].position.x, playerController.transform.position.y,
                playerController.transform.position.z), 4f * Time.deltaTime);

        if (playerController.transform.position.x == platforms[shownPlatformsIndex[1]].position.x) {
            playerMovingToCenter = false;
            playerController.SetAnimation(PlayerController.IDLE_ANIMATION);

            SetMovingEnvironmentParameters();
        }
    }

    /// <summary>
    /// Runs one frame of the scroll. When the player reaches its target x, the scroll ends and the
    /// pools are rotated: the old platform is parked and returned, slots shift down, a new far
    /// platform is chosen, and colliders move to the new landing target. A collectible may spawn or
    /// leave. Every scenery element fully past the left edge is recycled into a new one on the
    /// right.
    /// </summary>
    private void MoveEnvironment() {
        // Platforms and the player move at 20 units per second. Scenery moves at 20 ×
        // environmentSpeed, which is 10 for the FRONT layers and 2 for the BEHIND layers. The end
        // of the step is judged by the player's x alone. For example, with offsetX = 6 the player
        // arrives after 0.3 s, and by then a BEHIND layer has moved 0.6 of its 3-unit target.
        float speed = 20f;

        playerController.transform.position = Vector3.MoveTowards(playerController.transform.position,
            newPlayerPosition, speed * Time.deltaTime);
        for (int i = 0; i < shownPlatformsIndex.Length; i++) {
            platforms[shownPlatformsIndex[i]].position = Vector3.MoveTowards(
                platforms[shownPlatformsIndex[i]].position, newPlatformsPositions[i], speed * Time.deltaTime);
        }

        for (int i = 0; i < Enum.GetNames(typeof(EnvironmentElementsPositions)).Length; i++) {
            for (int j = 0; j < shownEnvironment[i].Length; j++) {
                environmentElements[i][shownEnvironment[i][j]]
                        .transform.position =
                    Vector3.MoveTowards(
                        environmentElements[i][shownEnvironment[i][j]].transform
                            .position,
                        newEnvironmentPositions[i][j], speed * environmentSpeed[i] * Time.deltaTime);
            }
        }

        if (playerController.transform.position.x <= newPlayerPosition.x) {
            environmentMoving = false;

            platforms[shownPlatformsIndex[0]].position = new Vector3(1000, 1000, 1000);
            platformsColliders[shownPlatformsIndex[0]].enabled = false;

            // Returns the old platform to the free list before ChooseNewPlatform draws from it, so
            // three indices are available for that draw.
            freePlatformsIndex.Add(shownPlatformsIndex[0]);
            shownPlatformsIndex[0] = shownPlatformsIndex[1];
            shownPlatformsIndex[1] = shownPlatformsIndex[2];

            ChooseNewPlatform();

            // The collectible goes onto the platform just chosen for slot 2, so it appears off to
            // the right.
            if (score.ScoreValue >= nextSpawn) {
                SpawnCollectible();
            }

            // A collectible still within half a screen width of the centre is sent away to a point
            // above the camera's top edge, over the new landing platform.
            if (collectible.IsVisible(screenXLimit)) {
                collectible.StartToDisappear(new Vector2(platforms[shownPlatformsIndex[1]].position.x,
                    mainCamera.orthographicSize + 2f));
            }

            platformsColliders[shownPlatformsIndex[0]].enabled = false;
            platformsColliders[shownPlatformsIndex[1]].enabled = true;

            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentElementsPositions)).Length; i++) {
                bool cycle = true;
                // Loops because one scroll can push more than one element past the left edge. Each
                // pass recycles slot 0 and refills the last slot until the leftmost element is
                // back in view.
                while (cycle) {
                    if (environmentElements[i][shownEnvironment[i][0]].renderer.bounds.max.x < screenLeftSide) {
                        environmentElements[i][shownEnvironment[i][0]]
                            .transform.position = new Vector3(1000, 1000, 1000);

                        // The element is freed before ChooseNewEnvironmentElement draws, so the
                        // free list is not empty even if it held no other entries.
                        freeEnvironmentIndex[i].Add(shownEnvironment[i][0]);
                        for (int j = 0; j < shownEnvironment[i].Length - 1; j++) {
                            shownEnvironment[i][j] = shownEnvironment[i][j + 1];
                        }

                        ChooseNewEnvironmentElement((EnvironmentElementsPositions) i);
                    } else {
                        cycle = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves the player for one frame of projectile-style flight. A base velocity is derived from
    /// distanceTarget, flightAngle and acceleration. The vertical part then gets flightSign ×
    /// acceleration × elapsed time, so a rise speeds up and a fall steepens. For example, half a
    /// second into a fall with acceleration 9 adds -4.5 units per second downward.
    /// </summary>
    private void MovePlayer(bool randomAcceleration = false) {
        if (randomAcceleration) {
            // This grows once per frame, not per second, so how fast a rise steepens depends on
            // the frame rate.
            acceleration += 0.5f;
        }

        float normalization = distanceTarget / (Mathf.Sin(flightAngle * Mathf.Deg2Rad) / acceleration);
        float velX = Mathf.Sqrt(normalization) * Mathf.Cos(distanceTarget * Mathf.Deg2Rad);
        float velY = Mathf.Sqrt(normalization) * Mathf.Sin(distanceTarget * Mathf.Deg2Rad);

        elapseTime += Time.deltaTime;

        playerController.transform.Translate(velX * Time.deltaTime,
            (velY + flightSign * (acceleration * elapseTime)) * Time.deltaTime, 0);
    }

    /// <summary>
    /// Resets the flight clock and sets rise or fall constants. A rise uses sign +1 and
    /// acceleration 4, with distanceTarget set to the distance from the player to the middle of the
    /// screen's right edge. A fall uses sign -1, acceleration 9 and distanceTarget 1.
    /// </summary>
    private void SetFlightParameters(bool moveUp) {
        elapseTime = 0f;
        if (moveUp) {
            Vector3 center = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2,
                mainCamera.nearClipPlane));

            flightSign = 1;
            flightAngle = 45f;
            acceleration = 4f;
            distanceTarget = Vector3.Distance(playerController.transform.position, center);
        } else {
            flightSign = -1;
            flightAngle = 45f;
            acceleration = 9f;
            distanceTarget = 1f;
        }
    }

    /// <summary>
    /// Handles flight input and the landing or death checks. A press starts a rise only when the
    /// player can fly, is not walking or scrolling, and the press is not on the GUI. A release, or
    /// passing 70% of the screen width, switches to a fall. During a fall, a landing above y = -7
    /// scores a point and starts the walk to centre, while dropping below -7 ends the game.
    /// </summary>
    private void PlayerMovementController() {
        if (inputControllerScript.inputDown && canFly && !playerMovingToCenter && !environmentMoving &&
            !inputControllerScript.inputOnGUI) {
            canFly = false;

            // The integer Random.Range(0, 3) picks one of the first three wind sounds.
            soundManager.PlaySound(SoundManager.WIND_FXs[Random.Range(0, 3)], false);
            windLeaves.Play();
            playerController.SetAnimation(PlayerController.START_FLYING_ANIMATION);

            if (tutorialActive) {
                SetTutorialText(false);
            }

            startFlyingTimer = 0;
            playerFlyUp = true;
            playerFlyDown = false;

            SetFlightParameters(true);

            playerController.SetDandelionParticles(true);

            cameraAnimator.ResetTrigger(FLY_CAMERA_ANIMATION);
            cameraAnimator.SetTrigger(FLY_CAMERA_ANIMATION);
        }

        if (playerFlyUp) {
            startFlyingTimer += Time.deltaTime;
            // The start-flying animation plays for the first second of a rise, then switches to
            // the looping fly animation.
            if (startFlyingTimer > 1.0f) {
                playerController.SetAnimation(PlayerController.FLY_ANIMATION);
            }

            if (inputControllerScript.inputUp || playerController.transform.position.x > screenRightSideLimit) {
                playerFlyUp = false;
                // Clearing this makes the first falling frame enable collision checks again.
                checkCollisionEnabled = false;

                playerFlyDown = true;

                SetFlightParameters(false);

                playerController.SetDandelionParticles(false);
            }

            MovePlayer(true);
        } else if (playerFlyDown) {
            MovePlayer();

            playerController.SetAnimation(PlayerController.STOP_FLYING_ANIMATION);

            if (!checkCollisionEnabled) {
                checkCollisionEnabled = true;
                playerController.CheckCollision(true);
            }

            // A y of exactly -7 matches neither branch, so the fall continues for another frame.
            if (playerController.transform.position.y > -7f && playerController.CheckLand()) {
                playerFlyDown = false;
                playerController.SetAnimation(PlayerController.JUMP_ANIMATION);

                canFly = true;
                playerMovingToCenter = true;
                score.Increment(1);
            } else if (playerController.transform.position.y < -7f) {
                // The dead flag is read and cleared by Update on a later frame, which runs
                // EndGameManagement once. The gameOver flag stays set until NewGame.
                dead = true;

                playerController.PlayFlyingAwayObjects();

                soundManager.PlaySound(SoundManager.FALL_FX, false);

                cameraAnimator.ResetTrigger(SHAKE_CAMERA_ANIMATION);
                cameraAnimator.SetTrigger(SHAKE_CAMERA_ANIMATION);

                playerFlyDown = false;
                canFly = false;

                gameOver = true;
            }
        }
    }

    /// <summary>
    /// Starts a new round straight away, without the intro.
    /// </summary>
    public void OnRetryButtonPressed() {
        NewGame();
    }

    /// <summary>
    /// Tries to show an interstitial and restarts with the intro, back at the start screen.
    /// </summary>
    public void OnBackButtonPressed() {
        adsManagerScript.TryToShowInterstitial();
        NewGame(true);
    }

    /// <summary>
    /// Runs one of two branches each frame. While playing, it handles tutorials, the double-press
    /// back action, the death cleanup and the pet sounds, then advances the walk or scroll before
    /// processing flight input. Before play, Escape quits, and the intro animation and the
    /// one-second countdown run until gameStarted is set.
    /// </summary>
    private void Update() {
        if (gameStarted) {
            // The help panel opens on the first game of a session when no record exists, or after
            // three zero-score games. It waits until the game is not over, so it opens at the next
            // round rather than on the game-over screen.
            if ((showTutorialAtStart && score.GetRecord() == 0) || needsToShowTutorial) {
                if (!gameOver) {
                    showTutorialAtStart = false;
                    needsToShowTutorial = false;

                    guiControllerScript.inGamePanel.SetActive(false);
                    SetHelpPanel(true);
                }
            }

            if (inputControllerScript.isEscape()) {
                if (helpActive) {
                    CloseHelp();
                } else if (guiControllerScript.gameOverPanel.activeInHierarchy || enableBackButtonTimer) {
                    enableBackButtonTimer = false;
                    guiControllerScript.warningGO.SetActive(false);

                    guiControllerScript.gameOverPanel.SetActive(false);
                    guiControllerScript.inGamePanel.SetActive(false);
                    guiControllerScript.startPanel.SetActive(true);

                    OnBackButtonPressed();
                } else {
                    guiControllerScript.warningGO.SetActive(true);
                    guiControllerScript.tutorialGO.SetActive(false);
                    backButtonTimer = 2f;
                    enableBackButtonTimer = true;
                }
            }

            if (enableBackButtonTimer) {
                backButtonTimer -= Time.deltaTime;
                if (backButtonTimer <= 0f) {
                    guiControllerScript.warningGO.SetActive(false);
                    enableBackButtonTimer = false;
                }
            }


            petSoundTimer -= Time.deltaTime;
            // Input is polled here, after the back-button handling and before
            // PlayerMovementController reads it.
            inputControllerScript.CheckForInput();

            if (dead) {
                dead = false;
                EndGameManagement();

                enableBackButtonTimer = false;
                guiControllerScript.warningGO.SetActive(false);

                // Parks the player off-screen once the game-over screen appears.
                playerController.transform.position = new Vector3(1000, 1000, 1000);
            }

            if (canFly || playerFlyUp) {
                if (petSoundTimer <= 0) {
                    petSoundTimer = Random.Range(3f, 6f);
                    soundManager.PlaySound(SoundManager.PET_FXs[Random.Range(0, 2)], false);
                }
            }

            // The walk and the scroll run before the input check, so the walk begins on the frame
            // after a landing.
            if (playerMovingToCenter) {
                MovePlayerToCenter();
            } else if (environmentMoving) {
                MoveEnvironment();
            }

            PlayerMovementController();
        } else {
            if (inputControllerScript.isEscape()) {
                ExitGame();
            }

            if (playStartAnimation) {
                PlayStartAnimation();
            } else if (playerStartAnimationBegin) {
                playerStartAnimationTimer -= Time.deltaTime;
                // When the countdown reaches zero after the intro, play begins. The camera
                // animator is re-enabled, all its triggers are cleared, and only reset is set, so
                // no stale fly or shake trigger fires.
                if (playerStartAnimationTimer <= 0f) {
                    gameStarted = true;

                    playerController.ShowCustomization();
                    playerController.SetAnimation(PlayerController.IDLE_ANIMATION);

                    soundManager.PlaySound(SoundManager.PET_FXs[Random.Range(0, 2)], false);

                    guiControllerScript.inGamePanel.SetActive(true);
                    SetTutorialText(true);

                    cameraAnimator.enabled = true;
                    cameraAnimator.ResetTrigger(SHAKE_CAMERA_ANIMATION);
                    cameraAnimator.ResetTrigger(FLY_CAMERA_ANIMATION);
                    cameraAnimator.ResetTrigger(RESET_CAMERA_ANIMATION);
                    cameraAnimator.SetTrigger(RESET_CAMERA_ANIMATION);
                    cameraAnimator.speed = 1;
                }
            }
        }
    }


    /// <summary>
    /// Places the collectible on top of the far platform, at its renderer's top edge, as a child of
    /// that platform so it moves with the scroll. It then schedules the next spawn 10 to 19 points
    /// later.
    /// </summary>
    private void SpawnCollectible() {
        int last = shownPlatformsIndex[2];
        Vector2 spawnPos = new Vector2(platforms[last].position.x, platformsRenderers[last].bounds.max.y);
        collectible.SpawnInPositionAsChild(spawnPos, platforms[last]);

        nextSpawn += Random.Range(10, 20);
    }

    public void PlayClickSound() {
        soundManager.PlaySound(SoundManager.CLICK_FX, false);
    }

    /// <summary>
    /// Toggles the sound manager's audio state, saves the returned bool under "audio", and updates
    /// the icon to match.
    /// </summary>
    public void ChangeAudio() {
        bool newAudioVolume = soundManager.ChangeAudioVolume();
        PrefController.SetBool("audio", newAudioVolume, false);
        guiControllerScript.SetAudioIcon(!newAudioVolume);
    }

    public void LeaderboardButton() {
        gameServicesControllerScript.ShowLeaderboardUI();
    }

    public void VoteButton() {
        if (AMAZON) {
            Application.OpenURL("amzn://apps/android?p=com.example.dandelionpuff");
        } else {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dandelionpuff");
        }
    }

    public void MoreGamesButton() {
        if (AMAZON) {
            Application.OpenURL("amzn://apps/android?s=example%20studio");
        } else {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        }
    }

    /// <summary>
    /// Opens help during play and hides the in-game panel behind it.
    /// </summary>
    public void HelpButton() {
        SetHelpPanel(true);

        guiControllerScript.inGamePanel.SetActive(false);
    }

    public void CloseHelp() {
        SetHelpPanel(false);
        guiControllerScript.inGamePanel.SetActive(true);
        uiBackgroundPanel.Disable();
    }

    /// <summary>
    /// Opening or closing help also cancels any pending back-press warning, so the next back press
    /// starts a fresh two-second window.
    /// </summary>
    private void SetHelpPanel(bool active) {
        helpActive = active;
        enableBackButtonTimer = false;
        guiControllerScript.warningGO.SetActive(false);
        guiControllerScript.helpPanel.SetActive(active);
        if (active) {
            uiBackgroundPanel.Enable();
        } else {
            uiBackgroundPanel.Disable();
        }
    }

    /// <summary>
    /// tutorialActive makes the first flight input hide the tutorial text.
    /// </summary>
    private void SetTutorialText(bool active) {
        tutorialActive = active;
        guiControllerScript.tutorialGO.SetActive(active);
    }

    public void ShareOnFacebook() {
        facebookManagerScript.ShareScoreOnFacebook(score.ScoreValue);

        Debug.Log("Share on Facebook - Score: " + score.ScoreValue);
    }

    /// <summary>
    /// Both quit and pause call the same save routine, so progress is kept when the app is
    /// backgrounded.
    /// </summary>
    private void OnApplicationQuit() {
        ManagePrefOnQuit();
    }

    private void OnApplicationPause() {
        ManagePrefOnQuit();
    }

    /// <summary>
    /// Saves the collectible amount and, if the current score beats the stored record, saves it and
    /// posts it to the leaderboard. The null check on score guards against this running before a
    /// score exists.
    /// </summary>
    private void ManagePrefOnQuit() {
        collectiblesAmount.SaveCurrentAmount(true);

        if (score != null && score.IsRecord()) {
            score.SetRecord();
            gameServicesControllerScript.PostToLeaderboard(score.ScoreValue);
        }
    }
}
