using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a level: shoots a projectile on each tap, and ends the game when the last target lands or
/// when the projectiles run out.
/// </summary>
public class GameplayManager : MonoBehaviour
{
	[Header("PROJECTILES")]
	public Projectile projectilePrefab;
	public int numberOfProjectiles = 3;
	public float shotForce = 20f;

	[Space(20)]
	[Header("LEVEL")]
	public float secondsToWaitAfterLastProjectile = 3f;
	public bool showTutorial = false;

	[HideInInspector]
	public bool everythingSet;
	[HideInInspector]
	public bool gameOver;
	[HideInInspector]
	public bool continuedGame;

	int projectilesLeft;
	bool tutorialOpen;

	public static GameplayManager singleton { get; private set; }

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
		projectilesLeft = numberOfProjectiles;
		GameplayUIController.singleton.UpdateNumberOfProjectilesText(projectilesLeft);

		tutorialOpen = showTutorial;
		GameplayUIController.singleton.SetTutorialPanel(showTutorial);

		everythingSet = true;
		GameplayUIController.singleton.ResetPanels();
	}

	void Update()
	{
		if (!Input.GetMouseButtonDown(0) || gameOver || tutorialOpen || projectilesLeft <= 0)
		{
			return;
		}

		Projectile projectile = Instantiate(projectilePrefab, Camera.main.transform.position, Quaternion.identity);
		projectile.ApplyForce(Camera.main.ScreenPointToRay(Input.mousePosition).direction * shotForce, ForceMode.Impulse);

		projectilesLeft--;
		GameplayUIController.singleton.UpdateNumberOfProjectilesText(projectilesLeft);

		if (projectilesLeft == 0)
		{
			StartCoroutine(LoseAfterLastProjectile());
		}
	}

	IEnumerator LoseAfterLastProjectile()
	{
		yield return new WaitForSeconds(secondsToWaitAfterLastProjectile);

		// A target still up after the wait loses the level.
		if (gameOver == false)
		{
			gameOver = true;
			GameplayUIController.singleton.UpdateGameOverPanel(false, 0);
			ShowSimpleVideo();
		}
	}

	public void GameWon()
	{
		gameOver = true;

		// All targets down with the first of three projectiles gives 3 stars, with the last gives 1.
		int numberOfStars = Mathf.Min(projectilesLeft + 1, 3);

		// Saved before the panel is updated, since the panel reads the saved finished flag.
		if (LevelManager.singleton != null)
		{
			LevelManager.singleton.FinishNewLevel(numberOfStars);
		}
		else
		{
			Debug.LogError("We couldn't find the LevelManager. Either you didn't start from the SplashScene, where it initializes, either you didn't create one." +
				"\nThe level's progress won't be saved.");
		}

		GameplayUIController.singleton.UpdateGameOverPanel(true, numberOfStars);
		ShowSimpleVideo();
	}

	void ShowSimpleVideo()
	{
		if (GamePreferences.singleton != null && GamePreferences.singleton.ENABLE_UNITY_ADS == false)
		{
			return;
		}

		if (SaveSystemManager.GetPaidForRemoveAds() == true)
		{
			return;
		}

		if (AdsManager.singleton != null)
		{
			AdsManager.singleton.UNITY_ADS_ShowSimpleVideo();
		}
		else
		{
			Debug.LogError("You have tried to show an ad without the AdsManager in scene.");
		}
	}

	public void ContinueGame()
	{
		continuedGame = true;
		gameOver = false;

		projectilesLeft = numberOfProjectiles;
		GameplayUIController.singleton.UpdateNumberOfProjectilesText(projectilesLeft);

		GameplayUIController.singleton.ResetPanels();
	}

	public void RetryGame()
	{
		LoadScene(SceneManager.GetActiveScene().name);
	}

	public void GoToMenu()
	{
		LoadScene(GameSettings.MENU_SCENE);
	}

	void LoadScene(string sceneName)
	{
		if (FadeScreenManager.singleton != null)
		{
			FadeScreenManager.singleton.FadeIntoScene(sceneName);
		}
		else
		{
			SceneManager.LoadScene(sceneName);
		}
	}

	public void SetTutorialOff()
	{
		tutorialOpen = false;
	}
}
