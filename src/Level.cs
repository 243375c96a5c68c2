/*
 * Holds one level's scene name together with its saved unlocked, finished and star state.
 */
using UnityEngine;

[System.Serializable]
public class Level
{
    public bool unlocked;
    public bool finished;
    public int starsObtained;

    public string levelSceneName = string.Empty;

    public Level(string levelSceneName)
    {
        this.levelSceneName = levelSceneName;
    }

    /// <summary>
    /// LevelManager calls this only for levels that have a saved entry; all other levels keep the
    /// default values.
    /// </summary>
    public void SetSavedData(bool unlocked, bool finished, int starsObtained)
    {
        this.unlocked = unlocked;
        this.finished = finished;
        this.starsObtained = starsObtained;
    }
}
