/*
 * Runs the in-level HUD and the end-of-level flow: health icons and screen cracks, hit and
 * bonus-cash popups, the pause panel, and the completed and failed panels. Other scripts drive it
 * through UpdateHealth, HitPoint, UpdateBonusCash, GameOver, GameCompleted and GamePaused. Each
 * end path first clears the shared game status flag in GameConstants, then reveals a panel with
 * LeanTween, either at once or from a timed coroutine. Update animates the chosen crack and, after
 * a failure, counts down the watch-video warning, which ends in finallyGameOver.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GamePlayController : MonoBehaviour 
{
		public CanvasGroup GameCompletedPanel;
		public CanvasGroup GameFailedPanel;

		public CanvasGroup GamePausedPanel;

		public Text HitPointTxt;

		public Text bonusCashTxt;
		public int bonusCash;

		// Player Health Settings
		public int totalHealth = 5;

		public Sprite healthSprite;

		public Transform healthPack;
		public Image MainCrack;
		public Image UpperCrack;
		public Image LowerCrack;

		PlayerShootController Player;
		LevelDesign CurrentLevelDesigin;

		public AudioClip LevelFailedSound,LevelFailedDialogue,LevelComletedSound;

		public GameObject[] CutScenes;
		
		/// <summary>
		/// Finds the player and level design once, so both must already be in the scene. The
		/// completed panel is faded to zero alpha and stops taking input so it cannot catch touches
		/// during play.
		/// </summary>
		void Start()
		{
				Player = FindObjectOfType<PlayerShootController> ();
				CurrentLevelDesigin = FindObjectOfType<LevelDesign> ();

				LeanTween.alphaCanvas (GameCompletedPanel, 0, 1);
				GameCompletedPanel.blocksRaycasts = false;
				GameCompletedPanel.interactable = false;

				UpdatePlayerHealthUI ();
				GameConstants.setGameStatus (true);
				ResetCrackes ();

				if (Zalrotro.IntegrationManager.Instance) {
						Zalrotro.IntegrationManager.Instance.HideBannerForcefully ();
				}
		}

		public void AddHealthToPlayer ()
		{
				totalHealth = 3;
				UpdatePlayerHealthUI ();
				Player.AIM.resetDeadBody ();
		}

		void UpdatePlayerHealthUI ()
		{
				// Adds one new Image child under healthPack for each point of totalHealth without
				// removing existing children; UpdateHealth removes icons one at a time from index
				// 0.
				for (int i = 0; i < totalHealth; i++) {
						GameObject Health = new GameObject ("Health_" + i);
						Health.AddComponent <RectTransform> ();
						Image HealthImg = Health.AddComponent <Image> ();
						HealthImg.overrideSprite = healthSprite;
						HealthImg.raycastTarget = false;
						HealthImg.preserveAspect = true;
						Health.transform.SetParent (healthPack, false);
				}

				
		}

		void HidingControls ()
		{

		}

		public void SceneEnded ()
		{
				StopAllCoroutines ();
				StartCoroutine (_delayInComplete (5f));
		}

		public void StartScene (int sceneIndex)
		{
				// Only the cut scene at sceneIndex stays active; an index outside the array
				// deactivates them all.
				for (int i = 0; i < CutScenes.Length; i++) {
						if (i == sceneIndex) {

								CutScenes [i].SetActive (true);
						} else {

								CutScenes [i].SetActive (false);
						}
				}
		}

		public void GameCompleted ()
		{
				GameConstants.setGameStatus (false);

				// A level flagged with a scenario plays its cut scene instead, and the completion
				// panel is then reached only through SceneEnded.
				if (CurrentLevelDesigin.getLevelScenerio ()) {
						StartScene (CurrentLevelDesigin.getScenerioIndex ());
				} else {
						StopAllCoroutines ();
						StartCoroutine (_delayInComplete (5f));
				}
		}

		IEnumerator _delayInComplete (float delayTime)
		{
				if (Zalrotro.IntegrationManager.Instance) {
						Zalrotro.IntegrationManager.Instance.UpdateAnalytics ("LevelCompleted");
				}

				// With the 5 second delay used here, the sound plays after 2.5 seconds and the
				// panel appears 2.5 seconds later.
				yield return new WaitForSeconds (delayTime / 2f);
				GetComponent<AudioSource> ().PlayOneShot (LevelComletedSound);
				yield return new WaitForSeconds (delayTime / 2f);
				// Scale is zeroed first so the panel pops to full size with an overshoot ease over
				// 0.2 seconds; rewards are computed only when that tween finishes.
				GameCompletedPanel.gameObject.transform.localScale = Vector3.zero;
				GameCompletedPanel.blocksRaycasts = true;
				GameCompletedPanel.interactable = true;
				LeanTween.alphaCanvas (GameCompletedPanel, 1, 0.2f);
				LeanTween.scale (GameCompletedPanel.gameObject, Vector3.one, 0.2f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
						GameCompletedPanel.gameObject.GetComponent <GameCompleted> ().CalculateReward ();
				});

				StopAllCoroutines ();

		}

		public Image watchVideoWarning;
		public Text warningTxtTimer;
		public float timerWarning = 5;
		public CanvasGroup warningPanel;

		float timerOfWarning;
		bool isWarning;
		/// <summary>
		/// Arms the countdown run by Update; timeForWarning is the seconds left, while the fill bar
		/// is measured against timerWarning.
		/// </summary>
		public void WatchVideoWarning (float timeForWarning)
		{
				timerOfWarning = timeForWarning;
				isWarning = true;
		}

		public void GameOver ()
		{
				GameConstants.setGameStatus (false);
				StopAllCoroutines ();
				StartCoroutine (_delayInFailed (5f));
		}

		void finallyGameOver ()
		{
		
			// Only after the one-second fade of the warning panel does the failed panel compute
			// its reward, the warning panel stop taking input and the dialogue play.
			LeanTween.alphaCanvas (warningPanel, 0, 1).setOnComplete(()=>{
					GameFailedPanel.gameObject.GetComponent <GameCompleted> ().CalculateReward ();
					warningPanel.blocksRaycasts = false;
					warningPanel.interactable = false;
					GetComponent<AudioSource> ().PlayOneShot (LevelFailedDialogue);
			});
		}

		IEnumerator _delayInFailed (float delayTime)
		{
				if (Zalrotro.IntegrationManager.Instance) {
						Zalrotro.IntegrationManager.Instance.UpdateAnalytics ("LevelFailed");
				}

				yield return new WaitForSeconds (delayTime / 2f);
				GetComponent<AudioSource> ().PlayOneShot (LevelFailedSound);
				yield return new WaitForSeconds (delayTime / 2f);
				LeanTween.alphaCanvas (GameFailedPanel, 1, 0.2f);
				GameFailedPanel.gameObject.transform.localScale = Vector3.zero;
				GameFailedPanel.blocksRaycasts = true;
				GameFailedPanel.interactable = true;
				// The 5 second watch-video countdown starts only when this scale tween completes.
				LeanTween.scale (GameFailedPanel.gameObject, Vector3.one, 0.2f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
						WatchVideoWarning (5f);
				});

				StopAllCoroutines ();
		}

		public void GamePaused ()
		{
				// Clearing the status flag stops the held-fire input in PlayerCanvasShooter, which
				// checks it each physics step.
				GameConstants.setGameStatus (false);
				GamePausedPanel.alpha = 1;
				GamePausedPanel.gameObject.GetComponent <GameCompleted> ().GamePlayPause ();
				GamePausedPanel.blocksRaycasts = true;
				GamePausedPanel.interactable = true;

				if (Zalrotro.IntegrationManager.Instance) {
						Zalrotro.IntegrationManager.Instance.OnGamePause ();
				}
		}

		public void HitPoint (string hitPoint)
		{
				// Pops the text from zero to full size in 0.1 seconds and back in 0.1 seconds,
				// then hides it.
				HitPointTxt.enabled = true;
				HitPointTxt.text = hitPoint;
				HitPointTxt.gameObject.transform.localScale = Vector3.zero;
				LeanTween.scale (HitPointTxt.gameObject, Vector3.one, 0.1f).setEase (LeanTweenType.easeOutSine).setOnComplete (() => {
						LeanTween.scale (HitPointTxt.gameObject, Vector3.zero, 0.1f).setEase (LeanTweenType.easeInSine).setOnComplete (() => {
								HitPointTxt.enabled = false;
						});
				});
		}

		public void ResetCrackes ()
		{
				MainCrack.fillAmount = UpperCrack.fillAmount = LowerCrack.fillAmount = 0;
		}

		/// <summary>
		/// True once no health is left; UpdateHealth clamps health at zero.
		/// </summary>
		public bool getPlayerDeadStatus ()
		{
				if (totalHealth < 1) {
						return true;
				}
				return false;
		}

		bool isCracked;
		Image crackToFill;

		public void UpdateHealth ()
		{
				// Each call removes one point; at zero health is clamped, game over starts and the
				// main crack is chosen.
				totalHealth--;
				if (totalHealth < 1) {
						totalHealth = 0;
						GameOver ();
						crackToFill = MainCrack;
						isCracked = true;
				}

				// The icon grows to 1.2 scale, shrinks to zero over 0.5 seconds, and then whatever
				// is child 0 at that moment is destroyed.
				if (healthPack.GetChild (0) != null) {
						LeanTween.scale (healthPack.GetChild (0).gameObject, new Vector3 (1.2f, 1.2f, 1.2f), 0.1f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
								LeanTween.scale (healthPack.GetChild (0).gameObject, Vector3.zero, 0.5f).setEase (LeanTweenType.easeOutBack).setOnComplete (() => {
										Destroy (healthPack.GetChild (0).gameObject);
								});
						});
				}

				// Going from 3 to 2 fills the upper crack and from 2 to 1 the lower one; at 0 the
				// main crack chosen above stays.
				if (totalHealth == 2) {
						crackToFill = UpperCrack;
						isCracked = true;
				} else if (totalHealth == 1) {
						crackToFill = LowerCrack;
						isCracked = true;
				}
		}

		void Update ()
		{
				if (isCracked) {
						// Lerp(0, 1, deltaTime) is deltaTime clamped to 1, so a crack fills in
						// about one second; fillAmount stops at 1, which ends the animation.
						if (crackToFill.fillAmount != 1) {
								crackToFill.fillAmount += Mathf.Lerp (0, 1, Time.deltaTime);
						} else {
								isCracked = false;
						}
				}

				if (isWarning) {
						timerOfWarning -= Time.deltaTime;
						// Example: with timerWarning 5 and 2.5 seconds left the bar is half full
						// and the label reads 2.
						watchVideoWarning.fillAmount = Mathf.Lerp (0, 1, timerOfWarning / timerWarning);
						if (timerOfWarning < 0) {
								// The flag is cleared first so finallyGameOver runs once, and the
								// label is forced to 0 rather than -1.
								isWarning = false;
								finallyGameOver ();
								timerOfWarning = 0;
								warningTxtTimer.text = Mathf.FloorToInt (timerOfWarning).ToString ();
								return;
						}
						warningTxtTimer.text = Mathf.FloorToInt (timerOfWarning).ToString ();
				}
		}

		void HitOnPlayerEffect ()
		{

		}

		public void UpdateBonusCash (int value)
		{
				bonusCash += value;
				bonusCashTxt.text = bonusCash.ToString ();
				bonusCashTxt.gameObject.transform.localScale = Vector3.zero;
				LeanTween.scale (bonusCashTxt.gameObject, Vector3.one, 0.2f).setEase (LeanTweenType.easeOutBack);
		}

		public int getBonusCash ()
		{
				return bonusCash;
		}
}
