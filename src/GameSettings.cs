/// <summary>
/// Scene names, tags, PlayerPrefs keys and addresses shared by the whole game.
/// </summary>
public static class GameSettings
{
	public const string MENU_SCENE = "MenuScene";

	public const string PROJECTILE_TAG = "Projectile";
	public const string OBSTACLE_TAG = "Obstacle";
	public const string GROUND_TAG = "Ground";

	public const string PLAYER_STATS_PP = "PlayerStats";
	public const string SOUND_STATE_PP = "SoundState";
	public const string LEVEL_DATA_PP = "LevelData";

	// Placeholder: the store page of the game's own package.
	public const string URL_ANDROID_GAME = "https://play.google.com/store/apps/details?id=com.yourcompany.shootit";
}
