/*
 * Runs the shop screen: it builds three scrolling grids of Item_shop entries (upgrades, animals,
 * store packs) from the item states saved in PlayerPrefs, and slides one grid into view per tab.
 * Purchases with the saved "laTune" balance go through buyItem, which writes the new item state,
 * deducts the price and awards achievements. Store-pack purchases are handed to PluginScript,
 * whose InAppTransaction event comes back to OnInApp to unlock the contents. After any change,
 * refreshItems re-reads every item state and rebuilds the price list in VarsManager2. Each frame,
 * Update eases the balance label and the grid offset toward their targets.
 */
using System;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
	public GameObject boutonAnimals;

	public GameObject boutonUpgrades;

	public GameObject boutonInApp;

	public GameObject prefabItem;

	public GameObject gridUpgrades;

	public GameObject gridAnimals;

	public GameObject gridInApp;

	public UILabel labelTune;

	public UILabel laDescription;

	/// <summary>
	/// Balance value currently shown on labelTune; Update moves it toward tuneEffectObjectif rather
	/// than jumping to it.
	/// </summary>
	private float tuneEffect = 0f;

	private float tuneEffectObjectif = 0f;

	/// <summary>
	/// Units per second for the balance animation, set by updateLabelTune from the remaining gap.
	/// </summary>
	private float tuneEffectSpeed = 0f;

	public UIAtlas atlasLion;

	public UIAtlas atlasPanda;

	public UIAtlas atlasPanther;

	public UIAtlas atlasElephant;

	public UIAtlas atlasGirafe;

	public UIAtlas atlasPingouin;

	public UIAtlas atlasOther;

	public UIAtlas atlasUi;

	public UIAtlas atlasPlatforme;

	public int nextPanel;

	/// <summary>
	/// Vertical offset shared by all three grids; updateMoveGrid eases it toward moveGridObjectif,
	/// which is -480, 0 or 480 depending on the tab.
	/// </summary>
	private float moveGrid = 0f;

	private float moveGridObjectif = 0f;

	/// <summary>
	/// Scales every in-game price in loadUpgrades and loadAnimals; Start sets it to 1, so the
	/// listed prices apply unchanged.
	/// </summary>
	private float priceMultiplicator;

	/// <summary>
	/// Set in Awake, so Instance is null until a ShopManager has woken.
	/// </summary>
	private static ShopManager instance = null;

	private void Start()
	{
		this.priceMultiplicator = 1f;
		// Items 0 to 3 start at state 1 when no save exists; other item keys are left absent, so
		// GetInt reads them as 0.
		if (!PlayerPrefs.HasKey("itemShop_0"))
		{
			PlayerPrefs.SetInt("itemShop_0", 1);
		}
		if (!PlayerPrefs.HasKey("itemShop_1"))
		{
			PlayerPrefs.SetInt("itemShop_1", 1);
		}
		if (!PlayerPrefs.HasKey("itemShop_2"))
		{
			PlayerPrefs.SetInt("itemShop_2", 1);
		}
		if (!PlayerPrefs.HasKey("itemShop_3"))
		{
			PlayerPrefs.SetInt("itemShop_3", 1);
		}
		PlayerPrefs.Save();
		// Clears any items already in the grids before the load calls add new ones, so the grids
		// never hold duplicates.
		this.deleteGrid();
		this.updateLabelTune();
		this.loadAnimals();
		this.loadUpgrades();
		this.loadInApp();
		// Must run after the three load calls, because it reads the prices from the items they
		// create.
		this.loadCanBuySomething();
		// Reopens the last tab used; a missing key reads as 0, which opens the upgrades tab.
		this.setGridShop(PlayerPrefs.GetInt("lastPanelShop"));
		// The matching unsubscribe is in OnDestroy, so the plugin never calls back into a
		// destroyed shop.
		PluginScript.Instance.InAppTransaction += this.OnInApp;
	}

	private void OnDestroy()
	{
		PluginScript.Instance.InAppTransaction -= this.OnInApp;
	}

	/// <summary>
	/// Fills VarsManager2.listPrixItem with the price of each unbought upgrade and animal, or -1
	/// for bought ones, walking each grid from last child to first, upgrades first. The array is
	/// sized on all children, so slots past the last tagged item keep 0.
	/// </summary>
	private void loadCanBuySomething()
	{
		int priceIndex = 0;
		int upgradeCount = this.gridUpgrades.transform.GetChildCount();
		int animalCount = this.gridAnimals.transform.GetChildCount();
		VarsManager2.Instance.listPrixItem = new int[upgradeCount + animalCount];
		for (int i = upgradeCount - 1; i >= 0; i--)
		{
			if (this.gridUpgrades.transform.GetChild(i).gameObject.tag == "itemShop")
			{
				GameObject upgradeItem = this.gridUpgrades.transform.GetChild(i).gameObject;
				if (!upgradeItem.GetComponent<Item_shop>().isBuyed)
				{
					VarsManager2.Instance.listPrixItem[priceIndex] = upgradeItem.GetComponent<Item_shop>().prix;
				}
				else
				{
					VarsManager2.Instance.listPrixItem[priceIndex] = -1;
				}
				priceIndex++;
			}
		}
		for (int j = animalCount - 1; j >= 0; j--)
		{
			if (this.gridAnimals.transform.GetChild(j).gameObject.tag == "itemShop")
			{
				GameObject animalItem = this.gridAnimals.transform.GetChild(j).gameObject;
				if (!animalItem.GetComponent<Item_shop>().isBuyed)
				{
					VarsManager2.Instance.listPrixItem[priceIndex] = animalItem.GetComponent<Item_shop>().prix;
				}
				else
				{
					VarsManager2.Instance.listPrixItem[priceIndex] = -1;
				}
				priceIndex++;
			}
		}
	}

	private void Update()
	{
		// The cast truncates, so a displayed value of 2499.9 shows as 2,499.
		int displayedTune = (int)this.tuneEffect;
		if (displayedTune == 0)
		{
			// The "#,#" format prints nothing for zero, so zero is written out explicitly.
			this.labelTune.text = "0";
		}
		else
		{
			this.labelTune.text = displayedTune.ToString("#,#");
		}
		// The step can overshoot in one frame, so each direction clamps to the target once it is
		// passed.
		if (this.tuneEffect < this.tuneEffectObjectif)
		{
			this.tuneEffect += this.tuneEffectSpeed * Time.deltaTime;
			if (this.tuneEffect > this.tuneEffectObjectif)
			{
				this.tuneEffect = this.tuneEffectObjectif;
			}
		}
		else
		{
			if (this.tuneEffect > this.tuneEffectObjectif)
			{
				this.tuneEffect -= this.tuneEffectSpeed * Time.deltaTime;
				if (this.tuneEffect < this.tuneEffectObjectif)
				{
					this.tuneEffect = this.tuneEffectObjectif;
				}
			}
		}
		this.updateMoveGrid();
	}

	/// <summary>
	/// Moves the offset 2100 units per second, so a one-tab change of 480 takes about 0.23 s. The
	/// grids sit 480 apart: at offset -480 upgrades are at y 83, at 0 animals are, at 480 store
	/// packs are, so the chosen grid always lands at 83.
	/// </summary>
	public void updateMoveGrid()
	{
		if (this.moveGrid < this.moveGridObjectif)
		{
			this.moveGrid += 2100f * Time.deltaTime;
			if (this.moveGrid > this.moveGridObjectif)
			{
				this.moveGrid = this.moveGridObjectif;
			}
		}
		else
		{
			if (this.moveGrid > this.moveGridObjectif)
			{
				this.moveGrid -= 2100f * Time.deltaTime;
				if (this.moveGrid < this.moveGridObjectif)
				{
					this.moveGrid = this.moveGridObjectif;
				}
			}
		}
		this.gridAnimals.transform.localPosition = new Vector3(this.gridAnimals.transform.localPosition.x, 83f + this.moveGrid, this.gridAnimals.transform.localPosition.z);
		// All three grids take x and z from gridAnimals, so they stay aligned in one column.
		this.gridUpgrades.transform.localPosition = new Vector3(this.gridAnimals.transform.localPosition.x, 83f + this.moveGrid + 480f, this.gridAnimals.transform.localPosition.z);
		this.gridInApp.transform.localPosition = new Vector3(this.gridAnimals.transform.localPosition.x, 83f + this.moveGrid - 480f, this.gridAnimals.transform.localPosition.z);
	}

	/// <summary>
	/// Speed is 1.2 times the gap, so any change finishes in about 0.83 s. Example: shown 12000,
	/// new target 9500, speed 3000 per second.
	/// </summary>
	public void updateLabelTune()
	{
		this.tuneEffectObjectif = PlayerPrefs.GetInt("laTune", 0);
		this.tuneEffectSpeed = Mathf.Abs(this.tuneEffect - this.tuneEffectObjectif) * 1.2f;
	}

	/// <summary>
	/// Panel 0 selects upgrades, 1 animals, and any other value store packs. The active tab's
	/// button is disabled and its tween target grown to 70 while the others drop to 50; the first
	/// item of that grid (0, 8 or 16) is selected and the choice is saved for Start.
	/// </summary>
	public void setGridShop(int panel)
	{
		// Deactivates the store-pack tab button object on every call, before the branch sets its
		// enabled state.
		this.boutonInApp.SetActiveRecursively(false);
		if (panel == 0)
		{
			this.moveGridObjectif = -480f;
			this.selectItem(0);
			this.boutonUpgrades.GetComponent<UIButton>().isEnabled = false;
			this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(70f, 70f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
			this.boutonAnimals.GetComponent<UIButton>().isEnabled = true;
			this.boutonAnimals.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(50f, 50f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
			this.boutonInApp.GetComponent<UIButton>().isEnabled = true;
			this.boutonInApp.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(50f, 50f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
			PlayerPrefs.SetInt("lastPanelShop", 0);
			PlayerPrefs.Save();
		}
		else
		{
			if (panel == 1)
			{
				this.moveGridObjectif = 0f;
				this.selectItem(8);
				this.boutonUpgrades.GetComponent<UIButton>().isEnabled = true;
				this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(50f, 50f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
				this.boutonAnimals.GetComponent<UIButton>().isEnabled = false;
				this.boutonAnimals.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(70f, 70f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
				this.boutonInApp.GetComponent<UIButton>().isEnabled = true;
				this.boutonInApp.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(50f, 50f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
				PlayerPrefs.SetInt("lastPanelShop", 1);
				PlayerPrefs.Save();
			}
			else
			{
				this.moveGridObjectif = 480f;
				this.selectItem(16);
				this.boutonUpgrades.GetComponent<UIButton>().isEnabled = true;
				this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(50f, 50f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
				this.boutonAnimals.GetComponent<UIButton>().isEnabled = true;
				this.boutonAnimals.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(50f, 50f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
				this.boutonInApp.GetComponent<UIButton>().isEnabled = false;
				this.boutonInApp.GetComponent<UIButton>().tweenTarget.transform.localScale = new Vector3(70f, 70f, this.boutonUpgrades.GetComponent<UIButton>().tweenTarget.transform.localScale.z);
				PlayerPrefs.SetInt("lastPanelShop", 2);
				PlayerPrefs.Save();
			}
		}
	}

	/// <summary>
	/// Button handlers for the three tabs; each plays the click sound, then switches tab.
	/// </summary>
	public void setUpgrades()
	{
		SoundManager.Instance.playSound(SoundType.Bouton);
		this.setGridShop(0);
	}

	public void setAnimals()
	{
		SoundManager.Instance.playSound(SoundType.Bouton);
		this.setGridShop(1);
	}

	public void setInApp()
	{
		SoundManager.Instance.playSound(SoundType.Bouton);
		this.setGridShop(2);
	}

	public void loadUpgrades()
	{
		// Ids 0 to 7 fill the upgrades grid; each item receives its saved state, a maximum state
		// (2 or 4) and a display value. Prices are integer casts of the multiplier times the base.
		this.instantiateItem(this.gridUpgrades, 0, BaseTextManager.GetText("descrItem0"), (int)(this.priceMultiplicator * 2500f), this.atlasOther, "collectible_1", 50f, 0f, PlayerPrefs.GetInt("itemShop_" + 0), 2, 1, string.Empty);
		this.instantiateItem(this.gridUpgrades, 1, BaseTextManager.GetText("descrItem1"), (int)(this.priceMultiplicator * 2500f), this.atlasOther, "collectible_2", 50f, 0f, PlayerPrefs.GetInt("itemShop_" + 1), 2, 1, string.Empty);
		this.instantiateItem(this.gridUpgrades, 2, BaseTextManager.GetText("descrItem2"), (int)(this.priceMultiplicator * 2500f), this.atlasOther, "collectible_3", 50f, 0f, PlayerPrefs.GetInt("itemShop_" + 2), 2, 1, string.Empty);
		this.instantiateItem(this.gridUpgrades, 3, BaseTextManager.GetText("descrItem3"), (int)(this.priceMultiplicator * 2500f), this.atlasOther, "collectible_4", 50f, 0f, PlayerPrefs.GetInt("itemShop_" + 3), 2, 1, string.Empty);
		this.instantiateItem(this.gridUpgrades, 4, BaseTextManager.GetText("descrItem4"), (int)(this.priceMultiplicator * 10000f), this.atlasOther, "collectible_5", 50f, 0f, PlayerPrefs.GetInt("itemShop_" + 4), 2, 1, string.Empty);
		this.instantiateItem(this.gridUpgrades, 5, BaseTextManager.GetText("descrItem5"), (int)(this.priceMultiplicator * 10000f), this.atlasOther, "collectible_6", 50f, 0f, PlayerPrefs.GetInt("itemShop_" + 5), 2, 1, string.Empty);
		this.instantiateItem(this.gridUpgrades, 6, BaseTextManager.GetText("descrItem6"), (int)(this.priceMultiplicator * 5000f), this.atlasUi, "barre_resistance", 60f, 0f, PlayerPrefs.GetInt("itemShop_" + 6), 4, 2, string.Empty);
		this.instantiateItem(this.gridUpgrades, 7, BaseTextManager.GetText("descrItem7"), (int)(this.priceMultiplicator * 5000f), this.atlasUi, "barre_longueur", 35f, 0f, PlayerPrefs.GetInt("itemShop_" + 7), 4, 3, string.Empty);
		// Tells the UIGrid to lay out the new children; the grid is then hidden unless the shop
		// screen is current.
		this.gridUpgrades.GetComponent<UIGrid>().repositionNow = true;
		if (MenusManager.Instance.currentScreen != MenusManager.Instance.SHOP)
		{
			this.gridUpgrades.SetActiveRecursively(false);
		}
	}

	public void loadAnimals()
	{
		this.instantiateItem(this.gridAnimals, 8, BaseTextManager.GetText("descrItem8"), (int)(this.priceMultiplicator * 20000f), this.atlasPanda, "Panda_Jump_1", 100f, -10f, PlayerPrefs.GetInt("itemShop_" + 8), 1, 0, string.Empty);
		this.instantiateItem(this.gridAnimals, 9, BaseTextManager.GetText("descrItem9"), (int)(this.priceMultiplicator * 20000f), this.atlasElephant, "Elephant_Idle_1", 110f, -10f, PlayerPrefs.GetInt("itemShop_" + 9), 1, 0, string.Empty);
		this.instantiateItem(this.gridAnimals, 10, BaseTextManager.GetText("descrItem10"), (int)(this.priceMultiplicator * 10000f), this.atlasPanther, "Panther_Idle_1", 100f, -20f, PlayerPrefs.GetInt("itemShop_" + 10), 1, 0, string.Empty);
		this.instantiateItem(this.gridAnimals, 11, BaseTextManager.GetText("descrItem11"), (int)(this.priceMultiplicator * 10000f), this.atlasGirafe, "Girafe_Idle_1", 110f, -10f, PlayerPrefs.GetInt("itemShop_" + 11), 1, 0, string.Empty);
		this.instantiateItem(this.gridAnimals, 12, BaseTextManager.GetText("descrItem12"), (int)(this.priceMultiplicator * 10000f), this.atlasPingouin, "Pingouin_Idle_2", 90f, -10f, PlayerPrefs.GetInt("itemShop_" + 12), 1, 0, string.Empty);
		this.gridAnimals.GetComponent<UIGrid>().repositionNow = true;
		if (MenusManager.Instance.currentScreen != MenusManager.Instance.SHOP)
		{
			this.gridAnimals.SetActiveRecursively(false);
		}
	}

	public void loadInApp()
	{
		// Store packs take price 0 and a store identifier instead; their displayed price arrives
		// later through OnInAppPrice.
		this.instantiateItem(this.gridInApp, 16, BaseTextManager.GetText("descrItem16"), 0, this.atlasPlatforme, "vignette_animaux", 100f, 0f, PlayerPrefs.GetInt("itemShop_" + 16), 1, 0, "com.renrivan.Animals.packAni");
		this.instantiateItem(this.gridInApp, 17, BaseTextManager.GetText("descrItem17"), 0, this.atlasPlatforme, "vignette_barremax2", 100f, 0f, PlayerPrefs.GetInt("itemShop_" + 17), 1, 0, "com.renrivan.Animals.packPlatform");
		this.instantiateItem(this.gridInApp, 18, BaseTextManager.GetText("descrItem18"), 0, this.atlasPlatforme, "vignette_fruits", 100f, 0f, PlayerPrefs.GetInt("itemShop_" + 18), 1, 0, "com.renrivan.Animals.packFruit");
		this.instantiateItem(this.gridInApp, 19, BaseTextManager.GetText("descrItem19"), 0, this.atlasPlatforme, "vignette_coffreall", 100f, 0f, PlayerPrefs.GetInt("itemShop_" + 19), 1, 0, "com.renrivan.Animals.packAll");
		this.gridInApp.GetComponent<UIGrid>().repositionNow = true;
		if (MenusManager.Instance.currentScreen != MenusManager.Instance.SHOP)
		{
			this.gridInApp.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Spawns one prefab item, parents it under the grid at 0.85 scale and passes every argument
	/// through to Item_shop.setItem, which owns the item's display and state.
	/// </summary>
	private void instantiateItem(GameObject grid, int numb, string descr, int dollar, UIAtlas atl, string spriteN, float size, float offset, int state, int stateMax, int showState, string ident)
	{
		GameObject newItem = UnityEngine.Object.Instantiate(this.prefabItem, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
		newItem.transform.parent = grid.transform;
		newItem.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
		newItem.GetComponent<Item_shop>().setItem(numb, descr, dollar, atl, spriteN, size, offset, state, stateMax, showState, ident);
	}

	/// <summary>
	/// Searches all three grids; ids are unique across them (0 to 7, 8 to 12, 16 to 19), so at most
	/// one item is marked and its description shown. With no match, every item is unselected and
	/// laDescription keeps its old text.
	/// </summary>
	public void selectItem(int id)
	{
		for (int i = this.gridUpgrades.transform.GetChildCount() - 1; i >= 0; i--)
		{
			if (this.gridUpgrades.transform.GetChild(i).gameObject.tag == "itemShop")
			{
				GameObject upgradeItem = this.gridUpgrades.transform.GetChild(i).gameObject;
				if (upgradeItem.GetComponent<Item_shop>().id == id)
				{
					this.laDescription.text = upgradeItem.GetComponent<Item_shop>().description;
					upgradeItem.GetComponent<Item_shop>().spriteSelect.active = true;
				}
				else
				{
					upgradeItem.GetComponent<Item_shop>().setUnSelect();
				}
			}
		}
		for (int j = this.gridAnimals.transform.GetChildCount() - 1; j >= 0; j--)
		{
			if (this.gridAnimals.transform.GetChild(j).gameObject.tag == "itemShop")
			{
				GameObject animalItem = this.gridAnimals.transform.GetChild(j).gameObject;
				if (animalItem.GetComponent<Item_shop>().id == id)
				{
					this.laDescription.text = animalItem.GetComponent<Item_shop>().description;
					animalItem.GetComponent<Item_shop>().spriteSelect.active = true;
				}
				else
				{
					animalItem.GetComponent<Item_shop>().setUnSelect();
				}
			}
		}
		for (int k = this.gridInApp.transform.GetChildCount() - 1; k >= 0; k--)
		{
			if (this.gridInApp.transform.GetChild(k).gameObject.tag == "itemShop")
			{
				GameObject inAppItem = this.gridInApp.transform.GetChild(k).gameObject;
				if (inAppItem.GetComponent<Item_shop>().id == id)
				{
					this.laDescription.text = inAppItem.GetComponent<Item_shop>().description;
					inAppItem.GetComponent<Item_shop>().spriteSelect.active = true;
				}
				else
				{
					inAppItem.GetComponent<Item_shop>().setUnSelect();
				}
			}
		}
	}

	/// <summary>
	/// Call after any PlayerPrefs change to item states so the visuals and VarsManager2's price
	/// list follow the saved data.
	/// </summary>
	public void refreshItems()
	{
		for (int i = this.gridUpgrades.transform.GetChildCount() - 1; i >= 0; i--)
		{
			if (this.gridUpgrades.transform.GetChild(i).gameObject.tag == "itemShop")
			{
				GameObject upgradeItem = this.gridUpgrades.transform.GetChild(i).gameObject;
				upgradeItem.GetComponent<Item_shop>().updateState(PlayerPrefs.GetInt("itemShop_" + upgradeItem.GetComponent<Item_shop>().id));
			}
		}
		for (int j = this.gridAnimals.transform.GetChildCount() - 1; j >= 0; j--)
		{
			if (this.gridAnimals.transform.GetChild(j).gameObject.tag == "itemShop")
			{
				GameObject animalItem = this.gridAnimals.transform.GetChild(j).gameObject;
				animalItem.GetComponent<Item_shop>().updateState(PlayerPrefs.GetInt("itemShop_" + animalItem.GetComponent<Item_shop>().id));
			}
		}
		for (int k = this.gridInApp.transform.GetChildCount() - 1; k >= 0; k--)
		{
			if (this.gridInApp.transform.GetChild(k).gameObject.tag == "itemShop")
			{
				GameObject inAppItem = this.gridInApp.transform.GetChild(k).gameObject;
				inAppItem.GetComponent<Item_shop>().updateState(PlayerPrefs.GetInt("itemShop_" + inAppItem.GetComponent<Item_shop>().id));
			}
		}
		this.loadCanBuySomething();
	}

	/// <summary>
	/// Ids below 16 are paid from the "laTune" balance; 16 and above open the platform purchase
	/// flow, whose result reaches OnInApp. With too little balance the method plays a sound and
	/// returns before changing anything.
	/// </summary>
	public void buyItem(int id, int prix, int state, Item_shop item)
	{
		if (id < 16)
		{
			if (PlayerPrefs.GetInt("laTune") >= prix)
			{
				SoundManager.Instance.playSound(SoundType.Buy);
				PluginScript.Instance.track("/shop/buy/" + id);
			}
			else
			{
				SoundManager.Instance.playSound(SoundType.NotMoney);
				return;
			}
			// The new state is written locally and mirrored through the plugin's cloud save, as is
			// the reduced balance.
			PlayerPrefs.SetInt("itemShop_" + id, state + 1);
			PluginScript.Instance.saveIntForCloudIOS("itemShop_" + id, state + 1);
			PlayerPrefs.SetInt("laTune", PlayerPrefs.GetInt("laTune") - prix);
			PluginScript.Instance.saveIntForCloudIOS("laTune", PlayerPrefs.GetInt("laTune"));
			// Snaps the shown balance to the old target so the following updateLabelTune animates
			// from the pre-purchase balance down to the new one.
			this.tuneEffect = this.tuneEffectObjectif;
			PlayerPrefs.Save();
			this.updateLabelTune();
			this.refreshItems();
			this.selectItem(id);
			// Each animal purchase awards its own achievement and selects the animal as id - 6: id
			// 8 gives 2, id 12 gives 6.
			if (id == 8)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(19);
				PlayerPrefs.SetInt("selectedAni", id - 6);
			}
			if (id == 9)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(16);
				PlayerPrefs.SetInt("selectedAni", id - 6);
			}
			if (id == 10)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(15);
				PlayerPrefs.SetInt("selectedAni", id - 6);
			}
			if (id == 11)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(17);
				PlayerPrefs.SetInt("selectedAni", id - 6);
			}
			if (id == 12)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(18);
				PlayerPrefs.SetInt("selectedAni", id - 6);
			}
			PlayerPrefs.Save();
			// These checks run after every in-game purchase, not only the one that completes the
			// set.
			if (PlayerPrefs.GetInt("itemShop_0") == 2 && PlayerPrefs.GetInt("itemShop_1") == 2 && PlayerPrefs.GetInt("itemShop_2") == 2 && PlayerPrefs.GetInt("itemShop_3") == 2)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(2);
			}
			if (PlayerPrefs.GetInt("itemShop_4") == 2 && PlayerPrefs.GetInt("itemShop_5") == 2)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(3);
			}
			// Tests only that keys itemShop_0 to itemShop_12 exist, not their values.
			if (!PlayerPrefs.HasKey("achiev39"))
			{
				bool allItemsKnown = true;
				for (int i = 0; i <= 12; i++)
				{
					if (!PlayerPrefs.HasKey("itemShop_" + i))
					{
						allItemsKnown = false;
					}
				}
				if (allItemsKnown)
				{
					MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
					MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(39);
				}
			}
			if (id == 6 || id == 7)
			{
				MenusManager.Instance.panelAchiev.SetActiveRecursively(true);
				// Example: buying id 7 from state 1 stores 2, giving 3 + 0 + 2 = 5; id 6 from
				// state 1 gives 3 + 4 + 2 = 9. States 1 to 4 thus map id 7 to 4 to 7 and id 6 to 8
				// to 11.
				int achievementId = 3 + Mathf.Abs(id - 7) * 4 + PlayerPrefs.GetInt("itemShop_" + id);
				MenusManager.Instance.panelAchiev.GetComponent<AchievViewer>().setAchiev(achievementId);
			}
		}
		else
		{
			if (id >= 16)
			{
				// Ids above 19 match no case and do nothing.
				switch (id)
				{
				case 16:
					PluginScript.Instance.showBuyFeature("com.renrivan.Animals.packAni", BaseTextManager.GetText("titreItem16"), BaseTextManager.GetText("descrItem16"), "Try buy - com.renrivan.Animals.packAni");
					break;
				case 17:
					PluginScript.Instance.showBuyFeature("com.renrivan.Animals.packPlatform", BaseTextManager.GetText("titreItem17"), BaseTextManager.GetText("descrItem17"), "Try buy - com.renrivan.Animals.packPlatform");
					break;
				case 18:
					PluginScript.Instance.showBuyFeature("com.renrivan.Animals.packFruit", BaseTextManager.GetText("titreItem18"), BaseTextManager.GetText("descrItem18"), "Try buy - com.renrivan.Animals.packFruit");
					break;
				case 19:
					PluginScript.Instance.showBuyFeature("com.renrivan.Animals.packAll", BaseTextManager.GetText("titreItem19"), BaseTextManager.GetText("descrItem19"), "Try buy - com.renrivan.Animals.packAll");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Called by PluginScript's InAppTransaction event. On success each pack unlocks its items and
	/// marks its achievement keys directly. The full pack matches all three blocks, so selectedId
	/// ends at 18; an unknown identifier leaves it at 0.
	/// </summary>
	public void OnInApp(bool buy, PluginProps.InAppType type, string identifier)
	{
		if (buy)
		{
			int selectedId = 0;
			PluginScript.Instance.track("/shop/buyInApp/" + identifier);
			SoundManager.Instance.playSound(SoundType.Buy);
			if (identifier.Equals("com.renrivan.Animals.packAni") || identifier.Equals("com.renrivan.Animals.packAll"))
			{
				selectedId = 16;
				PlayerPrefs.SetInt("itemShop_" + selectedId, 1);
				PlayerPrefs.SetInt("itemShop_" + 8, 1);
				PlayerPrefs.SetInt("itemShop_" + 9, 1);
				PlayerPrefs.SetInt("itemShop_" + 10, 1);
				PlayerPrefs.SetInt("itemShop_" + 11, 1);
				PlayerPrefs.SetInt("itemShop_" + 12, 1);
				PlayerPrefs.SetInt("itemShop_" + 13, 1);
				PlayerPrefs.SetInt("itemShop_" + 14, 1);
				PlayerPrefs.SetInt("itemShop_" + 15, 1);
				PlayerPrefs.SetInt("selectedAni", 1);
				PlayerPrefs.SetInt("achiev15", 1);
				PlayerPrefs.SetInt("achiev16", 1);
				PlayerPrefs.SetInt("achiev17", 1);
				PlayerPrefs.SetInt("achiev18", 1);
				PlayerPrefs.SetInt("achiev19", 1);
				PlayerPrefs.SetInt("achiev41", 1);
				PlayerPrefs.SetInt("achiev42", 1);
				PlayerPrefs.SetInt("achiev43", 1);
				PlayerPrefs.SetInt("achiev44", 1);
				PlayerPrefs.SetInt("achiev45", 1);
				PlayerPrefs.SetInt("achiev46", 1);
			}
			if (identifier.Equals("com.renrivan.Animals.packPlatform") || identifier.Equals("com.renrivan.Animals.packAll"))
			{
				selectedId = 17;
				PlayerPrefs.SetInt("itemShop_" + selectedId, 1);
				// Sets both platform upgrades to state 4, the top state given to items 6 and 7 in
				// loadUpgrades.
				PlayerPrefs.SetInt("itemShop_" + 6, 4);
				PlayerPrefs.SetInt("itemShop_" + 7, 4);
				PlayerPrefs.SetInt("achiev4", 1);
				PlayerPrefs.SetInt("achiev5", 1);
				PlayerPrefs.SetInt("achiev6", 1);
				PlayerPrefs.SetInt("achiev7", 1);
				PlayerPrefs.SetInt("achiev8", 1);
				PlayerPrefs.SetInt("achiev9", 1);
				PlayerPrefs.SetInt("achiev10", 1);
				PlayerPrefs.SetInt("achiev11", 1);
			}
			if (identifier.Equals("com.renrivan.Animals.packFruit") || identifier.Equals("com.renrivan.Animals.packAll"))
			{
				selectedId = 18;
				PlayerPrefs.SetInt("itemShop_" + selectedId, 1);
				PlayerPrefs.SetInt("itemShop_" + 0, 2);
				PlayerPrefs.SetInt("itemShop_" + 1, 2);
				PlayerPrefs.SetInt("itemShop_" + 2, 2);
				PlayerPrefs.SetInt("itemShop_" + 3, 2);
				PlayerPrefs.SetInt("itemShop_" + 4, 2);
				PlayerPrefs.SetInt("itemShop_" + 5, 2);
				PlayerPrefs.SetInt("achiev2", 1);
				PlayerPrefs.SetInt("achiev3", 1);
			}
			if (identifier.Equals("com.renrivan.Animals.packAll"))
			{
				PlayerPrefs.SetInt("itemShop_" + 19, 1);
			}
			PlayerPrefs.Save();
			// Any successful store purchase calls VarsManager2.HidePub and clears the plugin's pub
			// flag.
			VarsManager2.HidePub();
			PluginScript.Instance.pub = false;
			this.refreshItems();
			this.selectItem(selectedId);
		}
		else
		{
			// A failed or cancelled transaction changes no saved data.
			SoundManager.Instance.playSound(SoundType.NotMoney);
		}
	}

	/// <summary>
	/// Writes the store-supplied price text onto the buy label of the pack whose identifier
	/// matches; packs with no labelBuy are skipped.
	/// </summary>
	public void OnInAppPrice(string identifier, string price)
	{
		for (int i = this.gridInApp.transform.GetChildCount() - 1; i >= 0; i--)
		{
			if (this.gridInApp.transform.GetChild(i).gameObject.tag == "itemShop")
			{
				GameObject inAppItem = this.gridInApp.transform.GetChild(i).gameObject;
				if (inAppItem.GetComponent<Item_shop>().identifier.Equals(identifier) && inAppItem.GetComponent<Item_shop>().labelBuy != null)
				{
					inAppItem.GetComponent<Item_shop>().labelBuy.GetComponent<UILabel>().text = price;
				}
			}
		}
	}

	/// <summary>
	/// Walks backwards so removing children does not shift indices still to be visited.
	/// </summary>
	public void deleteGrid()
	{
		for (int i = this.gridUpgrades.transform.GetChildCount() - 1; i >= 0; i--)
		{
			if (this.gridUpgrades.transform.GetChild(i).gameObject.tag == "itemShop")
			{
				GameObject upgradeItem = this.gridUpgrades.transform.GetChild(i).gameObject;
				// Destroy takes effect only at the end of the frame, so detaching first removes
				// the item from the grid now; otherwise the items Start creates next would be laid
				// out and counted alongside it.
				this.gridUpgrades.transform.GetChild(i).parent = null;
				UnityEngine.Object.Destroy(upgradeItem);
			}
		}
		for (int j = this.gridAnimals.transform.GetChildCount() - 1; j >= 0; j--)
		{
			if (this.gridAnimals.transform.GetChild(j).gameObject.tag == "itemShop")
			{
				GameObject animalItem = this.gridAnimals.transform.GetChild(j).gameObject;
				this.gridAnimals.transform.GetChild(j).parent = null;
				UnityEngine.Object.Destroy(animalItem);
			}
		}
		for (int k = this.gridInApp.transform.GetChildCount() - 1; k >= 0; k--)
		{
			if (this.gridInApp.transform.GetChild(k).gameObject.tag == "itemShop")
			{
				GameObject inAppItem = this.gridInApp.transform.GetChild(k).gameObject;
				this.gridInApp.transform.GetChild(k).parent = null;
				UnityEngine.Object.Destroy(inAppItem);
			}
		}
	}

	/// <summary>
	/// Registers this object as the shared Instance; a later ShopManager's Awake replaces it.
	/// </summary>
	private void Awake()
	{
		ShopManager.instance = this;
	}

	public static ShopManager Instance
	{
		get
		{
			return ShopManager.instance;
		}
	}
}
