/*
 * Runs the store and in-app purchase flow from start to finish. Each test resets the game with
 * TestGame.Fresh and builds the engine or a scene. Listen then registers an Events recorder on the
 * store's inner StoreManager, and the test taps UI objects by name. It checks what the store
 * reported, the version held by GamePersisters and the JSON saved at IapPersister.GetPath(). A buy
 * fails unless UnityPurchasing.TestAcceptPurchases is set before the Buy tap, which is how the
 * failed and accepted paths are told apart.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Norvelix;
using NorvelixHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class Issue10Tests
{
    /// <summary>
    /// Records each store callback in arrival order, so a test can assert that exactly one arrived
    /// and of which kind. Restores are stored as their status alone.
    /// </summary>
    class Events : IPostPurchaseCallback, IRestorePurchaseCallback
    {
        public List<object> All = new List<object>();
        public void OnPostPurchaseSuccess(PePostPurchaseSuccess pe) { All.Add(pe); }
        public void OnPostPurchaseFailure(PePostPurchaseFailure pe) { All.Add(pe); }
        public void OnRestorePurchase(PeRestore pe) { All.Add(pe.Status); }
    }

    static Events Listen()
    {
        var events = new Events();
        // Reads the non-public m_storeManager field by reflection, so renaming that field makes
        // GetField return null and this line throw. GameEngine.Instance must already exist, so
        // call Listen only after the engine or scene is built.
        var manager = (StoreManager)typeof(LAStoreManager).GetField("m_storeManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Store());
        manager.AddStoreCallback(events);
        return events;
    }

    static LAStoreManager Store() { return GameEngine.Instance.GetSystem<LAStoreManager>(); }

    static int Iap() { return GameEngine.Instance.GetSystem<GamePersisters>().GetData<IapData>().GetIapVersion(); }

    /// <summary>
    /// GameObject.Find returns active objects only, so this also tells whether a window is
    /// currently shown.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    static void Tap(string name)
    {
        // Fails the test when PointerInput.Tap returns false. It then runs one second of engine
        // time so windows and transitions settle before the next check.
        Assert.True(PointerInput.Tap(GameObject.Find(name)));
        EngineLoop.RunSeconds(1f);
    }

    [Fact]
    public void ShowStoreShowsProductTexts()
    {
        TestGame.Fresh();
        Scenes.BuildEngine();
        Store().ShowStore(true);
        Assert.True(Shown("StoreWindow"));
        Assert.Equal("UNLOCK_ALL", GameObject.Find("Title").GetComponent<Text>().text);
        Assert.Equal("$0.99", GameObject.Find("Price").GetComponent<Text>().text);
        Assert.Equal("UNLOCK_ALL", GameObject.Find("Description").GetComponent<Text>().text);
    }

    [Fact]
    public void UnpaidBuyFailsAndHintsAndGatedDoorOpenStore()
    {
        TestGame.Fresh();
        GameObject gate = Scenes.Puzzle("Gate");
        var nav = TestGame.Gen<NextSceneNavigator>(gate, "GateDoor");
        nav.m_sceneId = "Scene2";
        nav.m_needPurchaseToNext = true;
        Scenes.Click(nav.gameObject, nav.SetNextScene);
        TestGame.Play(gate);
        Events events = Listen();
        Tap("HintButton");
        Assert.True(Shown("StoreWindow"));
        Assert.False(Shown("HintScreen"));
        Tap("Buy");
        Assert.IsType<PePostPurchaseFailure>(Assert.Single(events.All));
        Assert.Equal(IapData.IAP_FREE_VERSION, Iap());
        // Checks the saved file as well as memory: a failed buy must leave m_iapVersion at 0 on
        // disk.
        Assert.Contains("\"m_iapVersion\": 0", File.ReadAllText(IapPersister.GetPath()));
        Tap("CloseStore");
        // The game is still free, so the door flagged m_needPurchaseToNext opens the store and
        // Scene2 is never loaded.
        Tap("GateDoor");
        Assert.True(Shown("StoreWindow"));
        Assert.True(Shown("Gate"));
        Assert.False(Shown("Scene2Puzzle"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AcceptedBuySavesPaidHidesStoreAndOpensHints()
    {
        TestGame.Fresh();
        Scenes.Register();
        SceneManager.LoadScene("Gameplay");
        EngineLoop.RunSeconds(1.5f);
        Events events = Listen();
        Tap("HintButton");
        // Must be set before Buy; without it the purchase fails as in the previous test.
        UnityPurchasing.TestAcceptPurchases = true;
        Tap("Buy");
        var success = Assert.IsType<PePostPurchaseSuccess>(Assert.Single(events.All));
        Assert.Equal(GameConstants.IAP_UNLOCK_ALL, success.PurchaseId);
        Assert.NotEqual(IapData.IAP_FREE_VERSION, Iap());
        // Parses the saved JSON back into IapData, so the paid version must survive a round trip
        // through disk.
        Assert.NotEqual(IapData.IAP_FREE_VERSION, JsonUtility.FromJson<IapData>(File.ReadAllText(IapPersister.GetPath())).GetIapVersion());
        Assert.False(Shown("StoreWindow"));
        Tap("HintButton");
        Assert.True(Shown("HintScreen"));
        Assert.False(Shown("StoreWindow"));
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void RestoreHereIsUnsupportedAndGrantsNothing()
    {
        TestGame.Fresh();
        Scenes.BuildEngine();
        Events events = Listen();
        Store().RestorePurchase();
        Assert.Equal(RestorePurchaseStatus.UNSUPPORTED_PLATFORM, Assert.Single(events.All));
        Assert.Equal(IapData.IAP_FREE_VERSION, Iap());
    }
}
