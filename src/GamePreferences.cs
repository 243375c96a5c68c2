using UnityEngine;

/// <summary>
/// The game's settings, set in the SplashScene and kept across scenes.
/// </summary>
public class GamePreferences : MonoBehaviour
{
	[Header("ADS")]
	public bool ENABLE_UNITY_ADS = true;

	[Space(20)]
	[Header("RATE")]
	public bool ENABLE_RATE_BUTTON = true;
	public string URL_ANDROID_GAME = GameSettings.URL_ANDROID_GAME;

	[Space(20)]
	[Header("IN APP PURCHASES")]
	public string REMOVE_ADS_ID = IAPManager.PRODUCT_REMOVE_ADS;

	[Space(20)]
	[Header("LEADERBOARD")]
	// Placeholder: the id of the game's own leaderboard.
	public string LEADERBOARD_ANDROID_ID = "CgkI_your_leaderboard_id";

	public static GamePreferences singleton { get; private set; }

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
}
