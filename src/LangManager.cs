using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translated strings by key. Italian has its own table; every other language uses English.
/// </summary>
public class LangManager
{
    private static readonly Dictionary<string, string> english = new Dictionary<string, string>()
    {
        {"puff", "Puff!"},
        {"start", "Start"},
        {"game_over", "Game over"},
        {"score", "Score"},
        {"record", "Record"},
        {"new_record", "New record!"},
        {"credits", "Credits: Example Studio"},
        {"tutorial_tap", "Hold to rise"},
        {"tutorial_release", "Release to fall"},
        {"tutorial", "Hold and release to land on the next platform"},
        {"back_button_warning", "Press back again to go home"},
        {"unlock_character_message", "Unlock this character?"},
        {"no_ads_title", "No ads"},
        {"no_ads_msg", "Watch a video or pay to remove the ads for {0} minutes"},
        {"no_ads_minutes", "minutes"},
        {"no_ads_timer_title", "No ads"},
        {"no_ads_timer_msg_1", "The ads come back in"},
        {"no_ads_timer_msg_2", "Enjoy the game!"},
        {"no_ads_confirm_msg", "Pay to remove the ads?"},
        {"new_rosette", "New"},
        {"share_link_caption", "My score is"},
        {"share_link_name", "Can you beat me?"}
    };

    private static readonly Dictionary<string, string> italian = new Dictionary<string, string>()
    {
        {"puff", "Puff!"},
        {"start", "Gioca"},
        {"game_over", "Fine partita"},
        {"score", "Punteggio"},
        {"record", "Record"},
        {"new_record", "Nuovo record!"},
        {"credits", "Crediti: Example Studio"},
        {"tutorial_tap", "Tieni premuto per salire"},
        {"tutorial_release", "Rilascia per scendere"},
        {"tutorial", "Tieni premuto e rilascia per atterrare sulla piattaforma successiva"},
        {"back_button_warning", "Premi ancora indietro per tornare al menu"},
        {"unlock_character_message", "Sbloccare questo personaggio?"},
        {"no_ads_title", "Niente pubblicità"},
        {"no_ads_msg", "Guarda un video o paga per togliere la pubblicità per {0} minuti"},
        {"no_ads_minutes", "minuti"},
        {"no_ads_timer_title", "Niente pubblicità"},
        {"no_ads_timer_msg_1", "La pubblicità torna tra"},
        {"no_ads_timer_msg_2", "Buon divertimento!"},
        {"no_ads_confirm_msg", "Pagare per togliere la pubblicità?"},
        {"new_rosette", "Nuovo"},
        {"share_link_caption", "Il mio punteggio è"},
        {"share_link_name", "Riesci a battermi?"}
    };

    private Dictionary<string, string> strings;

    public LangManager(SystemLanguage language)
    {
        if (language == SystemLanguage.Italian)
        {
            strings = italian;
        }
        else
        {
            strings = english;
        }
    }

    public string GetString(string key)
    {
        return strings[key];
    }
}
