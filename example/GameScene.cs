using UnityEngine;
using UnityEngine.UI;

/// <summary>The game scene: what its scene file and prefabs would hold.</summary>
public static partial class Scenes
{
    static void Game()
    {
        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        Add<Camera>(camera).orthographicSize = 5;
        Add<Animator>(camera);
        Add<UnityEngine.EventSystems.EventSystem>(Make("EventSystem"));
        GameObject background = Make("BG");
        Sprite(background, 40, 20);
        TargetFollower follower = Add<TargetFollower>(background);
        Set(follower, "target", camera.transform);
        Set(follower, "keepOffset", true);

        GameController game = Add<GameController>(Make("GameController"));
        Set(game, "AMAZON", false);
        Set(game, "randomRangeScreenHeightPercent", 20f);
        AdsManager ads = Add<AdsManager>(Make("AdsManager"));
        Set(ads, "secondsBetweenInterstitial", 60f);

        GameObject audio = Make("Audio");
        Add<SoundManager>(audio);
        Sound("BgMusic", Make("Musics", audio.transform), 120, true);
        Transform sounds = Make("Sounds", audio.transform).transform;
        foreach (string sound in new[] { "Fall", "Click", "Collectible_Get", "Wind_0", "Wind_1", "Wind_2", "Pet_0", "Pet_1" })
        {
            Sound(sound, sounds.gameObject, 1, false);
        }

        GameObject playButton = Make("PlayButton");
        Sprite(playButton, 1, 1);
        ScaleAnimation scale = Add<ScaleAnimation>(playButton);
        Set(scale, "delta", 0.05f);
        Set(scale, "speed", 3f);
        Make("Platforms");
        Make("Environment");
        GameObject windLeaves = Make("WindLeaves");
        Add<ParticleSystem>(windLeaves);
        Add<Renderer>(windLeaves);
        Add<ParticlesFix>(windLeaves).sortingOrder = 5;
        GameObject particles = Make("EnvironmentParticles");
        Add<ParticleSystem>(Make("Night", particles.transform));
        Add<ParticleSystem>(Make("Day", particles.transform));

        GameObject collectibleRoot = Make("Collectible");
        Add<Animator>(collectibleRoot);
        GameObject item = Make("Item", collectibleRoot.transform);
        Sprite(item, 1, 1);
        Add<BoxCollider2D>(item).size = Vector2.one;
        Collectible collectible = Add<Collectible>(item);
        GameObject trail = Make("Trail", item.transform);
        Add<ParticleSystem>(trail);
        Set(collectible, "trailParticleSystems", new[] { trail });
        Set(collectible, "collectParticleSystem", Add<ParticleSystem>(Make("CollectParticles", item.transform)));

        Characters characters = Characters();
        GameObject pool = Make("CharactersPool");
        pool.transform.position = new Vector3(0, -1000, 0);
        CharactersPool charactersPool = Add<CharactersPool>(pool);
        Set(charactersPool, "characters", characters);
        GameObject noAdsTimer = Make("NoAdsTimer");
        Component timer = Add(noAdsTimer, "TextCountDownTimer");

        GameObject canvasObject = Make("Canvas");
        Transform canvas = canvasObject.transform;
        Add<Canvas>(canvasObject);
        GuiController gui = Add<GuiController>(canvasObject);
        gui.defaultSortingOrder = 0;
        gui.shoptSortingOrder = 10;
        gui.playButton = playButton;

        gui.splashPanel = Make("SplashPanel", canvas);
        Add<Splash>(gui.splashPanel).gameControllerScript = game;
        Add<Image>(Make("Logo", gui.splashPanel.transform));

        GameObject backgroundPanel = Make("BackgroundPanel", canvas);
        Add<Image>(backgroundPanel).color = new Color(0, 0, 0, 0.6f);
        BackgroundPanel uiBackground = Add<BackgroundPanel>(backgroundPanel);
        Set(uiBackground, "speed", 2f);

        gui.startPanel = Make("StartPanel", canvas);
        Transform start = gui.startPanel.transform;
        gui.startButton = Button("StartButton", start, game.PlayClickSound, game.Play, () => gui.startPanel.SetActive(false)).gameObject;
        Label("Text", gui.startButton.transform);
        Add<ChangePlayText>(gui.startButton).enabled = false;
        Transform audioButton = Button("AudioButton", start, game.PlayClickSound, game.ChangeAudio).transform;
        Add<Image>(Make("EnabledImage", audioButton));
        Add<Image>(Make("DisabledImage", audioButton));
        Button("InfoButton", start, game.PlayClickSound, gui.SetInfoButton);
        gui.shopButton = Button("ShopButton", start, game.PlayClickSound, gui.ShowShopPanel).gameObject;
        gui.newRosetteShop = Rosette(gui.shopButton, out gui.shopNewRosette);
        GameObject noAdsButton = Button("NoAdsButton", start, game.PlayClickSound, gui.ShowNoAdsPanel).gameObject;
        gui.newRosetteAds = Rosette(noAdsButton, out gui.noAdsNewRosette);
        Button("LeaderboardButton", start, game.PlayClickSound, game.LeaderboardButton);
        Button("VoteButton", start, game.PlayClickSound, game.VoteButton);
        Button("MoreGamesButton", start, game.PlayClickSound, game.MoreGamesButton);
        Text amountLabel = Label("CollectiblesAmount", start);
        CollectiblesAmount collectiblesAmount = Add<CollectiblesAmount>(amountLabel.gameObject);
        Set(collectiblesAmount, "amountText", amountLabel);

        gui.inGamePanel = Make("InGamePanel", canvas);
        gui.inGameScoreValueLabel = Label("ScoreValue", gui.inGamePanel.transform);
        Button("HelpButton", gui.inGamePanel.transform, game.PlayClickSound, game.HelpButton);
        gui.tutorialGO = Label("Tutorial", gui.inGamePanel.transform).gameObject;

        gui.gameOverPanel = Make("GameOverPanel", canvas);
        Transform window = Make("Window", gui.gameOverPanel.transform).transform;
        foreach (string label in new[] { "HeadText", "ScoreText", "RecordText", "RecordValue", "NewRecordText", "NewRecordValue" })
        {
            Label(label, window);
        }
        gui.gameOverScoreValueLabel = Label("ScoreValue", window);
        Button("RetryButton", window, game.PlayClickSound, () => gui.gameOverPanel.SetActive(false),
            () => gui.inGamePanel.SetActive(true), game.OnRetryButtonPressed);
        Button("HomeButton", window, game.PlayClickSound, () => gui.gameOverPanel.SetActive(false),
            () => gui.startPanel.SetActive(true), game.OnBackButtonPressed);
        Button("ShareButton", window, game.PlayClickSound, game.ShareOnFacebook);

        gui.infoPanel = Make("InfoPanel", canvas);
        window = Make("Window", gui.infoPanel.transform).transform;
        Label("InfoText", window);
        Button("CloseButton", window, game.PlayClickSound, gui.SetInfoButton);

        gui.helpPanel = Make("HelpPanel", canvas);
        window = Make("Window", gui.helpPanel.transform).transform;
        Transform content = Make("Content", window).transform;
        Label("Tap", content);
        Label("Release", content);
        Button("CloseButton", window, game.PlayClickSound, game.CloseHelp);

        gui.shopPanel = Make("ShopPanel", canvas);
        gui.shopOverlayPanel = Make("ShopOverlayPanel", canvas);
        Add<Image>(gui.shopOverlayPanel);
        CharactersShop shop = Shop(gui, game, characters, charactersPool, collectiblesAmount, camera.transform);

        gui.noAdsPanel = Make("NoAdsPanel", canvas);
        Component noAds = Add(gui.noAdsPanel, "NoAds");
        Transform main = Make("MainWindow", gui.noAdsPanel.transform).transform;
        gui.noAdsPanelTitle = Label("Title", main);
        gui.noAdsPanelMessage = Label("Message", main);
        gui.noAdsMinutesText = Label("Minutes", main);
        Button("WatchButton", main, game.PlayClickSound, Call(noAds, "WatchVideoButtonClicked"));
        Button payButton = Button("PayButton", main, game.PlayClickSound, Call(noAds, "PayButtonClicked"));
        Button("CloseButton", main, game.PlayClickSound, gui.CloseNoAdsPanel);
        Transform timerWindow = Make("TimerWindow", gui.noAdsPanel.transform).transform;
        gui.noAdsTimerTitle = Label("Title", timerWindow);
        gui.noAdsTimerMessage1 = Label("Message1", timerWindow);
        Set(timer, "textAreaToDisplay", Label("Timer", timerWindow));
        gui.noAdsTimerMessage2 = Label("Message2", timerWindow);
        Button("CloseButton", timerWindow, game.PlayClickSound, gui.CloseNoAdsPanel);
        Transform confirm = Make("ConfirmWindow", gui.noAdsPanel.transform).transform;
        gui.noAdsConfirmMessage = Label("Message", confirm);
        Button("ConfirmButton", confirm, game.PlayClickSound, Call(noAds, "ConfirmPayButtonClicked"));
        Button("CancelButton", confirm, game.PlayClickSound, Call(noAds, "CancelPayButtonClicked"));
        Set(noAds, "mainWindow", main.gameObject);
        Set(noAds, "timerWindow", timerWindow.gameObject);
        Set(noAds, "confirmWindow", confirm.gameObject);
        Set(noAds, "timer", timer);
        Set(noAds, "adsManager", ads);
        Set(noAds, "collectiblesAmount", collectiblesAmount);
        Set(noAds, "payButton", payButton);
        Set(noAds, "amountToPayText", Label("Amount", payButton.transform));
        Set(noAds, "noAdsPanelMessage", gui.noAdsPanelMessage);

        gui.warningGO = Label("Warning", canvas).gameObject;
        GameObject blur = Make("Blur", canvas);
        Image blurImage = Add<Image>(blur);
        blurImage.material = new Material { name = "Blur" };
        blurImage.enabled = false;
        BlurEffect blurEffect = Add<BlurEffect>(blur);
        Set(blurEffect, "blurImage", blurImage);
        Set(blurEffect, "maxBlurValue", 3f);
        Set(blurEffect, "speed", 6f);
        Add<Image>(Make("EffectPanel", canvas)).color = Color.black;

        Set(game, "guiControllerScript", gui);
        Set(game, "charactersShop", shop);
        Set(game, "uiBackgroundPanel", uiBackground);
        Set(game, "characters", characters);
        Set(game, "charactersPool", charactersPool);
        Set(game, "collectiblesAmount", collectiblesAmount);

        for (int i = 0; i < 5; i++)
        {
            GameObject platform = Make("Platform_" + i);
            platform.tag = "Platform";
            Sprite(platform, 3, 10);
            Add<BoxCollider2D>(platform).size = new Vector2(3, 10);
            Host.Resource("Platforms/Platform_" + i, platform);
        }
        Scenery("Front/Down/", 10);
        Scenery("Behind/Down/", 11);
        Scenery("Front/Up/", 9);
        Scenery("Behind/Up/", 9);
    }

    static CharactersShop Shop(GuiController gui, GameController game, Characters characters, CharactersPool pool,
        CollectiblesAmount collectiblesAmount, Transform cameraTransform)
    {
        Transform panel = gui.shopPanel.transform;
        CharactersShop shop = Add<CharactersShop>(gui.shopPanel);
        Transform background = Make("Bg", panel).transform;
        Set(shop, "bgLocked", Make("Locked", background));
        Set(shop, "bgNormal", Make("Normal", background));
        Set(shop, "bgSelected", Make("Selected", background));
        GameObject valueContainer = Make("ValueContainer", panel);
        Set(shop, "valueContainer", valueContainer);
        Set(shop, "valueText", Label("Value", valueContainer.transform));
        GameObject counter = Make("Counter", panel);
        Set(shop, "counter", counter);
        Set(shop, "counterText", Label("Text", counter.transform));
        Transform main = Make("MainWindow", panel).transform;
        Set(shop, "mainWindow", main.gameObject);
        Set(shop, "prevButton", Button("PrevButton", main, game.PlayClickSound));
        Set(shop, "nextButton", Button("NextButton", main, game.PlayClickSound));
        Set(shop, "unlockButton", Button("UnlockButton", main, game.PlayClickSound));
        Set(shop, "selectButton", Button("SelectButton", main, game.PlayClickSound));
        Button("CloseButton", main, game.PlayClickSound, gui.CloseShopPanel);
        Transform confirm = Make("ConfirmWindow", panel).transform;
        Set(shop, "confirmWindow", confirm.gameObject);
        gui.shopConfirmMessage = Label("Message", confirm);
        Set(shop, "confirmUnlockButton", Button("ConfirmButton", confirm, game.PlayClickSound));
        Set(shop, "cancelUnlockButton", Button("CancelButton", confirm, game.PlayClickSound));
        Set(shop, "guiController", gui);
        Set(shop, "characters", characters);
        Set(shop, "charactersPool", pool);
        Set(shop, "collectiblesAmount", collectiblesAmount);
        Set(shop, "cameraTransform", cameraTransform);
        return shop;
    }

    /// <summary>Three characters: id 0 free from the start, id 1 costing 10, id 2 costing 25.</summary>
    static Characters Characters()
    {
        Characters characters = ScriptableObject.CreateInstance<Characters>();
        characters.charactersList = new Character[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject prefab = Host.Asset(Make("Character_" + i));
            prefab.transform.position = new Vector3(0, -1000, 0);
            prefab.tag = "Player";
            PlayerController player = Add<PlayerController>(prefab);
            Add<Animator>(prefab);
            Sprite(prefab, 2, 2);
            Add<BoxCollider2D>(prefab).size = new Vector2(2, 2);
            GameObject dandelion = Make("Particle", Make("Dandelion", prefab.transform).transform);
            Add<ParticleSystem>(dandelion);
            Add<Renderer>(dandelion);
            player.showParticles = Add<ParticleSystem>(Make("ShowParticles", prefab.transform));
            GameObject hat = Make("Hat", prefab.transform, false);
            Sprite(hat, 1, 1);
            GameObject plain = Make("Plain", prefab.transform);
            Sprite(plain, 1, 1);
            player.customizationElementsToShow = new[] { hat };
            player.customizationElementsToHide = new[] { plain };
            GameObject seed = Make("Seed", prefab.transform);
            Add<Rigidbody2D>(seed);
            Add<Animator>(seed);
            Sprite(seed, 0.5f, 0.5f);
            FlyingAwayObject flying = Add<FlyingAwayObject>(seed);
            Set(flying, "rotatingChild", Make("Rotating", seed.transform).transform);
            characters.charactersList[i] = new Character
            {
                id = (uint)i, prefab = prefab, cost = new uint[] { 0, 10, 25 }[i], unlockedFromStart = i == 0
            };
        }
        return characters;
    }

    static void Scenery(string path, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject element = Make("Element_" + i);
            Sprite(element, 3, 4);
            if (i % 3 == 0)
            {
                WindEffect wind = Add<WindEffect>(element);
                wind.enableMovement = true;
                wind.maxOffsetMovement = 6;
                wind.increaseMovementValue = 4;
            }
            Host.Resource("Environment/" + path + "Element_" + i, element);
        }
    }

    static Text Rosette(GameObject button, out GameObject rosette)
    {
        rosette = Make("NewRosette", button.transform);
        FloatingAnimation floating = Add<FloatingAnimation>(rosette);
        Set(floating, "delta", 0.1f);
        Set(floating, "speed", 4f);
        Set(floating, "local", true);
        return Label("Text", rosette.transform);
    }

    static void Sound(string name, GameObject parent, int seconds, bool loop)
    {
        AudioSource source = Add<AudioSource>(Make(name, parent.transform));
        source.clip = AudioClip.Create(name, seconds * 44100, 1, 44100, false);
        source.loop = loop;
    }

    static void Sprite(GameObject go, float width, float height) => Add<SpriteRenderer>(go).size = new Vector2(width, height);
}
