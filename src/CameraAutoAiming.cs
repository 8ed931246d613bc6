/*
 * Drives a camera that picks enemies from a registered list, turns and zooms onto each one, fills
 * a crosshair while that enemy aims, and handles player hits and death. AddEnemy and RemoveEnemy
 * keep the list. Removal clears the selection and restarts an Update countdown, while Focus, run
 * from LateUpdate, eases the camera back to defualtFOV and then calls getEnemy. getEnemy copies
 * the chosen enemy's FOV, shoot time, hostage flag and aim offset from its EnemyShooter.
 * getDamageEffectOnScreen counts hits down and, once no chances remain, switches Focus to a death
 * view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CameraAutoAiming : MonoBehaviour {

	public Vector3 Offset = Vector3.zero;
	public Vector2 OffsetX = Vector2.zero;
	public Vector2 OffsetY = Vector2.zero;
	public Vector2 OffsetZ = Vector2.zero;
	public CanvasGroup AimPoint;
	public Image Pointer;
	public Image Rotator;
	public Image Filler_1;
	public Image Filler_2;
	public float defualtFOV=60;
	public float targetFOV=40;
	public float targetAimPoint;
	public float targetAimTime=3;
	public float ShootTime;
	public float moveBackTime=3;
	public Camera PlayerCamera;
	public bool isTargetSelected;
	public bool isReadyForTarget;
	public List<GameObject> ActiveEnemies=new List<GameObject>();
	public GameObject target;
	public int HealthChances=3;
	GamePlayController GPController;
	float timeToGetEnemy;
	PlayerShootController PlayerMovement;
	bool canSeeNext;
	float aimTimer =0;
	float turnTimer =0;
	float moveBackTimer=0;
	bool isHostage;
	bool isPlayerDead=false;

	public GameObject HeroModelPlayer;
	public Transform deadCameraPos;
	public Rigidbody MiddleBoneRig;
	public Vector3 dirForce;
	float impactTime;
	public CanvasGroup PlayerDamageEffect;
	public AudioClip PlayerDead;
	void Start () {
		PlayerCamera=GetComponent<Camera>();
		isReadyForTarget=true;
		AimPoint.alpha=0;
		PlayerMovement=GetComponentInParent<PlayerShootController>();
		GPController=FindObjectOfType<GamePlayController>();
		isPlayerDead=GPController.getPlayerDeadStatus();
	}
	public void AddEnemy(GameObject enemy){
		ActiveEnemies.Add(enemy);
	}
	/// <summary>
	/// Both the Update countdown and the move-back branch of Focus then reach getEnemy. Whichever
	/// gets there first selects the next target; the other finds isTargetSelected set and only
	/// zeroes the timers.
	/// </summary>
	public void RemoveEnemy(GameObject enemy){
		ActiveEnemies.Remove(enemy);
		timeToGetEnemy=0;
		isTargetSelected=false;
		isReadyForTarget=false;
	}
	void Update(){
		if(!isReadyForTarget){
			// The counter grows by deltaTime/targetAimTime but is compared with targetAimTime.
			// With targetAimTime 3, the fillers are full after 3 seconds, while getEnemy runs
			// after 9.
			timeToGetEnemy+=Time.deltaTime/targetAimTime;
			Filler_2.fillAmount=Filler_1.fillAmount=Mathf.Lerp(0,1,timeToGetEnemy);
			Filler_1.CrossFadeColor(Color.green,timeToGetEnemy,false,true);
			Filler_2.CrossFadeColor(Color.green,timeToGetEnemy,false,true);
			if(timeToGetEnemy>=targetAimTime){
				timeToGetEnemy=0;
				getEnemy();
				isReadyForTarget=true;
			}
		}
	}
	public void seeNextCheckPoint(bool s){
		canSeeNext=s;
	}
	void getEnemy(){
		aimTimer=moveBackTimer=turnTimer=0;
		// Entry 0 becomes the target and every other live entry is activated. Focus activates the
		// target itself later, once turnTimer reaches targetAimTime.
		if(!isTargetSelected&&ActiveEnemies.Count>0){
			target=ActiveEnemies[0];
			for(int i=1;i<ActiveEnemies.Count;i++){
				if(ActiveEnemies[i]!=null&&ActiveEnemies[i]){
					ActiveEnemies[i].SetActive(true);			
				}
			}
			Offset=new Vector3(Random.Range(OffsetX.x,OffsetX.y),Random.Range(OffsetY.x,OffsetY.y),Random.Range(OffsetZ.x,OffsetZ.y));
			targetFOV=target.GetComponent<EnemyShooter>().getFOV();
			ShootTime=target.GetComponent<EnemyShooter>().getShootTime();
			isHostage=target.GetComponent<EnemyShooter>().getHostage();
			targetAimPoint=target.GetComponent<EnemyShooter>().getAimOffset();
			Pointer.gameObject.transform.localScale=Vector3.zero;
			LeanTween.scale(Pointer.gameObject,Vector3.one,2).setEase(LeanTweenType.easeOutBack);
			if(target!=null){
				isTargetSelected=true;
			}
		}
	}
	void TargetCrosshair(){

	}
	void Focus(){

		if(!isPlayerDead){
			if(isTargetSelected&&target!=null){

				// Aim progress advances only while the target is active. aimTimer/ShootTime drives
				// alpha, fill and zoom, so with ShootTime 1 the fillers are half full after 0.5
				// seconds.
				if(target.activeInHierarchy){
					aimTimer+=Time.deltaTime;
					AimPoint.alpha=Mathf.Lerp(0,1,aimTimer/ShootTime);
					// Uses aimTimer/ShootTime as the lerp factor, so once aimTimer reaches ShootTime the
					// aim point snaps onto the target's screen position.
					AimPoint.transform.position=Vector3.Lerp(AimPoint.transform.position,PlayerCamera.WorldToScreenPoint(new Vector3(target.transform.position.x,target.transform.position.y+targetAimPoint,target.transform.position.z)),aimTimer/ShootTime);
					Rotator.gameObject.transform.Rotate(0,0,Time.deltaTime*5);
					Filler_2.fillAmount=Filler_1.fillAmount=Mathf.Lerp(0,1,aimTimer/ShootTime);
					Filler_1.CrossFadeColor(Color.red,ShootTime/2,false,true);
					Filler_2.CrossFadeColor(Color.red,ShootTime/2,false,true);
					// Because this is called every frame, the enemy restarts its shot countdown
					// after every shot for as long as it stays targeted.
					target.GetComponent<EnemyShooter>().AimingToPlayer();

					if(PlayerCamera.fieldOfView!=targetFOV){
						PlayerCamera.fieldOfView=Mathf.Lerp(PlayerCamera.fieldOfView,targetFOV,aimTimer/ShootTime);
					}
				}
				// Turning runs even while the target is inactive. turnTimer/moveBackTime reaches 1
				// after moveBackTime seconds, and at that point the camera rests on the offset
				// look rotation.
				turnTimer+=Time.deltaTime;
				Vector3 direction=target.transform.position-this.transform.position;
				Quaternion lookRotation=Quaternion.LookRotation(direction)*Quaternion.Euler(Offset);
				if(this.transform.rotation!=lookRotation)this.transform.rotation=Quaternion.Lerp(this.transform.rotation,lookRotation,turnTimer/moveBackTime);
				// Enabling the target runs its OnEnable, which draws a new random shoot time, so
				// ShootTime has to be read again.
				if(turnTimer>=targetAimTime&&!target.activeInHierarchy){
					target.SetActive(true);
					ShootTime=target.GetComponent<EnemyShooter>().getShootTime();

				}
			}else{
				moveBackTimer+=Time.deltaTime;
				AimPoint.alpha=0;
				Filler_2.fillAmount=Filler_1.fillAmount=Mathf.Lerp(Filler_1.fillAmount,0,moveBackTimer/moveBackTime);
				Filler_1.CrossFadeColor(Color.green,ShootTime/2,false,true);
				Filler_2.CrossFadeColor(Color.green,ShootTime/2,false,true);
				// The next enemy is fetched only once the FOV has returned exactly to defualtFOV,
				// which happens when moveBackTimer reaches moveBackTime.
				if(PlayerCamera.fieldOfView!=defualtFOV){
					PlayerCamera.fieldOfView=Mathf.Lerp(PlayerCamera.fieldOfView,defualtFOV,moveBackTimer/moveBackTime);
				}else{
					timeToGetEnemy=0;
					getEnemy();
				}
				if(PlayerMovement.PlayerController!=null&&canSeeNext){
					Transform nextPoint=PlayerMovement.PlayerController.getNextPoint();
					if(nextPoint!=null){
						Vector3 direction=nextPoint.position-this.transform.position;
						direction.y=0;
						Quaternion lookRotation=Quaternion.LookRotation(direction)*Quaternion.Euler(Offset);
						this.transform.rotation=Quaternion.Slerp(this.transform.rotation,lookRotation,Time.deltaTime*2);
					}
				}
			}
		}else{
			// In the death view, the FOV closes 20% of its gap to the default each frame.
			// Quaternion.Lerp clamps the factor 2 to 1, so the camera snaps to face the middle
			// bone.
			if(PlayerCamera.fieldOfView!=defualtFOV){
				PlayerCamera.fieldOfView=Mathf.Lerp(PlayerCamera.fieldOfView,defualtFOV,0.2f);
			}
			Vector3 dir=HeroModelPlayer.transform.position-target.transform.position;
			Vector3 direction=MiddleBoneRig.gameObject.transform.position-this.transform.position;
			Quaternion lookRotation=Quaternion.LookRotation(direction);
			if(this.transform.rotation!=lookRotation){
				this.transform.rotation=Quaternion.Lerp(this.transform.rotation,lookRotation,2f);
			}
			// For 0.25 seconds after the fatal hit, the bone is pushed along the direction from
			// the target to the hero model.
			if(Time.time<impactTime){
				MiddleBoneRig.AddForce(dir*0.2f,ForceMode.VelocityChange);
			}
		}
	}
	/// <summary>
	/// Hides the hero model at the camera pose and restores HealthChances to 3. Clearing
	/// isPlayerDead returns Focus to its normal states.
	/// </summary>
	public void resetDeadBody()
	{
		HeroModelPlayer.transform.position=this.transform.position;
		HeroModelPlayer.transform.rotation=this.transform.rotation;
		HeroModelPlayer.SetActive(false);
		isPlayerDead=false;
		HealthChances=3;
	}
	/// <summary>
	/// Starting from 3 chances, the third hit shows the hero model at the camera pose, opens the
	/// impact window and plays the death clip. Every hit flashes the overlay and fades it out over
	/// 1 second.
	/// </summary>
	public void getDamageEffectOnScreen(){
		FindObjectOfType<GamePlayController>().UpdateHealth();
		PlayerDamageEffect.alpha=1;
		HealthChances-=1;
		if(HealthChances<1){
			HeroModelPlayer.transform.position=this.transform.position;
			HeroModelPlayer.transform.rotation=this.transform.rotation;
			HeroModelPlayer.SetActive(true);
			impactTime=Time.time+0.25f;
			Debug.Log("ahahahha");
			GetComponent<AudioSource>().PlayOneShot(PlayerDead,1);
			isPlayerDead=true;
		}
		LeanTween.alphaCanvas(PlayerDamageEffect,0f,1).setEaseInBack();
	}
	void LateUpdate(){
		Focus();
	}
}
