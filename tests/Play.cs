using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game from the start's scenes, as the example does.</summary>
public static class Play
{
	/// <summary>A fresh player, with what an earlier session saved: Preloader, then frames until the main menu is up.</summary>
	public static void Start(System.Action saved = null)
	{
		Host.Reset();
		if (saved != null) saved();
		// A fresh player process: the reader's load-once flag starts unset.
		typeof(GameDataReader).GetField("isLoaded", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		Scenes.Register();
		Host.LoadScene("Preloader");
		Host.Wait(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	/// <summary>From the main menu (after what the player does there) into level n, as the mission selection would.</summary>
	public static void Level(int n, System.Action inMainMenu = null)
	{
		Start();
		if (inMainMenu != null) inMainMenu();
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

	public static CameraAutoAiming Aim()
	{
		return Find<CameraAutoAiming>();
	}

	/// <summary>Runs frames until the camera's target is out and the aim point has closed in on it.</summary>
	public static GameObject WaitForTarget()
	{
		CameraAutoAiming aim = Aim();
		for (int i = 0; i < 1500; i++)
		{
			if (aim.isTargetSelected && aim.target.activeInHierarchy && aim.AimPoint.alpha >= 0.5f) return aim.target;
			Host.Frame();
		}
		throw new Xunit.Sdk.XunitException("No target came out");
	}

	public static void ShootAtAim()
	{
		Vector3 p = Aim().AimPoint.transform.position;
		Host.Tap(p.x, p.y);
	}

	/// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
	public static void WaitUntil(System.Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds / Host.FrameTime && !condition(); i++) Host.Frame();
		Assert.True(condition());
	}
}
