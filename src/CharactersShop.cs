/*
 * Runs the character shop: it cycles through the characters asset, shows each one in front of the
 * camera, and lets the player unlock locked characters with collectibles or select unlocked ones.
 * Init must run first. It loads the saved selection id, wires the buttons and the GuiController
 * panel events, and builds one ShopItem per character, taking the lock state from prefs unless the
 * character is unlocked from the start. Browsing moves _currentItemIndex while _selectedCharIndex
 * remembers the choice. Closing the panel resets browsing to that choice and raises
 * OnNewCharacterSelected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CharactersShop : MonoBehaviour
{
    [SerializeField] Button nextButton;
    [SerializeField] Button prevButton;
    [SerializeField] Button unlockButton;
    [SerializeField] Button selectButton;
    [SerializeField] Button confirmUnlockButton;
    [SerializeField] Button cancelUnlockButton;
    [SerializeField] Text valueText;
    [SerializeField] Text counterText;
    [SerializeField] GameObject valueContainer;
    [SerializeField] GameObject mainWindow;
    [SerializeField] GameObject confirmWindow;
    [SerializeField] GameObject bgLocked;
    [SerializeField] GameObject bgNormal;
    [SerializeField] GameObject bgSelected;

    [SerializeField] GuiController guiController;
    [SerializeField] Characters characters;
    [SerializeField] CharactersPool charactersPool;
    [SerializeField] CollectiblesAmount collectiblesAmount;
    [SerializeField] Transform cameraTransform;

    [SerializeField] GameObject counter;

    /// <summary>
    /// Runtime copy of one character's id and cost, plus its current lock state.
    /// </summary>
    class ShopItem
    {
        public uint id;
        public uint cost;

        public bool isLocked;
    }

    public const string SELECTED_CHAR_ID_KEY = "selected_character_id";
    public const string ALREADY_OPENED_ONCE = "shop_already_opened";
    /// <summary>
    /// Prefix for per-character unlock keys; for example, id 3 gives "character_3".
    /// </summary>
    private const string CHARACTER_PREF_KEY_START = "character_";

    /// <summary>
    /// Index of the item currently displayed; _selectedCharIndex is the index of the chosen
    /// character.
    /// </summary>
    int _currentItemIndex;
    int _selectedCharIndex;

    ShopItem[] shopItems;
    PlayerController _currentChar;
    public uint SelectedCharacterId { get; set; }
    public event Action<uint> OnNewCharacterSelected;

    public void Init()
    {
        // Defaults to id 0 when nothing is saved; if no character has the stored id, both indexes
        // stay 0 and the first item is used.
        SelectedCharacterId = (uint)PrefController.GetInt(SELECTED_CHAR_ID_KEY, 0);

        guiController.OnShopPanelShowed += OnShow;
        guiController.OnShopPanelClosed += OnHide;

        nextButton.onClick.AddListener(ShowNextItem);
        prevButton.onClick.AddListener(ShowPreviousItem);
        selectButton.onClick.AddListener(OnSelectCharacter);
        unlockButton.onClick.AddListener(OnUnlockCharacter);
        confirmUnlockButton.onClick.AddListener(OnUnlockCharacterConfirmed);
        cancelUnlockButton.onClick.AddListener(OnUnlockCanceled);

        Character[] list = characters.charactersList;
        int size = list.Length;
        shopItems = new ShopItem[size];

        for (int i = 0; i < size; i++)
        {
            shopItems[i] = new ShopItem();
            shopItems[i].id = list[i].id;
            shopItems[i].cost = list[i].cost;

            if (!list[i].unlockedFromStart)
            {
                string charIdKey = CHARACTER_PREF_KEY_START + list[i].id;
                // Defaults to true, so a character stays locked until its key has been saved as
                // false.
                shopItems[i].isLocked = PrefController.GetBool(charIdKey, true);
            }
            else
            {
                // Reached only when unlockedFromStart is true, so this always stores false.
                shopItems[i].isLocked = !list[i].unlockedFromStart;
            }

            if (list[i].id == SelectedCharacterId)
            {
                _currentItemIndex = i;
                _selectedCharIndex = i;
            }
        }
    }

    private void OnShow()
    {
        mainWindow.SetActive(true);
        confirmWindow.SetActive(false);

        SetupCharacters();

        ShowItem(_selectedCharIndex);
    }

    /// <summary>
    /// The event fires on every close, even when the selection did not change.
    /// </summary>
    private void OnHide()
    {
        _currentItemIndex = _selectedCharIndex;

        if (OnNewCharacterSelected != null)
        {
            OnNewCharacterSelected(SelectedCharacterId);
        }
    }

    private void SetupCharacters()
    {
        int max = shopItems.Length;

        for (int i = 0; i < max; i++)
        {
            PlayerController character = charactersPool.GetCharacter(shopItems[i].id);

            character.ShowCustomizationElements();
        }
    }

    void ShowNextItem()
    {
        // Wraps past the end; with 3 items, index 2 becomes 0.
        _currentItemIndex = (_currentItemIndex += 1) % shopItems.Length;
        ShowItem(_currentItemIndex);
    }

    void ShowPreviousItem()
    {
        // Wraps below the start; with 3 items, index 0 becomes 2.
        _currentItemIndex = (_currentItemIndex -= 1) < 0 ? shopItems.Length - 1 : _currentItemIndex;
        ShowItem(_currentItemIndex);
    }

    void OnSelectCharacter()
    {
        SelectCharacter(shopItems[_currentItemIndex].id, _currentItemIndex);
        guiController.CloseShopPanel();
    }

    /// <summary>
    /// Switches the backgrounds straight to the selected look without calling ShowItem again.
    /// </summary>
    void SelectCharacter(uint id, int index)
    {
        bgNormal.SetActive(true);
        bgLocked.SetActive(false);
        bgSelected.SetActive(true);

        SelectedCharacterId = id;
        _selectedCharIndex = index;
    }

    void OnUnlockCharacter()
    {
        ShowConfirmationWindow();
    }

    void OnUnlockCanceled()
    {
        HideConfirmationWindow();
    }

    /// <summary>
    /// The cost is negated to spend collectibles. The lock is also cleared in memory so that
    /// HideConfirmationWindow shows the item as unlocked.
    /// </summary>
    void OnUnlockCharacterConfirmed()
    {
        collectiblesAmount.IncrementAmount(-(int)shopItems[_currentItemIndex].cost);

        PrefController.SetBool(CHARACTER_PREF_KEY_START + shopItems[_currentItemIndex].id, false, false);
        shopItems[_currentItemIndex].isLocked = false;

        HideConfirmationWindow();

        valueContainer.SetActive(false);

        unlockButton.gameObject.SetActive(false);
        selectButton.gameObject.SetActive(true);

        SelectCharacter(shopItems[_currentItemIndex].id, _currentItemIndex);
    }

    /// <summary>
    /// Hides the displayed character behind the confirmation window; _currentChar must already be
    /// set by ShowItem.
    /// </summary>
    private void ShowConfirmationWindow()
    {
        _currentChar.EnableCharacter(false);
        mainWindow.SetActive(false);
        confirmWindow.SetActive(true);
        valueContainer.SetActive(false);
        counter.SetActive(false);
        bgLocked.SetActive(false);
    }

    /// <summary>
    /// Restores the price and locked background from the current item's lock state, which may just
    /// have changed.
    /// </summary>
    private void HideConfirmationWindow()
    {
        confirmWindow.SetActive(false);
        mainWindow.SetActive(true);
        _currentChar.EnableCharacter(true);
        counter.SetActive(true);
        
        bool isLocked = shopItems[_currentItemIndex].isLocked;
        valueContainer.SetActive(isLocked);
        bgLocked.SetActive(isLocked);

    }

    /// <summary>
    /// Activates the character through the pool, then moves it to the camera's x and y and shrinks
    /// it. Because it goes through a Vector2, the character's z becomes 0.
    /// </summary>
    private void ShowItem(int index)
    {
        _currentChar = charactersPool.UseCharacter(shopItems[index].id);
        Vector2 pos = cameraTransform.position;
        _currentChar.transform.position = pos;
        _currentChar.transform.localScale = new Vector3(0.11f, 0.11f, 1);

        bool isLocked = shopItems[index].isLocked;
        if (isLocked)
        {
            valueText.text = shopItems[index].cost.ToString();
        }
        valueContainer.SetActive(isLocked);

        // The selected highlight shows only for an unlocked item whose id matches the saved
        // selection.
        bool isSelected = !isLocked && shopItems[index].id == SelectedCharacterId;

        bgLocked.SetActive(isLocked);
        bgNormal.SetActive(!isLocked);
        bgSelected.SetActive(isSelected);

        unlockButton.gameObject.SetActive(isLocked);
        selectButton.gameObject.SetActive(!isLocked);

        // One-based counter; for example, the second of 5 items reads "2/5".
        counterText.text = (_currentItemIndex + 1) + "/" + shopItems.Length;

        // The arrow buttons are disabled at the first and last items, so clicking them never
        // reaches the wrap-around in the index arithmetic.
        prevButton.interactable = (index > 0);
        nextButton.interactable = (index < shopItems.Length - 1);

        // Unlock is clickable only when the collected amount covers the cost.
        unlockButton.interactable = collectiblesAmount.CurrentAmount >= shopItems[_currentItemIndex].cost;
    }
}
