/*
 * Counts down seconds on a UI text as minutes:seconds while running, and raises OnTimerFinished
 * when the count reaches zero. ResetTimer sets the value and stops the count; Run and Stop switch
 * counting on and off.
 */
using UnityEngine;
using UnityEngine.UI;

class TextCountDownTimer : MonoBehaviour
{
    [SerializeField] private Text textAreaToDisplay;

    private const string TIMER_FORMAT = "{0:0}:{1:00}";

    public event System.Action OnTimerFinished;

    private float timer;
    private bool running;

    public void ResetTimer(float secondsValue)
    {
        running = false;

        timer = secondsValue;
        textAreaToDisplay.text = GetFormattedTimerValue(timer);
    }

    public void Run()
    {
        running = true;
    }

    public void Stop()
    {
        running = false;
    }

    string GetFormattedTimerValue(float current)
    {
        // For example, 125.7 seconds gives minutes 2 and seconds 5, shown as 2:05.
        int minutes = Mathf.FloorToInt(current / 60);
        int seconds = Mathf.FloorToInt(current - minutes * 60);

        return string.Format(TIMER_FORMAT, minutes, seconds);
    }

    void Update()
    {
        if (running == false)
            return;

        timer -= Time.deltaTime;

        if (textAreaToDisplay.gameObject.activeInHierarchy) {
            textAreaToDisplay.text = GetFormattedTimerValue(Mathf.Max(timer, 0f));
        }

        if (timer <= 0f)
        {
            // Clearing running first means the event fires only once, until Run is called again.
            running = false;

            if (OnTimerFinished != null)
            {
                OnTimerFinished();
            }
        }
    }
}
