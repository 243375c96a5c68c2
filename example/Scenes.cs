// The game's scenes, built in code as their scene files would hold them. Art is blank: sprites and
// clips are named placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	public const string SPLASH_SCENE = "SplashScene";
	public static readonly string[] levelScenes = { "Level1", "Level2", "Level3" };

	public static void Register()
	{
		SceneManager.Register(SPLASH_SCENE, BuildSplashScene);
		SceneManager.Register(GameSettings.MENU_SCENE, BuildMenuScene);
		foreach (string level in levelScenes)
		{
			bool showTutorial = level == levelScenes[0];
			SceneManager.Register(level, () => BuildLevelScene(showTutorial));
		}
	}

	static void BuildSplashScene()
	{
		Make<InitializeManager>("InitializeManager");
		Make<GamePreferences>("GamePreferences");

		SoundManager sound = Make<SoundManager>("SoundManager");
		sound.buttonClickSound = new AudioClip { name = "ButtonClick" };
		sound.explosionSound = new AudioClip { name = "Explosion" };
		sound.menuBackgroundMusic = new AudioClip { name = "MenuMusic" };

		FadeScreenManager fade = Make<FadeScreenManager>("FadeScreenManager");
		fade.fadeImage = Make<Image>("FadeCover", fade.transform);

		Make<AdsManager>("AdsManager");
		Make<LeaderboardManager>("LeaderboardManager");
		LevelManager levelManager = Make<LevelManager>("LevelManager");
		levelManager.levelSettings = ScriptableObject.CreateInstance<LevelSettingsScriptableObject>();
		levelManager.levelSettings.levelsScenesStringList.AddRange(levelScenes);

		Make<Canvas>("Canvas");
		SplashSceneManager splash = Make<SplashSceneManager>("SplashSceneManager");
		splash.splashSceneElementsList.Add(new SplashSceneUIElement { logoSprite = new Sprite { name = "StudioLogo" } });
		splash.splashSceneElementsList.Add(new SplashSceneUIElement { logoSprite = new Sprite { name = "GameLogo" } });
		splash.SpawnLogosUIImages();
	}

	static void BuildMenuScene()
	{
		IAPManager iap = Make<IAPManager>("IAPManager");
		Transform canvas = Make<Canvas>("Canvas").transform;

		MenuSceneController menu = Make<MenuSceneController>("MenuSceneController");
		menu.levelUIElementsParent = Panel("Levels", canvas);
		menu.removeAdsButton = MakeButton("RemoveAds", canvas, iap.Buy_RemoveAds);
		MakeButton("Restore", canvas, iap.RestorePurchases);
		MakeButton("Leaderboard", canvas, () => LeaderboardManager.singleton.PostAndShowScoreOnLeaderboard_GooglePlay());
		MakeButton("Logout", canvas, () => LeaderboardManager.singleton.Logout());

		LevelUIElement levelButton = Make<LevelUIElement>("LevelButton");
		levelButton.levelButton = levelButton.gameObject.AddComponent<Button>();
		levelButton.levelNumberText = Make<Text>("Number", levelButton.transform);
		levelButton.starsHolder = Panel("Stars", levelButton.transform);
		levelButton.firstStar = Make<Image>("Star1", levelButton.starsHolder);
		levelButton.secondStar = Make<Image>("Star2", levelButton.starsHolder);
		levelButton.thirdStar = Make<Image>("Star3", levelButton.starsHolder);
		levelButton.lockedLevelImage = Make<Image>("Lock", levelButton.transform);
		menu.levelUIElementPrefab = EngineHost.MakePrefab(levelButton);
	}

	static void BuildLevelScene(bool showTutorial)
	{
		Make<Camera>("MainCamera", null, "MainCamera").transform.position = new Vector3(0f, 1f, -10f);
		Make<Collider>("Ground", null, GameSettings.GROUND_TAG).transform.position = new Vector3(0f, -5f, 10f);
		Make<Target>("Target1", null, "Target").transform.position = new Vector3(0f, 0f, 10f);
		Make<Target>("Target2", null, "Target").transform.position = new Vector3(2f, 0f, 10f);
		Make<Obstacle>("Obstacle", null, GameSettings.OBSTACLE_TAG).transform.position = new Vector3(-4f, 0f, 10f);

		Obstacle explosive = Make<Obstacle>("ExplosiveObstacle", null, GameSettings.OBSTACLE_TAG);
		explosive.obstacleType = ObstacleType.EXPLOSIVE;
		explosive.transform.position = new Vector3(1f, 0f, 10f);
		explosive.explosionParticlePrefab = EngineHost.MakePrefab(new GameObject("Explosion").transform);

		GameplayManager gameplay = Make<GameplayManager>("GameplayManager");
		gameplay.projectilePrefab = EngineHost.MakePrefab(Make<Projectile>("Projectile", null, GameSettings.PROJECTILE_TAG));
		gameplay.showTutorial = showTutorial;

		GameplayUIController ui = Make<GameplayUIController>("Canvas");
		ui.gameObject.AddComponent<Canvas>();
		ui.tutorialPanel = Panel("TutorialPanel", ui.transform);
		MakeButton("CloseTutorial", ui.tutorialPanel, ui.UIButton_CloseTutorial);
		ui.gameHudPanel = Panel("GameHud", ui.transform);
		ui.numberOfProjectileLeftText = Make<Text>("ProjectilesLeft", ui.gameHudPanel);
		ui.gameOverPanel = Panel("GameOverPanel", ui.transform);
		ui.gameOverText = Make<Text>("GameOverText", ui.gameOverPanel);
		ui.starsHolder = Panel("Stars", ui.gameOverPanel);
		ui.firstStarImage = Make<Image>("Star1", ui.starsHolder);
		ui.secondStarImage = Make<Image>("Star2", ui.starsHolder);
		ui.thirdStarImage = Make<Image>("Star3", ui.starsHolder);
		ui.nextLevelButton = MakeButton("Next", ui.gameOverPanel, ui.UIButton_NextLevel);
		ui.rateButton = MakeButton("Rate", ui.gameOverPanel, ui.UIButton_RateGame);
		ui.continueButton = MakeButton("Continue", ui.gameOverPanel, ui.UIButton_ContinueGame);
		MakeButton("Retry", ui.gameOverPanel, ui.UIButton_RetryGame);
		MakeButton("Menu", ui.gameOverPanel, ui.UIButton_GoToMenu);
	}

	static T Make<T>(string name, Transform parent = null, string tag = "Untagged") where T : Component
	{
		var gameObject = new GameObject(name) { tag = tag };
		gameObject.transform.SetParent(parent);
		return gameObject.AddComponent<T>();
	}

	static RectTransform Panel(string name, Transform parent)
	{
		var panel = new GameObject(name, typeof(RectTransform));
		panel.transform.SetParent(parent);
		return (RectTransform)panel.transform;
	}

	static Button MakeButton(string name, Transform parent, UnityAction onClick)
	{
		Button button = Make<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button;
	}
}
