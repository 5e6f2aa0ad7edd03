// Save data, the level panel, pass, out of moves, fail/retry/quit, pause,
// language, help.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    public LevelTests() { SceneFixture.Reset(); }

    static GameManager Game { get { return GameManager.instance; } }
    static PanelLevel LevelPanel { get { return Scene.Panel<PanelLevel>(PanelType.Level); } }
    static PanelPause Pause { get { return Scene.Panel<PanelPause>(PanelType.Pause); } }
    /// <summary>
    /// Play ends on a win (Pass) or when moves run out (Continue), and the loops below stop on
    /// either.
    /// </summary>
    static bool Ended { get { return Scene.Panel<PanelPass>(PanelType.Pass).gameObject.activeSelf || Scene.Panel<PanelContinue>(PanelType.Continue).gameObject.activeSelf; } }

    static void Click(Component c, string handler)
    {
        SceneFixture.Click(c, handler);
        SceneFixture.Run(1);
    }

    // A level's button on the map tapped.
    static void OpenLevel(int stage)
    {
        // Only buttons whose number shows are matched; First throws if no button shows this stage.
        SceneFixture.Click(Scene.map.GetComponentsInChildren<LevelButton>().First(b => b.numImage.gameObject.activeSelf && b.numImage.text == stage.ToString()).GetComponent<Button>());
        SceneFixture.Run(1);
    }

    // The level of a stage entered from its panel, its one-time tips already seen.
    static void Play(int stage)
    {
        // One-time tips are marked seen so that no tip panel sits over the level.
        SceneFixture.SeeTips();
        DataManager.stage = stage;
        SceneFixture.Enter(PanelType.Level);
        Click(LevelPanel, "Play");
        SceneFixture.Run(2);
    }

    static void Tap(Vector3 position)
    {
        // The tap goes through screen-space input, so whatever lies on top at that point receives
        // it.
        Input.Press(Camera.main.WorldToScreenPoint(position));
        SceneFixture.Run(0.5f);
    }

    // The current card made a joker (Card.SetValue(1000)), then the table's cards tapped, nearest the camera first,
    // until one is taken.
    static void Take()
    {
        // SetValue shifts by cardRandomValue (see AFixedLevelKeepsItsValues), so it is zeroed
        // first to make 1000 a joker.
        Card.cardRandomValue = 0;
        Game.usedCardList.Peek().GetComponent<Card>().SetValue(1000);
        int before = Game.tableCardList.Count;
        // Sorted by z, nearest the camera first. The list is copied because a taken card leaves
        // it.
        foreach (GameObject card in Game.tableCardList.OrderBy(c => c.transform.position.z).ToArray())
        {
            Tap(card.transform.position);
            // One take per call; the test also stops as soon as the level has ended.
            if (Game.tableCardList.Count != before || Ended) return;
        }
    }

    static void Win()
    {
        // At most 100 moves, so a level that cannot be won still ends the loop. The eight seconds
        // let the end of play run out.
        for (int moves = 0; moves < 100 && !Ended; moves++) Take();
        SceneFixture.Run(8);
    }

    // Out of moves for sure: the table's cards made sixes, the current card and the deck's aces, the deck drawn.
    static void RunOutOfMoves()
    {
        // Zeroed so SetValue(6) and SetValue(0) give exactly 6 and ace.
        Card.cardRandomValue = 0;
        foreach (GameObject card in Game.tableCardList) card.GetComponent<Card>().SetValue(6);
        // allCardList holds colliders. Active cards not on the table are the current card and the
        // deck.
        foreach (BoxCollider card in Game.allCardList)
            if (card.gameObject.activeSelf && !Game.tableCardList.Contains(card.gameObject)) card.GetComponent<Card>().SetValue(0);
        // At most 40 draws, in case the hand never empties.
        for (int i = 0; i < 40 && SceneFixture.HandCount > 0; i++) SceneFixture.Draw();
        SceneFixture.Run(1);
    }

    // A first run's save data, prices times goldMultiple (once a process), recipes and orders, the spin clock.
    [Fact]
    public void AFirstRunHasItsDefaultsAndPricesTimesGoldMultiple()
    {
        Assert.Equal(new[] { 0, 5, 2 }, new[] { DataManager.GetGoldCount(), DataManager.GetStrengthCount(), DataManager.GetUnDoCount() });
        Assert.False(DataManager.GetStageStatus(1));
        Assert.True(DataManager.GetStageStatus(2));
        int m = DataManager.goldMultiple;
        // Every price here is a base figure times goldMultiple, e.g. a spin at 8 x m.
        Assert.Equal(new[] { 8 * m, 1 * m, 2 * m, 15 * m, 20 * m, 9 * m, 5 * m },
            new[] { DataManager.spinPrice, DataManager.unDoPrice, DataManager.materialPrice[0], DataManager.goldShopValue[0],
                DataManager.giftGoldValue[0], PanelToolShop.toolPriceNew[0, 0], FeedController.animalPriceValue[0] });
        Assert.Equal(13, DataManager.cookFood.Count);
        Assert.Equal(13, DataManager.cookOrder.Count);

        // SpinSecond counts running seconds; the range 2 to 4 allows for frame timing over three
        // seconds.
        int second = PlayerPrefs.GetInt("SpinSecond");
        SceneFixture.Run(3);
        Assert.InRange(PlayerPrefs.GetInt("SpinSecond") - second, 2, 4);
    }

    // A later start keeps the save data; the daily tasks start again on a new day only.
    [Fact]
    public void ALaterStartKeepsTheDataAndResetsDailyTasksOnANewDay()
    {
        DataManager.ChangeGoldCount(10);
        // "ThougthNewLevel" is the key as the game spells it.
        PlayerPrefs.SetInt("ThougthNewLevel", 2);
        PlayerPrefs.SetInt("DailyTaskBonus0", 1);
        // A second DataInitialize on the same day keeps both the gold and the daily counters.
        DataManager.DataInitialize();
        Assert.Equal(new[] { 10, 2, 1 }, new[] { DataManager.GetGoldCount(), PlayerPrefs.GetInt("ThougthNewLevel"), PlayerPrefs.GetInt("DailyTaskBonus0") });

        // Any day other than today counts as new; on 1 January this gives 0, which still differs
        // from today.
        PlayerPrefs.SetInt("DailyTaskDay", DateTime.Now.DayOfYear - 1);
        DataManager.DataInitialize();
        Assert.Equal(new[] { 10, 0, 0 }, new[] { DataManager.GetGoldCount(), PlayerPrefs.GetInt("ThougthNewLevel"), PlayerPrefs.GetInt("DailyTaskBonus0") });
    }

    // A tap on level 1 opens its panel with its stars and the level file's target score; Play deals that level.
    [Fact]
    public void TheLevelPanelShowsTheLevelAndPlayDealsIt()
    {
        // Two stars saved for level 1 should show as the first two of three.
        DataManager.SetStageStars(1, 2);
        OpenLevel(1);
        PanelLevel panel = Assert.IsType<PanelLevel>(SceneFixture.OpenPanel);
        Assert.Equal("Level 1", panel.levelText.text);
        Assert.Equal(new[] { true, true, false }, panel.star.Select(s => s.activeSelf));

        Click(panel, "Play");
        SceneFixture.Run(2);
        Assert.Equal(SceneType.Play, SceneFixture.Shown);
        Assert.Equal(Game.targetScore.ToString(), panel.scoreText.text);
        Assert.NotEmpty(Game.tableCardList);
        // Starting a level spends no life; only a failure takes one, as the fail tests show.
        Assert.Equal(5, DataManager.GetStrengthCount());
    }

    // Boosters 3-5: a locked one does nothing, with none left the shop sells it, else it is marked; Play needs a life
    // (else the lives shop) and spends the marked ones.
    [Fact]
    public void PlayNeedsALifeAndSpendsTheMarkedBoosters()
    {
        // The panel's tools 0 to 2 are boosters 3 to 5: 3 is open with two, 4 is open with none, 5
        // is still locked.
        DataManager.SetToolStatus(3, false);
        DataManager.ChangeToolCount(3, 2);
        DataManager.SetToolStatus(4, false);
        OpenLevel(1);
        PanelLevel panel = LevelPanel;
        // Booster 5 is locked, so this tap marks nothing.
        panel.UseTool(2);
        panel.UseTool(0);
        Assert.Equal(new[] { true, false, false }, panel.mark.Take(3).Select(s => s.activeSelf));
        panel.UseTool(1);
        SceneFixture.Run(1);
        Assert.IsType<PanelToolShop>(SceneFixture.OpenPanel);
        // With no booster 4 left, the shop opens for index 4.
        Assert.Equal(4, PanelToolShop.toolIndex);
        SceneFixture.Exit();

        // No lives left: Play opens the lives shop, and the marked booster is not spent.
        DataManager.ChangeStrengthCount(-5);
        Click(panel, "Play");
        Assert.IsType<PanelLivesShop>(SceneFixture.OpenPanel);
        Assert.Equal(2, DataManager.GetToolCount(3));
        SceneFixture.Exit();

        DataManager.ChangeStrengthCount(1);
        // With one life, Play spends the marked booster 3 and counts the use.
        Click(panel, "Play");
        SceneFixture.Run(2);
        Assert.Equal(SceneType.Play, SceneFixture.Shown);
        Assert.Equal(1, DataManager.GetToolCount(3));
        Assert.Equal(1, PlayerPrefs.GetInt("ToolUseCount"));
    }

    // At stage 19 the level panel unlocks booster 3 and gives one.
    [Fact]
    public void Stage19UnlocksTheFirstBooster()
    {
        DataManager.stage = 19;
        SceneFixture.Enter(PanelType.HardLevel);
        Assert.IsType<PanelToolUnLock>(SceneFixture.OpenPanel);
        // False here means unlocked, and the unlock gives one booster.
        Assert.False(DataManager.GetToolStatus(3));
        Assert.Equal(1, DataManager.GetToolCount(3));
        Click(SceneFixture.OpenPanel, "Cliam");
        // Once claimed, the HardLevel panel it stood over is open again.
        Assert.Equal("HardLevel", SceneFixture.OpenPanel.name);
    }

    // At stage 28, a placeholder level (README), the level panel opened on the map unlocks booster 4 and gives one.
    [Fact]
    public void Stage28UnlocksTheSecondBooster()
    {
        // Status false opens a stage on the map, as a first run shows with stage 1 false and 2
        // true. The map is reloaded so its button shows it.
        DataManager.SetStageStatus(28, false);
        SceneFixture.ReloadMap();
        OpenLevel(28);
        Assert.IsType<PanelToolUnLock>(SceneFixture.OpenPanel);
        Assert.False(DataManager.GetToolStatus(4));
        Assert.Equal(1, DataManager.GetToolCount(4));
    }

    // A level won: its score shown, the new level counted for the daily task; before stage 3 Next deals the
    // next level in place.
    [Fact]
    public void APassCountsTheNewLevelAndNextDealsTheNextLevelInPlace()
    {
        Play(1);
        Win();
        PanelPass pass = Assert.IsType<PanelPass>(SceneFixture.OpenPanel);
        // The score is padded to five digits, e.g. 120 shows as "Score:00120".
        Assert.Equal("Score:" + Game.currentScore.ToString("D5"), pass.scoreText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("ThougthNewLevel"));
        // Before stage 3 the pass panel has no Exit.
        Assert.False(pass.exit.activeSelf);

        Click(pass, "Next");
        SceneFixture.Run(2);
        Assert.Equal(2, DataManager.stage);
        Assert.Equal(SceneType.Play, SceneFixture.Shown);
        Assert.Null(SceneFixture.OpenPanel);
        Assert.NotEmpty(Game.tableCardList);
        Assert.Equal(0, Game.currentScore);
    }

    // From stage 3 on, Next goes back to the map, which opens the next level's panel; a level won again is not counted.
    [Fact]
    public void FromStage3NextGoesBackToTheMap()
    {
        // Stage 4 is opened so the map can show its panel after Next.
        DataManager.SetStageStatus(4, false);
        Play(3);
        Win();
        PanelPass pass = Assert.IsType<PanelPass>(SceneFixture.OpenPanel);
        Assert.True(pass.exit.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("ThougthNewLevel"));
        Click(pass, "Next");
        SceneFixture.Run(2);
        Assert.Equal(SceneType.Level, SceneFixture.Shown);
        Assert.Equal(4, DataManager.stage);
        Assert.Equal("Level", SceneFixture.OpenPanel.name);
    }

    // Level 20 won (its box opened before), back on the map 21 is open: a tap opens its panel with the target of its
    // file, a placeholder (README); Play deals it, and a tap on its one card, gold, wins it with three stars.
    [Fact]
    public void AfterLevel20ATapOn21OpensItAndATapWinsIt()
    {
        // Level 20's box is marked as already opened.
        PlayerPrefs.SetInt("Box20", 1);
        Play(20);
        Win();
        Click(Assert.IsType<PanelPass>(SceneFixture.OpenPanel), "Exit");
        OpenLevel(21);
        PanelLevel panel = Assert.IsType<PanelLevel>(SceneFixture.OpenPanel);
        Assert.Equal("Level 21", panel.levelText.text);

        Click(panel, "Play");
        SceneFixture.Run(2);
        Assert.Equal(Game.targetScore.ToString(), panel.scoreText.text);
        // Level 21's target is a single card.
        Assert.Equal(1, Game.targetCard);
        SceneFixture.Tap(Game.tableCardList.Single());
        SceneFixture.Run(3);
        Assert.IsType<PanelPass>(SceneFixture.OpenPanel);
        Assert.Equal(3, Game.currentStarCount);
        // False is the open state, so the win opens 22.
        Assert.False(DataManager.GetStageStatus(22));
    }

    // Out of moves, five more cards are sold for 9 x goldMultiple gold (the gold shop without it), dearer the
    // next time; closing the offer fails the level.
    [Fact]
    public void OutOfMovesSellsFiveCardsAndClosingTheOfferFails()
    {
        Play(2);
        RunOutOfMoves();
        PanelContinue offer = Assert.IsType<PanelContinue>(SceneFixture.OpenPanel);
        // The offer is tool 2 with five cards, bought with gold rather than a tool.
        Assert.Equal(new[] { 0, 0, 5 }, PanelContinue.tool);
        Assert.False(PanelContinue.useTool);
        int price = 9 * DataManager.goldMultiple;
        Assert.True(offer.buy.activeSelf);
        Assert.Equal(price.ToString(), offer.priceText.text);
        // With no gold, Buy opens the gold shop instead.
        Click(offer, "Buy");
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        SceneFixture.Exit();

        // Exactly the price, so a purchase leaves 0.
        DataManager.ChangeGoldCount(price);
        Click(offer, "Buy");
        SceneFixture.Run(1);
        Assert.Equal(0, DataManager.GetGoldCount());
        Assert.Equal(5, SceneFixture.HandCount);
        Assert.True(Game.canTouch);
        Assert.Null(SceneFixture.OpenPanel);

        RunOutOfMoves();
        Assert.Same(offer, SceneFixture.OpenPanel);
        // The second offer in the same level costs twice the first.
        Assert.Equal((2 * price).ToString(), offer.priceText.text);
        Click(offer, "Fail");
        PanelFail fail = Assert.IsType<PanelFail>(SceneFixture.OpenPanel);
        Assert.True(Game.isGameOver);
        // Five lives less the one the failure took.
        Assert.Equal(4, DataManager.GetStrengthCount());
        Click(fail, "Exit");
        Assert.Equal(SceneType.Level, SceneFixture.Shown);
        Assert.Null(SceneFixture.OpenPanel);
    }

    // A table cleared with a target unmet (level 4's combo of four, a draw after each pick) fails, as closing the offer.
    [Fact]
    public void AClearedTableWithATargetUnmetFails()
    {
        Play(4);
        // A draw after each take breaks the run, so level 4's combo of four is never met. The 20
        // is a loop cap.
        for (int i = 0; i < 20 && Game.tableCardList.Count > 0; i++)
        {
            Take();
            SceneFixture.Draw();
        }
        SceneFixture.Run(1);
        Assert.Empty(Game.tableCardList);
        Assert.IsType<PanelFail>(SceneFixture.OpenPanel);
        Assert.Equal(0, Game.currentTargetCombo);
    }

    // An owned extra-cards tool is used instead, and the offer stays closed.
    [Fact]
    public void OutOfMovesUsesAnOwnedTool()
    {
        // One owned tool 2, so the offer shows Use rather than a purchase.
        DataManager.ChangeToolCount(2, 1);
        Play(2);
        RunOutOfMoves();
        PanelContinue offer = Assert.IsType<PanelContinue>(SceneFixture.OpenPanel);
        Assert.True(offer.use.activeSelf);
        Click(offer, "Use");
        SceneFixture.Run(1);
        Assert.Equal(0, DataManager.GetToolCount(2));
        Assert.Equal(5, SceneFixture.HandCount);
        Assert.True(Game.canTouch);

        SceneFixture.Enter(PanelType.Pause);
        // After Resume no panel is open, so the offer has not come back.
        Click(Pause, "Resume");
        Assert.Null(SceneFixture.OpenPanel);
    }

    // Closing the offer first tips on the gold cards left (four cards or fewer), else on the materials collected.
    [Fact]
    public void ClosingTheOfferFirstTipsOnWhatIsLeft()
    {
        Play(1);
        // Picks stop once four cards or fewer are left, which is what the gold-cards tip needs.
        for (int i = 0; i < 20 && Game.tableCardList.Count > 4; i++) Take();
        RunOutOfMoves();
        PanelContinue offer = Assert.IsType<PanelContinue>(SceneFixture.OpenPanel);
        // The first Fail only shows the tip; the second one goes on to the fail panel.
        Click(offer, "Fail");
        Assert.True(offer.tipMask.activeSelf);
        Assert.StartsWith("You only left ", offer.tipText.text);
        Click(offer, "Fail");
        Click(Assert.IsType<PanelFail>(SceneFixture.OpenPanel), "Exit");

        Play(2);
        // Picks stop once a material has been collected, which brings the materials tip instead.
        for (int i = 0; i < 20 && Game.materialCollect.Count == 0; i++) Take();
        RunOutOfMoves();
        Assert.Same(offer, SceneFixture.OpenPanel);
        Click(offer, "Fail");
        Assert.True(offer.tipMask.activeSelf);
        Assert.True(offer.foodImage[0].gameObject.activeSelf);
        Assert.False(offer.foodImage[1].gameObject.activeSelf);
    }

    // A level quit from the pause panel fails: a life spent; Retry opens its panel on the map again.
    [Fact]
    public void QuittingALevelFailsItAndRetryOpensItsPanel()
    {
        Play(1);
        SceneFixture.Enter(PanelType.Pause);
        Assert.True(Pause.buttonQiutLevel.activeSelf);
        Click(Pause, "QiutLevel");
        Click(SceneFixture.OpenPanel, "OK");
        PanelFail fail = Assert.IsType<PanelFail>(SceneFixture.OpenPanel);
        // Five lives less the one the quit spent.
        Assert.Equal("4", fail.heartCount.text);
        Assert.Equal(4, DataManager.GetStrengthCount());

        Click(fail, "Retry");
        Assert.Equal(SceneType.Level, SceneFixture.Shown);
        Assert.Equal("Level", SceneFixture.OpenPanel.name);
        Assert.Equal(1, DataManager.stage);
    }

    // Retry offers the sale once from stage 30, once from 50 and once from 70.
    [Fact]
    public void RetryOffersTheSaleAt30And50And70()
    {
        foreach (int stage in new[] { 30, 50, 70 })
        {
            // The play scene is loaded at stage 1, and only then is the stage set to the one under
            // test.
            DataManager.stage = 1;
            SceneFixture.Load(SceneType.Play);
            DataManager.stage = stage;
            SceneFixture.Enter(PanelType.Fail);
            Click(SceneFixture.OpenPanel, "Retry");
            Assert.IsType<PanelSaleOff>(SceneFixture.OpenPanel);
            // The ShowGift flag for the stage records that the sale was offered.
            Assert.Equal(1, PlayerPrefs.GetInt("ShowGift" + stage));
            SceneFixture.Exit();
        }
    }

    // The pause panel's switches are saved and heard; its buttons open help and language, ask the Android side
    // for its exit dialog and more games.
    [Fact]
    public void PauseSwitchesAreSavedAndItsButtonsWork()
    {
        SceneFixture.Enter(PanelType.Pause);
        PanelPause pause = Pause;
        Assert.True(pause.buttonMainMenu.activeSelf);
        Assert.False(pause.buttonQiutLevel.activeSelf);
        pause.ChangeMusicVolume(false);
        pause.ChangeSoundVolume(false);
        // Switch objects in the order music on, music off, sound on, sound off.
        Assert.Equal(new[] { false, true, false, true }, new[] { pause.musicOn, pause.musicOff, pause.soundOn, pause.soundOff }.Select(g => g.activeSelf));
        Assert.Equal(0f, Scene.manager.transform.Find("AudioManager/Music").GetComponent<AudioSource>().volume);
        pause.ChangeMusicVolume(true);
        // Music was turned back on and sound left off, saved as 1 and 0.
        Assert.Equal(new[] { 1f, 0f }, new[] { PlayerPrefs.GetFloat("Music"), PlayerPrefs.GetFloat("Sound") });

        // The flags are reset and the call log cleared, so only the calls made by these two clicks
        // are checked.
        PanelDownload.isLoaded = PanelMoreGame.isLoaded = false;
        AndroidJavaClass.calls.Clear();
        Click(pause, "QiutGame");
        Click(pause, "MoreGame");
        Assert.Contains("saveParam:2", AndroidJavaClass.calls);
        Assert.Contains("saveParam:7", AndroidJavaClass.calls);

        Click(pause, "HelpHints");
        Assert.IsType<PanelHelp>(SceneFixture.OpenPanel);
        SceneFixture.Exit();
        Click(pause, "Language");
        Assert.IsType<PanelLanguage>(SceneFixture.OpenPanel);
    }

    // A language chosen is saved and every text and position redrawn; OK without a new choice keeps the one
    // saved before.
    [Fact]
    public void ALanguageChosenIsSavedAndEveryTextRedrawn()
    {
        PlayerPrefs.SetString("Language", "French");
        SceneFixture.Enter(PanelType.Pause);
        Click(Pause, "Language");
        PanelLanguage panel = Assert.IsType<PanelLanguage>(SceneFixture.OpenPanel);
        // Mark 4 shows the French choice that was saved before.
        Assert.True(panel.mark[4].activeSelf);
        Click(panel, "Done");
        Assert.Equal("French", PlayerPrefs.GetString("Language"));

        Click(Pause, "Language");
        // Choice 1 is Spanish.
        panel.Change(1);
        Click(panel, "Done");
        Assert.Equal("Spanish", PlayerPrefs.GetString("Language"));
        // the titles of the main menu and of the pause panel
        foreach (GameObject root in new[] { Scene.main, Pause.gameObject })
        {
            Transform title = root.transform.Find("Title");
            Assert.Equal("Title 1", title.GetComponent<Text>().text);
            Assert.Equal(new Vector3(0, 10, 0), title.localPosition);
        }
        Assert.Same(Pause.languageSprite[1], Pause.languageImag.sprite);
        SceneFixture.Exit();
        OpenLevel(1);
        Assert.Equal("Nivel 1", LevelPanel.levelText.text);
    }

    // The help pages turn both ways and stop at their ends.
    [Fact]
    public void HelpPagesTurnAndStopAtTheirEnds()
    {
        PanelHelp help = Scene.Panel<PanelHelp>(PanelType.Help);
        SceneFixture.Enter(PanelType.Help);
        int pages = help.text.Length;
        // Enough taps to reach the first page from any starting page; further taps must not go
        // past it.
        for (int i = 0; i < pages; i++) SceneFixture.Click(help, "Last");
        Assert.True(help.text[0].activeSelf);
        Assert.False(help.lastButton.activeSelf);

        for (int i = 0; i < pages; i++) SceneFixture.Click(help, "Next");
        Assert.True(help.text[pages - 1].activeSelf);
        Assert.Same(help.tipSprite[pages - 1], help.tipImage.sprite);
        Assert.False(help.nextButton.activeSelf);
        SceneFixture.Click(help, "Last");
        Assert.True(help.text[pages - 2].activeSelf);
        Assert.True(help.nextButton.activeSelf);
    }

}
