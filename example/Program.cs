using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the scene, feeds touches and clicks typed on standard input, one command
/// a line, and prints the screen as text after each. Log lines and opened addresses go to standard error.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save"));
		Engine.Frame();
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null && Do(line))
			Console.WriteLine(Screen());
		Application.Quit();
	}

	/// <summary>Runs one command; false for quit.</summary>
	public static bool Do(string line)
	{
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		switch (words.FirstOrDefault())
		{
			case "swipe":
				Swipe(new Vector2(Number(1), Number(2)), new Vector2(Number(3), Number(4)), Number(5));
				break;
			case "wait":
				for (int i = (int)Math.Round(Number(1) * 60); i > 0; i--)
					Engine.Frame();
				break;
			case "click":
				var buttons = Engine.All<Button>().Where(b => b.name == words[1]).ToList();
				int n = words.Length > 2 ? int.Parse(words[2]) : 0;
				if (n < buttons.Count)
					buttons[n].onClick.Invoke();
				else
					Console.Error.WriteLine("No active button " + words[1]);
				Engine.Frame();
				break;
			case "type":
				foreach (var field in Engine.All<InputField>())
					field.text = line.Trim().Substring(4).Trim();
				break;
			case "quit":
				return false;
			default:
				Console.Error.WriteLine("Commands: swipe X1 Y1 X2 Y2 SECONDS | wait SECONDS | click NAME [N] | type TEXT | quit");
				break;
		}
		return true;
	}

	/// <summary>One finger down at from, moving in a straight line, up at to some seconds later.</summary>
	static void Swipe(Vector2 from, Vector2 to, float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds * 60));
		var last = from;
		for (int i = 0; i <= frames; i++)
		{
			var at = from + (to - from) * ((float)i / frames);
			var phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
			Engine.Frame(new Touch { position = at, deltaPosition = at - last, phase = phase });
			last = at;
		}
	}

	/// <summary>What the screen shows: texts, images with their sprites, buttons, then the toy and the sounds.</summary>
	public static string Screen()
	{
		var lines = Engine.All<Text>().Select(t => t.name + ": " + Regex.Replace(t.text, "<[^>]*>", "")).ToList();
		string previous = null;
		foreach (var image in Engine.All<Image>().Where(i => i.sprite != null))
		{
			var shown = image.sprite.name + (image.alpha < 1 ? $" (alpha {image.alpha:0.00})" : "");
			if (image.name == previous)
				lines[lines.Count - 1] += " " + shown;
			else
				lines.Add(image.name + ": " + shown);
			previous = image.name;
		}
		lines.Add("buttons: " + string.Join(" ", Engine.All<Button>().Select(b => b.name).Distinct()));
		var manager = GameManager.Instance;
		var toy = manager.player.transform;
		double angle = 2 * Math.Atan2(toy.rotation.z, toy.rotation.w) * 180 / Math.PI;
		var sounds = Engine.sounds.GroupBy(s => s).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
		lines.Add($"zoom {manager.canvas.scaleFactor:0.00} | toy speed {manager.Speed:0.0} at {toy.position} angle {(angle + 360) % 360:0} | enemies {Engine.All<EnemyHandler>().Count()} coins {Engine.All<CoinHandler>().Count()}"
			+ $" | sounds: {string.Join(", ", sounds)} | ads shown: {string.Join(" ", Ad.shown)}{(Ad.bannerShowing ? " | banner up" : "")}");
		Engine.sounds.Clear();
		Ad.shown.Clear();
		return string.Join(Environment.NewLine, lines);
	}
}
