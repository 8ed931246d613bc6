/*
 * Drives the game from standard input. It registers the scenes, loads Preloader, then reads one
 * command a line and maps it onto Host calls until quit sets Host.quit or input ends. Blank lines
 * are skipped, and each other line is echoed with a "> " prefix. An unknown command, or a number
 * that won't parse, prints the command list and the loop goes on.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts on "Preloader" and reads commands, one a line, until quit or the end of input:
/// wait S, click NAME, tap X Y, key escape, show, level N, quit.
/// </summary>
public static class Program
{
	const string Commands = "Commands: wait S, click NAME, tap X Y, key escape, show, level N, quit";

	public static void Main()
	{
		Host.echo = true;
		Scenes.Register();
		Host.LoadScene("Preloader");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				switch (words[0])
				{
					// A missing argument gives 0 from Number, so a bare "wait" is "wait 0".
					case "wait": Host.Wait(Number(words, 1)); break;
					// Everything after the command is joined back with single spaces, so "click
					// Gun   Store" asks for "Gun Store"; with no name the join is empty.
					case "click": Host.Click(string.Join(" ", words, 1, words.Length - 1)); break;
					case "tap": Host.Tap(Number(words, 1), Number(words, 2)); break;
					// The escape key is released and then one Host.Frame call follows. Any other
					// key name, or none, does nothing.
					case "key": if (words.Length > 1 && words[1] == "escape") { Host.KeyUp(KeyCode.Escape); Host.Frame(); } break;
					case "show": Show(); break;
					// The cast drops the fraction, so "level 2.7" sets level 2.
					case "level": Level((int)Number(words, 1)); break;
					case "quit": Host.quit = true; break;
					default: Console.WriteLine(Commands); break;
				}
			}
			catch (FormatException) { Console.WriteLine(Commands); }
		}
	}

	static float Number(string[] words, int index)
	{
		// Parsed with the invariant culture, so "1.5" reads the same on every machine. Text such
		// as "abc" throws FormatException, which Main catches.
		return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0;
	}

	static void Show()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (string line in Host.Screen()) Console.WriteLine(line);
		CameraAutoAiming aim = UnityEngine.Object.FindObjectOfType<CameraAutoAiming>();
		if (aim != null)
		{
			Console.WriteLine("camera FOV " + aim.PlayerCamera.fieldOfView.ToString("0.0", CultureInfo.InvariantCulture)
				+ ", target " + (aim.target == null ? "none" : aim.target.name + (aim.target.activeInHierarchy ? "" : " (not out yet)"))
				+ ", aim point at " + aim.AimPoint.transform.position.x.ToString("0", CultureInfo.InvariantCulture)
				+ " " + aim.AimPoint.transform.position.y.ToString("0", CultureInfo.InvariantCulture));
		}
	}

	// Stands in for the mission selection screen, which is not part of this code.
	static void Level(int number)
	{
		// These three keys are written before the Level scene loads; "GlasgowPrimary_Level" takes
		// the number given.
		PlayerPrefs.SetString("GPSeason", "Glasgow");
		PlayerPrefs.SetString("GPSeries", "Primary");
		PlayerPrefs.SetInt("GlasgowPrimary_Level", number);
		SceneManager.LoadScene("Level");
		Host.Frame();
	}
}
