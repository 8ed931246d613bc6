/*
 * Runs the main menu and the header stats. Gold, cash, energy, XP, level and score are kept in
 * PlayerPrefs and shown in UI texts and fill bars. Start adds any missing prefs, loads the XP
 * target for the saved level from a Resources XML asset, opens the main menu and refreshes each
 * header value. It then shows a result popup if the saved GameStatus asks for one. Stat changes
 * from outside go through the Update*, buyFrom* and EnergyAdd methods, which all end in
 * setHeaderUI. FixedUpdate runs the animated cash and gold counters, Escape handling, and the
 * camera and CanvasGroup fades that OpenMenu starts through shared fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using UnityEngine.Advertisements;
using Zalrotro;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Written by UpdateLevel as "Level " plus the delta it was given, not the resulting level.
	/// </summary>
	public Text callback;
	/// <summary>
	/// Prefab carrying a DialogBox; every dialog here (exit, energy purchase, insufficient funds)
	/// is an instance of it.
	/// </summary>
	public GameObject popup;
	public GameObject CanvasParent;
	public GameObject OfferPopUp;

	[Space(10)][Header ("	UI Level & XP ")]
	public Text lvlTxt;
	/// <summary>
	/// Cache of the curr_lvl pref, refreshed only when setHeaderUI runs its "lvl" branch.
	/// </summary>
	public int currentLvl;
		public Text xpText;
		public int currentXp;
		/// <summary>
		/// Copied from xpNeeded each time XP is shown; it is the divisor for the XP bar fill.
		/// </summary>
		public int nextTargetXp;
		public Image xpBar;


	[Space(10)][Header ("	UI Energy ")]
	public int currentEnergy;
	public int TotalEnergy;
	public Image energyBar;

	[Space(10)][Header ("	UI Assets ")]
	public Text goldTxt;
	public Text cashTxt,scoreTxt;

	[Space(10)][Header ("	UI Menues ")]
	public GameObject GameUp;
	public GameObject GameOver;
	public GameObject[] Tasks;
	public GameObject[] Menues;
	public GameObject FreeCash;

	// Internal Values
	public int xpNeeded;
	/// <summary>
	/// Taken from the player_level child of the same XML entry that supplies xpNeeded.
	/// </summary>
	public int levelNo;
	// Camera
	public float timeToReachfrom;
	/// <summary>
	/// Duration of the move toward a menu viewpoint. Progress is elapsed time divided by this
	/// value.
	/// </summary>
	public float timeToReach = 2f;
	/// <summary>
	/// The return-to-default phase ends once elapsed time reaches a third of this value. With 2 it
	/// lasts about 0.67 s.
	/// </summary>
	public float timeToReachDefault = 2f;
	public Transform CameraLookMenu;
	public Transform CameraDefaultaPos;
	/// <summary>
	/// Set by OpenMenu when the menu changes and cleared by FixedUpdate once the viewpoint move has
	/// run its full time.
	/// </summary>
	public bool isReached;
	/// <summary>
	/// First phase of a two-phase transition: the camera heads to CameraDefaultaPos before going to
	/// the menu's viewpoint.
	/// </summary>
	public bool isOnDefault = true;
	/// <summary>
	/// Found by comparing each object's name with CurrentMenuName, so viewpoint objects must be
	/// named exactly like their menus.
	/// </summary>
	public GameObject [] cameraViewPoint;
	/// <summary>
	/// When true, a menu change first passes through the default camera pose. When false, the
	/// camera goes straight to the viewpoint.
	/// </summary>
	public bool goToDefault = true;

	public string CurrentMenuName = string.Empty;

	/// <summary>
	/// Every popup in this class is parented here with worldPositionStays false, so it keeps its
	/// prefab's local layout inside the canvas.
	/// </summary>
	public Transform getParentForPopup()
	{
		return CanvasParent.transform;
	}


	public void showOfferPopup(bool active)
	{
		OfferPopUp.SetActive(active);
	}

	/// <summary>
	/// Only the entry named "xp_" plus the saved level is read, e.g. "xp_3" for level 3. Call it
	/// again after curr_lvl changes. If no entry matches, xpNeeded and levelNo keep their previous
	/// values.
	/// </summary>
	private void readingXmlData(string file)
	{
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, loading does not fetch external DTDs or entities.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(file);
		// The entries are the children of the last child of the document's last node.
		XmlNode totalData = xmlDoc.LastChild.LastChild;
		int dataLength = totalData.ChildNodes.Count;
		for (int i = 0; i < dataLength; i++) 
		{
			XmlNode data = totalData.ChildNodes.Item (i);
			if(data.Name.Equals("xp_"+PlayerPrefs.GetInt("curr_lvl").ToString()))
			{
				for (int j = 0; j < data.ChildNodes.Count; j++) 
				{
					XmlNode myData = data.ChildNodes.Item (j);
					if (myData.Name == "xp_need")
						xpNeeded = int.Parse (myData.InnerText);
					else if (myData.Name == "player_level")
						levelNo = int.Parse (myData.InnerText);
				}
			}
		}
	}

	string GetiPhoneDocumentsPath()
	{
		// Start of by getting the application path.
		string path = Application.dataPath;

		// Chop off the last 5 chars. It will always by "/Data"
		path = path.Substring( 0, path.Length - 5 );

		// Chop off the last dir, up to the slash.
		path = path.Substring( 0, path.LastIndexOf( '/' ) );
		// Worked example: "/a/b/App.app/Data" becomes "/a/b/App.app", then "/a/b", and the method
		// returns "/a/b/Documents".
		return path + "/Documents";
	}

//Button Pressed
	public void freeCashButton()
	{
		// The FreeCash prefab is parented under the popup canvas and renamed so it no longer
		// carries the "(Clone)" suffix.
		GameObject go = Instantiate (FreeCash);
		go.GetComponent<RectTransform> ().SetParent (getParentForPopup (), false);
		go.name = "FreeCash";
	}

	/// <summary>
	/// Only missing keys are written, so saved progress is kept. This must run before
	/// readingXmlData, since GetInt returns 0 for a missing curr_lvl and the lookup would then
	/// search for "xp_0".
	/// </summary>
	void setDefaultGamePrefs()
	{
		// Gold
		if (!PlayerPrefs.HasKey ("total_gold")) 
		{
			PlayerPrefs.SetInt ("total_gold", 5);
		}
		// Cash
		if (!PlayerPrefs.HasKey ("total_cash")) 
		{
			PlayerPrefs.SetInt ("total_cash", 50);
		}
		// Energy
		if (!PlayerPrefs.HasKey ("total_energy")) 
		{
			PlayerPrefs.SetInt ("total_energy", 10);
		}
		if (!PlayerPrefs.HasKey ("curr_energy")) 
		{
			PlayerPrefs.SetInt ("curr_energy", 10);
		}
		// XP
		if (!PlayerPrefs.HasKey ("curr_xp")) 
		{
			PlayerPrefs.SetInt ("curr_xp", 0);
		}
		// Level
		if (!PlayerPrefs.HasKey ("curr_lvl")) 
		{
			PlayerPrefs.SetInt ("curr_lvl", 1);
		}


	}

	/// <summary>
	/// type picks the stat and value is a delta. Passing 0 only refreshes the display. Energy
	/// subtracts its value while every other stat adds it, and an unknown type does nothing.
	/// </summary>
	void setHeaderUI(string type,int value)
	{
		// LEVEL
		if (type == "lvl") 
		{
			PlayerPrefs.SetInt ("curr_lvl", PlayerPrefs.GetInt ("curr_lvl") + value);
			currentLvl = PlayerPrefs.GetInt ("curr_lvl");
			lvlTxt.text = currentLvl.ToString ();
		}
		// XP
		if (type == "xp") 
		{
			PlayerPrefs.SetInt ("curr_xp", PlayerPrefs.GetInt ("curr_xp") + value);
			currentXp = PlayerPrefs.GetInt ("curr_xp");
			// nextTargetXp comes from xpNeeded, so readingXmlData has to run first. If xpNeeded is
			// 0 (no entry for the level), the fill is a division by zero in float, and no level-up
			// is checked.
			nextTargetXp = xpNeeded;
			xpText.text = currentXp.ToString () + "/" + nextTargetXp.ToString ();
			xpBar.fillAmount = (currentXp*1f / nextTargetXp);

			// Worked example: target 100, XP 90, +30 gives 120. The leftover 20 is saved and shown
			// against the old target. The level then rises by one and the table is reread for the
			// new level.
			if (nextTargetXp > 0 && currentXp >= nextTargetXp) {
				int left = currentXp - nextTargetXp;
				PlayerPrefs.SetInt ("curr_xp", left);
				currentXp = PlayerPrefs.GetInt ("curr_xp");
				setHeaderUI ("xp", 0);
				// The level must be incremented before the XML is reread, because readingXmlData
				// looks up the entry for the level currently saved.
				setHeaderUI ("lvl", 1);
				TextAsset userData = Resources.Load ("CustomData/PlayerLevels") as TextAsset;
				readingXmlData (userData.text);
				nextTargetXp = xpNeeded;
				xpText.text = currentXp.ToString () + "/" + nextTargetXp.ToString ();
				xpBar.fillAmount = (currentXp*1f / nextTargetXp);
			}


		}
		// GOLD
		if (type == "gold") 
		{
			PlayerPrefs.SetInt ("total_gold", PlayerPrefs.GetInt ("total_gold") + value);
			goldTxt.text = PlayerPrefs.GetInt ("total_gold").ToString ();
		}
		// CASH
		if (type == "cash") 
		{
			PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") + value);
			cashTxt.text = PlayerPrefs.GetInt ("total_cash").ToString ();

		}
		// ENERGY
		if (type == "energy") 
		{
			// value is energy spent: 3 with value 1 leaves 2.
			PlayerPrefs.SetInt ("curr_energy", PlayerPrefs.GetInt ("curr_energy") - value);
			currentEnergy = PlayerPrefs.GetInt ("curr_energy");
			TotalEnergy = PlayerPrefs.GetInt ("total_energy");
			// Going below zero refills the saved energy to a fixed 10, not to total_energy, then
			// runs the branch again to redraw.
			if (currentEnergy < 0) {
				PlayerPrefs.SetInt ("curr_energy", 10);
				currentEnergy = PlayerPrefs.GetInt ("curr_energy");
				setHeaderUI ("energy", 0);
			}
			// Fill is current over total, e.g. 7 of 10 gives 0.7.
			energyBar.fillAmount = (currentEnergy*1f / TotalEnergy);
		}
		// SCORE
		if (type == "score") 
		{
			// player_score is not seeded by setDefaultGamePrefs; GetInt returns 0 until it is
			// first written.
			PlayerPrefs.SetInt ("player_score", PlayerPrefs.GetInt ("player_score") + value);
			scoreTxt.text = PlayerPrefs.GetInt ("player_score").ToString ();
		}

	}

	void Start () {
		setDefaultGamePrefs ();
		TextAsset userData = Resources.Load ("CustomData/PlayerLevels") as TextAsset;
		readingXmlData (userData.text);
		// An empty name hides every task, unless a task object itself has an empty name.
		OpenTask ("");
		OpenMenu ("MainMenu");
		setHeaderUI ("cash", 0);
		setHeaderUI ("gold", 0);
		setHeaderUI ("xp", 0);
		setHeaderUI ("energy", 0);
		setHeaderUI ("lvl", 0);
		setHeaderUI ("score", 0);
		// GetString returns an empty string when the key is absent, so neither popup opens.
		// GameStatus is not cleared here, so the popup returns on every Start until other code
		// changes it.
		if (PlayerPrefs.GetString ("GameStatus").Equals ("GameUp")) 
		{
			OpenMenu ("MissionSelection");
			GameObject go = Instantiate (GameUp);
			go.name = "GameUp Menu";
			go.transform.SetParent (getParentForPopup (), false);
				
		} else if (PlayerPrefs.GetString ("GameStatus").Equals ("GameOver")) 
		{
			OpenMenu ("MissionSelection");
			GameObject go = Instantiate (GameOver);
			go.name = "GameUp Menu";
			go.transform.SetParent (getParentForPopup (), false);
		}

		// Banner setup is skipped when no IntegrationManager instance exists.
		if (IntegrationManager.Instance)
		{
			IntegrationManager.Instance.SetCanvas(CanvasParent);
			IntegrationManager.Instance.ShowBanner();
		}
		QualitySettings.vSyncCount = 0;
		// Normal time scale is restored, with a fixed step of 0.02 s (50 steps per second), which
		// the counter timing below relies on.
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
	}
	void OnEnable()
	{
	}
	/// <summary>
	/// Timers for the animated counters. They grow on every fixed step while isCounter is set, even
	/// when no counter is running.
	/// </summary>
	float timerCash,timerGold;
	public ParticleSystem CashEffect,GoldEffect;
	void FixedUpdate()
	{
		// Escape is ignored while a DialogBox or Loading object exists, so Back cannot stack menus or
		// popups on top of them. GetKeyUp is checked inside FixedUpdate, so a key release can be
		// missed on frames where no fixed step runs.
		if (Input.GetKeyUp (KeyCode.Escape) && !FindObjectOfType<DialogBox>() && !FindObjectOfType<Loading>()) 
		{
			Back ();
		}
// Set by UpdateCash or UpdateGold and never cleared in this class; isCashUpdated and isGoldUpdated
// decide whether a counter moves.
if(isCounter)
{
		// Inside FixedUpdate, Time.deltaTime equals the fixed step.
		timerCash += Time.deltaTime;
		timerGold += Time.deltaTime;
		if (isCashUpdated == true) 
		{
			// The 0.0001 threshold is passed on every step, so cash climbs 10 per fixed step.
			// Adding 200 takes 20 steps, about 0.4 s.
			if (timerCash >= 0.0001f) {
				timerCash = 0;
				cashCurrent += 10;
				cashTxt.color = Color.cyan;
				cashTxt.text = cashCurrent.ToString ();
			}
			// Worked example: saved 50, inc 25, target 75. The display shows 60, 70, 80, then 80 ≥
			// 75 saves 75 and setHeaderUI overwrites the overshoot with the true total.
			if (cashCurrent >= cashTarget) 
			{
				isCashUpdated = false;
				setHeaderUI ("cash", cashValue);
				cashTxt.color = Color.white;
				cashTarget = 0;
				cashValue = 0;
			}
		}

		if (isGoldUpdated == true) 
		{
			// Gold climbs by 1 roughly every 0.1 s of fixed steps.
			if (timerGold >= 0.1f) {
				timerGold = 0;
				goldCurrent ++;
				goldTxt.color=Color.cyan;
				goldTxt.text = goldCurrent.ToString ();
			}
			if (goldCurrent >= goldTarget) {
				isGoldUpdated = false;
				setHeaderUI ("gold", goldValue);
				goldTxt.color = Color.white;
				goldTarget = 0;
				goldValue = 0;
			}
		}

		}
		#region MainMenu Transition

		// Each lerp starts from the current pose with t = elapsed / duration, so movement speeds
		// up and snaps to the target once t reaches 1.
		if (goToDefault) 
		{
			// Checked before the default phase below, so the viewpoint phase starts on the step
			// after the default phase clears isOnDefault.
			if (isReached && isOnDefault == false) {
				for (int i = 0; i < cameraViewPoint.Length; i++) {
					if (cameraViewPoint [i].name == CurrentMenuName) {
						timeToReachfrom += Time.deltaTime;
						CameraLookMenu.transform.position = Vector3.Lerp (CameraLookMenu.transform.position, cameraViewPoint [i].transform.position, timeToReachfrom / timeToReach);
						CameraLookMenu.transform.rotation = Quaternion.Lerp (CameraLookMenu.transform.rotation, cameraViewPoint [i].transform.rotation, timeToReachfrom / timeToReach);
						if (currentAlphaObj) {
							if (currentAlphaObj.alpha != nextTargetAlpha)
								currentAlphaObj.alpha = Mathf.Lerp (currentAlphaObj.alpha, nextTargetAlpha, timeToReachfrom / timeToReach);
						}
						if (timeToReachfrom >= timeToReach) {
							isReached = false;
						}
					}
				}
			}
			if (isOnDefault) {
				timeToReachfrom += Time.deltaTime;
				CameraLookMenu.transform.position = Vector3.Lerp (CameraLookMenu.transform.position, CameraDefaultaPos.transform.position, timeToReachfrom / timeToReachDefault);
				CameraLookMenu.transform.rotation = Quaternion.Lerp (CameraLookMenu.transform.rotation, CameraDefaultaPos.transform.rotation, timeToReachfrom / timeToReachDefault);
				if (preAlphaObj) {
					if (preAlphaObj.alpha != preTargetAlpha)
						preAlphaObj.alpha = Mathf.Lerp (preAlphaObj.alpha, preTargetAlpha, timeToReachfrom / timeToReachDefault);
				}
				// Ending the default phase resets the timer, so the viewpoint phase is timed from
				// zero.
				if (timeToReachfrom >= timeToReachDefault / 3f) {
					timeToReachfrom = 0;
					isOnDefault = false;
				}
			}


		} 
		else 
		{
			// Without the default phase, only the viewpoint move runs, with the same timing as
			// above.
			if (isReached) {
				for (int i = 0; i < cameraViewPoint.Length; i++) {
					if (cameraViewPoint [i].name == CurrentMenuName) {
						timeToReachfrom += Time.deltaTime;
						CameraLookMenu.transform.position = Vector3.Lerp (CameraLookMenu.transform.position, cameraViewPoint [i].transform.position, timeToReachfrom / timeToReach);
						CameraLookMenu.transform.rotation = Quaternion.Lerp (CameraLookMenu.transform.rotation, cameraViewPoint [i].transform.rotation, timeToReachfrom / timeToReach);

						if (currentAlphaObj) {
							if (currentAlphaObj.alpha != nextTargetAlpha)
								currentAlphaObj.alpha = Mathf.Lerp (currentAlphaObj.alpha, nextTargetAlpha, timeToReachfrom / timeToReach);
						}
						if (timeToReachfrom >= timeToReach) {
							isReached = false;
						}
					}
				}
			} 
			else 
			{
				// Once the move has finished, timeToReachfrom stays at or above timeToReach, so t
				// is at least 1 and the previous menu's alpha is set straight to its target.
				if (preAlphaObj) {
					if (preAlphaObj.alpha != preTargetAlpha)
						preAlphaObj.alpha = Mathf.Lerp (preAlphaObj.alpha, preTargetAlpha, timeToReachfrom / timeToReach);
				}
			}
				
		}

		#endregion

	}

	/// <summary>
	/// Each entry in Tasks needs a CanvasGroup. Every entry whose name equals name is shown and
	/// made interactive; the others are hidden and stop blocking raycasts.
	/// </summary>
	public void OpenTask(string name)
	{
		foreach (GameObject go in Tasks) 
		{
			if (go.name == name) 
			{
				CanvasGroup cg = go.GetComponent<CanvasGroup> ();
				cg.alpha = 1;
				cg.interactable = true;
				cg.blocksRaycasts = true;
			} 
			else 
			{
				CanvasGroup cg = go.GetComponent<CanvasGroup> ();
				cg.alpha = 0;
				cg.interactable = false;
				cg.blocksRaycasts = false;
			}
		}
	}
	/// <summary>
	/// Alpha is not set here. The chosen menu's CanvasGroup gets target alpha 1 and the last menu
	/// that was interactive gets target 0, and FixedUpdate carries out both fades.
	/// </summary>
	public void OpenMenu(string name)
	{
		if(name.Equals("Settings"))
			IntegrationManager.Instance.OnSettingScreen ();
		foreach (GameObject go in Menues) 
		{
			if (go.name == name) 
			{
				// The camera transition restarts only when the menu actually changes. Reopening
				// the current menu leaves the camera still.
				if (go.name != CurrentMenuName) 
				{
					isReached = true;
					isOnDefault = true;
					timeToReachfrom = 0;
				}
				CanvasGroup cg = go.GetComponent<CanvasGroup> ();
				currentAlphaObj = cg;
			    nextTargetAlpha = 1;

				cg.interactable = true;
				cg.blocksRaycasts = true;
				CurrentMenuName = go.name;
				IntegrationManager.Instance.UpdateAnalytics (name);
			} 
			else 
			{
				// Only a menu that was interactive is queued for fade-out. If several were, the
				// last one in Menues wins.
				if (go.GetComponent<CanvasGroup> ().interactable == true) {
					CanvasGroup cg = go.GetComponent<CanvasGroup> ();
					preAlphaObj = cg;
					preTargetAlpha = 0;
				}
				go.GetComponent<CanvasGroup> ().interactable = false;
				go.GetComponent<CanvasGroup> ().blocksRaycasts = false;
			}
		}
	}

	/// <summary>
	/// From the main menu this opens an exit dialog. From each listed submenu it returns to the
	/// main menu. Any other current menu name does nothing.
	/// </summary>
	public void Back()
	{
		foreach (GameObject go in Menues) {
			if (go.name == CurrentMenuName) {
				if (go.name.Equals ("MainMenu")) {

					// Matching the "Exit" name given just below stops repeated Escape presses from
					// stacking exit dialogs.
					if (!GameObject.Find ("Exit") && !FindObjectOfType<Loading> ()) {
						GameObject popupGO = Instantiate (popup);
						popupGO.name = "Exit";
						popupGO.GetComponent<RectTransform>().SetParent (getParentForPopup (), false);
						popupGO.GetComponent<DialogBox> ().setDialog ("Exit", "Do you want to exit?", "Yes", "quit");
					}
					break;
				} else if (go.name.Equals ("MissionSelection")) {
					OpenMenu ("MainMenu");
					break;
				} else if (go.name.Equals ("Tasks")) {
					OpenMenu ("MainMenu");
					break;
				} else if (go.name.Equals ("GunStore")) {
					OpenMenu ("MainMenu");
					break;
				} else if (go.name.Equals ("PlayerStore")) {
					OpenMenu ("MainMenu");
					break;
				} else if (go.name.Equals ("InventorySelection")) {
					OpenMenu ("MainMenu");
					break;
				} else if (go.name.Equals ("MoreGames")) {
					OpenMenu ("MainMenu");
					break;
				} else if (go.name.Equals ("GameStore")) {
					OpenMenu ("MainMenu");
					break;
				} else if (go.name.Equals ("Settings")) {
					OpenMenu ("MainMenu");
					break;
				}
			}
		}
	}
	bool isCounter;
	/// <summary>
	/// Starts an animated count from the saved total toward total plus inc, plus any gain still
	/// counting. The saved value changes only when the count reaches its target.
	/// </summary>
	public void UpdateCash(int inc)
	{
		isCounter = true;
		cashCurrent = PlayerPrefs.GetInt("total_cash");
		// A gain that is still counting is carried forward. Saved 100, 20 still counting, inc 30:
		// target 150, display restarts at 100, and cashValue becomes 50, which setHeaderUI adds
		// when the count ends.
		cashTarget = PlayerPrefs.GetInt ("total_cash") + inc + cashValue;
		isCashUpdated = true;
		cashValue += inc;
	}

	/// <summary>
	/// Same carry-forward counting as UpdateCash, for gold, ticking by 1.
	/// </summary>
	public void UpdateGold(int inc)
	{
		isCounter = true;
		goldCurrent = PlayerPrefs.GetInt("total_gold");
		goldTarget = PlayerPrefs.GetInt ("total_gold") + inc + goldValue;
		goldValue += inc;
		isGoldUpdated = true;
	}
	/// <summary>
	/// inc is energy consumed, because the energy branch subtracts it.
	/// </summary>
	public void UpdateEnergy(int inc)
	{
		setHeaderUI ("energy", inc);
	}

	/// <summary>
	/// The threshold is a fixed 10, not total_energy. The confirm dialog only opens when at least
	/// 100 cash is saved; the purchase itself is left to the dialog's "energyPurchase" action.
	/// </summary>
	public void PurchaseEnergy()
	{
		if (PlayerPrefs.GetInt ("curr_energy") < 10) {
			print("Energy : "+PlayerPrefs.GetInt ("curr_energy"));
			if (PlayerPrefs.GetInt ("total_cash") >= 100) {
				GameObject popupGO = Instantiate (popup);
				popupGO.name = "EnergyPurchase";
				popupGO.GetComponent<DialogBox> ().setDialog ("Purchase Energy", "Click 'OK' to purchase 1 Energy for 100 Cash.", "OK", "energyPurchase");
				popupGO.transform.SetParent (getParentForPopup (), false);

			} else 
			{
				GameObject popupGO = Instantiate (popup);
				popupGO.name = "NotEnoughCash";
				popupGO.GetComponent<DialogBox> ().setDialog ("Insufficient Cash", "Get contracts and earn more cash", "OK", "ok");
				popupGO.transform.SetParent (getParentForPopup (), false);
			}
		} else 
		{
			GameObject popupGO = Instantiate (popup);
			popupGO.name = "EnergyPurchase";
			popupGO.GetComponent<DialogBox> ().setDialog ("Energy FULL", "You are now fully reloaded! Go and get the new mission.", "OK", "ok");
			popupGO.transform.SetParent (getParentForPopup (), false);
		}
	}

	/// <summary>
	/// Adds exactly one energy whatever inc is, with no cap here, then redraws the bar.
	/// </summary>
	public void EnergyAdd(int inc)
	{
		PlayerPrefs.SetInt ("curr_energy", PlayerPrefs.GetInt ("curr_energy")+1);
		setHeaderUI ("energy", 0);
	}

	bool isCashUpdated,isGoldUpdated;
	bool isXpUpdated,isLevelUpdated;
	public void UpdateXP(int inc)
	{
		setHeaderUI ("xp", inc);
	}

	public void UpdateLevel(int inc)
	{
		callback.text = "Level " + inc + " Up";
		setHeaderUI ("lvl", inc);
	}

	public void UpdateScore(int inc)
	{
		setHeaderUI ("score", inc);
	}

	/// <summary>
	/// Returns false and changes nothing when cost exceeds the saved cash. Spending the exact
	/// balance leaves 0. Cash still counting in the animation is not included.
	/// </summary>
	public bool buyFromCash(int cost)
	{
		if (cost <= PlayerPrefs.GetInt ("total_cash")) {
			PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") - cost);
			setHeaderUI ("cash", 0);
			return true;
		} else {
			return false;
		}
	}
	public void NotEnoughCash()
	{
		GameObject popupGO = Instantiate (popup);
			popupGO.name = "NotEnoughCash";
				popupGO.GetComponent<DialogBox> ().setDialog ("Insufficient Cash", "You have insufficient cash, purchase cash pack from the store", "OK","nocash");
		popupGO.transform.SetParent (getParentForPopup (), false);
	}

	public void NotEnoughGold()
	{
		GameObject popupGO = Instantiate (popup);
		popupGO.name = "NotEnoughCash";
		popupGO.GetComponent<DialogBox> ().setDialog ("Insufficient Gold", "You have insufficient gold, purchase gold pack from the store", "OK","nogold");
		popupGO.transform.SetParent (getParentForPopup (), false);
	}

	/// <summary>
	/// Mirrors buyFromCash for the total_gold balance.
	/// </summary>
	public bool buyFromGold(int cost)
	{
		
		if (cost <= PlayerPrefs.GetInt ("total_gold")) {
			PlayerPrefs.SetInt ("total_gold", PlayerPrefs.GetInt ("total_gold") - cost);
			setHeaderUI ("gold", 0);
			return true;
		} else {
			return false;
		}
	}


	/// <summary>
	/// Written by OpenMenu and read by FixedUpdate: the menu fading in and the one fading out, with
	/// their target alphas.
	/// </summary>
	private CanvasGroup currentAlphaObj,preAlphaObj;
	private float nextTargetAlpha,preTargetAlpha;


	/// <summary>
	/// Target is the value the counter animates toward, Current is what is displayed, and Value is
	/// the pending delta saved once the counter finishes.
	/// </summary>
	int cashTarget,cashCurrent,cashValue;
	int goldTarget,goldCurrent,goldValue;

	int xpTarget,xpCurrent,xpValue;
	int lvlTarget,lvlCurrent,lvlValue;

}
