using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game from the start's scenes, as the example does.</summary>
public static class Play
{
	/// <summary>A fresh player: Preloader, then frames until the main menu is up.</summary>
	public static void Start()
	{
		Host.Reset();
		// A fresh player process: the reader's load-once flag starts unset.
		typeof(GameDataReader).GetField("isLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Scenes.Register();
		Host.LoadScene("Preloader");
		Host.Wait(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	/// <summary>From the main menu into level n, as the mission selection would.</summary>
	public static void Level(int n)
	{
		Start();
		PlayerPrefs.SetString("GPSeason", "Glasgow");
		PlayerPrefs.SetString("GPSeries", "Primary");
		PlayerPrefs.SetInt("GlasgowPrimary_Level", n);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
		Host.Frame();
		Assert.Equal("Level", Application.loadedLevelName);
	}

	public static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}
}
