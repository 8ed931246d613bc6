/*
 * Runs the end-of-level, game-over and pause panel. CalculateReward resets the counters, and
 * Update then animates them one after another, showing the buttons and notifying the integration
 * manager at the end. With GameOver false, only bonus cash is counted; with it true, level cash,
 * gold and then XP are counted from LevelDesign. UpdateRewards saves the earnings to PlayerPrefs
 * according to the menu name. A rewarded video can restore health and close the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Zalrotro;

public class GameCompleted:MonoBehaviour{
	public float calculateTimer=2;
	public GameObject LoadingPrefab;
	public GameObject CanvasParent;
	public bool GameOver;
	bool cashCounter;
	bool goldCounter;
	bool xpCounter;
	float timer;
	bool startCalculate;
	public Text LevelCashTxt;
	public Text BonusCashTxt;
	public Text LevelGoldTxt;
	public Text LevelXpTxt;
	public Text videoCallBack;
	LevelDesign CurrentLevelProperties;

	float levelCash;
	float levelGold;
	float levelXp;
	public GameObject HomeBtn;
	public GameObject NextBtn;
	public GameObject watchVideoBtn;
	public Text TipTxt;
	int bonusCash;
	/// <summary>
	/// Scene changes go through an instance of the loading prefab placed under CanvasParent with
	/// its local layout kept, and that instance receives the scene name.
	/// </summary>
	void Load(string sceneName){
		GameObject loadingObj=Instantiate(LoadingPrefab);
		loadingObj.transform.SetParent(CanvasParent.transform,false);
		loadingObj.GetComponent<Loading>().levelName(sceneName);
	}
	public void Replay ()
	{
        if (IntegrationManager.Instance)
        {
            IntegrationManager.Instance.OnReplayButton();
        }
		Load(Application.loadedLevelName);
	}
	public void Home(){
        if (IntegrationManager.Instance)
        {
            IntegrationManager.Instance.OnHomeButton();
        }
		Load("MainMenu");
	}
	public void Next(){
		// The level key is the stored season and series strings followed by _Level. The value is
		// incremented first and then capped. A stored 15 becomes 16, is written back as 15, and
		// the game returns to the main menu; lower values reload the current scene.
		PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level",PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level")+1);
		if(PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level")>15){
			PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason")+PlayerPrefs.GetString("GPSeries")+"_Level",15);
			Load("MainMenu");
		}
		else
			Load (Application.loadedLevelName);
	}
	void Start(){
		CurrentLevelProperties=FindObjectOfType<LevelDesign>();
		HomeBtn.SetActive(false);
		NextBtn.SetActive(false);
	}
	/// <summary>
	/// Restores normal time before saving. GameOver adds the floored counted cash; GameCompleted
	/// adds the level's gold, its cash plus the bonus, and its XP; PauseMenu adds only the bonus.
	/// Any other name saves nothing.
	/// </summary>
	public void UpdateRewards(string menuName){
		Time.timeScale=1f;
		if(menuName.Equals("GameOver")){
			PlayerPrefs.SetInt("total_cash",PlayerPrefs.GetInt("total_cash")+Mathf.FloorToInt(levelCash));
		}
		else if(menuName.Equals("GameCompleted")){
			PlayerPrefs.SetInt("total_gold",PlayerPrefs.GetInt("total_gold")+CurrentLevelProperties.getCurrentGold());
			PlayerPrefs.SetInt("total_cash",PlayerPrefs.GetInt("total_cash")+CurrentLevelProperties.getCurrentCash()+bonusCash);
			PlayerPrefs.SetInt("curr_xp",PlayerPrefs.GetInt("curr_xp")+CurrentLevelProperties.getCurrentXp());
		}
		if(menuName.Equals("PauseMenu")){
			PlayerPrefs.SetInt("total_cash",PlayerPrefs.GetInt("total_cash")+bonusCash);
		}
		print(Mathf.FloorToInt(levelCash)+" + "+bonusCash+" =  >> "+PlayerPrefs.GetInt("total_cash"));
	}
	/// <summary>
	/// Must run before the counters animate. It starts Update's sequence, clears earlier counts,
	/// restores the normal time scale and physics step, and captures the bonus cash from
	/// GamePlayController.
	/// </summary>
	public void CalculateReward(){
		timer=0;
		Time.timeScale=1;
		Time.fixedDeltaTime = Time.timeScale*0.02f;
		startCalculate=true;
		cashCounter=goldCounter=xpCounter=false;
		levelCash=levelGold=levelXp=0;
		bonusCash=FindObjectOfType<GamePlayController>().getBonusCash();
		BonusCashTxt.text=string.Empty;
		LevelCashTxt.text=string.Empty;
	}
	public void GamePlayPause(){
			buttonAnimate();
			TipTxt.text="Keep reloading on time, get fast and powerfull weapons from the store...";
		Time.timeScale=0;
	}
	/// <summary>
	/// Appends the message one character per wait, then freezes time and stops every coroutine on
	/// this behaviour, including itself.
	/// </summary>
	IEnumerator typingTip(string msg){
		foreach (char letter in msg.ToCharArray())
		{
			TipTxt.text += letter;
			yield return new WaitForSeconds(0.001f);
		}
		Time.timeScale=0;
		StopAllCoroutines();
	}
	public void Resume(){
		Time.timeScale=1;
		GameConstants.setGameStatus(true);
		panelOff();
	}
	public void WatchVideo(){
        if (IntegrationManager.Instance && IntegrationManager.Instance.hasUnityAds_RewardedVideo())
        {
            // The handler is added for each request and removed in ShowResultForVideo, so each
            // shown video delivers one result to this panel.
            IntegrationManager.Instance.OnRewardedVideoCallBack += ShowResultForVideo;
            IntegrationManager.Instance.ShowUnityAds_RewardedVideo(RewardType.Recover, 1);
        }
	}
	void panelOff(){
		FindObjectOfType<GamePlayController>().ResetCrackes();
		// Raycasts and interaction are cut at once while the fade takes 0.2 seconds, so the fading
		// panel no longer takes clicks.
		LeanTween.alphaCanvas(GetComponent<CanvasGroup>(),0,0.2f);
		GetComponent<CanvasGroup>().blocksRaycasts=false;
		GetComponent<CanvasGroup>().interactable=false;
	}
	public void ShowResultForVideo(RewardVideoResults result, RewardType type, int value){
        IntegrationManager.Instance.OnRewardedVideoCallBack -= ShowResultForVideo;
		// Only a finished Recover video grants health and resumes play. Failed and skipped results
		// show a message and bring the buttons back.
		if (result == RewardVideoResults.Finished && type == RewardType.Recover) {
						FindObjectOfType<GamePlayController> ().AddHealthToPlayer ();
						GameConstants.setGameStatus (true);
						panelOff ();
				} else if (result == RewardVideoResults.Failed) {
						videoCallBack.text = "Video failed, please try again later...";
						buttonAnimate ();
				} else if (result == RewardVideoResults.Skipped) {
						videoCallBack.text = "Video skipped, please try again later...";
						buttonAnimate ();
				}
	}
	void buttonAnimate(){
		HomeBtn.SetActive(true);
		NextBtn.SetActive(true);
        if (IntegrationManager.Instance)
        {
            // The video button follows ad availability only when an integration manager exists;
            // otherwise its state is left unchanged.
            if (IntegrationManager.Instance.hasUnityAds_RewardedVideo())
            {
                watchVideoBtn.GetComponent<Button>().interactable = true;
            }
            else
                watchVideoBtn.GetComponent<Button>().interactable = false;
        }
	}
	void CheckForBonus(){
		if(bonusCash>0){
			BonusCashTxt.text=bonusCash.ToString();
			BonusCashTxt.gameObject.transform.localScale=Vector3.zero;
			// When the pop-in finishes, the text shows the bonus alone, or, with GameOver set, the
			// sum with the floored level cash. For example, level cash 120.7 and bonus 3 give
			// +3=123.
			LeanTween.scale(BonusCashTxt.gameObject.GetComponent<RectTransform>(),Vector3.one,0.2f).setEase(LeanTweenType.easeOutBack).setOnComplete(
				()=>{
					if(!GameOver)
						BonusCashTxt.text=bonusCash.ToString();
					else
						BonusCashTxt.text="+"+bonusCash.ToString()+"="+(Mathf.FloorToInt(levelCash)+bonusCash).ToString();
			});
		}
	}
	void Update(){
		if(startCalculate){
			if(!cashCounter){
				if(!GameOver){
					timer+=Time.deltaTime;
					// The MoveTowards step grows with elapsed time, so counting speeds up. With
					// calculateTimer 2, after one second each frame moves the count by up to 2.5.
					levelCash=Mathf.MoveTowards(levelCash,bonusCash,(timer/calculateTimer)*5f);
					if(levelCash==bonusCash){
						levelCash=bonusCash;
						timer=0;
						cashCounter=true;
						buttonAnimate();
                        if (IntegrationManager.Instance)
                        {
                            IntegrationManager.Instance.OnGameFailed();
                        }
					}
					BonusCashTxt.text=Mathf.FloorToInt(levelCash).ToString();
				}
				else{
					timer+=Time.deltaTime;
					levelCash=Mathf.MoveTowards(levelCash,CurrentLevelProperties.getCurrentCash(),timer/calculateTimer);
					if(levelCash==CurrentLevelProperties.getCurrentCash()){
						levelCash=CurrentLevelProperties.getCurrentCash();
						timer=0;
						cashCounter=true;
						// Always false inside this GameOver branch: the failed panel's buttons
						// and failure call come in the !GameOver branch above.
						if(!GameOver){
							buttonAnimate();
                            if (IntegrationManager.Instance)
                            {
                                IntegrationManager.Instance.OnGameFailed();
                            }
						}
						CheckForBonus();
					}
					LevelCashTxt.text=Mathf.FloorToInt(levelCash).ToString();
				}
			}
			else{
				// After cash, this path counts gold and then XP, restarting timer for each. The XP
				// finish stops the sequence, shows the buttons and reports completion.
				if(GameOver){
					if(!goldCounter){
						timer+=Time.deltaTime;
						if(levelGold!=CurrentLevelProperties.getCurrentGold())
							levelGold=Mathf.MoveTowards(levelGold,CurrentLevelProperties.getCurrentGold(),timer/calculateTimer);
						else{
							levelGold=CurrentLevelProperties.getCurrentGold();
							timer=0;
							goldCounter=true;
						}
						LevelGoldTxt.text=Mathf.FloorToInt(levelGold).ToString();
					}
					else{
						if(!xpCounter){
							timer+=Time.deltaTime;
							if(levelXp!=CurrentLevelProperties.getCurrentXp())
								levelXp=Mathf.MoveTowards(levelXp,CurrentLevelProperties.getCurrentXp(),timer/calculateTimer);
							else{
								levelXp=CurrentLevelProperties.getCurrentXp();
								xpCounter=true;
								startCalculate=false;
								buttonAnimate();
                                if (IntegrationManager.Instance)
                                {
                                    IntegrationManager.Instance.OnGameCompleted();
                                }
								timer=0;

							}
							LevelXpTxt.text=Mathf.FloorToInt(levelXp).ToString();
						}
					}
				}
			}
		}
	}
}
