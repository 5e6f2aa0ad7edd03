// Scenes, panels, the level map.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts on the Level scene with no save data and no panel open, because the constructor
/// puts the one shared scene back through SceneFixture.Reset; the tests run one at a time since
/// they all share that scene.
/// </summary>
public class SceneTests
{
    public SceneTests() { SceneFixture.Reset(); }

    /// <summary>
    /// A root counts as shown only when it is active and its Canvas sits at sorting order 1; a root
    /// left behind goes inactive and drops its canvas to -3, as the cook test checks.
    /// </summary>
    static bool Shown(GameObject root) { return root.activeSelf && root.GetComponent<Canvas>().sortingOrder == 1; }

    /// <summary>
    /// Finds a level's button by the number its label reads, inactive buttons included; First
    /// throws when no button reads that number, so a level not laid out on the map fails the test
    /// here.
    /// </summary>
    static LevelButton MapButton(int level)
    {
        return Scene.map.GetComponentsInChildren<LevelButton>(true).First(b => b.numImage.text == level.ToString());
    }

    // The scenes' buttons switch roots and canvases and close the panels; the rate panel after the first
    // return from the farm only.
    [Fact]
    public void ScenesSwitchRootsCanvasesAndPanels()
    {
        DataManager.SetStageStatus(8, false); // the farm's way in
        SceneFixture.ReloadMap();
        SceneFixture.Enter(PanelType.Pause);
        // The pause panel is opened first so that the switch to the cook scene can be seen closing
        // it.
        SceneFixture.Click(Scene.level.GetComponentInChildren<CookIcon>(), "EnterCookScene");
        SceneFixture.Run(1);
        Assert.True(Shown(Scene.cook));
        Assert.False(Scene.level.activeSelf);
        Assert.Equal(-3, Scene.level.GetComponent<Canvas>().sortingOrder);
        Assert.Null(SceneFixture.OpenPanel);

        SceneFixture.Click(Scene.cook.GetComponentInChildren<BackLevel>(), "BackToLevelScene");
        SceneFixture.Run(1);
        Assert.True(Shown(Scene.level));
        Assert.False(Scene.cook.activeSelf);
        Assert.Null(SceneFixture.OpenPanel);

        // Two trips to the farm: the rate panel opens on the return only the first time, so
        // OpenPanel's name is "Rate" for i = 0 and null for i = 1.
        for (int i = 0; i < 2; i++)
        {
            SceneFixture.Click(Scene.level.GetComponentInChildren<FeedIcon>().GetComponent<Button>());
            SceneFixture.Run(1);
            Assert.True(Shown(Scene.feed));
            SceneFixture.Click(Scene.feed.GetComponentInChildren<BackLevel>(), "BackToLevelScene");
            SceneFixture.Run(1);
            Assert.True(Shown(Scene.level));
            Assert.Equal(i == 0 ? "Rate" : null, SceneFixture.OpenPanel?.name);
            SceneFixture.Exit();
        }

        SceneFixture.Enter(PanelType.Pause);
        // MainMenu on the pause panel shows the main root and hides the level root; its BackLevel
        // handler brings the map back.
        SceneFixture.Click(Scene.Panel<PanelPause>(PanelType.Pause), "MainMenu");
        SceneFixture.Run(1);
        Assert.True(Shown(Scene.main));
        Assert.False(Scene.level.activeSelf);
        SceneFixture.Click(Scene.main.GetComponentInChildren<BackLevel>(), "BackToLevelScene");
        SceneFixture.Run(1);
        Assert.True(Shown(Scene.level));
    }

    /// <summary>
    /// Entering play deals the table and writes the target score into the UI; loading the level
    /// scene hides the play root and sets the current score back to 0.
    /// </summary>
    [Fact]
    public void PlayIsInitializedOnEntryAndResetOnLeaving()
    {
        SceneFixture.Load(SceneType.Play);
        // Three seconds for the deal to finish before the table and the target text are read.
        SceneFixture.Run(3);
        Assert.True(Shown(Scene.play));
        Assert.NotEmpty(GameManager.instance.tableCardList);
        Assert.Equal(GameManager.instance.targetScore.ToString(), GameUIManager.instance.scoreTarget.targetScoreText.text);

        SceneFixture.Load(SceneType.Level);
        Assert.False(Scene.play.activeSelf);
        Assert.Equal(0, GameManager.instance.currentScore);
    }

    // Panels entered by type and by name stack up, the one below paused and resumed.
    [Fact]
    public void PanelsStackPausedAndResumed()
    {
        PanelBase pause = Scene.Panel<PanelPause>(PanelType.Pause);
        SceneFixture.Enter(PanelType.Pause);
        // Help is entered by name here and Pause by type above, and both go onto the same stack:
        // the pause panel is hidden while Help is on top and shown again when Help is left.
        PanelManager.instance.EnterPanel("Help");
        SceneFixture.Run(1);
        Assert.IsType<PanelHelp>(SceneFixture.OpenPanel);
        Assert.False(pause.gameObject.activeSelf);

        SceneFixture.Exit();
        Assert.Same(pause, SceneFixture.OpenPanel);
        SceneFixture.Exit();
        Assert.Null(SceneFixture.OpenPanel);
    }

    [Fact]
    public void APanelEnteredWithinHalfASecondOfAnotherIsIgnored()
    {
        // No Run follows this call, so Help comes within the half second and is dropped, leaving
        // Pause on top.
        PanelManager.instance.EnterPanel(PanelType.Pause);
        SceneFixture.Enter(PanelType.Help);
        Assert.IsType<PanelPause>(SceneFixture.OpenPanel);
    }

    [Fact]
    public void EscapeOpensPauseAndClosesTheTopPanelButTheRatePanel()
    {
        // Escape with no panel open opens pause, a second Escape closes it; with the rate panel on
        // top Escape leaves it open.
        Input.PressKey(KeyCode.Escape);
        SceneFixture.Run(1);
        Assert.IsType<PanelPause>(SceneFixture.OpenPanel);
        Input.PressKey(KeyCode.Escape);
        SceneFixture.Run(1);
        Assert.Null(SceneFixture.OpenPanel);

        SceneFixture.Enter(PanelType.Rate);
        Input.PressKey(KeyCode.Escape);
        SceneFixture.Run(1);
        Assert.IsType<PanelRate>(SceneFixture.OpenPanel);
    }

    [Fact]
    public void TouchOnTheTableIsOffWhileAPanelIsOpen()
    {
        SceneFixture.Load(SceneType.Play);
        SceneFixture.Run(3);
        SceneFixture.Enter(PanelType.Pause);
        // canTouch is false while the pause panel is over the table and true again once it is
        // left.
        Assert.False(GameManager.instance.canTouch);
        SceneFixture.Exit();
        Assert.True(GameManager.instance.canTouch);
    }

    // The map's buttons show open, locked, hard and stars; a tap opens the level or hard-level panel.
    [Fact]
    public void MapButtonsShowTheirStatusAndOpenTheirPanel()
    {
        // False marks a stage open, as level 2 stays locked; the map is reloaded so the buttons
        // read the new save data.
        DataManager.SetStageStatus(16, false);
        DataManager.SetStageStars(1, 2);
        SceneFixture.ReloadMap();
        LevelButton open = MapButton(1), locked = MapButton(2), hard = MapButton(16);
        // Sprite 0 is a locked level, 1 an open one and 3 an open hard level, two above the open
        // sprite as in the check further down.
        Assert.Same(open.buttonSprite[1], open.buttonImage.sprite);
        Assert.Equal(new[] { true, true, false }, open.star.Select(s => s.activeSelf));
        Assert.Same(locked.buttonSprite[0], locked.buttonImage.sprite);
        Assert.False(locked.numImage.gameObject.activeSelf);
        Assert.Same(hard.buttonSprite[3], hard.buttonImage.sprite);

        // A locked button opens nothing; the hard one opens HardLevel and sets the stage to 16
        // before any play.
        SceneFixture.Click(locked.GetComponent<Button>());
        SceneFixture.Run(1);
        Assert.Null(SceneFixture.OpenPanel);
        SceneFixture.Click(hard.GetComponent<Button>());
        SceneFixture.Run(1);
        Assert.Equal("HardLevel", SceneFixture.OpenPanel.name);
        Assert.Equal(16, DataManager.stage);
        SceneFixture.Exit();
        SceneFixture.Click(open.GetComponent<Button>());
        SceneFixture.Run(1);
        Assert.Equal("Level", SceneFixture.OpenPanel.name);
        Assert.Equal(1, DataManager.stage);
    }

    // Back on the map after a pass the next level's panel opens; after a retry the same level's.
    [Fact]
    public void NextAfterAPassOrARetryOpensTheLevelPanel()
    {
        // With stage 3 current, stage 4 open and isEnterNext set, the reload moves the stage to 4
        // and opens its Level panel; the two seconds give that panel time to come up.
        DataManager.SetStageStatus(4, false);
        DataManager.stage = 3;
        LevelButtonManager.isEnterNext = true;
        SceneFixture.ReloadMap();
        SceneFixture.Run(2);
        Assert.Equal(4, DataManager.stage);
        Assert.Equal("Level", SceneFixture.OpenPanel.name);

        PanelManager.instance.ExitPanel();
        DataManager.stage = 16;
        // isRetry keeps stage 16 and opens the hard-level panel, since 16 is a hard level.
        LevelButtonManager.isRetry = true;
        SceneFixture.ReloadMap();
        Assert.Equal("HardLevel", SceneFixture.OpenPanel.name);
        Assert.Equal(16, DataManager.stage);
    }

    // Passes far along the map (a player at level 70 passes a dozen more) leave its buttons reading their levels and
    // status, and a tap on one opens its panel.
    [Fact]
    public void TheMapKeepsItsButtonsAfterPassesFarAlong()
    {
        // Levels 2 to 70 opened and the boxes at 10, 20 and 30 marked opened, so no box bonus
        // panel comes up on the reloads.
        for (int i = 2; i <= 70; i++) DataManager.SetStageStatus(i, false);
        foreach (int box in new[] { 10, 20, 30 }) PlayerPrefs.SetInt("Box" + box, 1);
        DataManager.stage = 70;
        // Each pass opens the next stage and reloads with isEnterNext, which moves
        // DataManager.stage on by one (70, 71, up to 82), so the loop ends after twelve reloads.
        while (DataManager.stage < 82)
        {
            DataManager.SetStageStatus(DataManager.stage + 1, false);
            LevelButtonManager.isEnterNext = true;
            SceneFixture.ReloadMap();
            SceneFixture.Run(2);
            SceneFixture.Exit(); // the level panel, or the big ad every sixth visit
        }
        // Levels 1 to 44 are read back: each shows its number and sprite 1, or 3 for a level in
        // DataManager.hardLevel.
        for (int level = 1; level <= 44; level++)
        {
            LevelButton button = MapButton(level);
            Assert.True(button.numImage.gameObject.activeSelf);
            Assert.Same(button.buttonSprite[1 + (DataManager.hardLevel.Contains(level) ? 2 : 0)], button.buttonImage.sprite);
        }
        SceneFixture.Click(MapButton(2).GetComponent<Button>());
        SceneFixture.Run(1);
        Assert.Equal("Level", SceneFixture.OpenPanel.name);
        Assert.Equal(2, DataManager.stage);
    }

    // A box on the map opens the box bonus once the level after it is open, until it was opened.
    [Fact]
    public void ABoxOpensTheBoxBonusUntilOpened()
    {
        // Opening stage 11 puts the box after level 10 within reach; with Box10 unset the reload
        // opens the box bonus, with Box10 set to 1 nothing opens.
        DataManager.SetStageStatus(11, false);
        SceneFixture.ReloadMap();
        Assert.IsType<PanelBoxBonus>(SceneFixture.OpenPanel);

        PanelManager.instance.ExitPanel();
        PlayerPrefs.SetInt("Box10", 1);
        SceneFixture.ReloadMap();
        Assert.Null(SceneFixture.OpenPanel);
    }

    // Displays destroyed with their scene (copies here) are called no more when what they show changes.
    [Fact]
    public void DisplaysDestroyedWithTheirSceneAreCalledNoMore()
    {
        // Copies are made so that destroying them leaves the shared scene's own displays for the
        // other tests; the short run lets the copies start before they are destroyed.
        Gold gold = Object.Instantiate(Scene.level.GetComponentInChildren<Gold>(true));
        Sliver sliver = Object.Instantiate(Scene.feed.GetComponentInChildren<Sliver>(true));
        Capacity capacity = Object.Instantiate(Scene.feed.GetComponentInChildren<Capacity>(true));
        MenuButton menu = Object.Instantiate(Scene.main.GetComponentInChildren<MenuButton>(true));
        Language title = Object.Instantiate(Scene.main.GetComponentInChildren<Language>(true));
        SceneFixture.Run(0.1f);
        Text[] texts = { gold.goldText, sliver.sliverText, capacity.capacityText, menu.countValue, title.GetComponent<Text>() };
        foreach (Component c in new Component[] { gold, sliver, capacity, menu, title }) Object.Destroy(c.gameObject);
        SceneFixture.Run(0.1f);
        // Each text is marked after its display is destroyed; a display still called on the
        // changes below would overwrite the mark.
        foreach (Text text in texts) text.text = "gone";

        // Each of the five changes below goes through the game's own calls, the language one by
        // Change and Done on the language panel.
        DataManager.ChangeGoldCount(5);
        DataManager.ChangeSliverCount(5);
        DataManager.SetFarmCapacity(1);
        SystemPorting.OpenMore();
        SceneFixture.Enter(PanelType.Language);
        Scene.Panel<PanelLanguage>(PanelType.Language).Change(1);
        Scene.Panel<PanelLanguage>(PanelType.Language).Done();
        Assert.All(texts, t => Assert.Equal("gone", t.text));
    }
}
