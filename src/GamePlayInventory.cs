using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the names of the weapons now in the InventorySystem.
/// </summary>
public class GamePlayInventory : MonoBehaviour
{
	public Text WeaponsTxt;

	public void UpdateGPInventory ()
	{
		string weapons = string.Empty;
		foreach (InventorySystem.PlayerInventory item in InventorySystem.Instance.ListOfPlayerInventory)
		{
			weapons += item.getName () + "\n";
		}
		WeaponsTxt.text = weapons.Trim ();
	}
}
