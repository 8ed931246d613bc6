using UnityEngine;

/// <summary>
/// Whether play is running, and the chief kill counts kept in PlayerPrefs.
/// </summary>
public class GameConstants
{
	static bool isGameRunning;

	public static bool getGameStatus ()
	{
		return isGameRunning;
	}

	public static void setGameStatus (bool status)
	{
		isGameRunning = status;
	}

	public static void setDailyChiefs (int chiefs)
	{
		PlayerPrefs.SetInt ("daily_chiefs", PlayerPrefs.GetInt ("daily_chiefs") + chiefs);
	}

	public static void setGameChiefs ()
	{
		PlayerPrefs.SetInt ("game_chiefs", PlayerPrefs.GetInt ("game_chiefs") + 1);
	}
}
