using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The collectibles the player owns, loaded from the prefs in Awake and shown on the start panel.
/// </summary>
public class CollectiblesAmount : MonoBehaviour
{
    private const string COLLECTIBLES_AMOUNT_KEY = "collectibles_amount";

    [SerializeField] private Text amountText;

    public int CurrentAmount { get; private set; }

    private void Awake()
    {
        CurrentAmount = PrefController.GetInt(COLLECTIBLES_AMOUNT_KEY);
        UpdateText();
    }

    /// <summary>
    /// A negative value spends collectibles.
    /// </summary>
    public void IncrementAmount(int value)
    {
        CurrentAmount += value;
        UpdateText();
    }

    public void SaveCurrentAmount(bool save)
    {
        PrefController.SetInt(COLLECTIBLES_AMOUNT_KEY, CurrentAmount, save);
    }

    private void UpdateText()
    {
        amountText.text = CurrentAmount.ToString();
    }
}
