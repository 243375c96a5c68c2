// Stand-in for the Google Play Games sign-in and leaderboard service (GooglePlayGames): it activates
// UnityEngine.Social, whose stand-in keeps the posted scores, and signs the local user out.
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get; private set; }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			Console.WriteLine("[Play Games] activated");
			return Instance;
		}

		public void SignOut()
		{
			Social.localUser.authenticated = false;
			Console.WriteLine("[Social] signed out");
		}
	}
}
