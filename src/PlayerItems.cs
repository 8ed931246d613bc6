/*
 * Drives a weapon shop page: a scroller and toggle group pick one weapon, and its stored status
 * decides whether the action button buys it, equips it or shows it as in use. Each weapon's status
 * lives in PlayerPrefs under its name plus "_Status", holding "Unpurchased", "Purchased" or
 * "Used". UpdateRecords is the hub: it rebinds the button, redraws the stat bars, then pushes
 * every equipped weapon to the inventory system. Buying and equipping change statuses, then call
 * UpdateRecords so the page and the inventory follow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerItems : MonoBehaviour {
	
    public ScrollSnapRect Scroller;
    public ToggleGroup TglGroup;
    public Toggle[] Items;

    public Text ItemNameTxt, CatNameTxt;
    public Image ItemIcon;
    public Image DamageBar, StabiltyBar, QualityBar, ReloadTimeBar,ClipSizeBar;
    public Button ActionButton;
    public Text ActionBtnTxt;
    public string ActionType = string.Empty;

    public Sprite sp_Gold, sp_Cash;
    public Image priceIcon;
    public Text priceTXT;

    /// <summary>
    /// When set, the first weapon in myItems is the starter: Awake gives it "Used" by default and
    /// UnlockAll leaves it untouched.
    /// </summary>
    public bool PRIMARY;
    public CombatWeapons[] myItems;
    InventorySystem Inventory;
    GameController GC;

    /// <summary>
    /// Index into both myItems and Items; it follows the scroller's current page, so both arrays
    /// must be ordered the same as the scroller's pages.
    /// </summary>
    public int selectedItemIndex;
    private bool isFirstTimePurchased;


    /// <summary>
    /// Turning the toggle on and notifying its group switches the other toggles in the group off,
    /// so one item is shown as selected.
    /// </summary>
    private void OpenItem(Toggle TGL)
    {

        TGL.isOn = true;
        TglGroup.NotifyToggleOn(TGL);
    }

    public void OpenByItem(int index)
    {
        selectedItemIndex = index;
        Scroller.LerpToPage(selectedItemIndex);
        UpdateRecords();
    }

    void OnEnable()
    {


    }

    public void UnlockAll()
    {
        
            // Marking items "Purchased" overwrites an earlier "Used", so an equipped weapon other
            // than the starter shows "Use" again after this call.
            if (PRIMARY)
            {
                for (int i = 1; i < myItems.Length; i++)
                {
                    PlayerPrefs.SetString(myItems[i].Name + "_Status", "Purchased"); 
                }

           
        }
        else
        {
            for (int i = 0; i < myItems.Length; i++)
            {
                   PlayerPrefs.SetString(myItems[i].Name + "_Status", "Purchased");
            }
        }

         UpdateRecords();
         Refresh();
        
    }
    public void NextItem()
    {
            Scroller.NextScreen();
            // The index is read back from the scroller after the move rather than incremented,
            // keeping it in step with the page actually shown.
            selectedItemIndex = (Scroller.getCurrentPage());
            OpenItem(Items[Scroller.getCurrentPage()]);
            UpdateRecords();

    }

    public void PrevItem()
    {
          Scroller.PreviousScreen();
          selectedItemIndex = (Scroller.getCurrentPage());
           OpenItem(Items[Scroller.getCurrentPage()]);
          UpdateRecords();
      
    }

    void Awake()
    {

        // Statuses are only seeded when no key exists, so saved progress survives restarts; a
        // first run starts every weapon "Unpurchased" except, on a primary page, the first, which
        // starts "Used".
        if (PRIMARY)
        {
            for (int i = 1; i < myItems.Length; i++)
            {
                
                if (!PlayerPrefs.HasKey(myItems[i].Name + "_Status"))
                {
                    PlayerPrefs.SetString(myItems[i].Name + "_Status", "Unpurchased");
                }
            }

            if (!PlayerPrefs.HasKey(myItems[0].Name + "_Status"))
            {
                PlayerPrefs.SetString(myItems[0].Name + "_Status", "Used");
             
               
            }

        }
        else
        {
            for (int i = 0; i < myItems.Length; i++)
            {

                if (!PlayerPrefs.HasKey(myItems[i].Name + "_Status"))
                {
                    PlayerPrefs.SetString(myItems[i].Name + "_Status", "Unpurchased");
                }
            }
        }



        if (GC == null)
            GC = FindObjectOfType<GameController>();

        // Inventory must be found before Refresh below, because Refresh reaches
        // UpdatePlayerInventory through UpdateRecords and calls into it.
        if (Inventory == null)
            Inventory = FindObjectOfType<InventorySystem>();

        // Registering each toggle with the group makes them mutually exclusive before OpenItem
        // selects the current page's toggle.
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].group = TglGroup;
            TglGroup.RegisterToggle(Items[i]);
        }

        selectedItemIndex = Scroller.getCurrentPage();
        this.OpenItem(Items[selectedItemIndex]);


        Refresh();

    }



    /// <summary>
    /// Every pass overwrites the same bars and labels; UpdateRecords then shows the selected weapon
    /// and sets the action button.
    /// </summary>
    void Refresh()
    {

        for (int i = 0; i < myItems.Length; i++)
        {
            // Every weapon's upgrade index is reset to 0 here, so the bars and the inventory
            // entries built afterwards use the first stat values.
            myItems[i].setUpgradeIndex(0);
            // Each bar is the stat's current value over its totalValue; with Values[0] = 25 and
            // totalValue = 100 the bar fills to 0.25.
            DamageBar.fillAmount = (myItems[i].Damage.Values[myItems[i].getUpgradeIndex()] / myItems[i].Damage.totalValue);
            StabiltyBar.fillAmount = (myItems[i].Stability.Values[myItems[i].getUpgradeIndex()] / myItems[i].Stability.totalValue);
            QualityBar.fillAmount = (myItems[i].Quality.Values[myItems[i].getUpgradeIndex()] / myItems[i].Quality.totalValue);
            ReloadTimeBar.fillAmount = (myItems[i].ReloadTime.Values[myItems[i].getUpgradeIndex()] / myItems[i].ReloadTime.totalValue);
            ClipSizeBar.fillAmount = (myItems[i].ClipSize.Values[myItems[i].getUpgradeIndex()] / myItems[i].ClipSize.totalValue);
            ItemIcon.overrideSprite = myItems[i].Display;
            ItemNameTxt.text = myItems[i].Name;
            
            
            
            
        }
        UpdateRecords();
    }

    void RefreshingItems()
    {
        // The single-object check skips the array search when no GamePlayInventory exists;
        // otherwise each one found is told to update.
        if (FindObjectOfType<GamePlayInventory>())
        {
            GamePlayInventory[] GPI = FindObjectsOfType<GamePlayInventory>();
            for (int i = 0; i < GPI.Length; i++)
            {
                GPI[i].UpdateGPInventory();
            }
        }
    }

    void UpdatePlayerInventory()
    {
        // Only weapons with status "Used" are passed to the inventory, each with its name,
        // category, upgrade index, damage, reload time and clip size read at that index; clip size
        // is cut to an int, so 12.7 becomes 12.
        for (int i = 0; i < myItems.Length; i++)
        {
            if (PlayerPrefs.GetString(myItems[i].Name + "_Status") == "Used")
            {
                string itemName = myItems[i].getItemName();
                int indexOfUpgrade = myItems[i].getUpgradeIndex();
                float damagePts = myItems[i].Damage.Values[indexOfUpgrade];
                float reloadTimepts = myItems[i].ReloadTime.Values[indexOfUpgrade];
                int clipSizePts =(int)myItems[i].ClipSize.Values[indexOfUpgrade];
                string catName = myItems[i].getCategory();

               Inventory.AddInventroy(itemName, catName, indexOfUpgrade, true, damagePts, reloadTimepts, clipSizePts);
                                                        
                                                       
            }
        }
        RefreshingItems();
    }


    /// <summary>
    /// Runs after every selection change and every status change; which branch binds the action
    /// button depends only on the selected item's stored status.
    /// </summary>
    public void UpdateRecords()
    {
        print("This is the item : "+myItems[selectedItemIndex].Name + " Status : "+PlayerPrefs.GetString( myItems[selectedItemIndex].Name + "_Status"));

        // A status matching none of the three strings leaves the button's previous listeners and
        // label in place and only updates the bars below.
        if (PlayerPrefs.GetString(myItems[selectedItemIndex].Name + "_Status") == "Used")
        {
            // Listeners are cleared with no new one added, so pressing the button does nothing for
            // the equipped weapon.
            ActionButton.onClick.RemoveAllListeners();
            ActionBtnTxt.text = "In Use";
            priceIcon.gameObject.SetActive(false);
            priceTXT.gameObject.SetActive(false);

        }
        else if (PlayerPrefs.GetString(myItems[selectedItemIndex].Name + "_Status") == "Purchased")
        {
            ActionButton.onClick.RemoveAllListeners();
            ActionButton.onClick.AddListener(() =>
            {
                UsingWeapon();
            });
            ActionBtnTxt.text = "Use";
            priceIcon.gameObject.SetActive(false);
            priceTXT.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetString(myItems[selectedItemIndex].Name + "_Status") == "Unpurchased")
        {
            ActionButton.onClick.RemoveAllListeners();
            ActionButton.onClick.AddListener(() =>
            {
                PurchasingWeapon();
            });
            priceIcon.gameObject.SetActive(true);
            priceTXT.gameObject.SetActive(true);
            ActionBtnTxt.text = "Buy";

            // The price icon shows which currency PurchasingWeapon will charge, matching its own
            // PurchaseFromGold check.
            if (myItems[selectedItemIndex].PurchaseFromGold)
            {
                priceIcon.overrideSprite = sp_Gold;
            }
            else
            {
                priceIcon.overrideSprite = sp_Cash;
            }

            priceTXT.text = myItems[selectedItemIndex].PurchasePrice.ToString();
        }

        // Resetting the selected weapon to upgrade index 0 before reading stats means the bars
        // show base values whatever index it held.
        myItems[selectedItemIndex].setUpgradeIndex(0);
        DamageBar.fillAmount = (myItems[selectedItemIndex].Damage.Values[myItems[selectedItemIndex].getUpgradeIndex()] / myItems[selectedItemIndex].Damage.totalValue);
        StabiltyBar.fillAmount = (myItems[selectedItemIndex].Stability.Values[myItems[selectedItemIndex].getUpgradeIndex()] / myItems[selectedItemIndex].Stability.totalValue);
        QualityBar.fillAmount = (myItems[selectedItemIndex].Quality.Values[myItems[selectedItemIndex].getUpgradeIndex()] / myItems[selectedItemIndex].Quality.totalValue);
        ReloadTimeBar.fillAmount = (myItems[selectedItemIndex].ReloadTime.Values[myItems[selectedItemIndex].getUpgradeIndex()] / myItems[selectedItemIndex].ReloadTime.totalValue);
        ClipSizeBar.fillAmount = (myItems[selectedItemIndex].ClipSize.Values[myItems[selectedItemIndex].getUpgradeIndex()] / myItems[selectedItemIndex].ClipSize.totalValue);
        ItemIcon.overrideSprite = myItems[selectedItemIndex].Display;
        ItemNameTxt.text = myItems[selectedItemIndex].Name;
        CatNameTxt.text = myItems[selectedItemIndex].getCategory();

        // Ends by pushing every equipped weapon to the inventory, so any status change shown here
        // reaches gameplay inventories too.
        UpdatePlayerInventory();
    }






    public void UsingWeapon()
    {

        // Equipping swaps out the weapon already held in the same category, returning it to
        // "Purchased". With an empty list the weapon is marked "Used" after the loop.
        for (int x = 0; x < Inventory.ListOfPlayerInventory.Count; x++)
        {
            if (myItems[selectedItemIndex].getCategory() == Inventory.ListOfPlayerInventory[x].getCatName())
            {

                PlayerPrefs.SetString(Inventory.ListOfPlayerInventory[x].getName() + "_Status", "Purchased");
                Inventory.ListOfPlayerInventory.Remove(Inventory.ListOfPlayerInventory[x]);

                PlayerPrefs.SetString(myItems[selectedItemIndex].Name + "_Status", "Used");

                UpdatePlayerInventory();
                UpdateRecords();

            }
            else
            {
                 PlayerPrefs.SetString(myItems[selectedItemIndex].Name + "_Status", "Used");

                UpdatePlayerInventory();
                UpdateRecords();
            }
        }
        if (Inventory.ListOfPlayerInventory.Count == 0)
        {
            PlayerPrefs.SetString(myItems[selectedItemIndex].Name + "_Status", "Used");
            UpdateRecords();
        }
    }




    /// <summary>
    /// Charges the selected weapon's price in gold or cash according to PurchaseFromGold; on
    /// failure it calls the matching not-enough handler and statuses stay as they were.
    /// </summary>
    public void PurchasingWeapon()
    {
        if (myItems[selectedItemIndex].PurchaseFromGold)
        {
            //true so pruchase is from gold
            if (GC.buyFromGold(myItems[selectedItemIndex].getPurchasePrice()))
            {

                PlayerPrefs.SetString(myItems[selectedItemIndex].Name + "_Status", "Purchased");

                // A bought weapon is equipped at once only when the inventory holds nothing of its
                // category; otherwise it stays "Purchased" for the player to equip with Use.
                // Buying a rifle while only a pistol of another category is held marks the rifle
                // "Used".
                isFirstTimePurchased = true;
                for (int x = 0; x < Inventory.ListOfPlayerInventory.Count; x++)
                {
                    if (myItems[selectedItemIndex].getCategory() == Inventory.ListOfPlayerInventory[x].getCatName())
                    {
                        isFirstTimePurchased = false;
                        break;
                    }
                }

                if (isFirstTimePurchased)
                {
                    PlayerPrefs.SetString(myItems[selectedItemIndex].Name + "_Status", "Used");
                    UpdatePlayerInventory();
                }


            }
            else
            {
                GC.NotEnoughGold();
            }
        }
        else
        {

            if (GC.buyFromCash(myItems[selectedItemIndex].getPurchasePrice()))
            {

                PlayerPrefs.SetString(myItems[selectedItemIndex].Name + "_Status", "Purchased");

                // Same rule as the gold branch, charging through buyFromCash instead.
                isFirstTimePurchased = true;
                for (int x = 0; x < Inventory.ListOfPlayerInventory.Count; x++)
                {
                    if (myItems[selectedItemIndex].getCategory() == Inventory.ListOfPlayerInventory[x].getCatName())
                    {
                        isFirstTimePurchased = false;
                        break;
                    }
                }

                if (isFirstTimePurchased)
                {
                    PlayerPrefs.SetString(myItems[selectedItemIndex].Name + "_Status", "Used");
                    UpdatePlayerInventory();
                }


            }
            else
            {
                GC.NotEnoughCash();
            }
        }


        // Runs whether or not the purchase succeeded, so on success the button becomes Use or In
        // Use, and on failure it stays Buy.
        UpdateRecords();
    }

    //*********************************************
    //Internal classes

    [System.Serializable]
    public class CombatWeapons
    {
        /// <summary>
        /// Name doubles as the PlayerPrefs key prefix, so two weapons sharing a name share one
        /// status.
        /// </summary>
        public string Name;
        public string Category;
        public Sprite Display;
        public int IndexOfUpgrade;
        public Upgrades Damage, Stability, Quality, ReloadTime, ClipSize;
        public int[] UpgradePrices;
        public int PurchasePrice;
        public bool PurchaseFromGold = true;
        int value;
        
        
     

        /// <summary>
        /// For a non-empty UpgradePrices, returns the price at index when index is in range and 0
        /// otherwise; with prices {100, 250}, index 1 gives 250 and index 5 gives 0.
        /// </summary>
        public int getUpgradePrice(int index)
        {
            for (int i = 0; i < UpgradePrices.Length; i++)
            {
                if (i == index)
                {
                    value = UpgradePrices[i];
                    break;
                }else
                {
                    value = 0;
                }
          }
            return value;
        }

        public int getPurchasePrice()
        {
            return PurchasePrice;
        }

        public void setUpgradeIndex(int v)
        {
            IndexOfUpgrade = v;
        }

        public int getUpgradeIndex()
        {
            return IndexOfUpgrade;
        }

        public string getItemName()
        {
            return Name;
        }

        public string getCategory()
        {
            return Category;
        }

        public void setCategory(string Cat)
        {
           Category = Cat;
        }
    }

    [System.Serializable]
    public class Upgrades
    {
        /// <summary>
        /// Divisor for the stat bars, so it sets the value that fills a bar completely; Values is
        /// read by upgrade index.
        /// </summary>
        public float totalValue;
        public float[] Values;
    }
}
