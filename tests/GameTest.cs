/*
 * Each test gets a freshly reset engine with the example's scenes registered, then drives the game
 * only through text commands given to the program. Whatever a command prints is captured, so tests
 * can assert on logged sounds, ads and links. The helpers build on one another: StartGame reaches
 * the menu, PlayFirstLevel goes on into the first level past its tutorial, and Lose or Win end a
 * level from there.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh through the example's scenes and commands.</summary>
public abstract class GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test.
	/// </summary>
	protected GameTest()
	{
		EngineHost.Reset();
		Scenes.Register();
	}

	protected static string Scene => SceneManager.GetActiveScene().name;
	protected static string ProjectilesLeft => Find<Text>("ProjectilesLeft").text;

	protected static string Command(string line) => Printed(() => Program.Run(line));

	protected static string Printed(Action action)
	{
		// The previous writer is put back in finally, so a command that throws still leaves the
		// console as it was.
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// From the splash to the menu, as the program starts.
	protected static void StartGame()
	{
		SceneManager.LoadScene(Scenes.SPLASH_SCENE);
		// The splash reaches the menu at 7.5 s, so 8 s is enough.
		Command("wait 8");
	}

	protected static void PlayFirstLevel()
	{
		StartGame();
		Command("click LevelButton(Clone)");
		Command("wait 1");
		Command("click CloseTutorial");
	}

	protected static void RetryFirstLevel()
	{
		Command("click Retry");
		Command("wait 1");
		Command("click CloseTutorial");
	}

	protected static string Lose() => Command("tap 400 300") + Command("tap 400 300") + Command("tap 400 300") + Command("wait 3.5");

	protected static string Win() => Command("hit Target1 Ground") + Command("hit Target2 Ground");

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	protected static bool IsActive(string name) => GameObject.Find(name) != null;
	/// <summary>
	/// Only stars that can be found are counted, so hidden stars add nothing.
	/// </summary>
	protected static int StarsShown => new[] { "Star1", "Star2", "Star3" }.Count(IsActive);

	protected static LevelUIElement[] LevelButtons() =>
		EngineHost.Hierarchy().Select(entry => entry.obj.GetComponent<LevelUIElement>()).Where(button => button != null).ToArray();
}
