/*
 * Covers the screens around the levels. These include the splash sequence and its first-run saves,
 * level buttons locked or unlocked with their stars, counting games, the remove-ads purchase and
 * restore, the leaderboard and logout, the saved sound switch, and keeping the best stars on
 * replay. Progress is read back from PlayerPrefs. There the level data is JSON: a LevelsData
 * object holding LevelsUnlockedCounter and Level_N entries with NumberOfStarsObtained.
 */
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void SplashSavesFirstRunDataShowsLogosInTurnAndFadesIntoTheMenu()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.SPLASH_SCENE);
		// First-run data is already saved when the splash loads, before any time passes.
		Assert.True(PlayerPrefs.HasKey(GameSettings.PLAYER_STATS_PP));
		Assert.Equal(1, PlayerPrefs.GetInt(GameSettings.SOUND_STATE_PP));

		Assert.Contains("[Sound] music MenuMusic (loop)", Command("wait 1"));
		// One second in, the studio logo is partly faded in and the game logo is not yet shown.
		Assert.InRange(Find<Image>("Logo: StudioLogo").color.a, 0.1f, 0.9f);
		Assert.False(IsActive("Logo: GameLogo"));

		Command("wait 3");
		Assert.False(IsActive("Logo: StudioLogo"));
		Assert.True(IsActive("Logo: GameLogo"));

		// The logos are done at 6.5 s; the menu opens only once the cover has faded in.
		Command("wait 2.8");
		Assert.Equal("SplashScene", Scene);
		Assert.InRange(Find<Image>("FadeCover").color.a, 0.1f, 0.9f);
		Command("wait 0.7");
		Assert.Equal(GameSettings.MENU_SCENE, Scene);
		Assert.Equal(3, LevelButtons().Length);
	}

	[Fact]
	public void MenuShowsLevelsLockedOrUnlockedWithTheirStars()
	{
		StartGame();
		// Only the first level starts unlocked, and it shows no star before being played.
		Assert.Equal(new[] { true, false, false }, LevelButtons().Select(level => level.levelButton.interactable));
		Assert.False(LevelButtons()[0].firstStar.gameObject.activeSelf);

		Command("click LevelButton(Clone)");
		Command("wait 1");
		Command("click CloseTutorial");
		Command("tap 400 300");
		Command("tap 400 300");
		// Winning after two shots earns two stars and unlocks the second level.
		Win();
		Command("click Menu");
		Command("wait 1");

		Assert.Equal(new[] { true, true, false }, LevelButtons().Select(level => level.levelButton.interactable));
		LevelUIElement first = LevelButtons()[0];
		Assert.Equal(new[] { true, true, false }, new[] { first.firstStar, first.secondStar, first.thirdStar }.Select(star => star.gameObject.activeSelf));
	}

	[Fact]
	public void ClickingALevelCountsTheGameAndOpensItsScene()
	{
		StartGame();
		Command("click LevelButton(Clone)");
		// The count rises on the click, before the level scene has loaded.
		Assert.Equal(1, SaveSystemManager.GetNumberOfGamesPlayed());
		Command("wait 1");
		Assert.Equal("Level1", Scene);
	}

	[Fact]
	public void UnpaidPurchaseChangesNothingAndRestoreIsNotSupportedOnAndroid()
	{
		StartGame();
		Command("click RemoveAds");
		// Without payment the flag stays unset and the button stays in place.
		Assert.False(SaveSystemManager.GetPaidForRemoveAds());
		Assert.True(IsActive("RemoveAds"));
		Assert.Contains("Not supported on this platform", Command("click Restore"));
	}

	[Fact]
	public void PaidPurchaseIsSavedAndHidesTheRemoveAdsButton()
	{
		StartGame();
		UnityPurchasing.paysForTest = true;
		Command("click RemoveAds");
		Assert.True(SaveSystemManager.GetPaidForRemoveAds());
		Assert.False(IsActive("RemoveAds"));
		Assert.Equal(3, LevelButtons().Length);
	}

	[Fact]
	public void LeaderboardPostsTheStarsOfAllLevelsAndLogoutSignsOut()
	{
		StartGame();
		PlayerPrefs.SetString(GameSettings.LEVEL_DATA_PP,
			"{\"LevelsData\":{\"LevelsUnlockedCounter\":3,\"Level_0\":{\"NumberOfStarsObtained\":3},\"Level_1\":{\"NumberOfStarsObtained\":2}}}");
		Assert.Contains("[Leaderboard] " + GamePreferences.singleton.LEADERBOARD_ANDROID_ID + ": 5", Command("click Leaderboard"));
		Command("click Logout");
		Assert.False(Social.localUser.authenticated);
	}

	[Fact]
	public void SoundsFollowTheSavedSoundState()
	{
		StartGame();
		Assert.Contains("[Sound] ButtonClick", Command("click LevelButton(Clone)"));
		Command("wait 1");
		// The sound state is read when a sound plays, so switching it off mutes the very next
		// click.
		PlayerPrefs.SetInt(GameSettings.SOUND_STATE_PP, 0);
		Assert.DoesNotContain("[Sound]", Command("click CloseTutorial"));
	}

	[Fact]
	public void ReplayingAFinishedLevelKeepsItsBestStars()
	{
		PlayFirstLevel();
		Command("tap 400 300");
		Win();
		RetryFirstLevel();
		Command("tap 400 300");
		Command("tap 400 300");
		Command("tap 400 300");
		// The second win used all three projectiles and so earned fewer stars. The saved count
		// still stays at 3, and the unlocked counter stays at 2 instead of rising on a replay.
		Win();
		JSONNode levels = JSON.Parse(PlayerPrefs.GetString(GameSettings.LEVEL_DATA_PP))["LevelsData"];
		Assert.Equal(3, levels["Level_0"]["NumberOfStarsObtained"].AsInt);
		Assert.Equal(2, levels["LevelsUnlockedCounter"].AsInt);
	}
}
