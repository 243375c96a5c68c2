/*
 * Keeps one persistent ad helper across scenes and plays two Unity Ads placements: a plain video
 * with no result handling, and a rewarded video whose Finished result calls ContinueGame on the
 * gameplay manager. Both calls first check that the placement is ready and only log a warning when
 * it is not.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
	public static AdsManager singleton { get; private set; }

	/// <summary>
	/// The first instance claims the singleton and survives scene loads; any later copy destroys
	/// its own object at once.
	/// </summary>
	private void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	public void UNITY_ADS_ShowSimpleVideo()
	{
		Debug.Log("Showing simple unity video ad. If it is ready");

		if (Advertisement.IsReady("video"))
		{
			Advertisement.Show("video");
		}
		else
		{
			Debug.LogWarning("Couldn't show a rewarded ad. Please make sure that you have set the project.");
		}
	}

	//We will show this when we continue a game
	public void UNITY_ADS_ShowRewardedVideo_To_Continue_Game()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleAdResult_To_Continue_Game };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			Debug.LogWarning("Couldn't show a rewarded ad. Please make sure that you have set the project.");
		}
	}

	/// <summary>
	/// Only Finished leads to a continue; Failed and Skipped just log, so the game is not
	/// continued.
	/// </summary>
	private void HandleAdResult_To_Continue_Game(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Failed:
				Debug.Log("Failed to show error");
				break;
			case ShowResult.Skipped:
				Debug.Log("Video skipped");
				break;
			case ShowResult.Finished:
				Debug.Log("Finished watching video. Player wins something");

				if (GameplayManager.singleton != null)
				{
					GameplayManager.singleton.ContinueGame();
				}
				else
				{
					Debug.LogError("You have tried to continue game from a scene that doesn't have the GameplayManager.");
				}

				break;
		}
	}
}
