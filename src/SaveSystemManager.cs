using UnityEngine;
using SimpleJSON;

/// <summary>
/// All player data lives as one JSON string under PLAYER_STATS_PP. Each setter parses it, changes
/// one field, writes the whole string back and saves.
/// </summary>
public static class SaveSystemManager 
{
    #region SPECIFIC PLAYER PREFS
    public static void InitializePlayerData()
    { 
        // we are using this json library called JSON node to store our save data into playerprefs
        JSONNode myPlayerData = JSON.Parse("{}");

        // SimpleJSON creates missing nested nodes on assignment, so indexing into an empty object
        // builds PlayerData here.
        myPlayerData["PlayerData"]["NumberOfGamesPlayed"].AsInt = 0;
        myPlayerData["PlayerData"]["PaidForRemoveAds"].AsBool = false;
        myPlayerData["PlayerData"]["QualitySettings"].AsInt = 1; //1 = BASIC ONE = LOW

        // convert the base json to string - simple json is the library for this
        PlayerPrefs.SetString(GameSettings.PLAYER_STATS_PP, myPlayerData.ToJSON(1)); 
        // Saves straight away so the defaults persist even if the app closes before the next
        // automatic save.
        PlayerPrefs.Save(); 
        Debug.Log("Initialized player data: " + PlayerPrefs.GetString(GameSettings.PLAYER_STATS_PP)); 
    } 

    public static void PaidToRemoveAds()
    {
        if (PlayerPrefs.HasKey(GameSettings.PLAYER_STATS_PP))
        {
            // we get the json player's data
            JSONNode myPlayerData = JSON.Parse(PlayerPrefs.GetString(GameSettings.PLAYER_STATS_PP));
            // we change the value to true
            myPlayerData["PlayerData"]["PaidForRemoveAds"].AsBool = true;

            // we set the new data into the player prefs as string
            PlayerPrefs.SetString(GameSettings.PLAYER_STATS_PP, myPlayerData.ToJSON(1));
            // we save our player prefs
            PlayerPrefs.Save();

            Debug.Log("Saved player data: " + PlayerPrefs.GetString(GameSettings.PLAYER_STATS_PP)); 
        }
        else 
        {
            Debug.LogError("You are trying to get info from player data but the player prefs is null is not initialized");
        }
    }

    /// <summary>
    /// Returns false both when the flag is false and when no player data exists yet.
    /// </summary>
    public static bool GetPaidForRemoveAds()
    {
        if (PlayerPrefs.HasKey(GameSettings.PLAYER_STATS_PP))
        {
            // we get the json player's data
            JSONNode myPlayerData = JSON.Parse(PlayerPrefs.GetString(GameSettings.PLAYER_STATS_PP));
            // A field that is absent from older saved data reads as false.
            return myPlayerData["PlayerData"]["PaidForRemoveAds"].AsBool;
        }
        else
        {
            Debug.LogError("You are trying to get info from player data but the player prefs is null is not initialized");
        }

        return false;
    }

    /// <summary>
    /// Add games played to player data. Pass negative value to substract games played.
    /// </summary>
    public static void AddGamesPlayedPlayerData(int value)
    { 
        // There is no lower bound. For example, 2 played plus -3 is stored as -1.
        if (PlayerPrefs.HasKey(GameSettings.PLAYER_STATS_PP)) 
        {
            // we get the json player's data
            JSONNode myPlayerData = JSON.Parse(PlayerPrefs.GetString(GameSettings.PLAYER_STATS_PP)); 
            // we add the value to the number of games played
            myPlayerData["PlayerData"]["NumberOfGamesPlayed"].AsInt += value; 

            // we set the new data into the player prefs as string
            PlayerPrefs.SetString(GameSettings.PLAYER_STATS_PP, myPlayerData.ToJSON(1)); 
            // we save our player prefs
            PlayerPrefs.Save(); 

            Debug.Log("Saved player data: " + PlayerPrefs.GetString(GameSettings.PLAYER_STATS_PP));
        } 
        else 
        { 
            Debug.LogError("You are trying to get info from player data but the player prefs is null is not initialized"); 
        }
    }

    /// <summary>
    /// Returns 0 both for no games played and for missing player data.
    /// </summary>
    public static int GetNumberOfGamesPlayed() 
    { 
        if (PlayerPrefs.HasKey(GameSettings.PLAYER_STATS_PP)) 
        { 
            // we get the json player's data
            JSONNode myPlayerData = JSON.Parse(PlayerPrefs.GetString(GameSettings.PLAYER_STATS_PP)); 
            return myPlayerData["PlayerData"]["NumberOfGamesPlayed"].AsInt;
        } 
        else 
        { 
            Debug.LogError("You are trying to get info from player data but the player prefs is null is not initialized"); 
        } 
        return 0; 
    }
    #endregion

}   // END class SaveSystemManager
