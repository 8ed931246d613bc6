/*
 * Runs the player's shooting: at start it lists the pistols and shotguns under the weapon roots
 * that InventorySystem marks as owned, and selectWeapon loads the first entry of the active list
 * into CurrentGun, the copied stat fields and the HUD. Shoot takes pointer events, spends a
 * bullet, raycasts from the player camera, then kills, scores and marks the enemy it hits.
 * FixedUpdate runs the fire-rate cooldown, the reload countdown begun by ReloadMyWeapon, and a
 * short push on the body that was hit. The canShoot and isReloading flags are shared across these
 * methods, and Shoot relies on the references that Awake and Start look up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerShootController : MonoBehaviour {

	int indexOfPistls = 0;
	int indexOfShotgun = 0;

	public bool unlimited;
	public float reloadTime;

	public int magzines;
	public int clipSize;
	public int bullets;
	public float power ;
	public GameObject HitEffect;

	[Header ("	Weapons")]
	public Guns CurrentGun;
	public Image ReloadTimerFiller;
	public Text bulletsRemaining;
	public Text reloadFillerTxt;
	public Text gunName;

	//Camera
	[Header("	Camera Properties")]
	public Camera PlayerCamera;
	public CameraAutoAiming AIM;
	public EnemyPoolController PoolEnemy;

	[Header("	All Weapons")]
	public GameObject PistolWeapons;
	public GameObject ShotgunWeapons;

	public AudioClip ReloadAlert;

	[HideInInspector]
	public hoMove PlayerController;
	LevelController LC;
	RaycastHit Hit;

	GamePlayController GPController;
	public GameObject SwitchWeaponBtn;

	// Names
	[Header("	Hits Informations")]
	public string NameOfEnemy = string.Empty;
	public string HitPointOfEnemy = string.Empty;

	[Header ("	Selected Weapon Properties")]
	public bool PRIMARY = true; 
	public string NameOfWeapon = string.Empty;

	public float gunShootForce = 10f;

	/// <summary>
	/// Filled by FindPistols in child order; selectWeapon only ever uses entry 0.
	/// </summary>
	public System.Collections.Generic.List<Pistol> MyPistols = new System.Collections.Generic.List<Pistol>();
	public System.Collections.Generic.List<Shotgun> MyShotGuns = new System.Collections.Generic.List<Shotgun>();

	public CanvasGroup SecondaryWeaponObj;
	public Image primaryWeaponIcon, secondaryWeaponIcon;

	AudioSource AudioManager;

	void Awake(){
		PlayerController = GetComponent<hoMove>();
		LC = FindObjectOfType<LevelController>();
		GPController = FindObjectOfType<GamePlayController> ();
		AudioManager = GetComponent<AudioSource>();
	}

	// Use this for initialization
	void Start () {
		PoolEnemy = FindObjectOfType<EnemyPoolController>();
		AIM = GetComponentInChildren<CameraAutoAiming>();
		PlayerCamera = GetComponentInChildren<Camera>();

		if(AIM)
			AIM.seeNextCheckPoint(true);
		
		FindPistols();
		FindShotguns();
		selectWeapon();
	}

	/// <summary>
	/// A child is added once for each inventory entry with the same name and a true status, so two
	/// such entries add the same pistol twice.
	/// </summary>
	void FindPistols(){
		MyPistols.Clear();
		foreach (Transform child in PistolWeapons.transform) 
		{
			if (child) {
				if(child.gameObject.GetComponent<Pistol>()){
					
					for(int i=0; i < InventorySystem.Instance.ListOfPlayerInventory.Count; i++){
						if(child.gameObject.GetComponent<Pistol>().getName() == InventorySystem.Instance.ListOfPlayerInventory[i].getName()
							&& InventorySystem.Instance.ListOfPlayerInventory[i].getStatus()){
							MyPistols.Add(child.gameObject.GetComponent<Pistol>());
						}
					}
				}
			}
		}	
	}

	void FindShotguns(){
		MyShotGuns.Clear();
		foreach (Transform child in ShotgunWeapons.transform) 
		{
			if (child) {
				if(child.gameObject.GetComponent<Shotgun>()){
					
					for(int i=0; i < InventorySystem.Instance.ListOfPlayerInventory.Count; i++){
						if(child.gameObject.GetComponent<Shotgun>().getName()
							== InventorySystem.Instance.ListOfPlayerInventory[i].getName()
							&& InventorySystem.Instance.ListOfPlayerInventory[i].getStatus())
						{
							MyShotGuns.Add(child.gameObject.GetComponent<Shotgun>());
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// When PRIMARY is true it uses the first pistol and shows the first shotgun's icon as the
	/// secondary, dimmed to alpha 0.5 (alpha 0 hides it when no shotgun is owned). Otherwise it
	/// uses the first shotgun, or falls back to the pistol path and sets PRIMARY back to true. With
	/// PRIMARY true and no pistols, nothing changes before UpdateUI.
	/// </summary>
	void selectWeapon(){
		
		if(PRIMARY)
		{	
			if(MyPistols.Count > 0)
			{	
				CurrentGun = MyPistols[0];

				reloadTime = MyPistols[0].getReloadTime();
				power = MyPistols[0].getPower();
				clipSize = MyPistols[0].getClipSize();
				bullets = MyPistols[0].getBullet();
				unlimited = MyPistols[0].getStatus();
				magzines = MyPistols[0].getMagzines();
				ReloadTimerFiller =  MyPistols[0].getBulletFiller();

				// update ui weapon icon
				primaryWeaponIcon.overrideSprite = MyPistols[0].getWeaponIcon();
				
				if(MyShotGuns.Count > 0)
				{				
					secondaryWeaponIcon.overrideSprite = MyShotGuns[0].getWeaponIcon();

					MyShotGuns[0].BulletUI.SetActive(false);
					SecondaryWeaponObj.alpha = 0.5f;
				}
				else
				{
					SecondaryWeaponObj.alpha = 0;
				}
				MyPistols[0].BulletUI.SetActive(true);
			}
			else
			{
				
			}

		}else
		{	
			if(MyShotGuns.Count > 0)
			{	
				CurrentGun = MyShotGuns[0];

				reloadTime = MyShotGuns[0].getReloadTime();
				power = MyShotGuns[0].getPower();
				clipSize = MyShotGuns[0].getClipSize();
				bullets = MyShotGuns[0].getBullet();
				unlimited = MyShotGuns[0].getStatus();
				magzines = MyShotGuns[0].getMagzines();
				ReloadTimerFiller =  MyShotGuns[0].getBulletFiller();

				primaryWeaponIcon.overrideSprite = MyShotGuns[0].getWeaponIcon();
				secondaryWeaponIcon.overrideSprite = MyPistols[0].getWeaponIcon();
				
				MyPistols[0].BulletUI.SetActive(false);
				MyShotGuns[0].BulletUI.SetActive(true);
			}
			else
			{	
				CurrentGun = MyPistols[0];

				reloadTime = MyPistols[0].getReloadTime();
				power = MyPistols[0].getPower();
				clipSize = MyPistols[0].getClipSize();
				bullets = MyPistols[0].getBullet();
				unlimited = MyPistols[0].getStatus();
				magzines = MyPistols[0].getMagzines();
				ReloadTimerFiller =  MyPistols[0].getBulletFiller();

				// update ui weapon icon
				primaryWeaponIcon.overrideSprite = MyPistols[0].getWeaponIcon();
				
				// Same handling as the pistol branch above, reached when the secondary slot is
				// asked for but no shotgun is owned.
				if(MyShotGuns.Count > 0)
				{				
					secondaryWeaponIcon.overrideSprite = MyShotGuns[0].getWeaponIcon();

					MyShotGuns[0].BulletUI.SetActive(false);
					SecondaryWeaponObj.alpha = 0.5f;
				}
				else
				{
					SecondaryWeaponObj.alpha = 0;
				}
				MyPistols[0].BulletUI.SetActive(true);

				PRIMARY = true;

			}
		}

		UpdateUI();
	}

	void UpdateUI(){
		bulletsRemaining.text = CurrentGun.getBullet().ToString() + "/" + CurrentGun.getClipSize().ToString();
		gunName.text = CurrentGun.getName();
		reloadFillerTxt.text = CurrentGun.getReloadTime().ToString("0.0");
		ReloadTimerFiller = CurrentGun.getBulletFiller();
		// Multiplying by 1.0f avoids integer division: 3 bullets of a 12-round clip gives a fill
		// of 0.25 rather than 0.
		ReloadTimerFiller.fillAmount = (CurrentGun.getBullet() * 1.0f)/CurrentGun.getClipSize();
	}

	/// <summary>
	/// Shared with Shoot and ReloadMyWeapon: Shoot clears canShoot after each accepted press, and
	/// this method sets it again once the cooldown or the reload has finished.
	/// </summary>
	private float reloadTimer = 0.0f, fireRateTimer = 0.0f;
	bool isReloading = false;
	bool canShoot = true;


	/// <summary>
	/// The wait between shots is FireRate seconds, e.g. 0.5 gives 0.5 s.
	/// </summary>
	void FixedUpdate(){

		
		// The cooldown only advances while no reload is running. With FireRate 0.5 and a 0.02 s
		// step, canShoot comes back after 25 steps.
		if(!canShoot && !isReloading){
			fireRateTimer += Time.deltaTime;
			
			if(fireRateTimer >= CurrentGun.FireRate)
			{
				canShoot = true;
				fireRateTimer = 0;
			}
		}
		
		if(isReloading)
		{
			reloadTimer += Time.deltaTime;
			reloadFillerTxt.text = reloadTimer.ToString("0.0");
			// Lerp clamps its t, so the bar stays at 1 even if reloadTimer overshoots the reload
			// time.
			ReloadTimerFiller.fillAmount = Mathf.Lerp(0, 1, (reloadTimer/CurrentGun.getReloadTime()));
			
			if(reloadTimer >= CurrentGun.getReloadTime()){
				UpdateUI();
				isReloading = false;
				canShoot = true;
				fireRateTimer = 0;
			}
		}

		// Add force to my body
		if(Time.time < timeOfImpact)
		{
			ImpactedBody.AddForce(impactDirection * gunShootForce, ForceMode.VelocityChange);
		}
	}

	/// <summary>
	/// Set in Shoot on a hit that has a rigidbody, then read by FixedUpdate.
	/// </summary>
	private Rigidbody ImpactedBody;
	private float timeOfImpact;
	private Vector3 impactDirection;

	public void Shoot(PointerEventData evtData){
		
		if (evtData != null) 
		{
			// A press counts only when the cooldown has elapsed, LC.getLevelStatus() is false and
			// no reload is running.
			if(canShoot && !LC.getLevelStatus() && !isReloading)
			{
				// Dry fire clamps the count to 0 and plays the reload alert. canShoot is still
				// cleared below, so dry fire also waits out the cooldown.
				if (CurrentGun.Bullet < 1) {
					CurrentGun.Bullet = 0;
					CurrentGun.EmptyRound();

					// Stopping first restarts the alert from the beginning, even if the clip was
					// already playing.
					AudioManager.Stop();
					AudioManager.clip = ReloadAlert;
					AudioManager.Play();
				}
				else
				{
					CurrentGun.Bullet--;
					if(CurrentGun.Bullet == 0)
					{
						AudioManager.Stop();
						AudioManager.clip = ReloadAlert;
						AudioManager.Play();
					}

					// Shrinks the ammo bar to half size and tweens it back to full size over 0.1
					// s, so it pulses on each shot.
					ReloadTimerFiller.GetComponent<RectTransform> ().localScale = new Vector3 (.5f,.5f,1);
					LeanTween.scale (ReloadTimerFiller.GetComponent<RectTransform> (), Vector3.one, 0.1f).setEase (LeanTweenType.easeOutBack);
					
					UpdateUI();

					Vector3 mouse = new Vector3(evtData.position.x, evtData.position.y, 0);
					
					CurrentGun.Shoot();

					Ray cameraRay = PlayerCamera.ScreenPointToRay(mouse);
					// A hit counts only within 200 units, on a collider whose tag contains
					// "Enemy", whose parent object's name differs from the last enemy killed, and
					// whose enemy status is still false.
					if(Physics.Raycast(cameraRay.origin, cameraRay.direction, out Hit, 200)
						&& Hit.collider.tag.Contains("Enemy")
						&& Hit.collider.gameObject.GetComponent<HitPoint> ().getParentObj().name != NameOfEnemy
						&& !Hit.collider.gameObject.GetComponent<HitPoint> ().getParent().getEnemyStatus())
					{
						Debug.DrawRay (cameraRay.origin, cameraRay.direction * 20f, Color.red, 5f);

						EnemyShooter enemy = Hit.collider.gameObject.GetComponent<HitPoint> ().getParent ();
						enemy.isKinemeticBehaviour (true);
						
						enemy.Dead ();

						// So we can apply force to enemy body
						if (Hit.rigidbody != null) {

							Debug.DrawRay(Hit.point, cameraRay.direction * 10, Color.yellow, 5f) ;

							impactDirection = cameraRay.direction;
							timeOfImpact = Time.time + 0.25f;
			
							ImpactedBody = Hit.rigidbody;
						}

						GameObject enemyObj = Hit.collider.gameObject.GetComponent<HitPoint> ().getParentObj();
						// The kill is counted only for an object whose name differs from the
						// previous kill's; NameOfEnemy then filters out repeat hits on that object
						// in the raycast test above.
						if (enemyObj.name != NameOfEnemy) {
							LC.UpdateKills (enemyObj);
							NameOfEnemy = enemyObj.name;
						}

						enemy.isKinemeticBehaviour (false);

						HitPointOfEnemy = Hit.collider.tag;
						// Only the "EnemyHead" tag counts as a head shot; any other tag containing
						// "Enemy" is reported as a body shot.
						if(HitPointOfEnemy == "EnemyHead")
						{
							GPController.HitPoint("Head Shot");
						}else
						{
							GPController.HitPoint("Body Shot");
						}
						GameObject other = Instantiate(HitEffect, Hit.point, Hit.collider.gameObject.transform.rotation);
						Destroy(other, 2f);
					}else{
						Debug.DrawRay (cameraRay.origin, cameraRay.direction * 50f, Color.green, 5f);
					}
				}

				canShoot = false;
			}

		}
		
	}

	/// <summary>
	/// A second call during a reload returns at once. isReloading is set before the magazine check,
	/// so FixedUpdate runs the countdown on both branches.
	/// </summary>
	public void ReloadMyWeapon()
	{
		if(isReloading){
			return;
		}
		
		isReloading = true;
		if(CurrentGun.getMagzines() > 0)
		{
			// Unlimited guns reload without using up a magazine.
			if(!CurrentGun.Unlimted)
			{
				CurrentGun.Magzines--;
				if(CurrentGun.Magzines < 0)
				{
					SwitchWeapon();
				}
			}

			
			CurrentGun.Reload();
			// The clip is refilled now; FixedUpdate holds firing until reloadTimer reaches
			// getReloadTime().
			CurrentGun.Bullet = CurrentGun.ClipSize;
			reloadTimer = 0.0f;
			
			
		}else
		{
			// With no magazines left, the index for the active slot is advanced and the weapon is
			// selected again.
			if(PRIMARY)
				indexOfPistls ++;
			else
				indexOfShotgun ++;

			selectWeapon();
			UpdateUI();
		}
	}

	/// <summary>
	/// Flips the slot; selectWeapon falls back to the pistol and resets PRIMARY when no shotgun is
	/// owned.
	/// </summary>
	public void SwitchWeapon()
	{
		
		PRIMARY = !PRIMARY;

		selectWeapon();
	}

	public void Resume(){

		if(AIM)
		AIM.seeNextCheckPoint(true);
		PlayerController.Resume();
	}

	public void Pause(){

		if(AIM)
		AIM.seeNextCheckPoint(false);
		PlayerController.Pause();

		// Pausing also calls LC.StartGame() while LC.getLevelStatus() is false.
		if(!LC.getLevelStatus())
			LC.StartGame();
	}
}
/// <summary>
/// A Guns subclass whose Start runs the base Start first and then getMyUpdateData; the enum names
/// its five kinds.
/// </summary>
public class Shotgun : Guns {

	public enum TypesOfShotGun {Mujamo_8, Golando_T40, UZ_SMG, KATA_11, Noukan_30};

	void Start(){
		base.Start();
		getMyUpdateData();
	}
}
