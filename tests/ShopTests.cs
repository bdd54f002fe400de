/*
 * Exercises the coin shop: opening only after the store has answered, paging, store-approved
 * purchases, restore logging, a cheat toggle held by four touches, and analytics events per panel.
 * Shop closes the start-up pop-up and waits a second before opening the shop, since opening sooner
 * gets the NoProducts message. Store outcomes are steered with UnityPurchasing.ApproveNextPurchase
 * or by calling MyIAPManager's failure callback directly. Saves are checked both in the save
 * object and in the game_save PlayerPrefs string.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    static GameRun Shop()
    {
        return GameRun.Start().Do("wait 0.1", "click Button_Close", "wait 1", "click Button_Shop");
    }

    [Fact]
    public void ShopOpensOnlyOnceTheStoreAnswered()
    {
        // Without the one-second wait the shop stays closed and NoProducts shows. After waiting,
        // the shop replaces the main menu, shows the 500 starting coins and marks the first of two
        // page dots.
        var run = GameRun.Start().Do("wait 0.1", "click Button_Close", "click Button_Shop");
        Assert.True(run.PopUpShows(run.Message("NoProducts")));
        Assert.False(run.Refs.Panel_Shop.activeSelf);

        run.Do("click Button_Close", "wait 1", "click Button_Shop");
        Assert.True(run.Refs.Panel_Shop.activeSelf);
        Assert.False(run.Refs.Panel_MainMenu.activeSelf);
        Assert.Equal("500", GameRun.TextOf("Coins"));
        Assert.Contains("Page: sprite=page active\n        Page: sprite=page inactive", run.Screen());
    }

    [Fact]
    public void PagesByButtonsAndSwipe()
    {
        // On the last page, Next turns transparent and non-interactable while Previous is enabled.
        // After the one-second slide the content sits at -1920.
        var run = Shop().Do("click Button_NextPage");
        var screen = run.Screen();
        Assert.Contains("Button_NextPage: sprite=button color=RGBA(0.00, 0.00, 0.00, 0.00) button (not interactable)", screen);
        Assert.Contains("Button_Previous: sprite=button button", screen);
        Assert.Contains("Page: sprite=page inactive\n        Page: sprite=page active", screen);
        run.Do("wait 1");
        Assert.Equal(-1920f, GameRun.Find("Content").transform.localPosition.x, 1);

        // A 5-unit drag does not change page. A 200-unit drag goes back to the first page,
        // disables Previous and returns the content to 0.
        run.Do("drag ScrollView 5 0", "wait 1");
        Assert.Contains("Page: sprite=page inactive\n        Page: sprite=page active", run.Screen());

        run.Do("drag ScrollView 200 0", "wait 1");
        Assert.Contains("Page: sprite=page active\n        Page: sprite=page inactive", run.Screen());
        Assert.False(GameRun.Find("Button_Previous").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Equal(0f, GameRun.Find("Content").transform.localPosition.x, 1);

        // Copying the first three products onto the end adds enough items for a third page, so two
        // Next clicks reach PageIndex 2.
        var products = run.Refs.ShopData_ScriptableObject.products;
        products.AddRange(products.Take(3).ToList());
        run.Do("click Button_NextPage", "click Button_NextPage");
        Assert.Equal(2, GameRun.Find("ScrollView").GetComponent<SingleScrollView>().PageIndex);
    }

    [Fact]
    public void ItemsShowTheProductTexts()
    {
        // Each item shows its title, the bonus with a Bonus suffix, an empty price and an optional
        // promo text. A promo flag appears only when the promo is set.
        var screen = Shop().Screen();
        Assert.Contains("Title: \"2500\"\n            Bonus: \"+250Bonus\"\n            Price: \"\"\n            Promo: \"Popular\"\n            PromoFlag: sprite=promo flag", screen);
        Assert.Contains("Title: \"1000\"\n            Bonus: \"+0Bonus\"\n            Price: \"\"\n            Promo: \"\"\n            Button_Buy", screen);
    }

    [Fact]
    public void BuyCoinsIsDeclinedUnlessTheStoreApproves()
    {
        // Buying item 2 is declined unless ApproveNextPurchase was called first. An approved buy
        // adds the 2500 title and the 250 bonus to 500, giving 3250, which is shown and saved.
        var run = Shop().Do("click Button_Buy 2", "wait 0.1");
        Assert.True(run.PopUpShows(run.Message("PaymentDeclined")));
        Assert.Equal(500, run.Save.PlayerCoins);

        UnityPurchasing.ApproveNextPurchase();
        run.Do("click Button_Close", "click Button_Buy 2", "wait 0.1");
        Assert.Equal(500 + 2500 + 250, run.Save.PlayerCoins);
        Assert.Equal("3250", GameRun.TextOf("Coins"));
        Assert.Contains("<Coins>3250</Coins>", PlayerPrefs.GetString("game_save"));

        // Each failure reason must show its own message key, and the key is passed to the
        // assertion so a failure names the reason.
        var reasons = new[] {
            (PurchaseFailureReason.ExistingPurchasePending, "PurchaseExisting"), (PurchaseFailureReason.ProductUnavailable, "ProductUnavailable"),
            (PurchaseFailureReason.PurchasingUnavailable, "PurchasingUnavailable"), (PurchaseFailureReason.SignatureInvalid, "SignatureIsInvalid"),
            (PurchaseFailureReason.Unknown, "SomethingWentWrong") };
        foreach (var (reason, key) in reasons)
        {
            MyIAPManager.Instance.OnPurchaseFailed(MyIAPManager.Instance.ProductList[0], reason);
            Assert.True(run.PopUpShows(run.Message(key)), key);
        }
    }

    [Fact]
    public void RestoreIsLoggedAsNotInitialisedOrNotSupported()
    {
        // Console output is captured to read the log lines and is restored in finally, so a
        // failing test does not leave later output going into this writer.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try
        {
            var run = GameRun.Start().Do("wait 0.1");
            // Restoring before the store is ready logs Not initialized. The shop's Restore button
            // later logs that the current platform, LinuxPlayer, is not supported.
            MyIAPManager.Instance.RestorePurchases();
            run.Do("wait 1", "click Button_Close", "click Button_Shop", "click Button_Restore");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("RestorePurchases FAIL. Not initialized.", log.ToString());
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", log.ToString());
    }

    [Fact]
    public void CheatsNeedFourFingers()
    {
        // Buying the Ak-47 first leaves 200 coins, and a plain Cheats click changes nothing.
        var run = GameRun.Start().Do("wait 0.1", "click Button_Close", "wait 1", "click Button_Play", "click WeaponItem(Clone) 2", "click Button_Accept",
            "click Button_Back", "click Button_Shop", "click Button_Cheats");
        Assert.Equal(200, run.Save.PlayerCoins);

        // With four touches held, the click adds 1000000 coins, stores Cheats as 1 and shows
        // CheatsOff.
        run.Do("touch 0 1000 500", "touch 1 1100 500", "touch 2 1200 500", "touch 3 1300 500", "click Button_Cheats");
        Assert.Equal(1000200, run.Save.PlayerCoins);
        Assert.True(run.PopUpShows(run.Message("CheatsOff")));
        Assert.Equal(1, PlayerPrefs.GetInt("Cheats"));

        // The next plain click stores Cheats as 0, sets coins to 0 and shows CheatsOn. It also
        // relocks the Ak-47, so two weapons show as not bought and Go is missing; this state
        // survives a restart.
        run.Do("click Button_Close", "click Button_Cheats");
        Assert.Equal("0", GameRun.TextOf("Coins"));
        Assert.Equal(0, PlayerPrefs.GetInt("Cheats"));
        Assert.True(run.PopUpShows(run.Message("CheatsOn")));
        run.Do("click Button_Close", "click Button_Back", "click Button_Play");
        Assert.Equal(2, run.Screen().Split('\n').Count(l => l.Contains("NotBought:")));
        Assert.False(GameRun.Find("Button_Go"));

        var next = run.Restart().Do("wait 0.1");
        Assert.Equal(0, next.Save.PlayerCoins);
        Assert.False(next.Save.Weapons[1].IsUnlocked);
    }

    [Fact]
    public void PanelsLogAnalyticsEvents()
    {
        // Analytics.Events holds one entry per opened panel, in order.
        Shop().Do("click Button_Back", "click Button_Play", "click Button_Go");
        Assert.Equal(new[] { "Opened Panel: Shop", "Opened Panel: Weapons", "Opened Panel: Missions" }, Analytics.Events);
    }
}
