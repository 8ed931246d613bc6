/*
 * Controls one pooled enemy. Each enable resets its ragdoll, animator, shoot delay, gun texture
 * and voice. Update then counts a delay while isAiming is set, and at the end fires at the camera
 * object or, for a hostage, leaves the level. Dead and GoBack both schedule DisableThis, which
 * restores the reset state and deactivates the object for reuse. After a death, Update also runs a
 * slow-motion pass.
 */
using UnityEngine;

public class EnemyShooter : MonoBehaviour {
	public enum Category{TurnLeft_Aim,TurnRight_Aim,TurnLeft_Cover,TurnRight_Cover,MoveLeft_Aim,MoveRight_Aim,Evade_Crouch,RunAim,StandupAim,Idle_Crouch_Left,Idle_Crouch_Right,Idle, Stand_ShakeHand, Intercepting_Right, Intercepting_Left,Left_Straff,Right_Straff}
	public Category TYPE_OF_SHOOTER;
	public float myFOV=30;
	public float myShootTime=2;
	public float myAimOffset=1;
	public float myHealth=100;
	public float SlowMotionEffectTime=3f;
	public bool Hostage,Female;
	public Animator Anim;
	public GameObject PlayerTarget;
	public GameObject Muzzle;
	public GameObject MiddleBone;
	public Texture[] GunTextures;
	public Material GunMat;
	AudioSource Audios;
	public AudioClip FireClip;
	public AudioClip[] MaleSounds;
	public AudioClip[] FemaleSounds;
	public AudioClip[] HostageSounds;
	public AudioClip[] MaleSoundsDead;
	public AudioClip[] FemaleSoundsDead;

	float timeOfShooot;
	 public Vector3 Offset;
	public bool isAiming;
	public bool isSlowMoShow;
	public float actTime;
	bool isDead=false;

	public void isKinemeticBehaviour(bool isKinematic){
		foreach(Transform child in gameObject.transform)
		{
			if(child.gameObject.GetComponent<Rigidbody>()){
				child.gameObject.GetComponent<Rigidbody>().isKinematic=isKinematic;
				child.gameObject.GetComponent<Rigidbody>().interpolation=RigidbodyInterpolation.Interpolate;
			}
		}
	}
	void OnEnable(){
		isKinemeticBehaviour(true);
		if(Anim==null){
			Anim=GetComponent<Animator>();
		}
		Anim.enabled=true;
		Anim.Rebind();
		myShootTime=Random.Range(0.85f,1.25f);
		// Animator trigger names must match the category enum member names exactly.
		Anim.ResetTrigger(TYPE_OF_SHOOTER.ToString());
		Anim.SetTrigger(TYPE_OF_SHOOTER.ToString());
		if(GunMat!=null){
			GunMat.mainTexture=GunTextures[Random.Range(0,GunTextures.Length)];
		}
		isSlowMoShow=isDead=false;
		if(Audios==null){Audios=GetComponent<AudioSource>();}
		Audios.Stop();
		if(Female){
			Audios.clip=FemaleSounds[Random.Range(0,FemaleSounds.Length)];
			isSlowMoShow=true;
		}else if(Hostage){
			Audios.clip=HostageSounds[Random.Range(0,HostageSounds.Length)];
			isSlowMoShow=true;
		}
		else{
			Audios.clip=MaleSounds[Random.Range(0,MaleSounds.Length)];
			isSlowMoShow=true;
		}
		Audios.volume=1;
		Audios.Play();
		PlayerTarget=GameObject.FindGameObjectWithTag("MainCamera");
		if(!Hostage)Muzzle.SetActive(false);
	}
	public void AimingToPlayer(){
		if(!isAiming)
			isAiming=true;
	}
	void SlowMoEffect()
	{
		// At timeScale 0.1 the scaled deltaTime is a tenth of real time, so deltaTime*20 advances
		// actTime at twice real speed. An effect time of 3 therefore lasts about 1.5 real seconds.
		// Scaling fixedDeltaTime in step keeps physics at 50 steps per real second.
		if(Time.timeScale==1f){
			Time.timeScale=0.1f;
		}
		if(Time.timeScale==0.1f){
			actTime+=Time.deltaTime*20;
		}
		Time.fixedDeltaTime = Time.timeScale*0.02f;
		if(actTime>=SlowMotionEffectTime)
		{
			actTime=0;
			Time.timeScale=1f;
			Time.fixedDeltaTime = Time.timeScale*0.02f;
			isSlowMoShow=false;
		}

	}
	void Fire(){
		if(!Hostage)Muzzle.SetActive(true);
		Audios.clip=FireClip;
		Audios.Play();
		PlayerTarget.GetComponent<CameraAutoAiming>().getDamageEffectOnScreen();
	}
	public void  StopShooting(){
		isAiming=false;
		timeOfShooot=0;
		if(!Hostage)Muzzle.SetActive(false);

	}
	public void StartShooting(){
		isAiming=true;
		timeOfShooot=0;
		if(!Hostage)Muzzle.SetActive(false);
	}
	void Update(){
		// Counts only while aiming, alive and with the game status on; otherwise any pending aim
		// is cancelled.
		if(isAiming&&!isDead&&GameConstants.getGameStatus()){
			timeOfShooot+=Time.deltaTime;
			if(timeOfShooot>=myShootTime){
				timeOfShooot=0f;
				isAiming=false;
				// Because the camera calls AimingToPlayer every frame, aiming restarts right after
				// a shot, and the next frame hides the muzzle again.
				if(Hostage)
					GoBack();
				else
					Fire();
			}
			else if(!Hostage&&Muzzle.activeInHierarchy)Muzzle.SetActive(false);
		}
		else if(isAiming){
			isAiming=false;
			timeOfShooot=0;
			if(!Hostage)Muzzle.SetActive(false);
		}
		if(isSlowMoShow&&isDead)SlowMoEffect();
	}
	public bool getEnemyStatus(){
		return isDead;
	}
	public void Dead(){
		// Killing a hostage costs the player a health chance. Killing a shooter updates the chief
		// counts and awards 2 to 4 bonus cash, since integer Random.Range excludes its upper
		// bound.
		if(Hostage){
			PlayerTarget.GetComponent<CameraAutoAiming>().getDamageEffectOnScreen();
		}
		else{
			Muzzle.SetActive(false);
			GameConstants.setDailyChiefs(1);
			GameConstants.setGameChiefs();
			FindObjectOfType<GamePlayController>().UpdateBonusCash(Random.Range(2,5));
		}
		Audios.Stop();
		if(Female){
			Audios.clip=FemaleSoundsDead[Random.Range(0,FemaleSoundsDead.Length)];
		}
		else
		{
			Audios.clip=MaleSoundsDead[Random.Range(0,MaleSoundsDead.Length)];
		}
		Audios.volume=0.5f;
		Audios.Play();
		isDead=true;
		actTime=0;
		// Setting isDead with actTime at 0 starts the slow-motion pass in Update. DisableThis
		// follows after 2 seconds of scaled time.
		Anim.enabled=false;
		print("I'm Dead");
		Invoke("DisableThis",2f);
	}
	void GoBack(){
		LevelController LC=FindObjectOfType<LevelController>();
		LC.UpdateKills(this.gameObject);
		Invoke("DisableThis",2f);
	}
	/// <summary>
	/// CancelInvoke drops any other pending Invoke on this behaviour, such as a second scheduled
	/// DisableThis.
	/// </summary>
	void DisableThis()
	{
		isAiming=false;
		isKinemeticBehaviour(true);
		Anim.enabled=true;
		Anim.Rebind();
		Anim.ResetTrigger(TYPE_OF_SHOOTER.ToString());
		gameObject.SetActive(false);
		CancelInvoke();
	}
	public Transform getShootPoint(){
		return MiddleBone.transform;
	}
	public float getAimOffset(){
		return myAimOffset;
	}
	public void setAimOffset(float aimOffset){
		myAimOffset=aimOffset;
	}
	public float getFOV(){
		return myFOV;
	}
	public void setFOV(float _fov){
		myFOV=_fov;
	}
	public float getShootTime(){
		return myShootTime;
	}
	public bool getHostage(){
		return Hostage;
	}
}
