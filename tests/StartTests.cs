/*
 * Tests drive the Preloader scene through the test host and check three things: the start-up
 * order, the values read from the shipped game data, and the singleton's handling of duplicates.
 * Each test starts with Host.Reset, either directly or through Play.Start, so scenes, logs and
 * errors from earlier tests don't carry over.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartUpWaitsForBillingAndSignInThenLoadsTheMainMenu()
	{
		Host.Reset();
		Scenes.Register();
		Host.LoadScene("Preloader");
		Assert.Equal("Preloader", Application.loadedLevelName);
		// A single frame is enough for the Preloader to log both service results and switch to
		// MainMenu.
		Host.Frame();
		Assert.Contains("Billing: not connected", Host.logs);
		Assert.Contains("Game services: no sign-in here", Host.logs);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(Play.Find<GameController>());
		Assert.True(Zalrotro.IntegrationManager.Instance.hasInappPurchases);
		Assert.Empty(Host.errors);

		// Without purchases the menu loads at once; a later sign-in event doesn't load it again.
		Host.Reset();
		Scenes.Register();
		Host.LoadScene("Preloader");
		// Cleared before the first frame, so the Preloader doesn't wait for billing.
		Zalrotro.IntegrationManager.Instance.hasInappPurchases = false;
		Host.Frame();
		GameController menu = Play.Find<GameController>();
		UM_GameServiceManager.Instance.Connect();
		Host.Frame();
		Assert.Same(menu, Play.Find<GameController>());
	}

	[Fact]
	public void GameDataReaderReadsTheShippedSeasonsSeriesAndLevels()
	{
		Play.Start();
		GameDataReader reader = Play.Find<GameDataReader>();
		GameDataReader.Seasons season = reader.AllSeason[0];
		Assert.Equal("Glasgow", season.Name);
		GameDataReader.Series series = season.getSeriesWithID(0);
		Assert.Equal("Primary", series.Name);
		// Level ids look zero-based: id 1 gives levelNo 2.
		GameDataReader.Levels level = series.getLevelsWithId(1);
		Assert.Equal(2, level.levelNo);
		Assert.Equal(150, level.CashReward);
		Assert.Equal(3, level.GoldReward);
		Assert.Equal(60, level.Xp);
		Assert.Equal(90f, level.LevelTime);
		Assert.Equal("Chief", level.MainTarget);
		Assert.Throws<System.ArgumentOutOfRangeException>(() => season.getSeriesWithID(1));
	}

	[Fact]
	public void GameControllerSingletonIsTheOneInstanceInTheScene()
	{
		Host.Reset();
		GameControllerSingleton placed = new GameObject("Shared").AddComponent<GameControllerSingleton>();
		Assert.Same(placed, GameControllerSingleton.Instance);
		GameControllerSingleton second = new GameObject("Copy").AddComponent<GameControllerSingleton>();
		Host.Frame();
		// Unity's overloaded == reports a destroyed component as null, which Assert.Null would not
		// see.
		Assert.True(second == null);
		Assert.Same(placed, GameControllerSingleton.Instance);
	}
}
