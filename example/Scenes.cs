/*
 * Builds each scene in code and registers the builders with Host by name. Preloader makes the
 * singletons that live on across loads. MainMenu makes the menu camera, canvas, menus, shops and
 * prefabs. Level makes the level data, checkpoints, enemy pool, player, weapons and end panels.
 * Objects come from the small helpers below, and several arrays here are paired by index with
 * others in this file, so their orders must stay in step.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zalrotro;

/// <summary>
/// Builds each scene as the Unity scene would hold it (blank placeholder art and sounds, fields set
/// as the inspector sets them, buttons wired as the scene wires them) and registers it by name.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Only the names are bound here; each builder runs when Host is asked to load that scene.
	/// </summary>
	public static void Register()
	{
		Host.AddScene("Preloader", Preloader);
		Host.AddScene("MainMenu", MainMenu);
		Host.AddScene("Level", Level);
	}

	// Small helpers to make the scene's objects.
	static GameObject Make(string name, Transform parent, Vector3 position = default(Vector3))
	{
		GameObject go = new GameObject(name);
		// Parenting does not keep the world position, so the position set next is local to the
		// parent, or world space when there is no parent.
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = position;
		return go;
	}
	static GameObject Ui(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// The RectTransform is added before parenting so the object sits under the canvas as a UI
		// element.
		go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}
	static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}
	static Image Picture(string name, Transform parent, float fill = 1)
	{
		Image image = Ui(name, parent).AddComponent<Image>();
		image.fillAmount = fill;
		return image;
	}
	static CanvasGroup Group(string name, Transform parent, float alpha, bool interactable = true)
	{
		CanvasGroup cg = Ui(name, parent).AddComponent<CanvasGroup>();
		cg.alpha = alpha;
		// One flag drives both, so a group made with interactable false neither takes input nor
		// blocks clicks.
		cg.interactable = cg.blocksRaycasts = interactable;
		return cg;
	}
	static Button Press(string name, Transform parent, params UnityAction[] actions)
	{
		Button button = Ui(name, parent).AddComponent<Button>();
		// Each button gets a child label reading "[name]", which is how it appears on screen.
		Label(name + "Label", button.transform, "[" + name + "]");
		// Listeners are added in argument order and run in that order, so a later action sees the
		// effects of an earlier one.
		foreach (UnityAction action in actions) button.onClick.AddListener(action);
		return button;
	}
	/// <summary>
	/// Blank, named placeholders stand in for the sound and art assets.
	/// </summary>
	static AudioClip Sound(string name) { return new AudioClip { name = name }; }
	static Sprite Art(string name) { return new Sprite { name = name }; }

	static void Preloader()
	{
		Make("Initializer", null).AddComponent<Initializer>();
		// The IntegrationManager and InventorySystem derive from Singleton, whose Awake keeps them
		// across scene loads and destroys any later copy.
		IntegrationManager manager = Make("IntegrationManager", null).AddComponent<IntegrationManager>();
		manager.hasServices = true;
		manager.hasInappPurchases = true;
		Make("InventorySystem", null).AddComponent<InventorySystem>();
	}

	/// <summary>
	/// The index is the menu's identity: entry i has view point i and menu i. Index 0 gets no Back
	/// button, index 2 holds the tasks and index 3 the gun shops.
	/// </summary>
	static readonly string[] MenuNames = { "MainMenu", "MissionSelection", "Tasks", "GunStore", "PlayerStore", "InventorySelection", "MoreGames", "GameStore", "Settings" };

	static void MainMenu()
	{
		GameController gc = Make("GameController", null).AddComponent<GameController>();
		// The menu camera and the default camera point both start at (0, 2, -10).
		gc.CameraLookMenu = Make("MenuCamera", null, new Vector3(0, 2, -10)).AddComponent<Camera>().transform;
		gc.CameraDefaultaPos = Make("CameraDefault", null, new Vector3(0, 2, -10)).transform;
		Transform viewPoints = Make("CameraViewPoints", null).transform;
		gc.cameraViewPoint = new GameObject[MenuNames.Length];
		for (int i = 0; i < MenuNames.Length; i++)
		{
			// View point i sits at x = 3i and turns 10i degrees. For example, Settings (i = 8) is
			// at (24, 2, -6), facing 80 degrees.
			gc.cameraViewPoint[i] = Make(MenuNames[i], viewPoints, new Vector3(i * 3, 2, -6));
			gc.cameraViewPoint[i].transform.rotation = Quaternion.Euler(0, i * 10, 0);
		}
		Make("GameDataReader", null).AddComponent<GameDataReader>();

		Transform canvas = Ui("Canvas", null).transform;
		gc.CanvasParent = canvas.gameObject;
		Transform header = Ui("Header", canvas).transform;
		gc.lvlTxt = Label("Level", header);
		gc.xpText = Label("Xp", header);
		gc.xpBar = Picture("XpBar", header);
		gc.energyBar = Picture("EnergyBar", header);
		Press("PurchaseEnergy", header, gc.PurchaseEnergy);
		gc.cashTxt = Label("Cash", header);
		gc.goldTxt = Label("Gold", header);
		gc.scoreTxt = Label("Score", header);
		gc.callback = Label("Callback", header);
		Press("FreeCashButton", header, gc.freeCashButton);
		Press("OfferButton", header, () => gc.showOfferPopup(true));

		gc.Menues = new GameObject[MenuNames.Length];
		Transform[] menus = new Transform[MenuNames.Length];
		for (int i = 0; i < MenuNames.Length; i++)
		{
			// Every menu starts hidden: alpha 0 and not interactable.
			menus[i] = Group(MenuNames[i], canvas, 0, false).transform;
			gc.Menues[i] = menus[i].gameObject;
			Label("Title", menus[i], MenuNames[i]);
			if (i > 0) Press("Back", menus[i], gc.Back);
		}
		GamePlayInventory inventory = Ui("GamePlayInventory", menus[0]).AddComponent<GamePlayInventory>();
		inventory.WeaponsTxt = Label("Weapons", inventory.transform);
		// Both task groups sit inside the Tasks menu with alpha 0, but they stay interactable.
		gc.Tasks = new GameObject[] { Group("DailyTasks", menus[2], 0).gameObject, Group("GameTasks", menus[2], 0).gameObject };
		foreach (GameObject task in gc.Tasks)
		{
			Label("TaskText", task.transform, task.name + ": kill 5 chiefs");
			// Each button captures its own task name, so "OpenDailyTasks" calls
			// OpenTask("DailyTasks").
			string taskName = task.name;
			Press("Open" + taskName, menus[2], () => gc.OpenTask(taskName));
		}

		Transform store = menus[3];
		// Pistols are marked primary and shotguns are not. Prices read as cash unless the gold
		// flag is set: Revolver_AA is free, and Thundar_V2 costs 10 gold.
		PlayerItems pistols = Shop("Pistol", store, true, Weapon("Revolver_AA", "Pistol", 0, false, 20, 2, 6), Weapon("Compact_Z", "Pistol", 40, false, 30, 1.8f, 8), Weapon("Thundar_V2", "Pistol", 10, true, 45, 1.5f, 10));
		PlayerItems shotguns = Shop("Shotgun", store, false, Weapon("Mujamo_8", "Shotgun", 60, false, 60, 2.5f, 4), Weapon("Golando_T40", "Shotgun", 5, true, 80, 2.2f, 6));
		// The loop starts at 1, so the main menu gets one button for each other menu but none for
		// itself.
		for (int i = 1; i < MenuNames.Length; i++)
		{
			// This copy is needed because a for loop's variable is shared by all iterations.
			// Lambdas capturing i would all see MenuNames.Length and index past the end.
			string menuName = MenuNames[i];
			// The GunStore button opens the menu first, then moves each shop to its selected item,
			// in that listener order.
			if (menuName == "GunStore")
				Press(menuName, menus[0], () => gc.OpenMenu(menuName), () => pistols.OpenByItem(pistols.selectedItemIndex), () => shotguns.OpenByItem(shotguns.selectedItemIndex));
			else
				Press(menuName, menus[0], () => gc.OpenMenu(menuName));
		}

		gc.OfferPopUp = Ui("OfferPopUp", canvas);
		Label("OfferText", gc.OfferPopUp.transform, "Starter pack: 500 cash and 20 gold");
		Press("CloseOffer", gc.OfferPopUp.transform, () => gc.showOfferPopup(false));
		// The offer popup is built in full and then deactivated. Its two buttons call
		// showOfferPopup with true or false.
		gc.OfferPopUp.SetActive(false);

		GameObject dialog = Host.Prefab(Ui("DialogBox", null));
		DialogBox box = dialog.AddComponent<DialogBox>();
		box.TitleTxt = Label("DialogTitle", dialog.transform);
		box.DescTxt = Label("DialogText", dialog.transform);
		// The accept button is made without listeners, and its own label is added beside the
		// default "[DialogButton]" one.
		box.AcceptBtn = Press("DialogButton", dialog.transform);
		box.BtnTxt = Label("DialogButtonText", box.AcceptBtn.transform);
		gc.popup = dialog;
		gc.FreeCash = Host.Prefab(Ui("FreeCash", null));
		Label("FreeCashText", gc.FreeCash.transform, "Watch a video to get free cash");
		gc.GameUp = Host.Prefab(Ui("GameUp", null));
		// Both end prefabs carry a GameOver component pointing back at this GameController.
		gc.GameUp.AddComponent<GameOver>().GameC = gc;
		Label("GameUpText", gc.GameUp.transform, "Mission complete");
		gc.GameOver = Host.Prefab(Ui("GameOver", null));
		gc.GameOver.AddComponent<GameOver>().GameC = gc;
		Label("GameOverText", gc.GameOver.transform, "Mission failed");
	}

	/// <summary>
	/// Each stat is a one-entry Upgrades with its own totalValue, and both upgrade steps cost 20
	/// and 40. Reload and clip numbers equal the matching Gun calls in Player: Revolver_AA here has
	/// reload 2 and clip 6, as Gun&lt;Pistol&gt; gets 6 and 2. Change both together.
	/// </summary>
	static PlayerItems.CombatWeapons Weapon(string name, string category, int price, bool gold, float damage, float reload, float clip)
	{
		PlayerItems.CombatWeapons w = new PlayerItems.CombatWeapons();
		w.Name = name;
		w.Category = category;
		w.Display = Art(name);
		w.PurchasePrice = price;
		w.PurchaseFromGold = gold;
		w.UpgradePrices = new int[] { 20, 40 };
		w.Damage = new PlayerItems.Upgrades { totalValue = 100, Values = new float[] { damage } };
		w.Stability = new PlayerItems.Upgrades { totalValue = 100, Values = new float[] { 50 } };
		w.Quality = new PlayerItems.Upgrades { totalValue = 100, Values = new float[] { 40 } };
		w.ReloadTime = new PlayerItems.Upgrades { totalValue = 5, Values = new float[] { reload } };
		w.ClipSize = new PlayerItems.Upgrades { totalValue = 20, Values = new float[] { clip } };
		return w;
	}

	/// <summary>
	/// One Toggle page is made per weapon under the scroller's content, in weapon order, so page i
	/// and Items[i] both stand for myItems[i].
	/// </summary>
	static PlayerItems Shop(string prefix, Transform parent, bool primary, params PlayerItems.CombatWeapons[] weapons)
	{
		Transform page = Ui(prefix + "Shop", parent).transform;
		PlayerItems items = page.gameObject.AddComponent<PlayerItems>();
		items.PRIMARY = primary;
		items.myItems = weapons;
		items.Scroller = Ui(prefix + "Scroll", page).AddComponent<ScrollSnapRect>();
		items.Scroller.content = Ui(prefix + "Pages", items.Scroller.transform).transform;
		items.TglGroup = items.Scroller.gameObject.AddComponent<ToggleGroup>();
		items.Items = new Toggle[weapons.Length];
		for (int i = 0; i < weapons.Length; i++)
			items.Items[i] = Ui(weapons[i].Name + "Page", items.Scroller.content).AddComponent<Toggle>();
		items.ItemNameTxt = Label(prefix + "Name", page);
		items.CatNameTxt = Label(prefix + "Category", page);
		items.ItemIcon = Picture(prefix + "Icon", page);
		items.DamageBar = Picture(prefix + "Damage", page);
		items.StabiltyBar = Picture(prefix + "Stability", page);
		items.QualityBar = Picture(prefix + "Quality", page);
		items.ReloadTimeBar = Picture(prefix + "ReloadTime", page);
		items.ClipSizeBar = Picture(prefix + "ClipSize", page);
		items.sp_Gold = Art("Gold");
		items.sp_Cash = Art("Cash");
		items.priceIcon = Picture(prefix + "PriceIcon", page);
		items.priceTXT = Label(prefix + "Price", page);
		items.ActionButton = Press(prefix + "Action", page);
		items.ActionBtnTxt = Label(prefix + "ActionText", items.ActionButton.transform);
		// Next and Prev are wired to the shop's own item stepping. The Action button is left
		// without listeners.
		Press(prefix + "Next", page, items.NextItem);
		Press(prefix + "Prev", page, items.PrevItem);
		return items;
	}

	/// <summary>The cut scene's clip: its event at the end calls SceneEnded.</summary>
	public class CutSceneClip : MonoBehaviour
	{
		/// <summary>
		/// Seconds from enabling the clip to calling SceneEnded.
		/// </summary>
		public float length = 3f;
		/// <summary>
		/// The timer starts each time the object is enabled, so the cut scene, made inactive in
		/// Level, starts it when activated.
		/// </summary>
		void OnEnable() { Invoke("ClipEnded", length); }
		void ClipEnded() { FindObjectOfType<GamePlayController>().SceneEnded(); }
	}

	static void Level()
	{
		LevelDesign design = Make("LevelDesign", null).AddComponent<LevelDesign>();
		design.Cash = 100;
		design.Gold = 2;
		// The same cash, gold and XP are set for every level of this scene.
		design.Xp = 40;
		// 15 levels, as GameCompleted.Next counts: odd ones the street, even ones the chief.
		design.LevelSettings = new LevelDesign.DesignOfLevel[15];
		// Index 0, 2, 4 … is the street setup and the rest the chief. There are three checkpoints
		// (indices 0 to 2) and one cut scene (index 0); the StartPoint, maxCheckpoints and
		// indexOfScene values here all fall within those.
		for (int i = 0; i < 15; i++)
			design.LevelSettings[i] = i % 2 == 0
				? new LevelDesign.DesignOfLevel { Objective = "Clear the street", StartPoint = 0, maxCheckpoints = 2 }
				: new LevelDesign.DesignOfLevel { Objective = "Take out the chief", StartPoint = 2, maxCheckpoints = 1, Scenerio = true, indexOfScene = 0 };

		LevelController levels = Make("LevelController", null).AddComponent<LevelController>();
		Transform spawns = Make("SpawnPoints", null).transform;
		// Aim offsets of 1.75 and 1.0 equal the heights of a soldier's head and body colliders in
		// Soldier.
		levels.AllCheckPoints = new CheckPoints[] {
			CheckPoint("Street", Wave(Enemy(spawns, 0, new Vector3(0, 0, 10), 1.0f)), Wave(Enemy(spawns, 1, new Vector3(-1, 0, 11), 1.0f))),
			CheckPoint("Alley", Wave(Enemy(spawns, 0, new Vector3(2, 0, 22), 1.75f)), Wave(Enemy(spawns, 0, new Vector3(1, 0, 21), 1.0f))),
			CheckPoint("Yard", Wave(Enemy(spawns, 0, new Vector3(0, 0, 30), 1.75f))) };

		Transform pool = Make("EnemyPool", null).transform;
		pool.gameObject.AddComponent<EnemyPoolController>();
		Transform soldiers = Make("Soldiers", pool).transform;
		// The pool holds three soldiers and one hostage, all made inactive by Soldier.
		for (int i = 1; i <= 3; i++) Soldier("Soldier_" + i, soldiers, false);
		Soldier("Hostage_1", Make("Hostages", pool).transform, true);

		Transform canvas = Ui("Canvas", null).transform;
		PlayerShootController player = Player(canvas);

		GamePlayController gpc = Make("GamePlayController", null).AddComponent<GamePlayController>();
		gpc.gameObject.AddComponent<AudioSource>();
		gpc.totalHealth = 3;
		gpc.healthSprite = Art("Health");
		gpc.LevelFailedSound = Sound("LevelFailed");
		gpc.LevelFailedDialogue = Sound("LevelFailedDialogue");
		gpc.LevelComletedSound = Sound("LevelCompleted");
		gpc.HitPointTxt = Label("HitPoint", canvas);
		// The hit-point text exists but starts disabled.
		gpc.HitPointTxt.enabled = false;
		gpc.bonusCashTxt = Label("BonusCash", canvas, "0");
		gpc.healthPack = Ui("HealthPack", canvas).transform;
		// All three crack images start with a fill of 0, so none show.
		gpc.MainCrack = Picture("MainCrack", canvas, 0);
		gpc.UpperCrack = Picture("UpperCrack", canvas, 0);
		gpc.LowerCrack = Picture("LowerCrack", canvas, 0);
		Press("Pause", canvas, gpc.GamePaused);

		GameObject loading = Host.Prefab(Ui("Loading", null));
		loading.AddComponent<Loading>();
		Label("LoadingText", loading.transform, "Loading...");
		// Only the GameCompleted panel gets GameOver set to true; all three panels start hidden
		// and share the same loading prefab.
		gpc.GameCompletedPanel = Panel("GameCompleted", canvas, true, loading, player);
		gpc.GameFailedPanel = Panel("GameOver", canvas, false, loading, player);
		gpc.GamePausedPanel = Panel("PauseMenu", canvas, false, loading, player);
		gpc.warningPanel = Group("Warning", gpc.GameFailedPanel.transform, 1);
		gpc.watchVideoWarning = Picture("WarningFill", gpc.warningPanel.transform);
		gpc.warningTxtTimer = Label("WarningTimer", gpc.warningPanel.transform);

		GameObject cutScene = Make("CutScene0", null);
		cutScene.AddComponent<CutSceneManager>();
		cutScene.AddComponent<CutSceneClip>();
		Label("CutSceneText", cutScene.transform, "(cut scene: the chief is taken away)");
		// The cut scene is inactive here so its CutSceneClip timer doesn't start until the object
		// is activated.
		cutScene.SetActive(false);
		gpc.CutScenes = new GameObject[] { cutScene };

		PlayerDamage damage = Make("PlayerDamage", null).AddComponent<PlayerDamage>();
		damage.HealthBar = Picture("PlayerHealth", canvas);
		damage.bloodEffect = Picture("Blood", canvas);
		// The blood image starts red with alpha 0, so it is invisible.
		damage.bloodEffect.color = new Color(1, 0, 0, 0);
	}

	static CheckPoints CheckPoint(string name, params Wave[] waves) { return new CheckPoints { Name = name, AllWaves = waves }; }
	static Wave Wave(params EnemyPoint[] enemies) { return new Wave { AllEnemies = enemies }; }
	static EnemyPoint Enemy(Transform spawns, int type, Vector3 position, float aimOffset)
	{
		// Spawns are named by the current child count, and C# evaluates arguments left to right.
		// The first Enemy call above makes "Spawn_0" and the fifth makes "Spawn_4".
		Transform pose = Make("Spawn_" + spawns.childCount, spawns, position).transform;
		// A yaw of 180 degrees faces negative z, back toward the player's waypoints at z 0 to 20.
		pose.rotation = Quaternion.Euler(0, 180, 0);
		return new EnemyPoint { StartPose = pose, EnemyType = type, TargetFOV = 30, AimPositionOffset = aimOffset };
	}

	static void Soldier(string name, Transform parent, bool hostage)
	{
		GameObject go = Make(name, parent);
		EnemyShooter enemy = go.AddComponent<EnemyShooter>();
		enemy.Anim = go.AddComponent<Animator>();
		go.AddComponent<AudioSource>();
		enemy.Hostage = hostage;
		// Hostages use Stand_ShakeHand and everyone else StandupAim. Male and female sound arrays
		// are one shared array.
		enemy.TYPE_OF_SHOOTER = hostage ? EnemyShooter.Category.Stand_ShakeHand : EnemyShooter.Category.StandupAim;
		enemy.FireClip = Sound("EnemyFire");
		enemy.MaleSounds = enemy.FemaleSounds = new AudioClip[] { Sound("Shout") };
		enemy.HostageSounds = new AudioClip[] { Sound("Help") };
		enemy.MaleSoundsDead = enemy.FemaleSoundsDead = new AudioClip[] { Sound("Dying") };
		enemy.Muzzle = Make("Muzzle", go.transform, new Vector3(0.3f, 1.4f, 0.4f));
		enemy.MiddleBone = Make("MiddleBone", go.transform, new Vector3(0, 1, 0));
		enemy.MiddleBone.AddComponent<Rigidbody>();
		SphereCollider head = Make("Head", go.transform, new Vector3(0, 1.75f, 0)).AddComponent<SphereCollider>();
		head.radius = 0.15f;
		head.tag = "EnemyHead";
		// Head and body each carry a HitPoint pointing at the same EnemyShooter, and they differ
		// only by tag and collider shape.
		head.gameObject.AddComponent<HitPoint>().MyParent = enemy;
		BoxCollider body = Make("Body", go.transform, new Vector3(0, 1.0f, 0)).AddComponent<BoxCollider>();
		body.size = new Vector3(0.6f, 1.2f, 0.4f);
		body.tag = "EnemyBody";
		body.gameObject.AddComponent<HitPoint>().MyParent = enemy;
		body.gameObject.AddComponent<Rigidbody>();
		// Made inactive, like every pooled soldier and hostage.
		go.SetActive(false);
	}

	static Guns Gun<T>(string name, Transform parent, Transform ui, int clip, float reload) where T : Guns
	{
		// T chooses the gun class, Pistol or Shotgun, while the rest of the setup is shared.
		Guns gun = Make(name, parent).AddComponent<T>();
		gun.gameObject.AddComponent<AudioSource>();
		gun.Name = name;
		gun.Icon = Art(name);
		gun.ClipSize = clip;
		gun.ReloadTime = reload;
		gun.FireClip = Sound("Fire");
		gun.ReloadClip = Sound("Reload");
		gun.EmptyClip = Sound("Empty");
		gun.BulletUI = Ui(name + "Bullets", ui);
		gun.BulletFiller = Picture(name + "Filler", gun.BulletUI.transform);
		// Each gun's bullet display is built under the canvas and starts inactive.
		gun.BulletUI.SetActive(false);
		return gun;
	}

	static PlayerShootController Player(Transform canvas)
	{
		// The weapons come first, so that their Start reads the inventory before the player's.
		Transform weapons = Make("Weapons", null).transform;
		GameObject pistols = Make("PistolWeapons", weapons);
		GameObject shotguns = Make("ShotgunWeapons", weapons);
		// Gun order under each parent is the same as the weapon order passed to Shop in MainMenu.
		Gun<Pistol>("Revolver_AA", pistols.transform, canvas, 6, 2);
		Gun<Pistol>("Compact_Z", pistols.transform, canvas, 8, 1.8f);
		Gun<Pistol>("Thundar_V2", pistols.transform, canvas, 10, 1.5f);
		Gun<Shotgun>("Mujamo_8", shotguns.transform, canvas, 4, 2.5f);
		Gun<Shotgun>("Golando_T40", shotguns.transform, canvas, 6, 2.2f);

		Transform path = Make("Waypoints", null).transform;
		GameObject go = Make("Player", null);
		hoMove mover = go.AddComponent<hoMove>();
		// Three waypoints run along z at 0, 10 and 20.
		mover.waypoints = new Transform[] { Make("Waypoint_0", path).transform, Make("Waypoint_1", path, new Vector3(0, 0, 10)).transform, Make("Waypoint_2", path, new Vector3(0, 0, 20)).transform };
		PlayerShootController player = go.AddComponent<PlayerShootController>();
		// Reaching any waypoint calls the player's Pause.
		mover.onWaypointReached.AddListener(player.Pause);
		go.AddComponent<AudioSource>();
		player.PistolWeapons = pistols;
		player.ShotgunWeapons = shotguns;
		player.ReloadAlert = Sound("ReloadAlert");
		player.HitEffect = Host.Prefab(Make("HitEffect", null));
		player.bulletsRemaining = Label("BulletsRemaining", canvas);
		player.reloadFillerTxt = Label("ReloadTime", canvas);
		player.gunName = Label("GunName", canvas);
		player.primaryWeaponIcon = Picture("PrimaryWeapon", canvas);
		player.SecondaryWeaponObj = Group("SecondaryWeapon", canvas, 0);
		player.secondaryWeaponIcon = Picture("SecondaryWeaponIcon", player.SecondaryWeaponObj.transform);
		player.SwitchWeaponBtn = Press("Switch", canvas, player.SwitchWeapon).gameObject;
		Press("Reload", canvas, player.ReloadMyWeapon);

		GameObject cam = Make("PlayerCamera", go.transform, new Vector3(0, 1.6f, 0));
		// The "MainCamera" tag lets Camera.main find this camera. It is a child of the player at
		// eye height 1.6.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		CameraAutoAiming aim = cam.AddComponent<CameraAutoAiming>();
		aim.PlayerDead = Sound("PlayerDead");
		// The aim point starts at alpha 0. Program.Show prints its position.
		aim.AimPoint = Group("AimPoint", canvas, 0);
		aim.Pointer = Picture("Pointer", aim.AimPoint.transform);
		aim.Rotator = Picture("Rotator", aim.AimPoint.transform);
		aim.Filler_1 = Picture("Filler_1", aim.AimPoint.transform, 0);
		aim.Filler_2 = Picture("Filler_2", aim.AimPoint.transform, 0);
		aim.PlayerDamageEffect = Group("DamageEffect", canvas, 0);
		aim.HeroModelPlayer = Make("DeadHero", null);
		aim.HeroModelPlayer.AddComponent<RagdollForce>().powerPush = 5;
		aim.MiddleBoneRig = Make("HeroMiddleBone", aim.HeroModelPlayer.transform, new Vector3(0, -0.8f, 0.5f)).AddComponent<Rigidbody>();
		Make("HeroHead", aim.HeroModelPlayer.transform, new Vector3(0, -0.2f, 0.5f)).AddComponent<Rigidbody>();
		// The dead-hero ragdoll, with its two rigidbodies, starts inactive.
		aim.HeroModelPlayer.SetActive(false);

		Ui("ShootPanel", canvas).AddComponent<PlayerCanvasShooter>();
		return player;
	}

	static CanvasGroup Panel(string menuName, Transform canvas, bool gameOver, GameObject loading, PlayerShootController player)
	{
		// Each panel starts hidden and non-interactable.
		CanvasGroup cg = Group(menuName + "Panel", canvas, 0, false);
		GameCompleted panel = cg.gameObject.AddComponent<GameCompleted>();
		panel.GameOver = gameOver;
		panel.LoadingPrefab = loading;
		panel.CanvasParent = canvas.gameObject;
		panel.LevelCashTxt = Label("LevelCash", cg.transform);
		panel.BonusCashTxt = Label("BonusCash", cg.transform);
		panel.LevelGoldTxt = Label("LevelGold", cg.transform);
		panel.LevelXpTxt = Label("LevelXp", cg.transform);
		panel.videoCallBack = Label("VideoCallBack", cg.transform);
		panel.TipTxt = Label("Tip", cg.transform);
		// UpdateRewards runs before Home (and before Next below), following listener order, with
		// the panel's menu name.
		panel.HomeBtn = Press("Home", cg.transform, () => panel.UpdateRewards(menuName), panel.Home).gameObject;
		panel.NextBtn = Press("Next", cg.transform, () => panel.UpdateRewards(menuName), panel.Next).gameObject;
		panel.watchVideoBtn = Press("WatchVideo", cg.transform, panel.WatchVideo).gameObject;
		// The pause panel gets Resume; the completed and failed panels get Replay.
		if (menuName == "PauseMenu") Press("Resume", cg.transform, panel.Resume);
		else Press("Replay", cg.transform, panel.Replay);
		return cg;
	}
}
