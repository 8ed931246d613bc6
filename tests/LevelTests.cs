/*
 * Plays whole levels through the Play and Host helpers and checks gameplay from outside. Each test
 * loads a level with Play.Level and moves time on with Host.Frame or Host.Wait. It then acts with
 * taps, clicks or direct calls and asserts on scene components, on-screen texts and PlayerPrefs.
 * The static helpers look up the gameplay controller, the player and the result panels on every
 * call, so they always read the objects of the current load. Several tests end by asserting that
 * Host.errors is empty, so any error logged during the run fails them.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests
{
	static GamePlayController GPC() { return Play.Find<GamePlayController>(); }
	static PlayerShootController Player() { return Play.Find<PlayerShootController>(); }
	/// <summary>
	/// A panel is found by its menu name plus "Panel". The GameCompleted, GameOver and PauseMenu
	/// panels all carry a GameCompleted component, and Alpha reads the fade of that panel's
	/// CanvasGroup.
	/// </summary>
	static GameCompleted Panel(string menuName) { return GameObject.Find(menuName + "Panel").GetComponent<GameCompleted>(); }
	static float Alpha(string menuName) { return Panel(menuName).GetComponent<CanvasGroup>().alpha; }

	[Fact]
	public void SavedLevelPicksItsStartCheckpointAndTheCameraAimsAtTheFirstEnemy()
	{
		// Level 2 is requested, yet the design reports LevelNumber 1. The number passed is one
		// above the LevelDesign index, just as Level 1 gives index 0 after Replay further down.
		Play.Level(2);
		Host.Frame();
		Assert.Equal(1, Play.Find<LevelDesign>().LevelNumber);
		// The player starts at z 20, this level's start checkpoint, while level 1 leaves the
		// player at the origin.
		Assert.Equal(new Vector3(0, 0, 20), Player().transform.position);
		GameObject target = Play.WaitForTarget();
		Assert.Equal("Soldier_1", target.name);
		Assert.Equal(new Vector3(0, 0, 30), target.transform.position);
		CameraAutoAiming aim = Play.Aim();
		// The aim point is only checked once the camera has zoomed to a field of view of 30,
		// within 2 seconds. It is compared, to whole pixels, with the screen projection of a point
		// 1.75 units above the target.
		Play.WaitUntil(() => aim.PlayerCamera.fieldOfView == 30f, 2);
		Vector3 head = aim.PlayerCamera.WorldToScreenPoint(target.transform.position + new Vector3(0, 1.75f, 0));
		Assert.Equal(head.x, aim.AimPoint.transform.position.x, 0);
		Assert.Equal(head.y, aim.AimPoint.transform.position.y, 0);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ShootingKillsEachEnemyAndTheLastKillCompletesTheLevel()
	{
		Play.Level(1);
		GameObject soldier = Play.WaitForTarget();
		// A tap at screen (5, 5) hits nothing. It spends one of the six rounds, showing 5/6, and
		// leaves the soldier's status false.
		Host.Tap(5, 5);
		Assert.Equal("5/6", Play.Text("BulletsRemaining"));
		Assert.False(soldier.GetComponent<EnemyShooter>().getEnemyStatus());
		// The 0.55-second wait spaces this shot from the last, as the clip-emptying loop in the
		// reload test does.
		Host.Wait(0.55f);
		Play.ShootAtAim();
		Host.Frame();
		Assert.Equal("4/6", Play.Text("BulletsRemaining"));
		Assert.Equal("Body Shot", Play.Text("HitPoint"));
		// A body hit sets the enemy's status, gives the Rigidbody under its BoxCollider a velocity
		// and slows time to 0.1. The kill adds a bonus of 2 to 4 cash.
		Assert.True(soldier.GetComponent<EnemyShooter>().getEnemyStatus());
		Assert.NotEqual(Vector3.zero, soldier.GetComponentInChildren<BoxCollider>().GetComponent<Rigidbody>().velocity);
		Assert.Equal(0.1f, Time.timeScale);
		int bonus = GPC().getBonusCash();
		Assert.InRange(bonus, 2, 4);

		// The hostage of the next wave leaves when its time is up, and the player walks on.
		GameObject hostage = Play.WaitForTarget();
		Assert.Equal("Hostage_1", hostage.name);
		// The hostage is left unshot: within 5 seconds it deactivates with its status still false.
		// Within 8 more seconds the player reaches z 10, the next checkpoint.
		Play.WaitUntil(() => !hostage.activeSelf, 5);
		Assert.False(hostage.GetComponent<EnemyShooter>().getEnemyStatus());
		Play.WaitUntil(() => Player().transform.position == new Vector3(0, 0, 10), 8);

		Assert.Equal("Soldier_2", Play.WaitForTarget().name);
		Play.ShootAtAim();
		Assert.Equal("Head Shot", Play.Text("HitPoint"));
		Assert.Equal("Soldier_3", Play.WaitForTarget().name);
		Play.ShootAtAim();
		// The third kill sets the level status. The bonus is read again because the later kills
		// add to it.
		Assert.True(Play.Find<LevelController>().getLevelStatus());
		bonus = GPC().getBonusCash();

		GameCompleted completed = Panel("GameCompleted");
		// The panel is waited on through its Home button, which appears within 20 seconds. By then
		// the panel is opaque and shows 100 level cash and a bonus line such as "+3=103" for a
		// bonus of 3. It also shows 2 gold and 40 xp.
		Play.WaitUntil(() => completed.HomeBtn.activeSelf, 20);
		Assert.Equal(1f, Alpha("GameCompleted"));
		Assert.Equal("100", completed.LevelCashTxt.text);
		Assert.Equal("+" + bonus + "=" + (100 + bonus), completed.BonusCashTxt.text);
		Assert.Equal("2", completed.LevelGoldTxt.text);
		Assert.Equal("40", completed.LevelXpTxt.text);
		Assert.True(completed.NextBtn.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AKilledEnemyIsCountedOnce()
	{
		Play.Level(1);
		GameObject soldier = Play.WaitForTarget();
		Play.ShootAtAim();
		int bonus = GPC().getBonusCash();
		Host.Wait(2);
		// A second tap, aimed at the dead soldier's head through its SphereCollider, still spends
		// a bullet but adds no bonus. The player stays at the origin when the hostage wave
		// arrives.
		Vector3 head = Play.Aim().PlayerCamera.WorldToScreenPoint(soldier.GetComponentInChildren<SphereCollider>().transform.position);
		Host.Tap(head.x, head.y);
		Assert.Equal("4/6", Play.Text("BulletsRemaining"));
		Assert.Equal(bonus, GPC().getBonusCash());
		Assert.Equal("Hostage_1", Play.WaitForTarget().name);
		Assert.Equal(Vector3.zero, Player().transform.position);
	}

	[Fact]
	public void CheckpointsToPlayAreCappedAtTheLastOne()
	{
		Play.Level(1);
		Host.Frame();
		LevelController levels = Play.Find<LevelController>();
		Assert.Equal(2, levels.TotalCheckPoints);
		// Level 1 has 2 checkpoints. setGamePoints(0, 3) raises the count to 3, and
		// setGamePoints(1, 3) keeps it at 3, the last one, instead of going past it.
		levels.setGamePoints(0, 3);
		Assert.Equal(3, levels.TotalCheckPoints);
		levels.setGamePoints(1, 3);
		Assert.Equal(3, levels.TotalCheckPoints);
	}

	static PlayerItems Shop(string name) { return GameObject.Find(name + "Shop").GetComponent<PlayerItems>(); }

	[Fact]
	public void ReloadRefillsTheClipSwitchSwapsGunsAndAnEmptyClipAlerts()
	{
		// The action given to Play.Level buys shotgun item 1, Golando_T40, so the level has a
		// second gun to switch to.
		Play.Level(1, () => { Shop("Shotgun").OpenByItem(1); Shop("Shotgun").PurchasingWeapon(); });
		Host.Frame();
		PlayerShootController player = Player();
		Guns revolver = player.CurrentGun;
		Assert.Equal("Revolver_AA", Play.Text("GunName"));
		// Six spaced taps empty the six-round clip. A seventh tap then plays the gun's EmptyClip
		// and the player's ReloadAlert.
		for (int i = 0; i < 6; i++) { Host.Tap(5, 5); Host.Wait(0.55f); }
		Assert.Equal("0/6", Play.Text("BulletsRemaining"));
		Host.Tap(5, 5);
		Assert.Equal(revolver.EmptyClip, revolver.GetComponent<AudioSource>().clip);
		Assert.Equal(player.ReloadAlert, player.GetComponent<AudioSource>().clip);

		// Reload uses a magazine, leaving 1, and plays ReloadClip. The bullet bar is about half
		// full after 1 second, and the clip reads 6/6 after 2.1 seconds.
		Host.Click("Reload");
		Assert.Equal(1, revolver.getMagzines());
		Assert.Equal(revolver.ReloadClip, revolver.GetComponent<AudioSource>().clip);
		Host.Wait(1);
		Assert.Equal(0.5f, revolver.getBulletFiller().fillAmount, 1);
		Host.Wait(1.1f);
		Assert.Equal("6/6", Play.Text("BulletsRemaining"));

		// Switching shows the shotgun with its own 6/6 count, and switching again returns to the
		// revolver.
		Host.Click("Switch");
		Assert.Equal("Golando_T40", Play.Text("GunName"));
		Assert.Equal("6/6", Play.Text("BulletsRemaining"));
		Host.Click("Switch");
		Assert.Equal("Revolver_AA", Play.Text("GunName"));

		// Loaded again without the purchase, Switch leaves the revolver in hand and PRIMARY true.
		Play.Level(1);
		Host.Frame();
		Host.Click("Switch");
		Assert.Equal("Revolver_AA", Play.Text("GunName"));
		Assert.True(Player().PRIMARY);
	}

	[Fact]
	public void EnemyFireTakesHealthAndTheThirdHitFailsTheLevel()
	{
		Play.Level(1);
		Play.WaitForTarget();
		CameraAutoAiming aim = Play.Aim();
		// Enemy fire alone takes the chances from 3 to 2 within 3 seconds. Each hit flashes the
		// damage overlay, and a health-pack icon is gone within 0.8 seconds. The first hit fills
		// the upper crack and the second fills the lower crack.
		Play.WaitUntil(() => aim.HealthChances == 2, 3);
		Assert.True(aim.PlayerDamageEffect.alpha > 0.9f);
		Assert.Equal(2, GPC().totalHealth);
		Host.Wait(0.8f);
		Assert.Equal(2, GPC().healthPack.childCount);
		Play.WaitUntil(() => GPC().UpperCrack.fillAmount == 1f, 1);
		Play.WaitUntil(() => aim.HealthChances == 1, 3);
		Play.WaitUntil(() => GPC().LowerCrack.fillAmount == 1f, 2);
		// The third hit shows the hero model, clears the game status, zeroes health and marks the
		// player dead.
		Play.WaitUntil(() => aim.HealthChances == 0, 3);
		Assert.True(aim.HeroModelPlayer.activeSelf);
		Assert.False(GameConstants.getGameStatus());
		Assert.Equal(0, GPC().totalHealth);
		Assert.True(GPC().getPlayerDeadStatus());

		GameCompleted failed = Panel("GameOver");
		// Once the GameOver panel is opaque, a warning countdown reads 3 after 1.5 seconds. The
		// Home button appears only after that, within 6 more seconds. The failure shows 0 bonus
		// cash and a full main crack.
		Play.WaitUntil(() => Alpha("GameOver") >= 1f, 6);
		Host.Wait(1.5f);
		Assert.Equal("3", GPC().warningTxtTimer.text);
		Assert.False(failed.HomeBtn.activeSelf);
		Play.WaitUntil(() => failed.HomeBtn.activeSelf, 6);
		Assert.Equal("0", failed.BonusCashTxt.text);
		Assert.Equal(1f, GPC().MainCrack.fillAmount);
	}

	/// <summary>
	/// Loads level 1 and does nothing until enemy fire takes all three chances and the GameOver
	/// panel has faded in.
	/// </summary>
	static void FailLevelOne()
	{
		Play.Level(1);
		Play.WaitForTarget();
		Play.WaitUntil(() => Play.Aim().HealthChances == 0, 6);
		Play.WaitUntil(() => Alpha("GameOver") >= 1f, 6);
	}

	[Fact]
	public void AFinishedVideoRevivesTheHeroAndASkippedOrFailedOneSaysSo()
	{
		FailLevelOne();
		GameCompleted failed = Panel("GameOver");
		// Advertisement.nextResult picks the outcome of each video before the click. The finally
		// block sets it back to Finished, so a failed assertion cannot leave later tests with a
		// skipped or failed video.
		try
		{
			Advertisement.nextResult = ShowResult.Skipped;
			Assert.True(Host.Click("WatchVideo"));
			Assert.Equal("Video skipped, please try again later...", failed.videoCallBack.text);
			Advertisement.nextResult = ShowResult.Failed;
			Host.Click("WatchVideo");
			Assert.Equal("Video failed, please try again later...", failed.videoCallBack.text);
			Assert.Equal(0, GPC().totalHealth);
			Advertisement.nextResult = ShowResult.Finished;
			Host.Click("WatchVideo");
		}
		finally
		{
			Advertisement.nextResult = ShowResult.Finished;
		}
		// A finished video restores 3 health and 3 chances, restarts the game and hides the hero
		// model. The GameOver panel fades out within 0.3 seconds and the main crack clears. Enemy
		// fire then takes another chance within 3 seconds.
		Assert.Equal(3, GPC().totalHealth);
		Assert.Equal(3, Play.Aim().HealthChances);
		Assert.True(GameConstants.getGameStatus());
		Assert.False(Play.Aim().HeroModelPlayer.activeSelf);
		Host.Wait(0.3f);
		Assert.Equal(0f, Alpha("GameOver"));
		Assert.Equal(0f, GPC().MainCrack.fillAmount);
		Play.WaitUntil(() => Play.Aim().HealthChances == 2, 3);
	}

	[Fact]
	public void PauseStopsTimeAndResumeRunsItAgain()
	{
		Play.Level(1);
		Host.Wait(1);
		Host.Click("Pause");
		GameCompleted paused = Panel("PauseMenu");
		// Pause sets timeScale to 0, so Time.time stays the same across a 1-second wait. The
		// paused panel shows a tip and its Home button.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1f, Alpha("PauseMenu"));
		Assert.False(GameConstants.getGameStatus());
		Assert.StartsWith("Keep reloading on time", paused.TipTxt.text);
		Assert.True(paused.HomeBtn.activeSelf);
		float time = Time.time;
		Host.Wait(1);
		Assert.Equal(time, Time.time);
		Host.Click("Resume");
		// Resume restores timeScale 1 and the game status. The panel then fades out within 0.3
		// seconds and stops taking input.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameConstants.getGameStatus());
		Host.Wait(0.3f);
		Assert.Equal(0f, Alpha("PauseMenu"));
		Assert.False(paused.GetComponent<CanvasGroup>().interactable);
	}

	[Fact]
	public void NextReplayAndHomeLoadThroughLoadingAndNextSavesTheRewards()
	{
		Play.Level(1);
		Host.Wait(1);
		// GameCompleted is called directly, so the level ends without any shooting. Replay goes
		// through a Loading object that is gone two frames later, with level index 0 again.
		GPC().GameCompleted();
		Play.WaitUntil(() => Panel("GameCompleted").HomeBtn.activeSelf, 15);
		Host.Click("Replay");
		Assert.NotNull(Play.Find<Loading>());
		Host.Frame();
		Host.Frame();
		Assert.Equal(0, Play.Find<LevelDesign>().LevelNumber);
		Assert.Null(Play.Find<Loading>());

		GPC().GameCompleted();
		Play.WaitUntil(() => Panel("GameCompleted").HomeBtn.activeSelf, 15);
		// Next saves the rewards before loading. Cash goes from 50 to 150, gold from 5 to 7, and
		// the saved level from 1 to 2, which loads LevelNumber 1.
		Host.Click("Next");
		Assert.Equal(150, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(7, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal(2, PlayerPrefs.GetInt("GlasgowPrimary_Level"));
		Host.Frame();
		Host.Frame();
		Assert.Equal(1, Play.Find<LevelDesign>().LevelNumber);

		// With the saved level at 15, Next loads MainMenu and keeps the saved value. The header
		// shows the 40 xp gained against a need of 100.
		PlayerPrefs.SetInt("GlasgowPrimary_Level", 15);
		Panel("GameCompleted").Next();
		Host.Frame();
		Host.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(15, PlayerPrefs.GetInt("GlasgowPrimary_Level"));
		Assert.Equal("40/100", Play.Text("Xp"));

		// Home from the pause menu also reaches MainMenu, and it must restore timeScale to 1 after
		// Pause set it to 0.
		PlayerPrefs.SetInt("GlasgowPrimary_Level", 1);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
		Host.Wait(1);
		Host.Click("Pause");
		Host.Click("Home");
		Host.Frame();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ShootingAHostageHurtsThePlayerAndCountsTheWave()
	{
		Play.Level(1);
		Play.WaitForTarget();
		Play.ShootAtAim();
		Assert.Equal("Hostage_1", Play.WaitForTarget().name);
		Assert.Equal(3, Play.Aim().HealthChances);
		// Shooting the hostage costs a chance and a health point. The player still moves on to z
		// 10.
		Play.ShootAtAim();
		Assert.Equal(2, Play.Aim().HealthChances);
		Assert.Equal(2, GPC().totalHealth);
		Play.WaitUntil(() => Player().transform.position == new Vector3(0, 0, 10), 10);
	}

	[Fact]
	public void ALevelWithAScenarioPlaysItsCutSceneWhoseEndCompletesIt()
	{
		// In level 2, the kill starts the first cut scene. The LevelCompleted analytics line is
		// not logged within the first second, only later within 10 seconds, and the completed
		// panel follows.
		Play.Level(2);
		Play.WaitForTarget();
		Play.ShootAtAim();
		Assert.True(GPC().CutScenes[0].activeSelf);
		Host.Wait(1);
		Assert.DoesNotContain("Analytics : LevelCompleted", Host.logs);
		Play.WaitUntil(() => Host.logs.Contains("Analytics : LevelCompleted"), 10);
		Play.WaitUntil(() => Alpha("GameCompleted") >= 1f, 6);
	}

	[Fact]
	public void PlayerDamageLowersTheHealthBarAndFlashesBlood()
	{
		Play.Level(1);
		Host.Frame();
		PlayerDamage damage = Play.Find<PlayerDamage>();
		// 30 damage leaves the bar at 0.7, and 80 more leaves it at 0. The blood overlay shows
		// within 0.5 seconds and fades below 0.1 within 2.5 seconds.
		damage.Damage(30);
		Assert.Equal(0.7f, damage.HealthBar.fillAmount, 3);
		Host.Wait(0.5f);
		Assert.True(damage.bloodEffect.color.a > 0.9f);
		damage.Damage(80);
		Assert.Equal(0f, damage.HealthBar.fillAmount);
		Host.Wait(2.5f);
		Assert.True(damage.bloodEffect.color.a < 0.1f);
	}

	[Fact]
	public void RagdollForcePushesTheChildRigidbodiesAgainstTheDirection()
	{
		Play.Level(1);
		Host.Frame();
		GameObject hero = Play.Aim().HeroModelPlayer;
		hero.SetActive(true);
		Rigidbody bone = Play.Aim().MiddleBoneRig;
		Vector3 start = bone.transform.position;
		// A force along +z must move the middle bone's rigidbody toward -z by the next frame, in
		// both velocity and position.
		hero.GetComponent<RagdollForce>().addForce(new Vector3(0, 0, 1));
		Host.Frame();
		Assert.True(bone.velocity.z < 0);
		Assert.True(bone.transform.position.z < start.z);
	}

	[Fact]
	public void EachPanelSavesItsOwnRewards()
	{
		Play.Level(1);
		Play.WaitForTarget();
		Play.ShootAtAim();
		int bonus = GPC().getBonusCash();
		GPC().GameCompleted();
		GameCompleted completed = Panel("GameCompleted");
		Play.WaitUntil(() => completed.HomeBtn.activeSelf, 20);
		// UpdateRewards adds each panel's own amounts to the saved totals. The completed panel
		// adds 100 plus the bonus cash to the starting 50, 2 gold to 5 and 40 xp. After
		// CalculateReward, the GameOver panel adds only the bonus cash. PauseMenu adds nothing.
		completed.UpdateRewards("GameCompleted");
		Assert.Equal(50 + 100 + bonus, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(5 + 2, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal(40, PlayerPrefs.GetInt("curr_xp"));

		GameCompleted failed = Panel("GameOver");
		failed.CalculateReward();
		Play.WaitUntil(() => failed.HomeBtn.activeSelf, 5);
		failed.UpdateRewards("GameOver");
		Assert.Equal(150 + 2 * bonus, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(7, PlayerPrefs.GetInt("total_gold"));

		Panel("PauseMenu").UpdateRewards("PauseMenu");
		Assert.Equal(150 + 2 * bonus, PlayerPrefs.GetInt("total_cash"));
	}
}
