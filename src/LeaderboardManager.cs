/*
 * Keeps one persistent Google Play Games component that activates the platform and starts sign-in
 * on Awake. It posts the total star count from LevelManager to a leaderboard whose ID comes from
 * GamePreferences, then opens the leaderboard UI once the report callback fires. Logout signs out
 * of the same platform instance.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class LeaderboardManager : MonoBehaviour {

    #region SINGLETON PATTERN
    public static LeaderboardManager singleton { get; private set; }
    #endregion

    private void Awake()
    {
        if (LeaderboardManager.singleton == null)
        {
            LeaderboardManager.singleton = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }

        InitializeGooglePlayServices();
    }

    void InitializeGooglePlayServices()
    {
        Debug.Log("Initialize Google Play Services");
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // The configuration is built with default options and registered before Activate makes
        // Play Games the active Social platform.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // Authentication runs asynchronously, and its result is not checked here.
        Social.localUser.Authenticate((bool success) =>
        {

        });
    }

    //BUSINESS LOGIC

    public void PostAndShowScoreOnLeaderboard_GooglePlay() 
    {
        if (GamePreferences.singleton != null)
        {
            // Stays 0 when LevelManager is absent, so the post still goes out with a zero score.
            int value = 0;

            if (LevelManager.singleton != null)
            {
                //we get the number of stars for all levels, because this is the default.
                value = LevelManager.singleton.GetNumberOfStarsForAllLevels();
            }
            else
            {
                Debug.LogError("Level manager isn't present in this scene. We won't be able to calculate the number of stars, so we will post 0");
            }

            Debug.Log("Posting your score to leaderboard: " + value + "\nLeaderboard ID: " + GamePreferences.singleton.LEADERBOARD_ANDROID_ID);
            Social.ReportScore(value, GamePreferences.singleton.LEADERBOARD_ANDROID_ID,
            (bool success) =>
            {
                Debug.Log("The score is posted. Now we show the leaderboard.");
                // Runs whatever the value of success is, so the leaderboard UI opens even when the
                // report fails.
                Social.ShowLeaderboardUI();
            });
        }
        else 
        {
            Debug.LogWarning("You have tried to post a score on leaderboard, but GamePreferences class doesn't exist in this scene. We will need it for the leaderboard ID.");
        }
    }

    public void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

}   // END class LeaderboardManager
