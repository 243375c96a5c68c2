/*
 * Stores per-level progress as one JSON string in PlayerPrefs and keeps a runtime list of Level
 * objects in step with it. The single persistent instance listens for scene loads. Whenever the
 * menu scene is active, it seeds the save if none exists, rebuilds the list from the settings
 * asset, copies saved flags into it and unlocks the level after the last finished one. Gameplay
 * code then calls SelectLevel to load a level scene, FinishNewLevel to record stars and extend the
 * save, and the two Check methods to drive the game over screen. Each of these methods reads or
 * writes PlayerPrefs directly rather than through the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleJSON;

/// <summary>
/// This is the level manager. It will create a list of levels and store them. It will be persistent
/// and will load a json file that contains data about all levels. This data will be saved and we will
/// know if a level is unlocked, finished and how many stars were obtained.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [Header("LEVEL SETTINGS FROM PROJECT'S FOLDER")]
    public LevelSettingsScriptableObject levelSettings;

    [Header("CURRENT LEVEL INDEX")]
    public int currentLevelIndex;

    public string MENU_SCENE_NAME = "MenuScene";
    public string SPLASH_SCENE_NAME = "SplashScene";

    [Header("LEVELS")]
	public List<Level> levels = new List<Level>();

	public static LevelManager singleton { get; private set; }

    private void Awake()
    {
        if (singleton == null)
        {
            // Only the instance that keeps the singleton subscribes, so destroyed duplicates never
            // receive scene events.
            SceneManager.sceneLoaded += LevelLoaded;

            singleton = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    private void LevelLoaded(Scene scene, LoadSceneMode mode)
    {
        // Compares against GameSettings.MENU_SCENE, not the MENU_SCENE_NAME field that LoadLevels
        // may overwrite.
        if (string.Equals(SceneManager.GetActiveScene().name,GameSettings.MENU_SCENE) == true)
        {
            if (PlayerPrefs.HasKey(GameSettings.LEVEL_DATA_PP) == false)
            {
                InitializeLevelData();
            }

            LoadLevels();
        }
    }

    private void InitializeLevelData()
    {
        // Save layout: LevelsData holds LevelsUnlockedCounter and one Level_i object for each
        // saved level, each with Unlocked, Finished and NumberOfStarsObtained. A fresh save has
        // counter 1 and only Level_0, which is unlocked, unfinished and at 0 stars.
        JSONNode jsonNode = JSON.Parse("{}");

        jsonNode["LevelsData"]["LevelsUnlockedCounter"].AsInt = 1;

        jsonNode["LevelsData"]["Level_" + 0]["Unlocked"].AsBool = true;
        jsonNode["LevelsData"]["Level_" + 0]["Finished"].AsBool = false;
        jsonNode["LevelsData"]["Level_" + 0]["NumberOfStarsObtained"].AsInt = 0;

        PlayerPrefs.SetString(GameSettings.LEVEL_DATA_PP, jsonNode.ToJSON(1));
        PlayerPrefs.Save();

        Debug.Log("Initialized level data: " + PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));
    }

    private void LoadLevels()
    {
        // Non-empty scene names from the settings asset replace the defaults; empty ones leave the
        // defaults in place.
        if (!string.IsNullOrEmpty(levelSettings.splashSceneString))
        {
            SPLASH_SCENE_NAME = levelSettings.splashSceneString;
        }

        if (!string.IsNullOrEmpty(levelSettings.menuSceneString))
        {
            MENU_SCENE_NAME = levelSettings.menuSceneString;
        }

        // Cleared first, so each return to the menu rebuilds the list instead of adding
        // duplicates. Empty scene names are skipped, so after a gap the list indices shift and no
        // longer match the settings indices.
        levels.Clear();

        for (int i = 0; i < levelSettings.levelsScenesStringList.Count; i++)
        {
            if (!string.IsNullOrEmpty(levelSettings.levelsScenesStringList[i]))
            {
                levels.Add(new Level(levelSettings.levelsScenesStringList[i]));
            }
            else
            {
                Debug.LogError("Level scene for level: " + i + " is null.");
            }
        }

        if (levels.Count > 0)
        {
            JSONNode jsonNode = JSON.Parse(PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));

            int levelsUnlockedCounter = jsonNode["LevelsData"]["LevelsUnlockedCounter"].AsInt;

            // Only the first LevelsUnlockedCounter levels have saved data, and the rest keep the
            // Level defaults. Because the loop indexes levels[i], the counter must not exceed the
            // list count.
            for (int i = 0; i < levelsUnlockedCounter; i++)
            {
                bool unlocked = jsonNode["LevelsData"]["Level_" + i]["Unlocked"].AsBool;
                bool finished = jsonNode["LevelsData"]["Level_" + i]["Finished"].AsBool;
                int starsObtained = jsonNode["LevelsData"]["Level_" + i]["NumberOfStarsObtained"].AsInt;

                levels[i].SetSavedData(unlocked, finished, starsObtained);
            }

            // Finds the highest finished index, and -1 means nothing is finished and nothing
            // changes. For example, with levels 0 and 1 finished it ends at 1, so level 2 is
            // unlocked below unless level 1 is the last level.
            int lastUnlockedLevel = -1;

            for (int i = 0; i < levels.Count; i++)
            {
                if (levels[i].finished == true)
                {
                    lastUnlockedLevel = i;
                }
            }

            // Is the current level finished ?
            // Is the current level the last one ?
            // If the other two are false, we have to unlock a new level. 
            if (lastUnlockedLevel >= 0)
            {
                if (lastUnlockedLevel < levels.Count - 1)
                {
                    lastUnlockedLevel++;

                    // Called before the in-memory flag is set, because SetNewLevelUnlocked reads
                    // that flag to decide whether to raise the saved counter. Swapping the two
                    // lines would stop the counter from growing.
                    SetNewLevelUnlocked(lastUnlockedLevel);

                    levels[lastUnlockedLevel].unlocked = true;
                }
            }

            Debug.Log("Loading levels data from our save.");
        }
        else
        {
            Debug.LogError("You are trying to load data for levels but you haven't set any level in the editor.");
        }
    }

    /// <summary>
    /// Expects index to be within levels. It reads the scene name, plays the click sound and counts
    /// one game played. It then fades into the scene when a fade manager exists, and otherwise
    /// loads the scene directly.
    /// </summary>
    public void SelectLevel(int index)
    {
        Debug.Log("Selecting level: " + index);
        currentLevelIndex = index;

        string levelSceneString = levels[currentLevelIndex].levelSceneName;

        if (SoundManager.singleton != null)
        {
            SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
        }
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}

        SaveSystemManager.AddGamesPlayedPlayerData(1);

        if (FadeScreenManager.singleton != null)
        {
            FadeScreenManager.singleton.FadeIntoScene(levelSceneString);
        }
        else
        {
            SceneManager.LoadScene(levelSceneString);
        }
    }

    /// <summary>
    /// Rewrites the level's entry as unlocked, unfinished and at 0 stars, so any finished flag or
    /// stars already saved there are reset. The counter grows by one only when the in-memory Level
    /// was still locked.
    /// </summary>
    void SetNewLevelUnlocked(int level)
    {
        JSONNode jsonNode = JSON.Parse(PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));

        jsonNode["LevelsData"]["Level_" + level]["Unlocked"].AsBool = true;
        jsonNode["LevelsData"]["Level_" + level]["Finished"].AsBool = false;
        jsonNode["LevelsData"]["Level_" + level]["NumberOfStarsObtained"].AsInt = 0;

        if (levels[level].unlocked == false)
        {
            jsonNode["LevelsData"]["LevelsUnlockedCounter"].AsInt++;
        }

        PlayerPrefs.SetString(GameSettings.LEVEL_DATA_PP, jsonNode.ToJSON(1));
        PlayerPrefs.Save();

        Debug.Log("Unlocked a new level: " + PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));
    }

    /// <summary>
    /// Sums stars from the save, not from the levels list, over Level_0 through Level_(counter-1).
    /// For example, counter 3 with 3, 2 and 0 stars returns 5.
    /// </summary>
    public int GetNumberOfStarsForAllLevels()
    {
        JSONNode jsonNode = JSON.Parse(PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));

        int numberOfStars = 0;

        int levelsUnlockedCounter = jsonNode["LevelsData"]["LevelsUnlockedCounter"].AsInt;

        for (int i = 0; i < levelsUnlockedCounter; i++)
        {
            numberOfStars += jsonNode["LevelsData"]["Level_" + i]["NumberOfStarsObtained"].AsInt;
        }

        return numberOfStars;
    }

    /// <summary>
    /// The newest saved index is counter - 1. Finishing that level writes its stars outright, adds
    /// a fresh Level_(counter) entry and raises the counter. For example, with counter 2 while
    /// playing level 1, level 1 gets the stars, Level_2 is created unlocked and the counter becomes
    /// 3. Replaying any other level, or the last level, keeps only the higher star count.
    /// </summary>
    public void FinishNewLevel(int numberOfStars)
    {
        JSONNode jsonNode = JSON.Parse(PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));

        // If it is not the last level
        if (CheckIfCurrentLevelIsLastLevel() == false)
        {
            int levelsUnlockedCounter = jsonNode["LevelsData"]["LevelsUnlockedCounter"].AsInt - 1;

            // We have unlocked new levels so we just need to replace the number of stars for this level. 
            if (currentLevelIndex != levelsUnlockedCounter)
            {
                int previousStarsOnLevel = jsonNode["LevelsData"]["Level_" + currentLevelIndex]["NumberOfStarsObtained"].AsInt;

                if (numberOfStars > previousStarsOnLevel)
                {
                    jsonNode["LevelsData"]["Level_" + currentLevelIndex]["NumberOfStarsObtained"].AsInt = numberOfStars;
                }

            }
            else // This is the first time we are finishing this level.
            {
                jsonNode["LevelsData"]["Level_" + levelsUnlockedCounter]["NumberOfStarsObtained"].AsInt = numberOfStars;

                levelsUnlockedCounter++;

                jsonNode["LevelsData"]["Level_" + levelsUnlockedCounter]["Unlocked"].AsBool = true;
                jsonNode["LevelsData"]["Level_" + levelsUnlockedCounter]["Finished"].AsBool = false;
                jsonNode["LevelsData"]["Level_" + levelsUnlockedCounter]["NumberOfStarsObtained"].AsInt = 0;

                jsonNode["LevelsData"]["LevelsUnlockedCounter"].AsInt++;
            }
        }
        else // It is the last level. We need to only save the number of stars.
        {
            Debug.Log("We are playing the last level. So, we will only save the number of stars.");

            int previousStarsOnLevel = jsonNode["LevelsData"]["Level_" + currentLevelIndex]["NumberOfStarsObtained"].AsInt;

            if (numberOfStars > previousStarsOnLevel)
            {
                jsonNode["LevelsData"]["Level_" + currentLevelIndex]["NumberOfStarsObtained"].AsInt = numberOfStars;
            }
        }

        // Any level will be saved as finished
        jsonNode["LevelsData"]["Level_" + currentLevelIndex]["Finished"].AsBool = true;

        PlayerPrefs.SetString(GameSettings.LEVEL_DATA_PP, jsonNode.ToJSON(1));
        PlayerPrefs.Save();

        Debug.Log("Unlocked a new level: " + PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));
        Debug.LogError("Unlocked levels counter: " + jsonNode["LevelsData"]["LevelsUnlockedCounter"].AsInt);
    }

    public bool CheckIfCurrentLevelIsLastLevel()
    {
        // True only for the final index of the runtime list; with an empty list this compares
        // against -1.
        return currentLevelIndex == levels.Count - 1;
    }

    /// <summary>
    /// Reads from the save, so a level with no saved entry reports false.
    /// </summary>
    public bool CheckIfCurrentLevelIsFinished()
    {
        JSONNode jsonNode = JSON.Parse(PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP));
        bool alreadyCompleted = jsonNode["LevelsData"]["Level_" + currentLevelIndex]["Finished"].AsBool;

        Debug.Log("Current level was already finished: " + alreadyCompleted);

        return alreadyCompleted;
    }
}
