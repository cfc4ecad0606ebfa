/*
 * Shares the player's score as a link post through the Facebook SDK, initializing the SDK and
 * logging in only when needed. ShareScoreOnFacebook stores the score; if the SDK is not ready it
 * sets a flag so that the Init callback repeats the share afterwards. Otherwise it logs in with
 * read permissions if needed, after which ShareScore builds a localized title and message through
 * LangManager. OnHideUnity pauses game time while the SDK hides the game.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FacebookManager {
    int _score;
    LangManager _langManagerScript;
    /// <summary>
    /// Set when a share is requested before the SDK is initialized, so that Init resumes the share;
    /// cleared once a share goes ahead.
    /// </summary>
    bool callShareScore;

    public FacebookManager(LangManager langManagerScript) {
        _langManagerScript = langManagerScript;
        if (!FB.IsInitialized) {
            FB.Init (Init, OnHideUnity, null);
        } else {
            FB.ActivateApp();
        }
    }

    void Init () {
        if (FB.IsInitialized) {
            FB.ActivateApp();

            // Stays false when initialization came from the constructor alone, so no share happens
            // automatically.
            if (callShareScore) {
                ShareScoreOnFacebook(_score);
            }
        }
        else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    public void ShareScoreOnFacebook(int score) {
        _score = score;

        if (!FB.IsInitialized) {
            callShareScore = true;
            FB.Init (Init, OnHideUnity, null);
        } else {
            callShareScore = false;

            if (FB.IsLoggedIn) {
                Debug.Log("Already logged in");
                ShareScore();
            } else {
                var perms = new List<string>(){"public_profile", "email", "user_friends"};   
                FB.LogInWithReadPermissions(perms, OnLoginCallback);
            }
        }
    }

    void OnLoginCallback(ILoginResult result) {
        Debug.Log("LoginCallback");

        // Tests FB.IsLoggedIn rather than the result, so a cancelled or failed login simply skips
        // sharing.
        if (FB.IsLoggedIn) {
            ShareScore();
        }
    }

    void ShareScore() {
        Debug.Log("ShareEndLevel");

        string message = _langManagerScript.GetString("share_link_caption") + " " + _score + "!";
        string title = _langManagerScript.GetString("share_link_name");

        FB.ShareLink(new System.Uri("https://play.google.com/store/apps/details?id=com.teldenia.dandelionpuff"), title, message, null, ShareCallback);
    }

    void ShareCallback (IShareResult result) {
        // Cancellation and errors are handled alike; a success with a non-empty PostId logs that
        // id instead.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) {
            Debug.Log("ShareLink Error: "+result.Error);
        } else if (!string.IsNullOrEmpty(result.PostId)) {
            Debug.Log(result.PostId);
        } else {
            Debug.Log("ShareLink success!");
        }
    }

    private void OnHideUnity(bool isGameShown) {
        Debug.Log("OnHideUnity");
        if (!isGameShown) {
            // A timeScale of 0 freezes time-scaled updates while the SDK hides the game, and 1
            // restores normal speed.
            Time.timeScale = 0;
        } else {
            Time.timeScale = 1;
        }
    }
}
