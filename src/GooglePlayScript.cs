/*
 * Sets up the Google Play Games platform once per scene and signs the local user in at start. It
 * also lets other code post scores and show the leaderboard through Unity's Social API, signing
 * the user in first when needed.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using System;


public class GooglePlayScript : MonoBehaviour
{
    public static GooglePlayScript instance;
    public string leaderboardId = "YOUR_LEADERBOARD_ID";

    private void Awake()
    {
        // The first instance to wake claims the static slot; a later duplicate removes only this
        // component and leaves its GameObject alive.
        if (!instance)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("found duplicate googleplatScript");
            Destroy(this);
        }
    }

    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        SignIn();

    }
    void SignIn(Action onSignedIn = null)
    {
        Social.localUser.Authenticate(success =>
        {
            if (success && onSignedIn != null)
            {
                onSignedIn();
            }
        });
    }

    public void PostScore(long score)
    {

        Social.ReportScore(score, leaderboardId, success =>
        {
            
        });
    }
    public void ShowLeaderboard()
    {
        if (!Social.localUser.authenticated)
        {
            // Passes the UI call as the sign-in callback, so the leaderboard opens only if
            // authentication succeeds.
            SignIn(Social.ShowLeaderboardUI);
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }
}
