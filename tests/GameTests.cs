/*
 * Plays the built game scene through the Host as a user would, with presses, releases, frame
 * steps, clicks, waits and the back key. Each test gets a fresh temporary prefs file, so it can
 * start as a first run or from a saved record or collectible count. Launch reloads the scene from
 * that file, and Relaunch quits first so that anything saved on quit reaches the next load. Ads,
 * leaderboard, share and store behaviour is checked through the text the game writes to the
 * console, which Output captures. Tests run one at a time because they share the Host scene and
 * swap the process-wide Console.Out.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game scene, built by the example's scene code and played through the host.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The Guid keeps each test's saved prefs apart, and xUnit builds one instance per test.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    /// <summary>
    /// English labels and number formats are the default, and a test can switch culture before
    /// calling Launch.
    /// </summary>
    public GameTests() => CultureInfo.CurrentCulture = new CultureInfo("en-US");

    /// <summary>
    /// File.Delete does not throw when the file was never written, so tests that save nothing are
    /// covered.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    /// <summary>
    /// Without savedPrefs the file is left as it is: absent on a first run, or holding what an
    /// earlier launch in the same test saved. Entries are written as key, tab, value and newline,
    /// as in "record\t3\n".
    /// </summary>
    void Launch(string savedPrefs = null)
    {
        if (savedPrefs != null) File.WriteAllText(prefs, savedPrefs);
        Host.PrefsFile = prefs;
        Scenes.Load("game");
    }

    void Relaunch()
    {
        // Quitting first lets the game save on quit, so the following Launch reads those values
        // back.
        Application.Quit();
        Launch();
    }

    static GameObject Find(string path) => GameObject.Find(path);
    /// <summary>
    /// An inactive object gives null from GameObject.Find, which is what makes an object count as
    /// not active here.
    /// </summary>
    static bool Active(string path) => GameObject.Find(path) != null;
    static string Text(string path) => Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Goes through the Canvas transform so that children of inactive panels can still be reached
    /// by path.
    /// </summary>
    static GameObject Hidden(string path) => Find("Canvas").transform.Find(path).gameObject;
    /// <summary>
    /// Fails with the path as message when the Host refuses the click; tests that expect a refusal
    /// call Host.Click directly.
    /// </summary>
    static void Click(string path) => Assert.True(Host.Click(Find(path)), path);
    static bool Interactable(string path) => Find(path).GetComponent<Button>().interactable;
    static AudioSource Sound(string name) => Find("Audio/Sounds/" + name).GetComponent<AudioSource>();
    /// <summary>
    /// Restricting the match to a root object keeps any tagged child from being taken for the
    /// player.
    /// </summary>
    static Transform Player => Host.SceneObjects.First(o => o.tag == "Player" && o.transform.parent == null).transform;
    static Transform[] Platforms => Host.SceneObjects.Where(o => o.tag == "Platform").Select(o => o.transform).ToArray();
    /// <summary>
    /// Single throws unless exactly one platform has its collider enabled, which pins the next
    /// landing spot down to one.
    /// </summary>
    static Transform Target => Platforms.Single(p => p.GetComponent<Collider2D>().enabled);
    static Camera Camera => Find("Main Camera").GetComponent<Camera>();

    /// <summary>
    /// The finally block restores the real console even if the action throws, and the text written
    /// during the action is returned.
    /// </summary>
    static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return writer.ToString();
    }

    /// <summary>Start button, intro, and help closed if it opened.</summary>
    static void Play()
    {
        Click("Canvas/StartPanel/StartButton");
        Host.Wait(3);
        if (Active("Canvas/HelpPanel")) Click("Canvas/HelpPanel/Window/CloseButton");
    }

    /// <summary>Holds until the fall from there would end on the target platform's centre, releases,
    /// then waits for the landing and the scroll.</summary>
    static void Land()
    {
        // The score text is read before the jump so a change can be detected after landing.
        Transform target = Target;
        string score = Text("Canvas/InGamePanel/ScoreValue");
        Host.Press();
        for (int i = 0; i < 120; i++)
        {
            // Vertical distance still to fall: the player's height less 0.2, minus the target's
            // height plus 5.
            float drop = Player.position.y - 0.2f - (target.position.y + 5f);
            // Predicts where the player would come down if released now. For example, with drop
            // 4.5 and the player at x = 1, the prediction is 1 + 3.57 × √1 = 4.57, and the hold
            // stops once that reaches the target's x. A negative drop is clamped to 0 so the
            // square root is never NaN, and the 120-step cap releases anyway.
            if (Player.position.x + 3.57f * Mathf.Sqrt(Mathf.Max(drop, 0) / 4.5f) >= target.position.x) break;
            Host.Step();
        }
        Host.Release();
        // Screen pixel 128, a tenth of the 1280 width used as the right edge in the scroll test.
        float tenthOfScreen = Camera.ScreenToWorldPoint(new Vector3(128, 0, 0)).x;
        // Steps until the score has changed and the landed platform has scrolled exactly to that
        // x, giving up after 300 steps.
        for (int i = 0; i < 300 && (Text("Canvas/InGamePanel/ScoreValue") == score || target.position.x != tenthOfScreen); i++)
        {
            Host.Step();
        }
    }

    static void Fall()
    {
        // Pressing and releasing at once makes a hop too short to reach the target; two seconds is
        // enough for the game over to appear.
        Host.Press();
        Host.Release();
        Host.Wait(2);
    }

    [Fact]
    public void Start_SplashFadesOutMusicFadesInAndTheIntroShowsTheCharacter()
    {
        Launch();
        Assert.Equal("PUFF!", Text("Canvas/StartPanel/StartButton/Text"));
        // The splash view is zoomed in to size 1.5 and centred on the play button.
        Assert.Equal(1.5f, Camera.orthographicSize);
        Assert.Equal(Find("PlayButton").transform.position.x, Camera.transform.position.x);
        AudioSource music = Find("Audio/Musics/BgMusic").GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        // Music starts silent and is fading in, at about 0.2 after one second.
        Assert.Equal(0f, music.volume);
        Host.Wait(1);
        Assert.InRange(music.volume, 0.18f, 0.22f);
        Assert.True(Active("Canvas/EffectPanel"));
        Host.Wait(4);
        Assert.False(Active("Canvas/EffectPanel"));
        Assert.False(Find("Canvas/SplashPanel/Logo").GetComponent<Image>().enabled);
    }

    /// <summary>
    /// A fade-in, or PlayMusic, issued while a fade-out is still running must end at full volume
    /// rather than being cancelled by that fade-out.
    /// </summary>
    [Fact]
    public void Music_PlayedOrFadedInOverAPendingFadeOut_IsHeard()
    {
        Launch();
        SoundManager sound = Find("Audio").GetComponent<SoundManager>();
        AudioSource music = Find("Audio/Musics/BgMusic").GetComponent<AudioSource>();
        Host.Wait(6);
        sound.FadeMusic(SoundManager.BACKGROUND_MUSIC, 0.2f, false);
        Host.Wait(1);
        sound.FadeMusic(SoundManager.BACKGROUND_MUSIC, 0.2f, true);
        Host.Wait(6);
        Assert.Equal(1f, music.volume);
        sound.FadeMusic(SoundManager.BACKGROUND_MUSIC, 0.2f, false);
        Host.Wait(1);
        sound.PlayMusic(SoundManager.BACKGROUND_MUSIC, true);
        Host.Wait(1);
        Assert.Equal(1f, music.volume);
    }

    [Fact]
    public void Labels_FollowTheSystemLanguage_EnglishForOthers()
    {
        CultureInfo.CurrentCulture = new CultureInfo("it-IT");
        Launch();
        // The game-over panel is inactive at start, so it is reached through Hidden.
        Assert.Equal("FINE PARTITA", Hidden("GameOverPanel/Window/HeadText").GetComponent<Text>().text);
        Click("Canvas/StartPanel/NoAdsButton");
        Assert.Contains(" 10 minuti", Text("Canvas/NoAdsPanel/MainWindow/Message"));
        // French has no labels of its own, so it falls back to English.
        CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
        Launch();
        Assert.Equal("GAME OVER", Hidden("GameOverPanel/Window/HeadText").GetComponent<Text>().text);
    }

    [Fact]
    public void Play_ZoomsOutThenStarts_HelpOnlyOnTheFirstGameWithNoRecord()
    {
        Launch();
        Click("Canvas/StartPanel/StartButton");
        Assert.False(Active("Canvas/StartPanel"));
        Host.Wait(3);
        Assert.True(Camera.orthographicSize >= 5f);
        Assert.Equal(new Vector3(0, 0, -10), Camera.transform.position);
        Assert.True(Active("Canvas/HelpPanel"));
        Assert.False(Active("Canvas/InGamePanel"));
        Click("Canvas/HelpPanel/Window/CloseButton");
        Assert.True(Active("Canvas/InGamePanel/Tutorial"));

        // Relaunching from a saved record of 3 shows that the help panel is skipped but the
        // tutorial still appears.
        Launch("record\t3\n");
        Click("Canvas/StartPanel/StartButton");
        Host.Wait(3);
        Assert.False(Active("Canvas/HelpPanel"));
        Assert.True(Active("Canvas/InGamePanel/Tutorial"));
    }

    [Fact]
    public void FlyAndLand_ScoresScrollsAndRecyclesTheWorld()
    {
        Launch();
        Play();
        // The start platform is the one under the player, within 0.01 of its x.
        Transform start = Platforms.Single(p => Mathf.Abs(p.position.x - Player.position.x) < 0.01f);
        Transform target = Target;
        Land();
        Assert.Equal("1", Text("Canvas/InGamePanel/ScoreValue"));
        float tenthOfScreen = Camera.ScreenToWorldPoint(new Vector3(128, 0, 0)).x;
        Assert.Equal(tenthOfScreen, target.position.x, 0.01f);
        Assert.Equal(target.position.x, Player.position.x, 0.01f);
        // After the scroll, the platform that was left behind has been moved past the right edge
        // of the screen at pixel 1280.
        Assert.True(start.position.x > Camera.ScreenToWorldPoint(new Vector3(1280, 0, 0)).x);
        Assert.NotSame(target, Target);
        float left = Camera.ScreenToWorldPoint(Vector3.zero).x;
        // Renderers at x of 1000 or more are left out; the 28 counted must all reach the left edge
        // of the screen, so none has scrolled away.
        Renderer[] scenery = Find("Environment").GetComponentsInChildren<Renderer>()
            .Where(r => r.transform.position.x < 1000).ToArray();
        Assert.Equal(28, scenery.Length);
        Assert.All(scenery, r => Assert.True(r.bounds.max.x >= left));
    }

    [Fact]
    public void Fall_GameOverWithScoreAndNewRecord_ThenRetryAndHome()
    {
        Launch();
        Play();
        Land();
        // The console is captured during the fall to check that the score is not reported.
        string posted = Output(Fall);
        Assert.True(Active("Canvas/GameOverPanel"));
        Assert.Equal("1", Text("Canvas/GameOverPanel/Window/ScoreValue"));
        Assert.Equal("1", Text("Canvas/GameOverPanel/Window/NewRecordValue"));
        Assert.False(Active("Canvas/GameOverPanel/Window/RecordValue"));
        Assert.Equal(1, PlayerPrefs.GetInt("record"));
        Assert.Contains("Not reporting score", posted);

        Click("Canvas/GameOverPanel/Window/RetryButton");
        Assert.False(Active("Canvas/GameOverPanel"));
        Assert.Equal("0", Text("Canvas/InGamePanel/ScoreValue"));
        // A zero-score second game shows the saved record of 1 and no new-record text.
        Fall();
        Assert.Equal("1", Text("Canvas/GameOverPanel/Window/RecordValue"));
        Assert.False(Active("Canvas/GameOverPanel/Window/NewRecordText"));
        Click("Canvas/GameOverPanel/Window/HomeButton");
        Assert.True(Active("Canvas/StartPanel"));
        Assert.Equal(1.5f, Camera.orthographicSize);
    }

    [Fact]
    public void Record_OnlyWhenStrictlyGreater()
    {
        // A saved record of 1 and a score of 1 are equal, so the record is not replaced.
        Launch("record\t1\n");
        Play();
        Land();
        Fall();
        Assert.Equal("1", Text("Canvas/GameOverPanel/Window/RecordValue"));
        Assert.False(Active("Canvas/GameOverPanel/Window/NewRecordText"));
    }

    [Fact]
    public void BackKey_ClosesHelp_WarnsFor2Seconds_GoesHomeOnASecondPress_QuitsFromStart()
    {
        Launch();
        Click("Canvas/StartPanel/StartButton");
        Host.Wait(3);
        // With help open, the first back press only closes it.
        Host.Escape();
        Assert.False(Active("Canvas/HelpPanel"));
        Assert.True(Active("Canvas/InGamePanel"));
        // The second press shows the warning, which is gone 2.1 seconds later.
        Host.Escape();
        Assert.True(Active("Canvas/Warning"));
        Host.Wait(2.1f);
        Assert.False(Active("Canvas/Warning"));
        // Two presses one second apart fall within the warning, so the second one goes home; back
        // from the start panel then quits.
        Host.Escape();
        Host.Wait(1);
        Host.Escape();
        Assert.False(Active("Canvas/Warning"));
        Assert.True(Active("Canvas/StartPanel"));
        Assert.False(Host.HasQuit);
        Host.Escape();
        Assert.True(Host.HasQuit);
    }

    [Fact]
    public void ThreeZeroScoreGamesInARow_BringHelpBack()
    {
        // A saved record keeps help from opening on its own, so it can come back only after the
        // third game in a row that scores zero.
        Launch("record\t5\n");
        Play();
        for (int game = 1; game <= 3; game++)
        {
            Fall();
            Assert.False(Active("Canvas/HelpPanel"));
            Click("Canvas/GameOverPanel/Window/RetryButton");
            Assert.Equal(game == 3, Active("Canvas/HelpPanel"));
        }
    }

    [Fact]
    public void BackBeforeTheGameStarts_OnlyFromGameOverGoesHomeAtOnce()
    {
        Launch("record\t5\n");
        Play();
        Fall();
        // From game over a single back press goes home with no warning.
        Host.Escape();
        Assert.True(Active("Canvas/StartPanel"));
        Assert.False(Active("Canvas/GameOverPanel"));
    }

    [Fact]
    public void Sound_ToggleIsRemembered_ClickWindPetAndFallPlay()
    {
        Launch();
        Click("Canvas/StartPanel/AudioButton");
        Assert.True(Sound("Click").isPlaying);
        Assert.True(Find("Audio/Musics/BgMusic").GetComponent<AudioSource>().mute);
        Assert.True(Active("Canvas/StartPanel/AudioButton/DisabledImage"));
        Assert.False(Active("Canvas/StartPanel/AudioButton/EnabledImage"));
        // The mute choice survives a relaunch, and a second toggle unmutes the sounds.
        Relaunch();
        Assert.True(Sound("Fall").mute);
        Assert.True(Active("Canvas/StartPanel/AudioButton/DisabledImage"));
        Click("Canvas/StartPanel/AudioButton");
        Assert.False(Sound("Fall").mute);

        Play();
        // One of the two pet sounds plays at the start and one of three wind sounds plays while
        // the press is held.
        Assert.Contains(new[] { "Pet_0", "Pet_1" }, name => Sound(name).isPlaying);
        Host.Press();
        Assert.Contains(new[] { "Wind_0", "Wind_1", "Wind_2" }, name => Sound(name).isPlaying);
        Host.Release();
        Host.Wait(1.5f);
        Assert.True(Sound("Fall").isPlaying);
    }

    [Fact]
    public void ClickOnTheUI_DoesNotStartAFlight()
    {
        Launch("record\t5\n");
        Play();
        Vector3 before = Player.position;
        // The click hits the help button, so the player must stay where it was.
        Click("Canvas/InGamePanel/HelpButton");
        Assert.True(Active("Canvas/HelpPanel"));
        Host.Wait(1);
        Assert.Equal(before, Player.position);
    }

    [Fact]
    public void Collectibles_FirstAfterTheFirstPoint_PickedUpAndSavedOnQuit()
    {
        Launch();
        Play();
        Land();
        // The collectible appears after the first point and sits on a platform.
        Transform collectible = Find("Collectible").transform;
        Assert.Equal("Platform", collectible.parent.tag);
        Land();
        Land();
        Assert.False(Active("Collectible"));
        Assert.True(Sound("Collectible_Get").isPlaying);
        // The pick-up is saved on quit, so the relaunched start panel shows 1.
        Relaunch();
        Assert.Equal("1", Text("Canvas/StartPanel/CollectiblesAmount"));

        // In the next game the first landing brings no collectible, because the first one is
        // placed only after the first point and the first landing is that point.
        Play();
        Land();
        Assert.False(Active("Collectible"));
    }

    [Fact]
    public void Collectible_FliesAwayWhenMissed()
    {
        Launch();
        Play();
        Land();
        // Turning off the item's collider makes the landing miss it, and it is gone within five
        // seconds.
        Find("Collectible/Item").GetComponent<Collider2D>().enabled = false;
        Land();
        Assert.True(Active("Collectible"));
        Host.Wait(5);
        Assert.False(Active("Collectible"));
        // StartPanel is inactive during play, so the amount is read through Hidden.
        Assert.Equal("0", Hidden("StartPanel/CollectiblesAmount").GetComponent<Text>().text);
    }

    [Fact]
    public void Shop_BrowseUnlockSelect_RememberedAndPlayedWith()
    {
        // With 30 collectibles, item 3 costs 25 and item 2 costs 10; unlocking item 2 leaves 30 −
        // 10 = 20.
        Launch("collectibles_amount\t30\n");
        Click("Canvas/StartPanel/ShopButton");
        Assert.Equal("1/3", Text("Canvas/ShopPanel/Counter/Text"));
        Assert.False(Interactable("Canvas/ShopPanel/MainWindow/PrevButton"));
        Click("Canvas/ShopPanel/MainWindow/NextButton");
        Click("Canvas/ShopPanel/MainWindow/NextButton");
        Assert.Equal("3/3", Text("Canvas/ShopPanel/Counter/Text"));
        Assert.Equal("25", Text("Canvas/ShopPanel/ValueContainer/Value"));
        Assert.False(Interactable("Canvas/ShopPanel/MainWindow/NextButton"));
        Click("Canvas/ShopPanel/MainWindow/PrevButton");
        Assert.Equal("10", Text("Canvas/ShopPanel/ValueContainer/Value"));
        Click("Canvas/ShopPanel/MainWindow/UnlockButton");
        Click("Canvas/ShopPanel/ConfirmWindow/ConfirmButton");
        Assert.False(Active("Canvas/ShopPanel/ValueContainer"));
        Click("Canvas/ShopPanel/MainWindow/SelectButton");
        Assert.True(Active("Canvas/StartPanel"));
        Assert.Equal("20", Text("Canvas/StartPanel/CollectiblesAmount"));

        Relaunch();
        Assert.Equal("20", Text("Canvas/StartPanel/CollectiblesAmount"));
        Click("Canvas/StartPanel/ShopButton");
        // The shop reopens on the selected item 2 of 3, and the game then spawns that character's
        // prefab.
        Assert.Equal("2/3", Text("Canvas/ShopPanel/Counter/Text"));
        Assert.True(Active("Canvas/ShopPanel/Bg/Selected"));
        Click("Canvas/ShopPanel/MainWindow/CloseButton");
        Play();
        Assert.Equal("Character_1(Clone)", Player.name);
    }

    [Fact]
    public void Spending_RefusedWithoutEnoughCollectibles()
    {
        // Nine collectibles are one short of 10, so the unlock and pay clicks are refused and
        // nothing is spent.
        Launch("collectibles_amount\t9\n");
        Click("Canvas/StartPanel/ShopButton");
        Click("Canvas/ShopPanel/MainWindow/NextButton");
        Assert.False(Host.Click(Find("Canvas/ShopPanel/MainWindow/UnlockButton")));
        Click("Canvas/ShopPanel/MainWindow/CloseButton");
        Click("Canvas/StartPanel/NoAdsButton");
        Assert.False(Host.Click(Find("Canvas/NoAdsPanel/MainWindow/PayButton")));
        Assert.Equal("9", Hidden("StartPanel/CollectiblesAmount").GetComponent<Text>().text);
    }

    [Fact]
    public void NoAds_PayingStartsTheCountdown_NoInterstitialsUntilItEnds()
    {
        Launch("collectibles_amount\t10\nrecord\t5\n");
        Click("Canvas/StartPanel/NoAdsButton");
        Assert.Equal("Watch a video or pay to remove the ads for 10 minutes", Text("Canvas/NoAdsPanel/MainWindow/Message"));
        Click("Canvas/NoAdsPanel/MainWindow/PayButton");
        Click("Canvas/NoAdsPanel/ConfirmWindow/ConfirmButton");
        // The timer counts down from ten minutes: 600 − 55.5 = 544.5 seconds remain, shown as
        // 9:04, or 544 whole seconds.
        Assert.Equal("9:59", Text("Canvas/NoAdsPanel/TimerWindow/Timer"));
        Host.Wait(55.5f);
        Assert.Equal("9:04", Text("Canvas/NoAdsPanel/TimerWindow/Timer"));
        Click("Canvas/NoAdsPanel/TimerWindow/CloseButton");
        Assert.Equal("0", Text("Canvas/StartPanel/CollectiblesAmount"));
        Play();
        Assert.Contains("interstitial paused", Output(Fall));
        // After the 600-second countdown, interstitials come back and the no-ads panel opens on
        // its main window again.
        Host.Wait(600);
        Click("Canvas/GameOverPanel/Window/RetryButton");
        Assert.Contains("Ad shown: InterstitialAd", Output(Fall));
        Click("Canvas/GameOverPanel/Window/HomeButton");
        Click("Canvas/StartPanel/NoAdsButton");
        Assert.True(Active("Canvas/NoAdsPanel/MainWindow"));
    }

    [Fact]
    public void NoAds_WatchingAVideoStartsTheCountdown()
    {
        Launch();
        Click("Canvas/StartPanel/NoAdsButton");
        string shown = Output(() => Click("Canvas/NoAdsPanel/MainWindow/WatchButton"));
        Assert.Contains("Ad shown: RewardBasedVideoAd", shown);
        Assert.True(Active("Canvas/NoAdsPanel/TimerWindow"));
        Assert.Equal("9:59", Text("Canvas/NoAdsPanel/TimerWindow/Timer"));
    }

    [Fact]
    public void Interstitial_OnGameOverOrHome_AtMostEvery60Seconds()
    {
        Launch("record\t5\n");
        Play();
        // Too soon after launch, the first game over is paused rather than shown.
        Assert.Contains("interstitial paused", Output(Fall));
        Click("Canvas/GameOverPanel/Window/RetryButton");
        // Sixty seconds later the ad is shown and a new one is requested, while going home
        // straight after is paused again.
        Host.Wait(60);
        string shown = Output(Fall);
        Assert.Contains("Ad shown: InterstitialAd", shown);
        Assert.Contains("Getting new interstitial request", shown);
        Assert.Contains("interstitial paused", Output(() => Click("Canvas/GameOverPanel/Window/HomeButton")));
        Host.Wait(61);
        Click("Canvas/StartPanel/StartButton");
        Host.Wait(3);
        // After 61 seconds, the first back press during play warns and the second goes home, and
        // that home trip shows the ad.
        Host.Escape();
        Assert.Contains("Ad shown: InterstitialAd", Output(Host.Escape));
    }

    [Fact]
    public void Leaderboard_SignsInPostsTheRecordMadeSignedOut_ThenLaterRecords()
    {
        // The record of 1 made while signed out is posted once the leaderboard button signs in,
        // and a later record of 2 is posted too.
        Launch();
        Play();
        Land();
        Fall();
        Click("Canvas/GameOverPanel/Window/HomeButton");
        string board = Output(() => Click("Canvas/StartPanel/LeaderboardButton"));
        Assert.Contains("Login successful!", board);
        Assert.Contains("best score 1", board);
        Play();
        Land();
        Land();
        Fall();
        Click("Canvas/GameOverPanel/Window/HomeButton");
        Assert.Contains("best score 2", Output(() => Click("Canvas/StartPanel/LeaderboardButton")));
    }

    [Fact]
    public void Share_PrintsTheLinkWithTheCaptionAndScore()
    {
        Launch();
        Play();
        Land();
        Fall();
        string shared = Output(() => Click("Canvas/GameOverPanel/Window/ShareButton"));
        Assert.Contains("https://play.google.com/store/apps/details?id=", shared);
        Assert.Contains("My score is 1!", shared);
        // Sharing must leave the time scale at 1.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void VoteAndMoreGames_OpenTheStoreAddresses()
    {
        Launch();
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.dandelionpuff",
            Output(() => Click("Canvas/StartPanel/VoteButton")));
        Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=Example+Studio",
            Output(() => Click("Canvas/StartPanel/MoreGamesButton")));
    }

    [Fact]
    public void InfoToggles_PlayTextAlternates_RosettesUntilOpened()
    {
        Launch();
        // The info panel replaces the start panel, and closing it brings the start screen back.
        Click("Canvas/StartPanel/InfoButton");
        Assert.False(Active("Canvas/StartPanel"));
        Assert.Equal("CREDITS: EXAMPLE STUDIO", Text("Canvas/InfoPanel/Window/InfoText"));
        Click("Canvas/InfoPanel/Window/CloseButton");
        Assert.False(Active("Canvas/InfoPanel"));
        Assert.True(Active("PlayButton"));
        Assert.Equal("START", Text("Canvas/StartPanel/StartButton/Text"));
        // The start label alternates, showing PUFF! again after ten seconds.
        Host.Wait(10);
        Assert.Equal("PUFF!", Text("Canvas/StartPanel/StartButton/Text"));

        // The shop's new-item rosette goes away once the shop is opened and stays gone after a
        // relaunch; the no-ads rosette stays until its panel is opened.
        Assert.True(Active("Canvas/StartPanel/ShopButton/NewRosette"));
        Click("Canvas/StartPanel/ShopButton");
        Click("Canvas/ShopPanel/MainWindow/CloseButton");
        Assert.False(Active("Canvas/StartPanel/ShopButton/NewRosette"));
        Relaunch();
        Assert.False(Active("Canvas/StartPanel/ShopButton/NewRosette"));
        Assert.True(Active("Canvas/StartPanel/NoAdsButton/NewRosette"));
    }

    [Fact]
    public void NightPalette_FollowsTheLocalClock()
    {
        Launch();
        // Night covers 20:00 through 08:59 of the local clock, with the background's blue lowered
        // to 0.898.
        bool night = DateTime.Now.Hour >= 20 || DateTime.Now.Hour <= 8;
        Assert.Equal(night, Active("EnvironmentParticles/Night"));
        Assert.Equal(!night, Active("EnvironmentParticles/Day"));
        Assert.Equal(night ? 0.898f : 1f, Find("BG").GetComponent<SpriteRenderer>().color.b);
    }

    [Fact]
    public void Effects_BackgroundFadeAndBlur()
    {
        Launch();
        Image background = Find("Canvas/BackgroundPanel").GetComponent<Image>();
        Click("Canvas/StartPanel/StartButton");
        Host.Wait(3);
        Host.Wait(1);
        Assert.True(background.enabled);
        // With help open, the background panel is at alpha 0.6; after help closes it is disabled
        // at alpha 0.
        Assert.Equal(0.6f, background.color.a, 3);
        Click("Canvas/HelpPanel/Window/CloseButton");
        Host.Wait(1);
        Assert.False(background.enabled);
        Assert.Equal(0f, background.color.a);

        Image blur = Find("Canvas/Blur").GetComponent<Image>();
        BlurEffect effect = blur.GetComponent<BlurEffect>();
        effect.Enable();
        Assert.True(blur.enabled);
        Host.Wait(1);
        // The blur material's _Size reaches 3 one second after Enable and drops back to 0 after
        // Disable, which also disables the image.
        Assert.Equal(3f, blur.material.GetFloat("_Size"));
        effect.Disable();
        Host.Wait(1);
        Assert.Equal(0f, blur.material.GetFloat("_Size"));
        Assert.False(blur.enabled);
    }

    [Fact]
    public void Effects_WindFloatScaleFollowSortingAndFlyingPieces()
    {
        Launch("record\t5\n");
        Transform wind = Find("Environment").GetComponentsInChildren<WindEffect>().First(w => w.transform.position.x < 1000).transform;
        Transform rosette = Find("Canvas/StartPanel/ShopButton/NewRosette").transform;
        Transform playButton = Find("PlayButton").transform;
        float angle = wind.localEulerAngles.z, height = rosette.localPosition.y, size = playButton.localScale.x;
        // In 0.3 seconds the idle animations change the wind angle, the rosette height and the
        // play button's scale.
        Host.Wait(0.3f);
        Assert.NotEqual(angle, wind.localEulerAngles.z);
        Assert.NotEqual(height, rosette.localPosition.y);
        Assert.NotEqual(size, playButton.localScale.x);
        // The background follows the camera's x, which is not 0 on the start screen.
        Assert.Equal(Camera.transform.position.x, Find("BG").transform.position.x);
        Assert.NotEqual(0f, Camera.transform.position.x);
        Renderer leaves = Find("WindLeaves").GetComponent<Renderer>();
        Assert.Equal("foreground", leaves.sortingLayerName);
        Assert.Equal(5, leaves.sortingOrder);

        Play();
        Transform seed = Player.Find("Seed");
        Vector3 rest = seed.localPosition;
        Transform player = Player;
        Fall();
        // The fall detaches the seed, which is still above −7 after two seconds; Retry puts it
        // back on the player at its resting local position.
        Assert.Null(seed.parent);
        Assert.True(seed.position.y > -7f);
        Click("Canvas/GameOverPanel/Window/RetryButton");
        Assert.Equal(player, seed.parent);
        Assert.Equal(rest, seed.localPosition);
    }
}
