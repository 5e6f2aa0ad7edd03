// Lives, gold and the shops, gifts and videos, the spin wheel, daily tasks,
// the box bonus, rate and skin, the Android bridge and the ad places. The store and the ad service answer unpaid:
// what they report is called on SystemNotify here, as the Android side would.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
    public EconomyTests()
    {
        // AndroidJavaClass.calls is static and some tests count or match all its entries, so it is
        // emptied before each one.
        SceneFixture.Reset();
        AndroidJavaClass.calls.Clear();
    }

    /// <summary>
    /// Looked up on each use. GameObject.Find only returns an active object, so this needs
    /// SystemNotify active in the scene.
    /// </summary>
    static SystemNotify Store { get { return GameObject.Find("SystemNotify").GetComponent<SystemNotify>(); } }

    /// <summary>
    /// includeInactive is true, so HUD parts under inactive objects are found too.
    /// </summary>
    static T Hud<T>() where T : Component { return Scene.level.GetComponentInChildren<T>(true); }

    static T Enter<T>(PanelType type) where T : PanelBase
    {
        SceneFixture.Enter(type);
        return Scene.Panel<T>(type);
    }

    // A clock kept in PlayerPrefs (day, hour, minute, second) put back by some seconds, as if they had passed.
    static void Ago(string stamp, int seconds)
    {
        // Only the Second entry is lowered, and it may go below zero; Ago("Strength", 900) takes
        // 900 from whatever second was stored.
        PlayerPrefs.SetInt(stamp + "Second", PlayerPrefs.GetInt(stamp + "Second") - seconds);
    }

    /// <summary>
    /// Turned off and on so the component's enable handling runs again and reads the changed
    /// PlayerPrefs; the short run lets frames pass.
    /// </summary>
    static void Reenable(Component c)
    {
        c.gameObject.SetActive(false);
        c.gameObject.SetActive(true);
        SceneFixture.Run(0.1f);
    }

    // A life comes back every DataManager.strengthRecover minutes up to the maximum, the timer shown.
    [Fact]
    public void ALifeComesBackEveryQuarterOfAnHourUpToTheMaximum()
    {
        Strength lives = Hud<Strength>();
        DataManager.ChangeStrengthCount(-3);
        // Five lives less three leaves 2. The timer starts a full interval and a second may
        // already be gone, so 15:00 and 14:5x both match.
        SceneFixture.Run(1.1f);
        Assert.Equal("2", lives.strengthText.text);
        Assert.Matches("^1[45]:[0-5][0-9]$", lives.timerText.text);

        Ago("Strength", DataManager.strengthRecover * 60);
        SceneFixture.Run(1.1f);
        Assert.Equal("3", lives.strengthText.text);
        Assert.True(lives.timerText.gameObject.activeSelf);

        // Three more intervals would bring 3 lives to 6, but the count stops at the maximum of 5
        // and the timer reads "Full".
        Ago("Strength", 3 * DataManager.strengthRecover * 60);
        SceneFixture.Run(1.1f);
        Assert.Equal("5", lives.strengthText.text);
        Assert.Equal("Full", lives.timerText.text);
        Assert.True(lives.fullText.activeSelf);
    }

    // The free refill once, then lives for gold (or the gold shop), one more life at most three times, a day unlimited.
    [Fact]
    public void TheLivesShopRefillsFreeOnceThenForGoldAndSellsUnlimitedTime()
    {
        // Leaves 1 of 5, so the free refill has something to restore.
        DataManager.ChangeStrengthCount(-4);
        PanelLivesShop shop = Enter<PanelLivesShop>(PanelType.LivesShop);
        Assert.True(shop.free.activeSelf);
        SceneFixture.Click(shop, "Buy");
        Assert.Equal(5, DataManager.GetStrengthCount());
        Assert.IsType<PanelBonusGet>(SceneFixture.OpenPanel);
        SceneFixture.Run(3);
        Assert.True(shop.price.activeSelf);

        DataManager.ChangeStrengthCount(-1);
        // With no gold, buying opens the gold shop instead of charging.
        SceneFixture.Click(shop, "Buy");
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        SceneFixture.Exit();
        DataManager.ChangeGoldCount(500);
        SceneFixture.Click(shop, "Buy");
        Assert.Equal(5, DataManager.GetStrengthCount());
        Assert.Equal(500 - DataManager.strengthPrice, DataManager.GetGoldCount());
        SceneFixture.Run(3);

        // Four clicks, but only three are taken: the maximum goes from 5 to 8, gold is charged
        // three times and the slot hides.
        for (int i = 0; i < 4; i++)
        {
            SceneFixture.Click(shop, "ButAddMaxStrength");
            SceneFixture.Run(3);
        }
        Assert.Equal(8, DataManager.GetSteengthMax());
        Assert.Equal(8, DataManager.GetStrengthCount());
        Assert.Equal(500 - DataManager.strengthPrice - 3 * DataManager.strengthMaxPrice, DataManager.GetGoldCount());
        Assert.False(shop.maxSlot.activeSelf);

        DataManager.ChangeGoldCount(DataManager.strengthUnlimitedPrice);
        SceneFixture.Click(shop, "BuyUnLimitLife");
        // While unlimited, losing a life leaves the count at 8.
        DataManager.ChangeStrengthCount(-1);
        Assert.Equal(8, DataManager.GetStrengthCount());
        Assert.True(Hud<Strength>().icon[1].activeSelf);
        ShowUnlimitedTime left = Hud<ShowUnlimitedTime>();
        Reenable(left);
        // About a day is left, so the hour reads 23 or 24 depending on the seconds already passed.
        Assert.Matches("^2[34]:[0-5][0-9]:[0-5][0-9]$", left.time.text);

        // One second past the day, so the unlimited time has surely ended and the next loss
        // counts: 8 becomes 7.
        Ago("UnLimitLife_", 24 * 3600 + 1);
        DataManager.ChangeStrengthCount(-1);
        Assert.Equal(7, DataManager.GetStrengthCount());
        SceneFixture.Run(1.1f);
        Assert.False(left.gameObject.activeSelf);
    }

    // Lives lost and a day unlimited begun before New Year: after it the lives are back and the day is over.
    [Fact]
    public void LivesAndADayUnlimitedBegunBeforeNewYearAreCountedAfterIt()
    {
        DataManager.ChangeStrengthCount(-3);
        SceneFixture.LastYear("Strength");
        SceneFixture.LastYear("UnLimitLife_");
        Strength lives = Hud<Strength>();
        Reenable(lives);
        Assert.Equal("5", lives.strengthText.text);
        Assert.True(lives.fullText.activeSelf);
        Assert.False(lives.icon[1].activeSelf);
    }

    // A gold pack is asked of the store, and credited only when the store reports it bought.
    [Fact]
    public void AGoldPackIsCreditedOnlyWhenTheStoreReportsItBought()
    {
        Hud<Gold>().ButtonAdd();
        PanelGoldShop shop = Scene.Panel<PanelGoldShop>(PanelType.GoldShop);
        SceneFixture.Run(1);
        shop.Buy(3);
        SceneFixture.Run(1);
        Assert.Contains("saveParam:53", AndroidJavaClass.calls);
        // Asking the store credits nothing yet.
        Assert.Equal(0, DataManager.GetGoldCount());

        Store.notifyItemBought("3");
        SceneFixture.Run(1);
        // Pack 3 credits goldShopValue[2]: the array index is one less than the pack number.
        Assert.Equal(DataManager.goldShopValue[2], DataManager.GetGoldCount());
        Assert.Equal(DataManager.goldShopValue[2].ToString(), Hud<Gold>().goldText.text);
        Assert.Equal(DataManager.goldShopValue[2].ToString(), Scene.Panel<PanelGoldGet>(PanelType.GoldGet).goldValueText.text);
        SceneFixture.Run(3);
        // After the gold panel closes, the gold shop is open again.
        Assert.Same(shop, SceneFixture.OpenPanel);
    }

    // The sale is credited when its panel closes; the big gifts are sold in turn, each with gold, tools, undos and
    // from the fourth on unlimited lives (6, 12, then 24 hours).
    [Fact]
    public void TheSaleAndTheBigGiftsAreCreditedAsTheStoreReportsThem()
    {
        PanelSaleOff sale = Enter<PanelSaleOff>(PanelType.SaleOff);
        SceneFixture.Click(sale, "Buy");
        Assert.Contains("saveParam:57", AndroidJavaClass.calls);
        Store.notifyItemBought("7");
        SceneFixture.Run(1);
        // The sale's gold waits for its bonus panel to be closed.
        Assert.Equal(0, DataManager.GetGoldCount());
        SceneFixture.Click(Scene.Panel<PanelSaleBonus>(PanelType.SaleBonus), "Exit");
        Assert.Equal(DataManager.goldShopValue[6], DataManager.GetGoldCount());
        Assert.Equal(2, DataManager.GetToolCount(0));
        SceneFixture.Exit();

        // Three gifts already bought makes this the fourth, the first one that also gives
        // unlimited lives.
        PlayerPrefs.SetInt("IsBigGiftBought", 3);
        PanelGoldShop shop = Enter<PanelGoldShop>(PanelType.GoldShop);
        shop.giftButton.onClick.Invoke();
        Assert.Contains("saveParam:61", AndroidJavaClass.calls);
        Store.notifyItemBought("11");
        SceneFixture.Run(1);
        Assert.Equal("x" + DataManager.giftGoldValue[3], Scene.Panel<PanelGiftBonusGet>(PanelType.GiftBonus).giftGoldText.text);
        Assert.Equal(DataManager.goldShopValue[6] + DataManager.giftGoldValue[3], DataManager.GetGoldCount());
        Assert.Equal(2 + DataManager.giftToolValue[3], DataManager.GetToolCount(0));
        Assert.Equal(DataManager.giftToolValue[3], DataManager.GetToolCount(5));
        Assert.Equal(2 + DataManager.giftToolValue[3], DataManager.GetUnDoCount());
        // The next gift's price is the following entry, giftPrice[4].
        Assert.Equal("$" + DataManager.giftPrice[4], shop.giftPriceText.text);
        DataManager.ChangeStrengthCount(-1);
        // The unlimited lives hold the count at 5.
        Assert.Equal(5, DataManager.GetStrengthCount());
        // Six hours on, the unlimited time of the fourth gift is over, so the loss counts: 5
        // becomes 4.
        Ago("UnLimitLife_", 6 * 3600);
        DataManager.ChangeStrengthCount(-1);
        Assert.Equal(4, DataManager.GetStrengthCount());
    }

    // The sale's two hours count down while it is shown, then it hides; it comes back once level 30 is open.
    [Fact]
    public void TheSaleCountsDownThenHidesUntilLevel30()
    {
        SaleOff sale = Hud<SaleOff>();
        // Two hours set directly in the timer's keys.
        PlayerPrefs.SetInt("SaleTimerHour", 2);
        PlayerPrefs.SetInt("SaleTimerMinute", 0);
        PlayerPrefs.SetInt("SaleTimerSecond", 0);
        Reenable(sale);
        SceneFixture.Run(2);
        Assert.Equal("01:59:57", sale.timer[0].text);

        PlayerPrefs.SetInt("SaleTimerHour", 0);
        PlayerPrefs.SetInt("SaleTimerMinute", 0);
        // One second left. The 2 s run takes it to zero, which sets SaleOff and hides the sale.
        PlayerPrefs.SetInt("SaleTimerSecond", 1);
        SceneFixture.Run(2);
        Assert.Equal(1, PlayerPrefs.GetInt("SaleOff"));
        Assert.False(sale.image[0].enabled);

        // Opening level 30 brings the sale back with a fresh two hours, shown as 01:59:59 after
        // the short run in Reenable.
        DataManager.SetStageStatus(30, false);
        Reenable(sale);
        Assert.Equal(0, PlayerPrefs.GetInt("SaleOff"));
        Assert.True(sale.image[0].enabled);
        Assert.Equal("01:59:59", sale.timer[0].text);
    }

    // The gift icons show while a video is ready; a video is asked of the ad service, what it reports
    // watched gives gold.
    [Fact]
    public void AVideoReportedWatchedGivesGold()
    {
        // "1" reports a video ready and "0" not ready; the gift icons follow it.
        Store.notifyVideoReady("1");
        Assert.All(Store.gift, g => Assert.True(g.activeSelf));

        Hud<VideoIcon>().OpenVideo();
        SceneFixture.Run(1);
        SceneFixture.Click(Scene.Panel<PanelVideo>(PanelType.Video), "WatchVideo");
        PanelManager.instance.EnterPanel("Gift");
        SceneFixture.Run(1);
        SceneFixture.Click(Scene.Panel<PanelGift>(PanelType.Gift), "Watch");
        // Each of the two requests sends saveParam:8, and both panels close before any gold is
        // given.
        Assert.Equal(2, AndroidJavaClass.calls.Count(c => c == "saveParam:8"));
        Assert.False(Scene.Panel<PanelGift>(PanelType.Gift).gameObject.activeSelf || Scene.Panel<PanelVideo>(PanelType.Video).gameObject.activeSelf);
        Assert.Equal(0, DataManager.GetGoldCount());

        Store.addGold("");
        SceneFixture.Run(1);
        Assert.Equal(DataManager.videoBonusGoldValue, DataManager.GetGoldCount());
        Assert.IsType<PanelGoldGet>(SceneFixture.OpenPanel);

        Store.notifyVideoReady("0");
        Assert.All(Store.gift, g => Assert.False(g.activeSelf));
    }

    // The free spin gives its bonus tool in the level; after it a spin costs gold, and the free one comes
    // back an hour later.
    [Fact]
    public void TheFreeSpinGivesItsToolInTheLevelThenSpinsCostGoldForAnHour()
    {
        SceneFixture.Load(SceneType.Play);
        SceneFixture.Run(3);
        int hand = SceneFixture.HandCount;
        DataManager.SetToolStatus(1, false);
        PanelContinue offer = Enter<PanelContinue>(PanelType.Continue);
        SceneFixture.Click(offer, "Spin");
        SceneFixture.Run(1);
        PanelSpin spin = Scene.Panel<PanelSpin>(PanelType.Spin);
        SceneFixture.Click(spin, "Spin");
        // Long enough for the wheel to stop and pay out.
        SceneFixture.Run(6.5f);
        Assert.Equal(1, PanelContinue.spinBonus[1]);
        Assert.True(TipManager.instance.mask.gameObject.activeSelf);
        // The free spin is used up.
        Assert.Equal(0, PlayerPrefs.GetInt("CanSpin"));

        SceneFixture.Click(spin, "Spin");
        SceneFixture.Click(spin, "Spin");
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        SceneFixture.Exit();
        DataManager.ChangeGoldCount(DataManager.spinPrice);
        SceneFixture.Click(spin, "Spin");
        SceneFixture.Run(6.5f);
        Assert.Equal(0, DataManager.GetGoldCount());
        Assert.Equal(1, PanelContinue.spinBonus[2]);
        Assert.Equal((hand + 5).ToString(), GameUIManager.instance.handCardCount.handCount.text);

        SceneFixture.Click(spin, "Spin");
        SceneFixture.Click(spin, "Exit");
        SceneFixture.Run(1);
        // 3598 seconds counted leaves two seconds to the hour; the 3 s run passes it and the free
        // spin is back.
        PlayerPrefs.SetInt("SpinSecond", 3598);
        SceneFixture.Run(3);
        Assert.Equal(1, PlayerPrefs.GetInt("CanSpin"));
        SceneFixture.Click(offer, "Fail");
        SceneFixture.Run(2);
        Assert.False(GameManager.instance.isGameOver);
        Assert.False(offer.gameObject.activeSelf);
        SceneFixture.Tap(GameManager.instance.tableCardList.Find(c => !c.GetComponent<Card>().isPressed)); // the spun tool's pick
        Assert.True(GameManager.instance.eventSystem.activeSelf);
    }

    // A done task shows on the map's icon and in the panel, and is paid once.
    [Fact]
    public void ADoneDailyTaskIsPaidOnce()
    {
        PlayerPrefs.SetInt("ThougthNewLevel", 10);
        PlayerPrefs.SetInt("CompleteCombo", 3);
        EnterDailyTask icon = Hud<EnterDailyTask>();
        Reenable(icon);
        Assert.True(icon.tipPoint.activeSelf);

        icon.EnterButton();
        SceneFixture.Run(1);
        PanelDailyTask tasks = Scene.Panel<PanelDailyTask>(PanelType.DailyTask);
        // Ten new levels meet the first task's 10; combos 3 of 15 and the third task 0 of 4 are
        // not done, so only the first can be collected.
        Assert.Equal(new[] { "10/10", "3/15", "0/4" }, tasks.sliderText.Select(t => t.text));
        Assert.Equal(new[] { true, false, false }, tasks.collectButton.Select(b => b.enabled));
        tasks.Collect(0);
        Assert.Equal(DataManager.taskBonus, DataManager.GetGoldCount());
        Assert.IsType<PanelGoldGet>(SceneFixture.OpenPanel);
        // Collected once, its button is off so it cannot pay twice.
        Assert.False(tasks.collectButton[0].enabled);
        Reenable(icon);
        Assert.False(icon.tipPoint.activeSelf);
    }

    // Back on the map after a level, the chosen box gives its gold (times goldMultiple), tools and animal.
    [Fact]
    public void TheChosenBoxGivesItsGoldToolsAndAnimal()
    {
        DataManager.SetStageStatus(11, false);
        // Playing a level and going back to the map is what brings up the box panel.
        SceneFixture.Load(SceneType.Play);
        SceneFixture.Load(SceneType.Level);
        PanelBoxBonus boxes = Assert.IsType<PanelBoxBonus>(SceneFixture.OpenPanel);
        boxes.OpenBonus(1);
        SceneFixture.Run(1);
        Assert.IsType<PanelBoxBonusPanel>(SceneFixture.OpenPanel);
        Assert.Equal(1, PlayerPrefs.GetInt("Box10"));
        SceneFixture.Run(4);
        // The box's 2 gold, multiplied by goldMultiple.
        Assert.Equal(2 * DataManager.goldMultiple, DataManager.GetGoldCount());
        Assert.Equal(1, DataManager.GetToolCount(0));
        Assert.Equal(new[] { 1 }, FeedController.bonus.ToArray());
        Assert.False(Scene.Panel<PanelBoxBonusPanel>(PanelType.BoxBonusPanel).gameObject.activeSelf);
    }

    // Five stars ask the store for a rating and are remembered, fewer are not; the skin panel opens and closes.
    [Fact]
    public void FiveStarsAskTheStoreForARatingAndAreRemembered()
    {
        PanelRate rate = Enter<PanelRate>(PanelType.Rate);
        SceneFixture.Click(rate, "Star1_4");
        // Fewer than five stars store nothing and send no rating request.
        Assert.Equal(0, PlayerPrefs.GetInt("Rate"));
        SceneFixture.Run(1);
        Enter<PanelRate>(PanelType.Rate);
        SceneFixture.Click(rate, "Star5");
        Assert.Equal(1, PlayerPrefs.GetInt("Rate"));
        // Five stars send the rating request exactly once.
        Assert.Equal(1, AndroidJavaClass.calls.Count(c => c == "saveParam:30"));
        SceneFixture.Run(1);
        Assert.False(rate.gameObject.activeSelf);

        PanelSkin skin = Enter<PanelSkin>(PanelType.Skin);
        Assert.Equal("saveParam:24", AndroidJavaClass.calls.Last());
        SceneFixture.Click(skin, "Exit");
        SceneFixture.Run(1);
        Assert.False(skin.gameObject.activeSelf);
    }

    // Each message as the Android side receives it; no ads once bought off.
    [Fact]
    public void EachMessageReachesTheAndroidSide()
    {
        SystemPorting.EnterStage(5);
        SystemPorting.WinStage(5);
        SystemPorting.LoseStage(5);
        SystemPorting.OpenShare();
        SystemPorting.OpenGood();
        SystemPorting.OpenExitDialog();
        SystemPorting.OpenRateDialog();
        SystemPorting.OpenFullScreenAd();
        SystemPorting.OpenLeft(true);
        SystemPorting.SendStatisticsToAndroid("win_dialog_open");
        PlayerPrefs.SetInt("NoAds", 1);
        // Once NoAds is set, these last three calls add only one entry between them, saveParam:21.
        SystemPorting.OpenFullScreenAd();
        SystemPorting.OpenMid(true);
        SystemPorting.OpenMid(false);
        Assert.Equal(new[] { "saveParam:20005", "saveParam:30005", "saveParam:40005", "saveParam:1", "saveParam:0",
            "saveParam:2", "saveParam:6", "saveParam:3", "saveParam:22", "sendStatistics:win_dialog_open", "saveParam:21" },
            AndroidJavaClass.calls);
    }

    // In the editor's test mode ADManager stands in for the ad places: a panel opens its place, leaving closes it.
    [Fact]
    public void TheAdPlacesOpenWithAPanelAndCloseWhenItLeaves()
    {
        // isTest is static, so it is put back in finally and cannot carry over into other tests.
        DataManager.isTest = true;
        try
        {
            Enter<PanelGift>(PanelType.Gift);
            Assert.Equal(1, ADManager.instance.transform.childCount);
            SceneFixture.Exit();
            Assert.Equal(0, ADManager.instance.transform.childCount);
        }
        finally
        {
            DataManager.isTest = false;
        }
    }
}
