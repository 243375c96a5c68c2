// The start: loads SplashScene, then runs the frames and the player's input from the commands typed
// on standard input, one a line, until its end.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		SceneManager.LoadScene(Scenes.SPLASH_SCENE);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return;
		Console.WriteLine("> " + line.Trim());
		try
		{
			switch (words[0])
			{
				case "wait": EngineHost.Run(Number(words[1])); break;
				case "tap": EngineHost.Tap(Number(words[1]), Number(words[2])); EngineHost.Step(0.05f); break;
				case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
				case "hit": Hit(words[1], words[2]); break;
				case "show": Show(); break;
				default: Console.WriteLine("Unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("Missing or wrong arguments: " + line.Trim());
		}
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static void Click(string name, int n)
	{
		Button button = EngineHost.Hierarchy().Select(entry => entry.obj.GetComponent<Button>())
			.Where(b => b != null && b.name == name && b.interactable).Skip(n - 1).FirstOrDefault();
		if (button != null) button.onClick.Invoke();
		else Console.WriteLine("No active, interactable button " + name + " #" + n);
	}

	static void Hit(string nameA, string nameB)
	{
		GameObject a = GameObject.Find(nameA), b = GameObject.Find(nameB);
		if (a != null && b != null) EngineHost.Collide(a, b);
		else Console.WriteLine("No active object " + (a == null ? nameA : nameB));
	}

	static void Show()
	{
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
		foreach (var (obj, depth) in EngineHost.Hierarchy())
		{
			string line = new string(' ', 2 * depth) + obj.name;
			Text text = obj.GetComponent<Text>();
			Button button = obj.GetComponent<Button>();
			Rigidbody body = obj.GetComponent<Rigidbody>();
			if (text != null) line += " \"" + text.text + "\"";
			if (button != null) line += button.interactable ? " [button]" : " [button, not interactable]";
			if (body != null) line += " velocity " + body.velocity;
			Console.WriteLine(line);
		}
	}
}
