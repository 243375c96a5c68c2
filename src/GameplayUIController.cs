/*
 * Drives the gameplay canvas: it switches the tutorial, heads-up display and game over panels,
 * shows the projectile count, and links the game over buttons to the ad, gameplay, level and sound
 * singletons. UpdateGameOverPanel builds the end screen in layers, and later layers can override
 * earlier ones: first the base state from the win flag and connectivity, then the stars, then the
 * continue rule, then the preference toggles, and last the level manager's finished and last-level
 * checks. Each button handler plays the click sound when a sound manager exists and otherwise only
 * logs a warning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Display info for current gameplay
/// </summary>
public class GameplayUIController : MonoBehaviour
{
	[Header("TUTORIAL PANEL")]
	public RectTransform tutorialPanel;

	[Space(25)]
	[Header("Game hud UI")]
	public RectTransform gameHudPanel;
	public Text numberOfProjectileLeftText;

	[Space(25)]
	[Header("Game over UI")]
	public RectTransform gameOverPanel;
	public Text gameOverText;

	public Button nextLevelButton;
	public Button rateButton;
	public Button continueButton;

	public RectTransform starsHolder;

	[Space(20)]
	[Header("Stars")]
	public Image firstStarImage;
	public Image secondStarImage;
	public Image thirdStarImage;
	/// <summary>
	/// Filled in Awake in first, second, third order, so index i holds the (i+1)th star shown by
	/// UpdateGameOverPanel.
	/// </summary>
	List<Image> starsImagesList = new List<Image>();

	[Space(20)]
	[Header("Game lost/won string")]
	public string gameLostString = "Y O U  L O S T";
	public string gameWonString = "G O O D  J O B";
	public string gameCompletedString = "G A M E  C O M P L E T E";

	public static GameplayUIController singleton { get; private set; }

	/// <summary>
	/// Not marked DontDestroyOnLoad, so this instance lives only as long as its scene.
	/// </summary>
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

		starsImagesList.Clear();

		starsImagesList.Add(firstStarImage);
		starsImagesList.Add(secondStarImage);
		starsImagesList.Add(thirdStarImage);
	}

	/// <summary>
	/// Reads GameplayManager.singleton without a null check, so that manager must exist before this
	/// runs. When everythingSet is false, both panels keep whatever state the scene gave them.
	/// </summary>
	void Start()
	{
		if (GameplayManager.singleton.everythingSet == true)
		{
			gameHudPanel.gameObject.SetActive(true);
			gameOverPanel.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reruns the Start logic, so the same everythingSet condition decides whether the panels are
	/// reset.
	/// </summary>
	public void ResetPanels()
	{
		Start();
	}

	public void SetTutorialPanel(bool state)
	{
		tutorialPanel.gameObject.SetActive(state);
	}

	public void UpdateNumberOfProjectilesText(int value)
	{
		numberOfProjectileLeftText.text = value.ToString();
	}

	public void UpdateGameOverPanel(bool gameWon, int numberOfStars)
	{
		gameHudPanel.gameObject.SetActive(false);
		gameOverPanel.gameObject.SetActive(true);

		gameOverText.text = (gameWon == true) ? gameWonString : gameLostString;

		// Rating and continuing both need a connection; the continue button's interactable state
		// is narrowed again below.
		rateButton.interactable = continueButton.interactable = Utilities.CheckIfInternetConnection();

		nextLevelButton.interactable = gameWon;
		starsHolder.gameObject.SetActive(gameWon);

		// Hides all three stars, then shows the first numberOfStars of them. For example, 2 lights
		// the first and second stars, and zero or less shows none. A value above the list count
		// would index past its end.
		if (starsImagesList.Count > 0)
		{
			for (int i = 0; i < starsImagesList.Count; i++)
			{
				starsImagesList[i].gameObject.SetActive(false);
			}

			for (int i = 0; i < numberOfStars; i++)
			{
				starsImagesList[i].gameObject.SetActive(true);
			}
		}

		// Continue stays enabled only if connectivity already enabled it, the game has not been
		// continued before, and the game was lost. For example, a lost game played online that has
		// already used its continue gets false.
		continueButton.interactable &= (GameplayManager.singleton.continuedGame == false) && (gameWon == false);

		// Without preferences, both buttons keep their scene visibility and only an error is
		// logged.
		if (GamePreferences.singleton != null)
		{
			continueButton.gameObject.SetActive(GamePreferences.singleton.ENABLE_UNITY_ADS);
			rateButton.gameObject.SetActive(GamePreferences.singleton.ENABLE_RATE_BUTTON);
		}
		else
		{
			Debug.LogError("We couldn't find the GamePreferences. Either you didn't start from the SplashScene, where it initializes, either you didn't create one." +
				"\nWe will use our default values.");
		}

		// This block runs last, so it overrides the earlier gameWon-based state. The next-level
		// button is enabled only when the save marks the current level finished, and it is hidden
		// on the last level.
		if (LevelManager.singleton != null)
		{
			bool levelAlreadyCompleted = LevelManager.singleton.CheckIfCurrentLevelIsFinished();

            nextLevelButton.interactable = levelAlreadyCompleted;

            bool isLastLevel = LevelManager.singleton.CheckIfCurrentLevelIsLastLevel();

            nextLevelButton.gameObject.SetActive(!isLastLevel);

            // Winning the last level replaces the won text with the game completed text.
            if (gameWon == true && levelAlreadyCompleted == true && isLastLevel == true)
            {
                gameOverText.text = gameCompletedString;
            }
		}
	}

	public void UIButton_ContinueGame()
	{
		if (AdsManager.singleton != null)
		{
            AdsManager.singleton.UNITY_ADS_ShowRewardedVideo_To_Continue_Game();
		}
		else
		{
			Debug.LogError("You have tried to show an ad without the AdsManager in scene.");
		}

        if (SoundManager.singleton != null)
        {
            SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
        }
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}

	public void UIButton_RetryGame()
	{
		GameplayManager.singleton.RetryGame();

        if (SoundManager.singleton != null)
        {
            SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
        }
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}

	public void UIButton_GoToMenu()
	{
		GameplayManager.singleton.GoToMenu();

        if (SoundManager.singleton != null)
        {
            SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
        }
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}

	public void UIButton_RateGame()
	{
		if (GamePreferences.singleton != null)
		{
			Application.OpenURL(GamePreferences.singleton.URL_ANDROID_GAME);
		}
		else
		{
			Debug.LogError("You don't have the game preferences singleton in this scene. Please make sure that you start from the SplashScene. We will use the default settings from GameSettings class.");
			Application.OpenURL(GameSettings.URL_ANDROID_GAME);
		}

        if (SoundManager.singleton != null)
        {
            SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
        }
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}

	public void UIButton_NextLevel()
	{
		// Disabled first, so a second click cannot start another level selection before the scene
		// changes.
		nextLevelButton.interactable = false;

        if (SoundManager.singleton != null)
        {
            SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
        }
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}

        if (LevelManager.singleton != null)
        {
            // Index + 1 is not bounds-checked here. It stays in range because UpdateGameOverPanel
            // hides this button on the last level.
            LevelManager.singleton.SelectLevel(LevelManager.singleton.currentLevelIndex + 1);
        }
		else
		{
			Debug.LogError("You can't continue with the next level if you aren't coming from the menu scene.");
		}

		Debug.Log("Next level button pressed");
	}

	public void UIButton_CloseTutorial()
	{
		tutorialPanel.gameObject.SetActive(false);
		GameplayManager.singleton.SetTutorialOff();

		if (SoundManager.singleton != null)
		{
			SoundManager.singleton.PlaySoundFX(SoundManager.singleton.buttonClickSound);
		}
		else
		{
			Debug.LogWarning("We have tried to play a sound but the sound manager is null.");
		}
	}
}
