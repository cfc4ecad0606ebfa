/*
 * Wraps Google Play Games sign-in and a single leaderboard behind Unity's Social API. Authenticate
 * configures the platform with saved games enabled, activates it and starts an asynchronous
 * sign-in; on success the callback opens the leaderboard. ShowLeaderboardUI starts a sign-in when
 * not signed in, and when signed in it first uploads the stored record unless the "score_posted"
 * preference is set. PostToLeaderboard sets that flag after a report and clears it when signed
 * out, so a score that couldn't be sent is retried the next time the board is shown.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class GameServicesController
{
    /// <summary>
    /// True from just before the sign-in request until its callback runs; Authenticate refuses to
    /// start a second attempt in that window.
    /// </summary>
    private bool mAuthenticating = false;
    private const string LEADERBOARD_ID = "LEADERBOARD_ID_PLACEHOLDER";

    public GameServicesController()
    {
        PlayGamesPlatform.Activate();
    }

    public void Authenticate()
    {
        // Repeated calls are ignored both once signed in and while a sign-in is still pending.
        if (Authenticated || mAuthenticating)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }

        // Enable / disable logs on the PlayGamesPlatform
        PlayGamesPlatform.DebugLogEnabled = false;

        // Build the config to include saved games
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .EnableSavedGames()
            .Build();

        // Initialize and activate the platform
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // Set the leaderboard as default when we show the GUI
        PlayGamesPlatform googlePlatform = (PlayGamesPlatform)UnityEngine.Social.Active;
        googlePlatform.SetDefaultLeaderboardForUI(LEADERBOARD_ID);

        // Authenticate
        mAuthenticating = true;

        Social.localUser.Authenticate((bool success) =>
        {
            // Cleared before branching, so after a failure Authenticate can be called again.
            mAuthenticating = false;
            if (success)
            {
                Debug.Log("Login successful!");
                ShowLeaderboardUI();
            }
            else
            {
                Debug.LogWarning("Failed to sign in with Google Play Games.");
            }
        });
    }

    public bool Authenticating { get { return mAuthenticating; } }
    public bool Authenticated { get { return UnityEngine.Social.Active.localUser.authenticated; } }

    public void ShowLeaderboardUI()
    {
        if (Authenticated)
        {
            if (!PrefController.GetBool("score_posted"))
            {
                PostToLeaderboard(PrefController.GetInt("record"));
            }
            Social.ShowLeaderboardUI();
        }
        else
        {
            Authenticate();
        }
    }

    public void PostToLeaderboard(int score)
    {
        if (Authenticated)
        {
            Social.ReportScore(score, LEADERBOARD_ID, (bool result) => {
            });

            // The flag is set as soon as the report is requested; the result callback above does
            // nothing with the outcome.
            PrefController.SetBool("score_posted", true);
        }
        else
        {
            Debug.LogWarning("Not reporting score, auth = " + Authenticated + " " + score + " <= " + score);
            // Clearing the flag makes the next signed-in ShowLeaderboardUI upload the stored
            // "record" value.
            PrefController.SetBool("score_posted", false);
        }
    }
}
