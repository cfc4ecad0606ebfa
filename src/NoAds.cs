/*
 * Runs the panel that switches ads off for a fixed time, earned by watching a rewarded video or by
 * spending collectibles. Both paths end in AwardPlayer, which shows the timer window, starts the
 * countdown and pauses ads for secondsToDisableAds. When the timer finishes, ads are re-enabled
 * and the main window comes back. rewardActive records which window belongs on screen, so
 * reopening the panel during the countdown lands on the timer. Paying first shows a confirm
 * window, and cancelling there returns to the main window.
 */
using UnityEngine;
using UnityEngine.UI;

class NoAds : MonoBehaviour
{
    [SerializeField] private int amountToPay = 10;
    [SerializeField] private GameObject mainWindow;
    [SerializeField] private GameObject timerWindow;
    [SerializeField] private GameObject confirmWindow;
    [SerializeField] private TextCountDownTimer timer;
    [SerializeField] private AdsManager adsManager;
    [SerializeField] private CollectiblesAmount collectiblesAmount;
    [SerializeField] private Button payButton;
    [SerializeField] private Text amountToPayText;
    [SerializeField] private Text noAdsPanelMessage;
    [SerializeField] private float secondsToDisableAds = 600;

    /// <summary>
    /// Preference key that GuiController reads and writes for this panel's "new" rosette.
    /// </summary>
    public const string ALREADY_OPENED_ONCE = "no_ads_already_opened";

    private bool rewardActive;
    private void Start()
    {
        // Both subscriptions are made once, in Start.
        adsManager.OnRewardVideoRewarded += OnRewardVideoRewarded;
        timer.OnTimerFinished += OnTimerFinished;

        amountToPayText.text = amountToPay.ToString();

        // Whole minutes rounded down: 600 seconds gives "10", and 90 seconds gives "1".
        string minutes = Mathf.FloorToInt(secondsToDisableAds / 60).ToString();
        // The label's text from the scene serves as the format string, and {0} receives the
        // minutes.
        noAdsPanelMessage.text = string.Format(noAdsPanelMessage.text, minutes);
    }

    private void OnTimerFinished()
    {
        rewardActive = false;

        EnableCorrectWindow(rewardActive);

        adsManager.EnableAllAds();
    }

    /// <summary>
    /// The confirm window is hidden in every case.
    /// </summary>
    private void EnableCorrectWindow(bool rewardActive)
    {
        mainWindow.SetActive(!rewardActive);
        confirmWindow.SetActive(false);
        timerWindow.SetActive(rewardActive);
    }

    private void OnEnable()
    {
        EnableCorrectWindow(rewardActive);
        // Checked each time the panel is enabled: with amountToPay 10, a balance of 10 enables Pay
        // and a balance of 9 disables it.
        payButton.interactable = (collectiblesAmount.CurrentAmount - amountToPay) >= 0;
    }

    private void OnRewardVideoRewarded()
    {
        AwardPlayer();
    }

    private void AwardPlayer()
    {
        rewardActive = true;
        EnableCorrectWindow(rewardActive);
        timer.ResetTimer(secondsToDisableAds);
        timer.Run();
        adsManager.PauseAllAds(secondsToDisableAds);
    }

    public void WatchVideoButtonClicked()
    {
        adsManager.ShowRewardedBaseVideo();
    }

    public void PayButtonClicked()
    {
        mainWindow.SetActive(false);
        confirmWindow.SetActive(true);
    }

    public void CancelPayButtonClicked()
    {
        confirmWindow.SetActive(false);
        mainWindow.SetActive(true);
    }

    public void ConfirmPayButtonClicked()
    {
        // A negative increment deducts the price, and the balance is saved before the award
        // starts.
        collectiblesAmount.IncrementAmount(-amountToPay);
        collectiblesAmount.SaveCurrentAmount(false);
        AwardPlayer();
    }
}
