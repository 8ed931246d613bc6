using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons the player has in use, shared by the shop and the levels.
/// </summary>
public class InventorySystem : Singleton<InventorySystem>
{
	public List<PlayerInventory> ListOfPlayerInventory = new List<PlayerInventory> ();

	/// <summary>
	/// Updates the entry with that name, or adds one.
	/// </summary>
	public void AddInventroy (string name, string catName, int upgradeIndex, bool status, float damage, float reloadTime, int clip)
	{
		PlayerInventory item = ListOfPlayerInventory.Find (i => i.getName () == name);
		if (item == null)
		{
			item = new PlayerInventory ();
			ListOfPlayerInventory.Add (item);
		}
		item.Name = name;
		item.CatName = catName;
		item.UpgradeIndex = upgradeIndex;
		item.Status = status;
		item.Damage = damage;
		item.ReloadTime = reloadTime;
		item.Clip = clip;
	}

	[System.Serializable]
	public class PlayerInventory
	{
		public string Name;
		public string CatName;
		public int UpgradeIndex;
		public bool Status;
		public float Damage;
		public float ReloadTime;
		public int Clip;

		public string getName ()
		{
			return Name;
		}

		public string getCatName ()
		{
			return CatName;
		}

		public int getClip ()
		{
			return Clip;
		}

		public float getReloadTime ()
		{
			return ReloadTime;
		}

		public bool getStatus ()
		{
			return Status;
		}
	}
}
