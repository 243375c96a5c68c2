/*
 * Editor asset that names the splash, menu and level scenes. LevelManager reads its string fields,
 * and each LevelScene entry pairs a scene name with an object reference.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelSettings",menuName = "ShootIt Game Template/Level Settings",order = 1)]
public class LevelSettingsScriptableObject : ScriptableObject
{
    public bool isSelected = false;

    public string splashSceneString = "SplashScene";
    public string menuSceneString = "MenuScene";

    /// <summary>
    /// Order sets the level index: LoadLevels turns entry i into level i and skips empty entries.
    /// </summary>
    public List<string> levelsScenesStringList = new List<string>();

    public LevelScene splashScene = new LevelScene();

    public LevelScene menuScene = new LevelScene();

    public List<LevelScene> levelsList = new List<LevelScene>();
}

[System.Serializable]
public class LevelScene
{
	public Object sceneAssetReference;

	public string levelName = string.Empty;

	public LevelScene()
	{

	}

	public LevelScene(string sceneName, Object sceneAssetReference)
	{
		this.levelName = sceneName;
		this.sceneAssetReference = sceneAssetReference;
	}
}
