/*
 * Checks player modules and purchases in a scene. Each player is built inactive with an items
 * module and a Probe, then activated, and PlayerItems.purchase and IAPWrapper.Purchase credit the
 * activated player. The constructor restores the access token, clears FB paying and empties the
 * wrapper's static instance, so each test starts without a store. Saving and loading go through
 * Player.Serialize and Deserialize, which file each module's data under its short name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json.Nodes;
using Facebook.Unity;
using Mimenia.SDK;
using Mimenia.SDK.IAP;
using Mimenia.SDK.Items;
using UnityEngine;
using Xunit;

/// <summary>A module without names of its own that records what the player tells it.</summary>
public class Probe : PlayerStoredOptional
{
    public List<string> calls = new List<string>();

    /// <summary>
    /// Saving the owning player's name lets the load test see whose data a module received.
    /// </summary>
    public override JsonObject Serialize() => new JsonObject { ["probe"] = Player.name };
    /// <summary>
    /// A missing entry arrives as null and is recorded as "null".
    /// </summary>
    public override void Deserialize(JsonObject data) => calls.Add("Deserialize " + (data?.ToJsonString() ?? "null"));
    public override void BeforeDeserialize() => calls.Add("Before");
    public override void OnActivated() => calls.Add("Activated");
    public override void OnDeactivated() => calls.Add("Deactivated");
}

public class PlayerTests : Scene
{
    /// <summary>
    /// Read once when the class loads, so each test can put back a token that an earlier test
    /// replaced.
    /// </summary>
    static readonly AccessToken user = AccessToken.CurrentAccessToken;

    public PlayerTests()
    {
        AccessToken.CurrentAccessToken = user;
        FB.Canvas.Paying = false;
        // Clearing the private static Instance removes any store an earlier test started.
        typeof(IAPWrapper).GetField("Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    static Player NewPlayer(string name)
    {
        var go = Inactive(name);
        var player = go.AddComponent<Player>();
        go.AddComponent<PlayerItems>();
        go.AddComponent<Probe>();
        go.SetActive(true);
        return player;
    }

    static string Items(Player player) => player.GetComponent<PlayerItems>().Serialize().ToJsonString();

    static void StartStore()
    {
        new GameObject("Store").AddComponent<IAPFBWrapper>();
        // One frame is stepped after the store is created, and the tests only make purchases after
        // it.
        Frames(1);
    }

    [Fact]
    public void PaidFacebookPurchaseGivesTheBundle()
    {
        var player = NewPlayer("Buyer");
        player.Activate();
        StartStore();
        FB.Canvas.Paying = true;
        IAPWrapper.Purchase("gold_10");
        IAPWrapper.Purchase("gold_10");
        IAPWrapper.Purchase("gem_5");
        // Each purchase adds one of its bundle, so two gold_10 and one gem_5 give counts of 2 and
        // 1.
        Assert.Equal("{\"gold_10\":2,\"gem_5\":1}", Items(player));
        Assert.Contains("purchase.php?item=gem_5, request local-user:gem_5:", Output);
    }

    [Fact]
    public void PurchaseFailsWithoutStorePaymentOrWellFormedRequest()
    {
        var player = NewPlayer("Buyer");
        player.Activate();
        // Three failures follow in turn: no store yet, a store without payment enabled, and
        // payment with a user id that gives a values error. None of them adds items.
        IAPWrapper.Purchase("gold_10");
        Assert.Contains("Error: Store not initialized", Output);

        StartStore();
        IAPWrapper.Purchase("gold_10");
        Assert.Contains("Error: FB result : ", Output);

        AccessToken.CurrentAccessToken = new AccessToken { UserId = "fb:42" };
        FB.Canvas.Paying = true;
        IAPWrapper.Purchase("gold_10");
        Assert.Contains("values error", Output);
        Assert.Equal("{}", Items(player));
    }

    [Fact]
    public void BankServesTheLastAwakenedBundles()
    {
        Assert.Null(BankBundles.list);
        Assert.Null(BankBundles.SpecialOffers);
        List<VirtualGood> saved = null, offers = null;
        for (int i = 0; i < 2; i++)
        {
            var bank = Inactive("Bank");
            var bundles = bank.AddComponent<BankBundles>();
            Engine.Set(bundles, "savedList", saved = new List<VirtualGood> { new VirtualGood { id = "gold_" + i } });
            Engine.Set(bundles, "specialOffers", offers = new List<VirtualGood>());
            bank.SetActive(true);
        }
        // The static lists are the very lists of the bank that was awakened last.
        Assert.Same(saved, BankBundles.list);
        Assert.Same(offers, BankBundles.SpecialOffers);
    }

    [Fact]
    public void ModulesSaveLoadAndFollowTheActivePlayer()
    {
        var first = NewPlayer("First");
        var items = first.GetComponent<PlayerItems>();
        Assert.Equal(("items", "Player items"), (items.GetNameShort(), items.GetNameFull()));
        var probe = first.GetComponent<Probe>();
        Assert.Equal(("NameShort", "NameFull"), (probe.GetNameShort(), probe.GetNameFull()));
        first.Activate();
        PlayerItems.purchase("gold_10");
        var saved = first.Serialize();
        // Modules are saved under their short names, so the probe's data sits under its default
        // NameShort.
        Assert.Equal("{\"items\":{\"gold_10\":1},\"NameShort\":{\"probe\":\"First\"}}", saved.ToJsonString());

        var second = NewPlayer("Second");
        second.Deserialize(JsonNode.Parse(saved.ToJsonString()).AsObject());
        Assert.Equal("{\"gold_10\":1}", Items(second));
        // Loading calls BeforeDeserialize and then hands each module its own entry.
        Assert.Equal(new[] { "Before", "Deserialize {\"probe\":\"First\"}" }, second.GetComponent<Probe>().calls);
        second.Activate();
        // Activating the second player deactivates the first player's modules.
        Assert.Equal(new[] { "Activated", "Deactivated" }, probe.calls);
        Assert.Equal("Activated", second.GetComponent<Probe>().calls[^1]);
    }

    [Fact]
    public void OnlyTheActivePlayerSavesAndMissingDataLoadsAsNull()
    {
        var idle = Inactive("Idle");
        var player = idle.AddComponent<Player>();
        idle.AddComponent<PlayerItems>();
        var probe = idle.AddComponent<Probe>();
        // The two probes share one call list, so their order can be read in one place.
        idle.AddComponent<Probe>().calls = probe.calls;
        idle.SetActive(true);
        NewPlayer("Active").Activate();
        PlayerItems.purchase("gold_10");
        // The idle player was never activated and saves as an empty object.
        Assert.Equal("{}", player.Serialize().ToJsonString());

        player.Deserialize(JsonNode.Parse("{\"items\":{\"gold_10\":3}}").AsObject());
        probe.calls.Clear();
        player.Deserialize(new JsonObject { ["other"] = new JsonObject() });
        Assert.Equal("{}", Items(player));
        // Both probes run BeforeDeserialize before either deserializes, and with no entry under
        // their name each receives null. The items module, given no entry either, is left empty.
        Assert.Equal(new[] { "Before", "Before", "Deserialize null", "Deserialize null" }, probe.calls);
    }
}
