using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the menu's level buttons from the LevelManager's levels, and shows the remove ads button
/// until the removal is bought.
/// </summary>
public class MenuSceneController : MonoBehaviour
{
	[Header("LEVELS")]
	public LevelUIElement levelUIElementPrefab;
	public Transform levelUIElementsParent;

	[Space(20)]
	[Header("SETTINGS")]
	public Button removeAdsButton;

	List<LevelUIElement> levelUIElementsList = new List<LevelUIElement>();

	public static MenuSceneController singleton { get; private set; }

	private void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void Start()
	{
		InitializeUI();
	}

	public void InitializeUI()
	{
		// Runs again after a purchase, so the buttons made before are removed first.
		foreach (LevelUIElement levelUIElement in levelUIElementsList)
		{
			Destroy(levelUIElement.gameObject);
		}

		levelUIElementsList.Clear();

		removeAdsButton.gameObject.SetActive(SaveSystemManager.GetPaidForRemoveAds() == false);

		if (LevelManager.singleton == null)
		{
			Debug.LogError("We couldn't find the LevelManager. Please make sure that you start from the SplashScene. No level will be shown.");
			return;
		}

		for (int i = 0; i < LevelManager.singleton.levels.Count; i++)
		{
			LevelUIElement levelUIElement = Instantiate(levelUIElementPrefab);
			levelUIElement.SetUpLevelUIElement(LevelManager.singleton.levels[i], i, LevelManager.singleton.SelectLevel, levelUIElementsParent);
			levelUIElementsList.Add(levelUIElement);
		}
	}
}
