using UnityEngine.UI;
using UnityEngine;

//This Script is Attached to The Gun To Manage The Total Mag and Bullet Clip Size
public class Guns : MonoBehaviour 
{
		//that picture that appear in click of recharge button
		public Sprite Icon;
		//Name attach the name of the weapon display
		public string Name;
		//Is in an unlimited clip size
		public bool Unlimted;
		//UI image which depict the total bullet fired 
		public Image BulletFiller;
		//UI Object which is removed from player
		public GameObject BulletUI;

		//both audioclip for setup sound for the responsiveness 
		public AudioClip FireClip;
		/// <summary>
		/// Each sound stops the last one first, so shots, reloads and empty clicks cut each other
		/// off.
		/// </summary>
		public AudioClip ReloadClip;
		public AudioClip EmptyClip;

		//Managing Clip for it
		private AudioSource AudioManager;

		//for updating data from Inventory Storage
		InventorySystem Inventory;

		/// <summary>
		///	it has the total bullet that player can use of the standard ammunation 
		/// </summary>
		public int Bullet = 1;
		/// <summary>
		/// Bullet is the count in the current clip and is set back to ClipSize when inventory data
		/// loads.
		/// </summary>
		[HeaderAttribute ("	Main Settings")]
		/// <summary>
		/// How much bullet will be fired in minutesec, it indicates how much speed it fire the bullets
		/// </summary>
		public float FireRate = 0.5f;
		/// <summary>
		/// Range of the gun to in track for the enemy, like bullet can travel the long distance
		/// </summary>
		public float Range = 20.0f;
		/// <summary>
		/// Total Bullets that player has while the gun shoot
		/// </summary>
		public int Magzines = 2;
		/// <summary>
		/// total bullet that player has in the bullet pack
		/// </summary>
		public int ClipSize = 6;
		/// <summary>
		/// time to restore the gun ready
		/// </summary>
		public float ReloadTime = 2.0f;
		/// <summary>
		/// Damage to per bullet
		/// </summary>
		public float Power = 20.0f;
		/// <summary>
		/// is weapon is purchased By Player
		/// </summary>
		public bool Purchased = true;

		/// <summary>
		/// For Icon
		/// </summary>
		/// <returns>The weapon icon.</returns>
		public Sprite getWeaponIcon ()
		{
				return Icon;
		}

		/// <summary>
		/// Setting up the name of the current gun
		/// </summary>
		/// <param name="name">Name.</param>
		public void setName (string name)
		{
				Name = name;
		}

		/// <summary>
		/// getting the name of the gun
		/// </summary>
		/// <returns>The name.</returns>
		public string getName ()
		{
				return Name;
		}

		/// <summary>
		/// Is Player has purchased this weapon
		/// </summary>
		/// <returns><c>true</c> if this instance is purchased; otherwise, <c>false</c>.</returns>
		public bool isPurchased ()
		{
				return Purchased;
		}

		/// <summary>
		/// Overload that sets the purchased flag; the parameterless form reads it.
		/// </summary>
		public void isPurchased (bool p)
		{
				Purchased = p;
		}

		/// <summary>
		/// total bullet in current mag
		/// </summary>
		/// <returns>The magzines.</returns>
		public int getMagzines ()
		{
				return Magzines;
		}

		/// <summary>
		/// if it is in unlimited chamber
		/// </summary>
		/// <returns><c>true</c>, if status was gotten, <c>false</c> otherwise.</returns>
		public bool getStatus ()
		{
				return Unlimted;
		}

		/// <summary>
		/// total bullets in clip
		/// </summary>
		/// <returns>The bullet.</returns>
		public int getBullet ()
		{
				return Bullet; 
		}

		/// <summary>
		/// speed of the gun per bullet to fire
		/// </summary>
		/// <returns>The fire rate.</returns>
		public float getFireRate ()
		{
				return FireRate;
		}

		/// <summary>
		/// get the size of the clip
		/// </summary>
		/// <returns>The size of the clip.</returns>
		public int getClipSize ()
		{
				return ClipSize;
		}
		/// <summary>
		/// time to reload the gun
		/// </summary>
		/// <returns>The reload time.</returns>
		public float getReloadTime ()
		{
				return ReloadTime;
		}

		/// <summary>
		/// damage to do the total damage to the enemy hit
		/// </summary>
		/// <returns>The power.</returns>
		public float getPower ()
		{
				return Power;
		}

		/// <summary>
		/// get the Fill Bar of the UI to Update the Bullets
		/// </summary>
		/// <returns>The bullet filler.</returns>
		public Image getBulletFiller ()
		{
				return BulletFiller;
		}

		/// <summary>
		/// Get the Bullet pack UI to remove it while the bullets ended
		/// </summary>
		/// <returns>The bullet UI.</returns>
		public GameObject getBulletPackUI ()
		{
				return BulletUI;
		}

		public void Start ()
		{
				// With no AudioSource this only logs, and the sound methods will then fail on the
				// missing source.
				if (GetComponent<AudioSource> ()) {
						AudioManager = GetComponent<AudioSource> ();
				} else {
						Debug.LogError (this.gameObject.name + " : AudioSource is Not Attached!");
				}

				Inventory = InventorySystem.Instance;
		}

		/// <summary>
		/// Matches inventory entries by gun name; when several share the name, the last one wins.
		/// Loading refills the clip to the new size.
		/// </summary>
		public void getMyUpdateData ()
		{
				if (Inventory) {
						for (int i = 0; i < Inventory.ListOfPlayerInventory.Count; i++) {
								if (Inventory.ListOfPlayerInventory [i].getName () == getName ()) {
										ClipSize = Inventory.ListOfPlayerInventory [i].getClip ();
										ReloadTime = Inventory.ListOfPlayerInventory [i].getReloadTime ();
										Bullet = ClipSize;
										isPurchased (Inventory.ListOfPlayerInventory [i].getStatus ());
								}
						}
				}
		}		

		//Just SOund Management
		public void Shoot ()
		{
				print ("Gun is Shooting");
				AudioManager.Stop ();
				AudioManager.clip = FireClip;
				AudioManager.Play ();
		}

		public void Reload ()
		{
				print ("Gun is Reloading");
				AudioManager.Stop ();
				AudioManager.clip = ReloadClip;
				AudioManager.Play ();
		}

		public void EmptyRound ()
		{
				print ("Gun is Shooting Empty");
				AudioManager.Stop ();
				AudioManager.clip = EmptyClip;
				AudioManager.Play ();
		}

		//After Updated from General Store it has to do its changes
		public void getUpdated (string name, int clip, float reload, float power, bool isPurchased = true)
		{
				setName (name);
		}
}
