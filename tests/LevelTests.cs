/*
 * Checks a level's rules by playing it through commands. These cover the tutorial holding back
 * shots, three projectiles fired along the tap ray, and explosive obstacles. They also cover
 * winning when the last target lands, losing some time after the last projectile, and what the
 * game-over panel then offers. Some tests first change static switches, such as the ad result,
 * network reachability or ad preferences, and then act.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void TutorialBlocksShotsUntilItIsClosed()
	{
		StartGame();
		Command("click LevelButton(Clone)");
		Command("wait 1");
		Assert.True(IsActive("TutorialPanel"));
		// While the tutorial panel is open, a tap spawns no projectile.
		Command("tap 400 300");
		Assert.False(IsActive("Projectile(Clone)"));
		Command("click CloseTutorial");
		Command("tap 400 300");
		Assert.True(IsActive("Projectile(Clone)"));
	}

	[Fact]
	public void TapFiresAProjectileAlongTheRayUntilNoneIsLeft()
	{
		PlayFirstLevel();
		Command("tap 800 300");
		Assert.Equal("2", ProjectilesLeft);
		Vector3 velocity = Find<Rigidbody>("Projectile(Clone)").velocity;
		// This tap gives equal x and z velocity, each 20/√2 ≈ 14.142.
		Assert.Equal(20f / (float)System.Math.Sqrt(2), velocity.x, 3);
		Assert.Equal(velocity.x, velocity.z, 3);

		Command("tap 400 300");
		Command("tap 400 300");
		Assert.Equal("0", ProjectilesLeft);
		// A fourth tap with none left fires nothing, so the hierarchy still holds three
		// projectiles.
		Command("tap 400 300");
		Assert.Equal(3, EngineHost.Hierarchy().Count(entry => entry.obj.name == "Projectile(Clone)"));
	}

	[Fact]
	public void ExplosiveObstacleHitByAProjectilePushesTheBodiesAroundAndGoesAway()
	{
		PlayFirstLevel();
		Command("tap 400 300");
		// The obstacle is moved so that the targets sit at fixed distances from the blast.
		GameObject.Find("ExplosiveObstacle").transform.position = new Vector3(0.5f, 0f, 10f);
		Assert.Contains("[Sound] Explosion", Command("hit Projectile(Clone) ExplosiveObstacle"));
		Assert.False(IsActive("ExplosiveObstacle"));
		Assert.True(IsActive("Explosion(Clone)"));
		// 300 falling off linearly to nothing at the radius of 3: the nearer body flies harder.
		Assert.Equal(-250f, Find<Rigidbody>("Target1").velocity.x, 3);
		// Under 300 × (1 − d/3), 250 fits a distance of 0.5 and 150 a distance of 1.5. The
		// opposite signs put the targets on opposite sides.
		Assert.Equal(150f, Find<Rigidbody>("Target2").velocity.x, 3);
	}

	[Fact]
	public void NormalObstacleAndObstacleToObstacleHitsChangeNothing()
	{
		PlayFirstLevel();
		Command("tap 400 300");
		Assert.DoesNotContain("[Sound]", Command("hit Projectile(Clone) Obstacle") + Command("hit Obstacle ExplosiveObstacle"));
		Assert.True(IsActive("Obstacle"));
		Assert.True(IsActive("ExplosiveObstacle"));
		Assert.Equal(0f, Find<Rigidbody>("Target1").velocity.magnitude);
	}

	[Fact]
	public void LastTargetLandingWinsSavesTheStarsAndOpensTheNextLevel()
	{
		PlayFirstLevel();
		Command("tap 400 300");
		Command("hit Target1 Ground");
		// One target landing is no win while another is still up.
		Assert.False(IsActive("GameOverPanel"));
		Command("hit Target2 Ground");

		Assert.Equal("G O O D  J O B", Find<Text>("GameOverText").text);
		// A win with only one shot used earns all three stars.
		Assert.Equal(3, StarsShown);
		Assert.True(LevelManager.singleton.CheckIfCurrentLevelIsFinished());
		Assert.False(Find<Button>("Continue").interactable);
		Command("click Next");
		Command("wait 1");
		Assert.Equal("Level2", Scene);
	}

	[Fact]
	public void LastLevelHidesNextAndSaysGameComplete()
	{
		StartGame();
		// Index 2 opens the last level directly, without a menu click.
		LevelManager.singleton.SelectLevel(2);
		Command("wait 1");
		Win();
		Assert.False(IsActive("Next"));
		Assert.Equal("G A M E  C O M P L E T E", Find<Text>("GameOverText").text);
	}

	[Fact]
	public void OutOfProjectilesWithATargetUpLosesAfterTheWait()
	{
		PlayFirstLevel();
		Command("tap 400 300");
		Command("tap 400 300");
		Command("tap 400 300");
		// No panel yet 2.5 s after the last shot, but one by 3.5 s, which is why Lose waits 3.5 s.
		Command("wait 2.5");
		Assert.False(IsActive("GameOverPanel"));
		Command("wait 1");
		Assert.Equal("Y O U  L O S T", Find<Text>("GameOverText").text);
		Assert.Equal(0, StarsShown);
	}

	[Fact]
	public void OnlyAFullyWatchedRewardedVideoContinuesAndOnlyOnce()
	{
		PlayFirstLevel();
		Lose();
		Advertisement.result = ShowResult.Skipped;
		Command("click Continue");
		// A skipped video leaves the panel open.
		Assert.True(IsActive("GameOverPanel"));

		Advertisement.result = ShowResult.Finished;
		Command("click Continue");
		Assert.False(IsActive("GameOverPanel"));
		// A fully watched video resumes the level with all three projectiles.
		Assert.Equal("3", ProjectilesLeft);

		Lose();
		// Continue works once, so the next loss leaves it disabled.
		Assert.False(Find<Button>("Continue").interactable);
	}

	[Fact]
	public void WithoutAConnectionNeitherRateNorContinueIsOffered()
	{
		PlayFirstLevel();
		// Reachability is changed before the loss, so the panel opens with no connection.
		Application.internetReachability = NetworkReachability.NotReachable;
		Lose();
		Assert.False(Find<Button>("Continue").interactable);
		Assert.False(Find<Button>("Rate").interactable);
	}

	[Fact]
	public void RateOpensTheStorePageAndRetryAndMenuOpenTheirScenes()
	{
		PlayFirstLevel();
		Lose();
		Assert.Contains("[Open URL] " + GamePreferences.singleton.URL_ANDROID_GAME, Command("click Rate"));
		Command("click Retry");
		Command("wait 1");
		// Retry reloads the level with three projectiles and the tutorial open again.
		Assert.Equal("3", ProjectilesLeft);
		Command("click CloseTutorial");
		Lose();
		Command("click Menu");
		Command("wait 1");
		Assert.Equal(GameSettings.MENU_SCENE, Scene);
	}

	[Fact]
	public void GameOverShowsTheSimpleVideoUnlessAdsAreOffOrRemovalWasBought()
	{
		PlayFirstLevel();
		Assert.Contains("[Ad] showing video", Lose());

		GamePreferences.singleton.ENABLE_UNITY_ADS = false;
		RetryFirstLevel();
		Assert.DoesNotContain("[Ad]", Lose());

		GamePreferences.singleton.ENABLE_UNITY_ADS = true;
		// Buying ad removal stops the video even while ads are enabled.
		SaveSystemManager.PaidToRemoveAds();
		RetryFirstLevel();
		Assert.DoesNotContain("[Ad]", Lose());
	}
}
