/*
 * Drives the menu canvas. It caches child labels and objects found by fixed hierarchy paths, hides
 * the secondary panels at start, fills labels with localized text, and switches between the start,
 * info, shop and no-ads panels. Init must run before the other methods, since they use the
 * references it fills, and TranslateLabels writes into those references too. Each open method
 * hides the start panel and play button and its close method brings them back; the shop pair also
 * moves the canvas sorting order and raises events. A panel's "new" rosette stays visible until
 * that panel has been opened once, which is tracked in preferences.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuiController : MonoBehaviour {

    public GameObject splashPanel;
    public GameObject startPanel;
    public GameObject inGamePanel;
    public GameObject gameOverPanel;
    public GameObject infoPanel;
    public GameObject helpPanel;
    public GameObject shopPanel;
    public GameObject shopOverlayPanel;
    public GameObject noAdsPanel;
    public GameObject noAdsNewRosette;
    public GameObject tutorialGO;
    public GameObject warningGO;
    public Text inGameScoreValueLabel;
    public Text gameOverScoreValueLabel;
    public GameObject startButton;
    public GameObject playButton;
    public GameObject shopButton;
    public GameObject shopNewRosette;
    public Text shopConfirmMessage;
    /// <summary>
    /// Sorting order restored by CloseShopPanel; shoptSortingOrder below is applied while the shop
    /// is open.
    /// </summary>
    public int defaultSortingOrder;
    public int shoptSortingOrder;

    public Text noAdsPanelTitle;
    public Text noAdsPanelMessage;
    public Text noAdsMinutesText;
    public Text noAdsTimerTitle;
    public Text noAdsTimerMessage1;
    public Text noAdsTimerMessage2;
    public Text noAdsConfirmMessage;

    public Text newRosetteAds;
    public Text newRosetteShop;

    /// <summary>
    /// The private references below are filled by Init from child paths under the panels.
    /// </summary>
    private Text gameOverRecordValueLabel;
    private Text gameOverNewRecordValueLabel;
    private Text gameOverHeadLabel;
    private Text gameOverScoreLabel;
    private Text gameOverRecordLabel;
    private Text gameOverNewRecordLabel;
    private Text startButtonLabel;
    private Text infoLabel;
    private Text tutorialTap;
    private Text tutorialRelease;
    private Text tutorialLabel;
    private Text warningLabel;
    private GameObject gameOverRecordGO;
    private GameObject gameOverRecordValueGO;
    private GameObject gameOverNewRecordGO;
    private GameObject gameOverNewRecordValueGO;
    private GameObject enabledAudioIcon;
    private GameObject disabledAudioIcon;
    /// <summary>
    /// Toggled by SetInfoButton; it starts false, so the first call opens the info panel.
    /// </summary>
    private bool infoIsOpen;
    /// <summary>
    /// True while the start button shows the alternative text; it starts false, so the first
    /// SwitchPlayButtonText call shows the alternative text.
    /// </summary>
    private bool playButtonIsPuff;
    /// <summary>
    /// Both texts stay null until TranslateLabels stores them.
    /// </summary>
    private string playButtonAlternativeText;
    private string playButtonNormalText;
    /// <summary>
    /// Captured once in Init; GetComponentsInChildren without arguments skips inactive objects, so
    /// buttons inactive at that moment or added later are not toggled by SetStartPanelsButtons.
    /// </summary>
    private Button[] startPanelButtons;

    private Canvas canvas;

    /// <summary>
    /// Raised by ShowShopPanel and CloseShopPanel; the no-ads panel raises no events.
    /// </summary>
    public event Action OnShopPanelShowed;
    public event Action OnShopPanelClosed;

    public void Init()
    {
        // The Canvas on this same object, whose sorting order the shop methods change.
        canvas = GetComponent<Canvas>();

        // Transform.Find returns null for a path that doesn't exist, and reading .gameObject then
        // throws, so these paths must match the scene hierarchy exactly.
        gameOverRecordGO = gameOverPanel.transform.Find("Window/RecordText").gameObject;
        gameOverRecordValueGO = gameOverPanel.transform.Find("Window/RecordValue").gameObject;
        gameOverNewRecordGO = gameOverPanel.transform.Find("Window/NewRecordText").gameObject;
        gameOverNewRecordValueGO = gameOverPanel.transform.Find("Window/NewRecordValue").gameObject;
        startButtonLabel = startPanel.transform.Find("StartButton/Text").GetComponent<Text>();

        gameOverHeadLabel = gameOverPanel.transform.Find("Window/HeadText").GetComponent<Text>();
        gameOverScoreLabel = gameOverPanel.transform.Find("Window/ScoreText").GetComponent<Text>();
        // The record texts are taken from the objects cached above rather than looked up again.
        gameOverRecordLabel = gameOverRecordGO.GetComponent<Text>();
        gameOverNewRecordLabel = gameOverNewRecordGO.GetComponent<Text>();
        gameOverRecordValueLabel = gameOverRecordValueGO.GetComponent<Text>();
        gameOverNewRecordValueLabel = gameOverNewRecordValueGO.GetComponent<Text>();

        tutorialLabel = tutorialGO.GetComponent<Text>();
        warningLabel = warningGO.GetComponent<Text>();

        infoLabel = infoPanel.transform.Find("Window/InfoText").GetComponent<Text>();
        tutorialTap = helpPanel.transform.Find("Window/Content/Tap").GetComponent<Text>();
        tutorialRelease = helpPanel.transform.Find("Window/Content/Release").GetComponent<Text>();

        enabledAudioIcon = startPanel.transform.Find("AudioButton/EnabledImage").gameObject;
        disabledAudioIcon = startPanel.transform.Find("AudioButton/DisabledImage").gameObject;

        startPanelButtons = startPanel.GetComponentsInChildren<Button>();

        // Only secondary panels are hidden; the start panel, start button and play button keep
        // their scene state.
        gameOverPanel.SetActive(false);
        inGamePanel.SetActive(false);
        infoPanel.SetActive(false);
        helpPanel.SetActive(false);
        shopPanel.SetActive(false);
        shopOverlayPanel.SetActive(false);
        noAdsPanel.SetActive(false);
        warningGO.SetActive(false);

        bool openedOnce = PrefController.GetBool(CharactersShop.ALREADY_OPENED_ONCE);
        // The rosette shows until ShowShopPanel stores the flag.
        shopNewRosette.SetActive(!openedOnce);

        bool noAdsOpenedOnce = PrefController.GetBool(NoAds.ALREADY_OPENED_ONCE);
        noAdsNewRosette.SetActive(!noAdsOpenedOnce);
    }

    /// <summary>
    /// Must run after Init, which caches most of these labels. The two play-button texts are only
    /// stored here and are applied later by SwitchPlayButtonText. The tutorial tap and release
    /// lines and the no-ads and shop texts keep their case, while the other labels are upper-cased.
    /// </summary>
    public void TranslateLabels(LangManager langManagerScript)
    {
        playButtonAlternativeText = langManagerScript.GetString("puff").ToUpper();
        playButtonNormalText = langManagerScript.GetString("start").ToUpper();
        gameOverHeadLabel.text = langManagerScript.GetString("game_over").ToUpper();
        gameOverScoreLabel.text = langManagerScript.GetString("score").ToUpper();
        gameOverRecordLabel.text = langManagerScript.GetString("record").ToUpper();
        gameOverNewRecordLabel.text = langManagerScript.GetString("new_record").ToUpper();
        infoLabel.text = langManagerScript.GetString("credits").ToUpper();
        tutorialTap.text = langManagerScript.GetString("tutorial_tap");
        tutorialRelease.text = langManagerScript.GetString("tutorial_release");
        tutorialLabel.text = langManagerScript.GetString("tutorial").ToUpper();
        warningLabel.text = langManagerScript.GetString("back_button_warning").ToUpper();
        shopConfirmMessage.text = langManagerScript.GetString("unlock_character_message");
        noAdsPanelTitle.text = langManagerScript.GetString("no_ads_title");
        noAdsPanelMessage.text = langManagerScript.GetString("no_ads_msg");
        noAdsMinutesText.text = langManagerScript.GetString("no_ads_minutes");
        noAdsTimerTitle.text = langManagerScript.GetString("no_ads_timer_title");
        noAdsTimerMessage1.text = langManagerScript.GetString("no_ads_timer_msg_1");
        noAdsTimerMessage2.text = langManagerScript.GetString("no_ads_timer_msg_2");
        noAdsConfirmMessage.text = langManagerScript.GetString("no_ads_confirm_msg");
        newRosetteAds.text = langManagerScript.GetString("new_rosette");
        newRosetteShop.text = langManagerScript.GetString("new_rosette");
    }

    /// <summary>
    /// The controller reference is handed to the start button's ChangePlayText component before the
    /// component is enabled.
    /// </summary>
    internal void EnableChangePlayText()
    {
        ChangePlayText changePlayTextScript = startButton.GetComponent<ChangePlayText>();
        changePlayTextScript.SetGuiController(this);
        changePlayTextScript.enabled = true;
    }

    /// <summary>
    /// Both value labels receive the same text, and newRecord picks which label and value pair is
    /// visible. For example, SetRecord(true, "42") shows NewRecordText with "42" and hides
    /// RecordText and RecordValue.
    /// </summary>
    public void SetRecord(bool newRecord, string value)
    {
        gameOverRecordValueLabel.text = value;
        gameOverNewRecordValueLabel.text = value;

        gameOverRecordGO.SetActive(!newRecord);
        gameOverRecordValueGO.SetActive(!newRecord);
        gameOverNewRecordGO.SetActive(newRecord);
        gameOverNewRecordValueGO.SetActive(newRecord);
    }

    /// <summary>
    /// Alternates the start button label on each call: the first call shows the "puff" text, the
    /// second shows the "start" text again.
    /// </summary>
    public void SwitchPlayButtonText()
    {
        if (playButtonIsPuff)
        {
            startButtonLabel.text = playButtonNormalText;
        }
        else
        {
            startButtonLabel.text = playButtonAlternativeText;
        }

        playButtonIsPuff = !playButtonIsPuff;
    }

    /// <summary>
    /// Works as a toggle. One call shows the info panel and hides the start panel, start button and
    /// play button, and the next call reverses that.
    /// </summary>
    public void SetInfoButton()
    {
        infoIsOpen = !infoIsOpen;

        startPanel.SetActive(!infoIsOpen);
        startButton.SetActive(!infoIsOpen);
        playButton.SetActive(!infoIsOpen);

        infoPanel.SetActive(infoIsOpen);
    }

    /// <summary>
    /// Sets interactable on every button captured in Init at once.
    /// </summary>
    public void SetStartPanelsButtons(bool active)
    {
        for (int i = 0; i < startPanelButtons.Length; i++)
        {
            startPanelButtons[i].interactable = active;
        }
    }

    internal void SetAudioIcon(bool enabled)
    {
        enabledAudioIcon.SetActive(enabled);
        disabledAudioIcon.SetActive(!enabled);
    }

    public void ShowShopPanel()
    {
        PrefController.SetBool(CharactersShop.ALREADY_OPENED_ONCE, true);
        shopNewRosette.SetActive(false);

        // The canvas is raised to the shop order while the shop is open, and CloseShopPanel
        // restores defaultSortingOrder.
        canvas.sortingOrder = shoptSortingOrder;
        startPanel.SetActive(false);
        shopPanel.SetActive(true);
        shopOverlayPanel.SetActive(true);
        playButton.SetActive(false);

        // The null-conditional call skips the invoke when there are no subscribers.
        OnShopPanelShowed?.Invoke();
    }

    /// <summary>
    /// Unlike the shop, this panel leaves the sorting order alone and raises no event.
    /// </summary>
    public void ShowNoAdsPanel()
    {
        PrefController.SetBool(NoAds.ALREADY_OPENED_ONCE, true);
        noAdsNewRosette.SetActive(false);

        noAdsPanel.SetActive(true);
        playButton.SetActive(false);
        startPanel.SetActive(false);
    }

    public void CloseNoAdsPanel()
    {
        // Reactivates the start panel and play button without checking what else might be open.
        noAdsPanel.SetActive(false);
        playButton.SetActive(true);
        startPanel.SetActive(true);
    }

    public void CloseShopPanel()
    {
        canvas.sortingOrder = defaultSortingOrder;
        shopPanel.SetActive(false);
        shopOverlayPanel.SetActive(false);
        playButton.SetActive(true);
        startPanel.SetActive(true);

        OnShopPanelClosed?.Invoke();
    }
}
