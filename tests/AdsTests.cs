/*
 * Drives the ad scripts through one scene per test: the ScriptInstantiator made in SetUp builds
 * the objects and TearDown destroys them. Messages such as Start, Awake, OnEnable and OnClick are
 * sent by hand with SendMessage. Each test stands in for the ad SDKs' native side by calling their
 * agents' methods directly, and Logged captures what the listeners print to the console.
 * AdsManager.ShowAds is static, so SetUp sets it back to true before every test, since one test
 * turns it off.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using NUnit.Framework;
using UnityEngine;

/// <summary>
/// The ad scripts driven as the host runs them: messages by reflection, frames by FrameLoop, the
/// ad SDKs' native side through their agents' methods.
/// </summary>
[TestFixture]
public class AdsTests
{
    private ScriptInstantiator _scene;

    [SetUp]
    public void SetUp()
    {
        _scene = new ScriptInstantiator();
        AdsManager.ShowAds = true;
    }

    [TearDown]
    public void TearDown()
    {
        // Destroys the objects that InstantiateScript made during the test.
        _scene.CleanUp();
    }

    [Test]
    public void FlurryAdapterThroughAdsManager()
    {
        AdsManager manager = _scene.InstantiateScript<AdsManager>();
        // Start, sent as the host would send it, sets up Provider; with ShowAds on, the test
        // expects a Flurry agent in the scene under the name FlurryAdAgent.
        manager.gameObject.SendMessage("Start");
        AbstractAdsProvider ads = manager.Provider;
        FlurryAdAgent agent = GameObject.Find("FlurryAdAgent").GetComponent<FlurryAdAgent>();
        Assert.AreEqual("PLNT-video", agent.adSpaceFullScreenAndroid);

        // A bottom-centred banner with no offset maps to Flurry's BottomOfScreen layout.
        ads.ShowBannerAd(AdBannerType.Standard, AdPivot.BottomCentered, 0, 0, 30);
        Assert.AreEqual(FlurryAd.AdLayout.BottomOfScreen, FlurryAd.Instance().ShownBanner);
        ads.HideBannerAds();
        // Neither a top-left pivot nor a top-centred one with a vertical offset of 10 gives a
        // layout, so after the hide nothing is shown.
        ads.ShowBannerAd(AdBannerType.Standard, AdPivot.TopLeft, 0, 0, 30);
        ads.ShowBannerAd(AdBannerType.Standard, AdPivot.TopCentered, 0, 10, 30);
        Assert.IsNull(FlurryAd.Instance().ShownBanner);

        ads.PreloadFullscreenAds();
        Assert.IsTrue(ads.IsFullscreenAdsReady);
        int displayed = 0;
        ads.FullscreenAdDisplayed += () => displayed++;
        // Displaying raises FullscreenAdDisplayed once and leaves the fullscreen ad still ready.
        ads.DisplayFullscreenAds();
        Assert.AreEqual(1, displayed);
        Assert.IsTrue(ads.IsFullscreenAdsReady);

        // Once the scene is destroyed, preloading again leaves no ad ready and must not log the
        // interstitial failure message.
        _scene.CleanUp();
        string log = Logged(ads.PreloadFullscreenAds);
        Assert.IsFalse(ads.IsFullscreenAdsReady);
        StringAssert.DoesNotContain("Failed To Receive Ad Interstitial", log);
    }

    [Test]
    public void LeadboltListenerLogsAgentEventsUntilDisabled()
    {
        // _instanceFound is static and outlives a test, so it is cleared by reflection; otherwise
        // this first listener would count as a second one.
        typeof(LeadboltAdListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        LeadboltAdListener listener = _scene.InstantiateScript<LeadboltAdListener>(true);
        listener.gameObject.SendMessage("OnEnable");
        // The second, woken listener is discarded; the test checks it with == rather than
        // Assert.IsNull, because a destroyed UnityEngine.Object compares equal to null without
        // being a null reference.
        Assert.IsTrue(_scene.InstantiateScript<LeadboltAdListener>(true) == null);
        LeadboltAdAgent agent = GameObject.Find("LeadboltAdAgent").GetComponent<LeadboltAdAgent>();
        Action everyEvent = () =>
        {
            // Calls every public instance method that LeadboltAdAgent itself declares with one
            // string, so each of those methods must take exactly one string or Invoke throws.
            foreach (MethodInfo method in typeof(LeadboltAdAgent).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                method.Invoke(agent, new object[] { "Video" });
            }
        };

        // Ten log lines are expected, one per event, each naming the ad type passed in.
        Assert.AreEqual(10, Regex.Matches(Logged(everyEvent), @"\(\) Fired\. adType -> Video").Count);
        // Disabling must unhook every handler and give an empty log; after re-enabling, the count
        // is ten again and not twenty, so the handlers are not added twice.
        listener.enabled = false;
        Assert.AreEqual("", Logged(everyEvent));
        listener.enabled = true;
        Assert.AreEqual(10, Regex.Matches(Logged(everyEvent), @"\(\) Fired\. adType -> Video").Count);
    }

    [Test]
    public void VungleListenerLogsAgentEventsUntilDisabled()
    {
        typeof(VungleAdListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        VungleAdListener listener = _scene.InstantiateScript<VungleAdListener>(true);
        listener.gameObject.SendMessage("OnEnable");
        Assert.IsTrue(_scene.InstantiateScript<VungleAdListener>(true) == null);
        VungleAdAgent agent = GameObject.Find("VungleAdAgent").GetComponent<VungleAdAgent>();
        Action everyEvent = () =>
        {
            agent.AdCached("");
            agent.FailedToCacheAd("no fill");
            agent.AdStarted("");
            agent.AdEnded("");
            // The agent splits this on commas and parses it with the invariant culture: 12.345
            // seconds watched of 30, completed.
            agent.AdViewed("12.345,30,True");
        };

        string log = Logged(everyEvent);
        // One "() Fired." line for each of the five calls, the failure and the view included.
        Assert.AreEqual(5, Regex.Matches(log, @"\(\) Fired\.").Count);
        StringAssert.Contains("Error: no fill", log);
        // The listener prints two decimals, so 12.345 shows as 12.35 and 30 as 30.00.
        StringAssert.Contains("watchedSeconds: 12.35, videoDurationSeconds: 30.00, isCompletedView: True", log);
        // As with Leadbolt, disabling silences every event, and re-enabling restores exactly five
        // lines.
        listener.enabled = false;
        Assert.AreEqual("", Logged(everyEvent));
        listener.enabled = true;
        Assert.AreEqual(5, Regex.Matches(Logged(everyEvent), @"\(\) Fired\.").Count);
    }

    [Test]
    public void RemoveAdsButtonFollowsTheBannerOnceTheStoreOffersIt()
    {
        UIRoot root = _scene.InstantiateScript<UIRoot>();
        root.name = "UI";
        // Screen.height is 720 here, so the root is 1440 units tall, twice the screen.
        root.height = Screen.height * 2;
        StoreManager store = _scene.InstantiateScript<StoreManager>(true);
        Audio audio = _scene.InstantiateScript<Audio>();
        // The Audio gets a sound-source template and a click clip before its Awake; the click
        // further down relies on both to play.
        audio.SoundSourcePrefab = _scene.InstantiateScript<SoundSource>(true);
        audio.ButtonClick = new AudioClip();
        audio.gameObject.SendMessage("Awake");
        UIButtonAdv button = _scene.InstantiateScript<UIButtonAdv>();
        button.Background = button.gameObject.AddComponent<UIWidget>();
        button.Background.width = 200;
        RemoveAdsButtonController controller = _scene.InstantiateScript<RemoveAdsButtonController>();
        controller.RemoveAdsButton = button;
        controller.CurrentCamera = root.gameObject.AddComponent<Camera>();
        controller.gameObject.SendMessage("Awake");
        AdsManager manager = _scene.InstantiateScript<AdsManager>();
        manager.gameObject.SendMessage("Start");

        // Until the store's config is loaded, a shown banner alone does not enable the button.
        manager.Provider.ShowBannerAd(AdBannerType.Standard, AdPivot.BottomCentered, 0, 0, 30);
        Assert.IsFalse(button.Enabled);
        store.LoadConfig();
        Assert.IsTrue(button.Enabled);
        // Enabling does not move the button; it follows the banner only after a frame runs, here
        // one of 0.02 seconds.
        Assert.AreEqual(Vector3.zero, button.transform.position);
        FrameLoop.Advance(0.02f);
        // The banner's right edge is at 640 + 160 pixels; the button's half width is 200 / 2 / 2.
        Assert.AreEqual(controller.CurrentCamera.ScreenToWorldPoint(new Vector2(850f, 25f)), button.transform.position);

        int clicks = 0;
        controller.RemoveAdsBtnClick += () => clicks++;
        // One click raises RemoveAdsBtnClick once and plays ButtonClick on the AudioSource of the
        // Audio's first child.
        button.gameObject.SendMessage("OnClick");
        Assert.AreEqual(1, clicks);
        AudioSource played = audio.transform.GetChild(0).GetComponent<AudioSource>();
        Assert.IsTrue(played.isPlaying && played.clip == audio.ButtonClick);

        // The button follows the banner's visibility: hiding disables it and showing again enables
        // it.
        manager.Provider.HideBannerAds();
        Assert.IsFalse(button.Enabled);
        manager.Provider.ShowBannerAd(AdBannerType.Standard, AdPivot.BottomCentered, 0, 0, 30);
        Assert.IsTrue(button.Enabled);
        // A banner shown through a FlurryAdapter other than the manager's Provider leaves the
        // button disabled.
        new FlurryAdapter().ShowBannerAd(AdBannerType.Standard, AdPivot.BottomCentered, 0, 0, 30);
        Assert.IsFalse(button.Enabled);
    }

    [Test]
    public void RemoveAdsButtonDestroyedBeforeTheStoreLoadsIsLeftAlone()
    {
        StoreManager store = _scene.InstantiateScript<StoreManager>(true);
        UIButtonAdv button = _scene.InstantiateScript<UIButtonAdv>();
        RemoveAdsButtonController controller = _scene.InstantiateScript<RemoveAdsButtonController>();
        controller.RemoveAdsButton = button;
        controller.gameObject.SendMessage("Awake");
        AdsManager manager = _scene.InstantiateScript<AdsManager>();
        manager.gameObject.SendMessage("Start");

        // The controller is destroyed while a banner is up; loading the config afterwards must
        // neither enable the orphaned button nor throw.
        manager.Provider.ShowBannerAd(AdBannerType.Standard, AdPivot.BottomCentered, 0, 0, 30);
        UnityEngine.Object.DestroyImmediate(controller.gameObject);
        store.LoadConfig();
        Assert.IsFalse(button.Enabled);
    }

    [Test]
    public void NothingStartsOrHooksWithAdsOff()
    {
        AdsManager.ShowAds = false;
        AdsManager manager = _scene.InstantiateScript<AdsManager>();
        manager.gameObject.SendMessage("Start");
        // With ads off, Start creates no provider.
        Assert.IsNull(manager.Provider);
        RemoveAdsButtonController controller = _scene.InstantiateScript<RemoveAdsButtonController>();
        controller.RemoveAdsButton = _scene.InstantiateScript<UIButtonAdv>();
        controller.gameObject.SendMessage("Awake");
        controller.RemoveAdsButton.Enabled = true;
        // Hiding banners would disable the button if the controller had hooked in; the button
        // staying enabled shows that its Awake subscribed to nothing.
        new FlurryAdapter().HideBannerAds();
        Assert.IsTrue(controller.RemoveAdsButton.Enabled);
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter so the listeners' output can be checked, and restores
    /// it in finally so a throwing action cannot leave the console redirected for later tests.
    /// </summary>
    private static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }
}
