/*
 * Checks the main-menu scene through Play.Start and the Host input helpers: header texts, menu
 * moves and fades, dialogs, energy, currencies, xp levels and the weapon shops. Each test starts
 * the scene afresh, some with an action that seeds PlayerPrefs first. Assertions read the
 * GameController found in the scene, texts looked up by name, and saved PlayerPrefs keys. Dialogs
 * are collected as every DialogBox in the scene, and a test reads index 0 and answers it by
 * clicking DialogButton.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zalrotro;

public class MenuTests
{
	static GameController GC() { return Play.Find<GameController>(); }
	/// <summary>
	/// Finds a menu in Menues by object name and reads its CanvasGroup fade.
	/// </summary>
	static float Alpha(string menu) { return System.Array.Find(GC().Menues, m => m.name == menu).GetComponent<CanvasGroup>().alpha; }
	static DialogBox[] Dialogs() { return Object.FindObjectsOfType<DialogBox>(); }

	[Fact]
	public void HeaderShowsFirstRunDefaultsAndTheXpNeedOfPlayerLevels()
	{
		Play.Start();
		// A first run shows 50 cash, 5 gold, level 1, 0 of 100 xp, a score of 0 and a full energy
		// bar for 10 saved energy.
		Assert.Equal("50", Play.Text("Cash"));
		Assert.Equal("5", Play.Text("Gold"));
		Assert.Equal("1", Play.Text("Level"));
		Assert.Equal("0/100", Play.Text("Xp"));
		Assert.Equal("0", Play.Text("Score"));
		Assert.Equal(1f, GC().energyBar.fillAmount);
		Assert.Equal(10, PlayerPrefs.GetInt("curr_energy"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MenusMoveTheCameraAndFadeAndBackOrEscapeReturnsToTheMainMenu()
	{
		Play.Start();
		// The main menu fades in over about 2.5 seconds. GunStore takes up to 3 seconds, moves the
		// camera look target to view point 3 and cross-fades the two menus. Tasks cannot be
		// clicked from the store, and Back returns.
		Host.Wait(2.5f);
		Assert.Equal(1f, Alpha("MainMenu"), 2);
		Assert.True(Host.Click("GunStore"));
		Host.Wait(3);
		Assert.Equal("GunStore", GC().CurrentMenuName);
		Assert.Equal(GC().cameraViewPoint[3].transform.position, GC().CameraLookMenu.position);
		Assert.Equal(1f, Alpha("GunStore"), 2);
		Assert.Equal(0f, Alpha("MainMenu"), 2);
		Assert.False(Host.Click("Tasks"));
		Assert.True(Host.Click("Back"));
		Host.Wait(3);
		Assert.Equal("MainMenu", GC().CurrentMenuName);
		Assert.Equal(1f, Alpha("MainMenu"), 2);

		Host.Click("Tasks");
		Host.Click("OpenGameTasks");
		Assert.Equal(1f, GC().Tasks[1].GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0f, GC().Tasks[0].GetComponent<CanvasGroup>().alpha);
		// Escape from the tasks screen, even with its game-tasks tab open, returns to the main
		// menu within one frame.
		Host.KeyUp(KeyCode.Escape);
		Host.Frame();
		Assert.Equal("MainMenu", GC().CurrentMenuName);
	}

	[Fact]
	public void EscapeOnTheMainMenuOpensOneExitPopupWhoseYesQuits()
	{
		Play.Start();
		// Two Escapes and a direct Back leave a single Exit dialog, whose button quits.
		Host.KeyUp(KeyCode.Escape);
		Host.Frame();
		Host.KeyUp(KeyCode.Escape);
		Host.Frame();
		GC().Back();
		Assert.Single(Dialogs());
		Assert.Equal("Exit", Dialogs()[0].name);
		Assert.Equal("Do you want to exit?", Dialogs()[0].DescTxt.text);
		Assert.False(Host.quit);
		Host.Click("DialogButton");
		Assert.True(Host.quit);
	}

	[Fact]
	public void PurchaseEnergyIsFullOrBuysOneForHundredCashOrLacksCash()
	{
		Play.Start();
		// With full energy, the purchase only reports Energy FULL. After UpdateEnergy(3), buying
		// with 150 cash spends 100 and saves 8 energy, a bar of 0.8. The remaining 50 cash is then
		// too little.
		GC().PurchaseEnergy();
		Assert.Equal("Energy FULL", Dialogs()[0].TitleTxt.text);
		Host.Click("DialogButton");
		Host.Frame();
		Assert.Empty(Dialogs());

		GC().UpdateEnergy(3);
		PlayerPrefs.SetInt("total_cash", 150);
		GC().PurchaseEnergy();
		Assert.Equal("Purchase Energy", Dialogs()[0].TitleTxt.text);
		Host.Click("DialogButton");
		Host.Frame();
		Assert.Equal(8, PlayerPrefs.GetInt("curr_energy"));
		Assert.Equal(50, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(0.8f, GC().energyBar.fillAmount, 3);

		GC().PurchaseEnergy();
		Assert.Equal("Insufficient Cash", Dialogs()[0].TitleTxt.text);
		Host.Click("DialogButton");
		Assert.Equal(8, PlayerPrefs.GetInt("curr_energy"));
	}

	[Fact]
	public void CurrenciesCountUpAndSaveOnlyAtTheEnd()
	{
		Play.Start();
		// The header counts up over frames. One frame in, cash shows 60 of 85 while the saved
		// totals are still 50 and 5. After a second, both header and PlayerPrefs hold 100 cash and
		// 8 gold.
		GC().UpdateCash(35);
		GC().UpdateGold(2);
		Host.Frame();
		Assert.Equal("60", Play.Text("Cash"));
		Assert.Equal(50, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal(5, PlayerPrefs.GetInt("total_gold"));
		GC().UpdateCash(15);
		GC().UpdateGold(1);
		Host.Wait(1);
		Assert.Equal(100, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal("100", Play.Text("Cash"));
		Assert.Equal(8, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal("8", Play.Text("Gold"));

		// A purchase above the balance is refused, and one equal to it succeeds, leaving 0.
		Assert.False(GC().buyFromCash(101));
		Assert.True(GC().buyFromCash(100));
		Assert.Equal("0", Play.Text("Cash"));
		Assert.False(GC().buyFromGold(9));
		Assert.True(GC().buyFromGold(8));
		Assert.Equal("0", Play.Text("Gold"));

		GC().UpdateLevel(1);
		Assert.Equal("Level 1 Up", Play.Text("Callback"));
		Assert.Equal("2", Play.Text("Level"));
		GC().UpdateScore(10);
		Assert.Equal("10", Play.Text("Score"));
		GC().UpdateEnergy(4);
		GC().EnergyAdd(5);
		Assert.Equal(7, PlayerPrefs.GetInt("curr_energy"));

		GC().NotEnoughGold();
		Assert.Equal("Insufficient Gold", Dialogs()[0].TitleTxt.text);
		// Answering the Insufficient Gold dialog opens the GameStore menu.
		Host.Click("DialogButton");
		Assert.Equal("GameStore", GC().CurrentMenuName);

		Host.Click("FreeCashButton");
		Assert.Equal("Canvas", GameObject.Find("FreeCash").transform.parent.name);
		Host.Click("OfferButton");
		Assert.True(GC().OfferPopUp.activeSelf);
		Host.Click("CloseOffer");
		Assert.False(GC().OfferPopUp.activeSelf);
	}

	[Fact]
	public void XpLevelUpCarriesTheSurplusOverAndReadsTheNextNeed()
	{
		Play.Start();
		// 120 xp against the level-1 need of 100 raises the level to 2 and keeps 20. Level 2 needs
		// 250, so the bar reads 20/250 = 0.08, and 100 more shows 120/250 at the same level.
		GC().UpdateXP(120);
		Assert.Equal(20, PlayerPrefs.GetInt("curr_xp"));
		Assert.Equal(2, PlayerPrefs.GetInt("curr_lvl"));
		Assert.Equal("20/250", Play.Text("Xp"));
		Assert.Equal(0.08f, GC().xpBar.fillAmount, 3);
		GC().UpdateXP(100);
		Assert.Equal("120/250", Play.Text("Xp"));
		Assert.Equal(2, PlayerPrefs.GetInt("curr_lvl"));

		// A saved level past PlayerLevels' table has no xp need.
		Play.Start(() => PlayerPrefs.SetInt("curr_lvl", 6));
		Assert.Equal("6", Play.Text("Level"));
	}

	static PlayerItems Shop(string name) { return GameObject.Find(name + "Shop").GetComponent<PlayerItems>(); }

	[Fact]
	public void WeaponShopBrowsesBuysWithCashOrGoldAndUsesAWeapon()
	{
		Play.Start();
		Assert.Equal("Revolver_AA", Play.Text("PistolName"));
		Assert.Equal("In Use", Play.Text("PistolActionText"));
		Host.Click("GunStore");
		Host.Wait(2.5f);
		Assert.Equal("Revolver_AA", Play.Text("PistolName"));
		Assert.Equal("In Use", Play.Text("PistolActionText"));
		// Prev on the first pistol stays there. Next shows Compact_Z at 40 cash, with bars of
		// 1.8/5 for reload time and 8/20 for clip size.
		Host.Click("PistolPrev");
		Assert.Equal("Revolver_AA", Play.Text("PistolName"));

		Host.Click("PistolNext");
		Assert.Equal("Compact_Z", Play.Text("PistolName"));
		Assert.Equal("40", Play.Text("PistolPrice"));
		Assert.Equal(1.8f / 5, Shop("Pistol").ReloadTimeBar.fillAmount, 3);
		Assert.Equal(8f / 20, Shop("Pistol").ClipSizeBar.fillAmount, 3);
		// The first Action buys the pistol, leaving 10 cash, and shows Use. The second puts it in
		// use, returns Revolver_AA to Purchased and puts Compact_Z in its place in the Weapons
		// list.
		Host.Click("PistolAction");
		Assert.Equal(10, PlayerPrefs.GetInt("total_cash"));
		Assert.Equal("Use", Play.Text("PistolActionText"));
		Host.Click("PistolAction");
		Assert.Equal("In Use", Play.Text("PistolActionText"));
		Assert.Equal("Purchased", PlayerPrefs.GetString("Revolver_AA_Status"));
		Assert.Equal("Compact_Z", Play.Text("Weapons"));

		// One Action on Golando_T40 leaves it Used with gold at 0, and it joins the pistol in the
		// Weapons list.
		Host.Click("ShotgunNext");
		Host.Click("ShotgunAction");
		Assert.Equal("Used", PlayerPrefs.GetString("Golando_T40_Status"));
		Assert.Equal(0, PlayerPrefs.GetInt("total_gold"));
		Assert.Equal("Compact_Z\nGolando_T40", Play.Text("Weapons"));

		Host.Click("ShotgunPrev");
		// Mujamo_8 is refused with the 10 cash left, and pistol item 2, Thundar_V2, with 0 gold,
		// so both stay Unpurchased.
		Host.Click("ShotgunAction");
		Assert.Equal("Insufficient Cash", Dialogs()[0].TitleTxt.text);
		Assert.Equal("Unpurchased", PlayerPrefs.GetString("Mujamo_8_Status"));
		Host.Click("DialogButton");
		Host.Frame();
		Shop("Pistol").OpenByItem(2);
		Shop("Pistol").PurchasingWeapon();
		Assert.Equal("Insufficient Gold", Dialogs()[0].TitleTxt.text);
		Assert.Equal("Unpurchased", PlayerPrefs.GetString("Thundar_V2_Status"));
	}

	[Fact]
	public void UseSwapsOnlyTheWeaponOfTheSameCategory()
	{
		Play.Start();
		PlayerPrefs.SetString("Golando_T40_Status", "Used");
		PlayerPrefs.SetString("Compact_Z_Status", "Purchased");
		Shop("Shotgun").OpenByItem(1);
		PlayerItems pistols = Shop("Pistol");
		pistols.OpenByItem(1);
		// Using Compact_Z swaps only the pistol. Revolver_AA goes back to Purchased, Golando_T40
		// stays Used, and the inventory holds the shotgun, then Compact_Z.
		pistols.UsingWeapon();
		Assert.Equal("Purchased", PlayerPrefs.GetString("Revolver_AA_Status"));
		Assert.Equal("Used", PlayerPrefs.GetString("Compact_Z_Status"));
		Assert.Equal("Used", PlayerPrefs.GetString("Golando_T40_Status"));
		Assert.Equal(new[] { "Golando_T40", "Compact_Z" }, InventorySystem.Instance.ListOfPlayerInventory.ConvertAll(i => i.getName()));

		// Saved with no weapon in use, the inventory starts empty.
		Play.Start(() => PlayerPrefs.SetString("Revolver_AA_Status", "Purchased"));
		// Using the shop's current item, Revolver_AA, makes it Used and the only entry in the
		// Weapons list.
		Shop("Pistol").UsingWeapon();
		Assert.Equal("Used", PlayerPrefs.GetString("Revolver_AA_Status"));
		Assert.Equal("Revolver_AA", Play.Text("Weapons"));
	}

	[Fact]
	public void UnlockAllPurchasesEveryWeaponButTheDefaultInUse()
	{
		Play.Start();
		// UnlockAll leaves the pistol shop on Revolver_AA, whose reload bar reads 2/5, and keeps
		// it Used. Every other listed weapon becomes Purchased.
		Shop("Pistol").UnlockAll();
		Shop("Shotgun").UnlockAll();
		Assert.Equal("Revolver_AA", Play.Text("PistolName"));
		Assert.Equal(2f / 5, Shop("Pistol").ReloadTimeBar.fillAmount, 3);
		Assert.Equal("Used", PlayerPrefs.GetString("Revolver_AA_Status"));
		foreach (string name in new[] { "Compact_Z", "Thundar_V2", "Mujamo_8", "Golando_T40" })
			Assert.Equal("Purchased", PlayerPrefs.GetString(name + "_Status"));
	}
}
