/*
 * Drives the shop through the Harness. Each test seeds saved preferences with Harness.Home, clicks
 * through the menus and buys with Harness.Buy. It then checks PlayerPrefs, labels, sounds and the
 * cloud text. Harness.Sounds() is called with its result ignored before a buy, so that the next
 * call reflects only that buy. Coin purchases are checked for deduction, doubling upgrade prices,
 * unlocks and achievements, and the in-app pack is checked both before and after its purchase
 * callback.
 */
using AndroidPlugin.Inapp;
using UnityEngine;
using Xunit;

// The shop, bought with coins or through the billing stand-in.
public class ShopTests
{
	/// <summary>
	/// Clicks a button and asserts that Harness.Run returned an empty string, meaning the click
	/// went through. It then waits one second so that the screen change has finished before the
	/// next assertion.
	/// </summary>
	static void Go(string button)
	{
		Assert.Equal("", Harness.Run("click " + button));
		Harness.Run("wait 1");
	}

	/// <summary>
	/// Compares against the loaded language file's text for a key, not against fixed English.
	/// </summary>
	static string Text(string key) { return BaseTextManager.GetText(key); }

	[Fact]
	public void BuyingAnAnimalWithCoinsCountsDownUnlocksAndSelectsIt()
	{
		// With 30000 coins and animal 1 selected, the home badge counts 13 affordable items.
		Harness.Home("laTune=30000", "selectedAni=1");
		Assert.Equal("13", Harness.Label("labelNum"));
		Go("btnShop");
		Assert.Equal(Text("descrItem0"), Harness.Label("laDescription"));
		Assert.Equal("30,000", Harness.Label("labelTune"));
		Go("boutonAnimals");
		Assert.Equal(Text("descrItem8"), Harness.Label("laDescription"));
		// Clicking tile 10 moves the description and the selection highlight from item 8 to item
		// 10.
		Harness.Click("tileShop(Clone)", t => t.GetComponent<Item_shop>().id == 10);
		Assert.Equal(Text("descrItem10"), Harness.Label("laDescription"));
		Assert.True(Harness.ShopItem(10).spriteSelect.active);
		Assert.False(Harness.ShopItem(8).spriteSelect.active);
		Harness.Sounds();
		// Item 8 costs 20000 (30000 − 20000 = 10000). It is stored as level 1, becomes selectedAni
		// 2 and grants achievement 19, whose title pops up.
		Assert.Equal("", Harness.Buy(8));
		Assert.Equal("Buy", Harness.Sounds());
		Assert.Equal(10000, PlayerPrefs.GetInt("laTune"));
		Assert.Equal(1, PlayerPrefs.GetInt("itemShop_8"));
		Assert.Equal(2, PlayerPrefs.GetInt("selectedAni"));
		Assert.True(PlayerPrefs.HasKey("achiev19"));
		Assert.Equal(Text("achievTitle19"), Harness.Label("achievText"));
		Assert.True(Harness.ShopItem(8).isBuyed);
		Assert.Equal(Text("descrItem8"), Harness.Label("laDescription"));
		// After 0.3 s the coin label is still counting down, strictly between the old and new
		// balance. One more second settles it on 10,000.
		Harness.Run("wait 0.3");
		int shown = int.Parse(Harness.Label("labelTune").Replace(",", ""));
		Assert.InRange(shown, 10001, 29999);
		Harness.Run("wait 1");
		Assert.Equal("10,000", Harness.Label("labelTune"));
		// Item 9 costs more than the 10000 left, so NotMoney plays and nothing is saved. Buy still
		// returns an empty string because the button was clickable.
		Assert.Equal("", Harness.Buy(9));
		Assert.Equal("NotMoney", Harness.Sounds());
		Assert.False(PlayerPrefs.HasKey("itemShop_9"));
		Assert.Equal(10000, PlayerPrefs.GetInt("laTune"));
		// Back home the panda shows, the badge drops to 11 with the lower balance, and the bought
		// level is written to the cloud text as a key/value line.
		Go("btnRetourShop");
		Assert.True(Harness.Obj("spritePanda").activeInHierarchy);
		Assert.True(Harness.Obj("spritePandaStroke").activeInHierarchy);
		Assert.Equal("11", Harness.Label("labelNum"));
		Assert.Contains("itemShop_8/1\n", Harness.CloudText);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void UpgradePricesDoublePerLevelAndShortCoinsAreRefused()
	{
		// Item 6 starts at level 1 priced 10000 and doubles per level: 10000, 20000, 40000. Each
		// buy deducts the price shown before it.
		Harness.Home("laTune=40000", "itemShop_6=1");
		Go("btnShop");
		Item_shop platform = Harness.ShopItem(6);
		Assert.Equal(10000, platform.prix);
		Assert.Equal(5000, Harness.ShopItem(7).prix);
		// 40000 − 10000 = 30000 and level 2. The new price of 20000 is shown with a thousands
		// separator, and achievement 9 is granted.
		Harness.Buy(6);
		Assert.Equal(30000, PlayerPrefs.GetInt("laTune"));
		Assert.Equal(2, PlayerPrefs.GetInt("itemShop_6"));
		Assert.Equal(20000, platform.prix);
		Assert.Equal("20,000", platform.labelPrix.GetComponent<UILabel>().text);
		Assert.True(PlayerPrefs.HasKey("achiev9"));
		// 30000 − 20000 = 10000. The new price of 40000 exceeds the balance, so the tile
		// background switches to vignette_nb.
		Harness.Buy(6);
		Assert.Equal(10000, PlayerPrefs.GetInt("laTune"));
		Assert.Equal(40000, platform.prix);
		Assert.Equal("vignette_nb", platform.background.spriteName);
		Harness.Sounds();
		// The third buy is refused: the level stays 3 and the balance 10000.
		Harness.Buy(6);
		Assert.Equal("NotMoney", Harness.Sounds());
		Assert.Equal(3, PlayerPrefs.GetInt("itemShop_6"));
		Assert.Equal(10000, PlayerPrefs.GetInt("laTune"));
		// The last level: bought out, no price and no buy button.
		Harness.Buy(0);
		// Item 0 is bought out by this single 5000 buy, leaving 5000.
		Assert.Equal(5000, PlayerPrefs.GetInt("laTune"));
		Assert.True(Harness.ShopItem(0).isBuyed);
		Assert.Equal("", Harness.ShopItem(0).labelPrix.GetComponent<UILabel>().text);
		// After a short wait the buy button stops taking clicks, so Buy reports that instead of
		// buying.
		Harness.Run("wait 0.1");
		Assert.Equal("no clickable boutonBuy", Harness.Buy(0));
	}

	[Fact]
	public void ShopBadgeCountsItemsPricedAtOrBelowTheBalance()
	{
		// With 5000 coins and nothing owned, six items cost 5000 or less.
		Harness.Home("laTune=5000");
		Assert.Equal("6", Harness.Label("labelNum"));
		// Owning item 0 at level 2 and item 6 at level 4 takes two items out of the count.
		Harness.Home("laTune=5000", "itemShop_0=2", "itemShop_6=4");
		Assert.Equal("4", Harness.Label("labelNum"));
		// One coin short, no item is affordable and the badge is hidden rather than showing 0.
		Harness.Home("laTune=4999");
		Assert.False(Harness.Obj("badgeShop").activeInHierarchy);
	}

	[Fact]
	public void InAppPackIsRefusedUnpaidAndGrantedWhenPaid()
	{
		Harness.Home();
		Go("btnShop");
		// The in-app tab is hidden by setGridShop; the tiles still take clicks here, as no panel clips them.
		Harness.Click("tileShop(Clone)", t => t.GetComponent<Item_shop>().id == 16);
		Assert.Equal(Text("descrItem16"), Harness.Label("laDescription"));
		Harness.Sounds();
		// Buying pack 16 only asks the plugin to show the product. With no callback yet, NotMoney
		// plays and nothing is saved.
		Assert.Equal("", Harness.Buy(16));
		Assert.Contains("plugin: showBuyFeature com.renrivan.Animals.packAni", Harness.Output);
		Assert.Equal("NotMoney", Harness.Sounds());
		Assert.False(PlayerPrefs.HasKey("itemShop_16"));
		// Restoring only sends a request to the plugin, and nothing is granted until a callback
		// arrives.
		MenusManager.Instance.setRestore();
		Assert.Contains("plugin: restorePurchases", Harness.Output);
		Assert.False(PlayerPrefs.HasKey("itemShop_16"));
		// A purchase callback with state "0" grants item 16 and items 8–12 at level 1, plus
		// achievements 15 and 19. It clears pub and leaves item 17 unset.
		Harness.Find<MyEventHandler>("plugin").Inapp_onPurchase(new PurchaseDetails { productId = "com.renrivan.Animals.packAni", purchaseState = "0" });
		// Checked with Contains, so other sounds may play alongside Buy.
		Assert.Contains("Buy", Harness.Sounds());
		foreach (int id in new[] { 16, 8, 9, 10, 11, 12 })
			Assert.Equal(1, PlayerPrefs.GetInt("itemShop_" + id));
		Assert.True(PlayerPrefs.HasKey("achiev15") && PlayerPrefs.HasKey("achiev19"));
		Assert.False(PlayerPrefs.HasKey("itemShop_17"));
		Assert.False(PluginScript.Instance.pub);
		Assert.True(Harness.ShopItem(16).isBuyed);
		Assert.True(Harness.ShopItem(9).isBuyed);
		Go("btnRetourShop");
		Assert.True(Harness.Obj("spritePingouin").activeInHierarchy);
		Assert.Equal(0, Debug.errorCount);
	}
}
