// Tools in play, undo and the save area, and what the HUD shows after picks.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts from SceneFixture.Reset in the constructor, so every count, gold amount and
/// panel asserted below comes from a fresh scene plus the test's own setup.
/// </summary>
public class HudTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so resetting here keeps one test's gold, tool
    /// counts or open panel from leaking into the next.
    /// </summary>
    public HudTests() { SceneFixture.Reset(); }

    /// <summary>
    /// Both accessors read the singleton on every access rather than caching it.
    /// </summary>
    static GameManager Game { get { return GameManager.instance; } }
    static GameUIManager Hud { get { return GameUIManager.instance; } }

    // Taps the table's cards in turn until one goes onto the used pile: that card.
    static GameObject Pick()
    {
        // The used pile's size before tapping is the baseline. A tap that doesn't grow it hit a
        // card the current card can't take, so the loop tries the next one.
        int used = Game.usedCardList.Count;
        // ToArray copies the table list first, because a successful tap takes the card out of
        // tableCardList during the loop.
        foreach (GameObject card in Game.tableCardList.ToArray())
        {
            SceneFixture.Tap(card);
            if (Game.usedCardList.Count > used)
            {
                // The scene runs half a second after the take before Peek reads the pile's top.
                SceneFixture.Run(0.5f);
                return Game.usedCardList.Peek();
            }
        }
        // Null when no table card could be taken; callers assert it is not.
        return null;
    }

    static void UnDo()
    {
        // "UnDo" is the handler name that Click invokes on the undo button.
        SceneFixture.Click(Hud.unDoButton, "UnDo");
        SceneFixture.Run(1);
    }

    // The effect that ShowUnLockAni / ShowBuyToolAni sends flying to the tool.
    static Sprite Effect()
    {
        // Find returns null when no clone is under the canvas, and GetComponent then throws, so
        // this is read right after a buy or claim click.
        return Scene.canvas.transform.Find("toolUnLockPrefab(Clone)").GetComponent<Image>().sprite;
    }

    // Each tool spent and doing its work; with none left the small shop sells it, the big one too.
    [Fact]
    public void AToolTappedIsSpentAndDoesItsWorkElseTheShopSellsIt()
    {
        // Status false is the unlocked state, as the stage 19 test in LevelTests shows. Each of
        // tools 0-2 is given a count of one.
        for (int i = 0; i < 3; i++)
        {
            DataManager.SetToolStatus(i, false);
            DataManager.ChangeToolCount(i, 1);
        }
        SceneFixture.Play(2);
        UI_ToolInPlay tools = Hud.toolInPlay;
        Assert.Equal("1", tools.countText[0].text);

        // With one left, tool 0 drops to 0 and the add sign replaces the count. Two seconds later
        // the current card shows valueSpriteA[26].
        tools.UseTool(0);
        Assert.Equal("ToolUseTip", SceneFixture.OpenPanel.name);
        Assert.Equal(0, DataManager.GetToolCount(0));
        Assert.True(tools.toolAdd[0].activeSelf);
        Assert.False(tools.countText[0].gameObject.activeSelf);
        SceneFixture.Run(2);
        Card current = Game.usedCardList.Peek().GetComponent<Card>();
        Assert.Same(current.valueSpriteA[26], current.transform.Find("top").GetComponent<SpriteRenderer>().sprite);

        int hand = SceneFixture.HandCount;
        // Tool 2 adds five cards to the hand.
        tools.UseTool(2);
        SceneFixture.Run(2);
        Assert.Equal(hand + 5, SceneFixture.HandCount);

        // Tool 1 turns the event system off; the next pick turns it back on, and the boss count
        // drops by one from left.
        tools.UseTool(1);
        SceneFixture.Run(2);
        Assert.False(Hud.eventSystem.activeSelf);
        int left = Game.tableCardList.Count;
        Assert.NotNull(Pick());
        Assert.True(Hud.eventSystem.activeSelf);
        Assert.Equal((left - 1).ToString(), Hud.bossCardCount.bossCount.text);

        // Tool 0 now at zero with 1000 gold opens ToolShop2 at index 0. buyButton[1] costs
        // toolPriceNew[0, 1] and takes the count from 0 to 3.
        DataManager.ChangeGoldCount(1000);
        tools.UseTool(0);
        SceneFixture.Run(1);
        Assert.Equal("ToolShop2", SceneFixture.OpenPanel.name);
        Assert.Equal(0, PanelToolShop2.toolIndex);
        Scene.Panel<PanelToolShop2>(PanelType.ToolShop2).buyButton[1].onClick.Invoke();
        // The effect's sprite is read one frame (1/30 s) after the buy.
        Host.Frame(1f / 30);
        Assert.Same(EffectManager.instance.toolSprite[0], Effect());
        SceneFixture.Run(2);
        Assert.Equal(1000 - PanelToolShop.toolPriceNew[0, 1], DataManager.GetGoldCount());
        Assert.Equal("3", tools.countText[0].text);
        Assert.False(tools.toolAdd[0].activeSelf);

        // toolIndex is static and is set before the panel is entered, so its single buy button
        // buys tool 1, taking it from 0 to 1.
        PanelToolShop.toolIndex = 1;
        SceneFixture.Enter(PanelType.ToolShop);
        Scene.Panel<PanelToolShop>(PanelType.ToolShop).buyButton.onClick.Invoke();
        SceneFixture.Run(2);
        Assert.Equal("1", tools.countText[1].text);
    }

    // A locked tool does nothing; tools 0-2 unlock at their stages through the unlock panel, shown on the tool.
    [Fact]
    public void ToolsUnlockAtStages6And12And14()
    {
        // Without the setup of the first test, tool 2 is still locked and opens no panel.
        Hud.toolInPlay.UseTool(2);
        SceneFixture.Run(1);
        Assert.Null(SceneFixture.OpenPanel);
        for (int i = 0; i < 3; i++)
        {
            SceneFixture.Play(DataManager.toolUnlockLevel[i]);
            Assert.Equal("ToolUnLock", SceneFixture.OpenPanel.name);
            Assert.Equal(i, PanelToolUnLock.toolIndex);
            // Clicking Cliam sends the tool's sprite flying and leaves the tool unlocked with a
            // count of 1.
            SceneFixture.Click(SceneFixture.OpenPanel, "Cliam");
            Assert.Same(EffectManager.instance.toolSprite[i], Effect());
            SceneFixture.Run(2);
            Assert.False(Hud.toolInPlay.toolLock[i].activeSelf);
            Assert.Equal("1", Hud.toolInPlay.countText[i].text);
        }
    }

    // A pick undone with the undo count, then for gold, else the gold shop opens.
    [Fact]
    public void APickIsUndoneForTheCountThenGoldElseTheGoldShop()
    {
        SceneFixture.Play(2);
        UI_UnDoButton unDo = Hud.unDoButton;
        // Each table card's position is recorded before any pick, so every undo can be checked to
        // put the card back in its exact slot.
        Dictionary<GameObject, Vector3> slots = Game.tableCardList.ToDictionary(c => c, c => c.transform.position);
        // A first run has two free undos, so the third pass finds the count spent.
        Assert.Equal("2", unDo.countText.text);
        for (int i = 0; i < 3; i++)
        {
            GameObject card = Pick();
            Assert.NotEqual("0", Hud.currentScore.scoreText.text);
            UnDo();
            // With no count and no gold, undo opens the GoldShop and leaves the card on the pile.
            // The 10 gold given then pays unDoPrice, leaving 10 - unDoPrice.
            if (i == 2)
            {
                Assert.Equal("GoldShop", SceneFixture.OpenPanel.name);
                Assert.Same(card, Game.usedCardList.Peek());
                SceneFixture.Exit();
                DataManager.ChangeGoldCount(10);
                UnDo();
            }
            Assert.Contains(card, Game.tableCardList);
            Assert.Equal(slots[card], card.transform.position);
            Assert.Equal("0", Hud.currentScore.scoreText.text);
        }
        Assert.Equal(0, DataManager.GetUnDoCount());
        Assert.Equal(10 - DataManager.unDoPrice, DataManager.GetGoldCount());
        // With no free undos left, the button shows its gold price instead of a count.
        Assert.False(unDo.countText.gameObject.activeSelf);
        Assert.Equal(DataManager.unDoPrice.ToString(), unDo.priceText.text);
    }

    // The current card kept in the save slot, then swapped with the next one.
    [Fact]
    public void ACardIsSavedAndSwappedBack()
    {
        SceneFixture.Play(2);
        SceneFixture.Draw();
        GameObject saved = Game.usedCardList.Peek();
        // Tapping the current card moves it to savePos, and the card beneath becomes current.
        SceneFixture.Tap(saved);
        SceneFixture.Run(1);
        Assert.Equal(Game.savePos, saved.transform.position);
        Assert.NotSame(saved, Game.usedCardList.Peek());

        SceneFixture.Draw();
        GameObject drawn = Game.usedCardList.Peek();
        // Tapping the saved card swaps it back to current, and the freshly drawn card takes
        // savePos.
        SceneFixture.Tap(saved);
        SceneFixture.Run(1);
        Assert.Same(saved, Game.usedCardList.Peek());
        Assert.Equal(Game.savePos, drawn.transform.position);
    }

    // Score, target mark, stars on the slider, hand count and combo after draws and picks.
    [Fact]
    public void TheHudShowsScoreTargetStarsHandCountAndCombo()
    {
        SceneFixture.Play(2);
        Assert.Equal("2", Hud.level.levelText.text);
        Assert.Equal(Game.targetScore.ToString(), Hud.scoreTarget.targetScoreText.text);
        int hand = SceneFixture.HandCount;
        SceneFixture.Draw();
        Assert.Equal(hand - 1, SceneFixture.HandCount);

        Assert.NotNull(Pick());
        Assert.NotNull(Pick());
        // Two picks in a row give a score of 30 and a combo of 2. The slider fills by score /
        // targetScore, e.g. 30 of a 300 target is 0.1.
        Assert.Equal("30", Hud.currentScore.scoreText.text);
        Assert.True(Hud.combo.comboGo.activeSelf);
        Assert.Equal("2", Hud.combo.comboText.text);
        Assert.Equal(30f / Game.targetScore, Hud.starSlider.slider.fillAmount);
        SceneFixture.Run(2);
        Assert.False(Hud.combo.comboGo.activeSelf);

        UI_StarSlider stars = Hud.starSlider;
        // (target * 2 + 2) / 3 is two thirds of the target rounded up: 300 gives 200, and 301
        // gives 604 / 3 = 201. That lights two stars but not the target mark.
        Hud.ChangeScore((Game.targetScore * 2 + 2) / 3);
        Assert.Equal(new[] { true, true, false }, stars.star.Select(s => s.activeSelf));
        Assert.False(Hud.scoreTarget.targetMark.activeSelf);
        // Reaching the target exactly lights all three stars and the mark, and the fill is exactly
        // 1.
        Hud.ChangeScore(Game.targetScore);
        Assert.All(stars.star, s => Assert.True(s.activeSelf));
        Assert.True(Hud.scoreTarget.targetMark.activeSelf);
        Assert.Equal(1f, stars.slider.fillAmount);
    }
}
