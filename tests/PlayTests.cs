// A level dealt from its file and played by taps, and the rules of play it rests on.
// Cards are named by their slot in the shipped level files (layer, row, column).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    public PlayTests() { SceneFixture.Reset(); }

    static GameManager Game { get { return GameManager.instance; } }
    static Card Current { get { return Game.usedCardList.Peek().GetComponent<Card>(); } }

    // The level of a stage dealt from its file, with the pre-level tools marked or not.
    static void Deal(int stage, bool levelTools = false)
    {
        // isUseLevelTool is static and kept between deals, so all three flags are set each time.
        for (int i = 0; i < 3; i++) PanelLevel.isUseLevelTool[i] = levelTools;
        SceneFixture.Play(stage);
    }

    static Card At(int layer, int row, int column) { return GameManager.tableCardIsPressedList[layer, row, column]; }

    static List<Card> Deck
    {
        // The deck is taken to be the active cards within two units of handPos.
        get { return Game.allCardList.Select(b => b.GetComponent<Card>()).Where(c => c.gameObject.activeSelf && Vector3.Distance(c.transform.position, Game.handPos) < 2).ToList(); }
    }

    // Taps a card (or a point above its middle) through the engine's input: did it go onto the used pile?
    static bool Take(Card card, float above = 0)
    {
        Input.Press(Camera.main.WorldToScreenPoint(card.transform.position + new Vector3(0, above, 0)));
        SceneFixture.Run(0.5f);
        // Taken only if the card is now on top of the used pile.
        return Game.usedCardList.Peek() == card.gameObject;
    }

    // The same with the card's and the current card's values set first (1000: a joker).
    static bool Take(Card card, int current, int value, float above = 0)
    {
        Card.cardRandomValue = 0;
        card.SetValue(value);
        Current.SetValue(current);
        return Take(card, above);
    }

    static bool TakeWithJoker(Card card)
    {
        Card.cardRandomValue = 0;
        Current.SetValue(1000);
        return Take(card);
    }

    // A tap on the undo button.
    static void UnDo()
    {
        SceneFixture.Click(GameUIManager.instance.unDoButton, "UnDo");
        SceneFixture.Run(0.5f);
    }

    // Level 1 from its file, played by taps (a table card that goes, else the deck, drawn as jokers so that the
    // play is the same each time) to the Pass panel; the score is 10 x the combo a pick (50 more every fifth) and 50 a
    // card left in the deck; the stars as the score reaches a third, two thirds, all of the target; both saved.
    [Fact]
    public void ALevelIsPlayedByTapsToThePassPanelWithScoreAndStars()
    {
        Deal(1);
        Assert.Equal(9, Game.tableCardList.Count);
        Assert.Equal(2, Game.targetCard);
        Current.SetValue(1000);
        // Every card is a joker, so the first table card tried always goes and the play is
        // repeatable.
        foreach (Card c in Deck) c.SetValue(1000);
        int deck = Deck.Count, combo = 0, score = 0;
        for (int moves = 0; moves < 60 && !Game.isGameOver; moves++)
        {
            int left = Game.tableCardList.Count;
            foreach (GameObject card in Game.tableCardList.ToArray())
            {
                Take(card.GetComponent<Card>());
                if (Game.tableCardList.Count < left) break;
            }
            if (Game.tableCardList.Count < left)
            {
                combo++;
                // E.g. a run of five scores 10 + 20 + 30 + 40 + (50 + 50) = 200.
                score += 10 * combo + (combo % 5 == 0 ? 50 : 0);
                Assert.Equal(score, Game.currentScore);
            }
            else
            {
                SceneFixture.Draw();
                // A draw leaves one card fewer in the deck and ends the run.
                deck--;
                combo = 0;
            }
            Assert.Equal(combo, Game.currentCombo);
        }
        SceneFixture.Run(5);
        PanelPass pass = Assert.IsType<PanelPass>(SceneFixture.OpenPanel);
        Assert.Equal(2, Game.currentTargetCard);
        // Each card left in the deck adds 50 at the end.
        Assert.Equal(score + 50 * deck, Game.currentScore);
        // E.g. with a target of 300: 300 or more gives 3 stars, 200 to 299 gives 2, anything lower
        // gives 1.
        int target = Game.targetScore, stars = Game.currentScore >= target ? 3 : Game.currentScore * 3 >= target * 2 ? 2 : 1;
        Assert.Equal(stars, Game.currentStarCount);
        Assert.Equal(stars, pass.star.Count(s => s.activeSelf));
        Assert.Equal(new[] { Game.currentScore, stars }, new[] { DataManager.GetStageScore(1), DataManager.GetStageStars(1) });
        Assert.False(DataManager.GetStageStatus(2));
    }

    // A card goes one above or below the current one (King and Ace joined) or with a joker; not while covered or face
    // down; an up card only one above, a down card only one below. Level 4: its top layer a card, an up and a down card.
    [Fact]
    public void WhatCanAndCannotBeTaken()
    {
        Deal(4);
        Card card = At(3, 3, 1), up = At(3, 3, 5), down = At(3, 3, 9);
        // 3 and 5 are two apart; 12 and 0 are King and Ace, which count as joined.
        Assert.False(Take(card, 3, 5));
        Assert.True(Take(card, 12, 0));
        // The tap lands 1 unit up, where the covered card shows.
        Assert.False(Take(At(2, 2, 4), 5, 6, 1));   // covered by the up card: tapped where it shows
        Assert.True(TakeWithJoker(At(2, 2, 0)));
        Card joker = At(2, 2, 2), faceDown = At(1, 1, 1);
        joker.SetValue(1000);
        Current.SetValue(3);
        SceneFixture.Tap(joker.gameObject);
        SceneFixture.Tap(faceDown.gameObject);        // uncovered by the joker, still turning over
        Assert.Same(joker.gameObject, Game.usedCardList.Peek());
        Assert.Contains(faceDown.gameObject, Game.tableCardList);
        SceneFixture.Run(1);
        Assert.True(Take(faceDown));
        // The up card (5) goes only on the card one below it (4).
        Assert.False(Take(up, 6, 5));
        Assert.True(Take(up, 4, 5));
        // The down card (5) goes only on the card one above it (6).
        Assert.False(Take(down, 4, 5));
        Assert.True(Take(down, 6, 5));
    }

    // Bandage off at the first tap that could take it; a lock opens with its key; chains and kelp count the picks
    // down (4 and 3); moss loses a stage a pick within two steps; a moss up-down card is an up card once bare.
    [Fact]
    public void SpecialCardsAreReleased()
    {
        Deal(3);
        Card bandage = At(3, 3, 3);
        // The first tap only takes the bandage off; the second takes the card.
        Assert.False(Take(bandage, 4, 5));
        Assert.True(Take(bandage, 4, 5));

        Deal(5);
        Card locked = At(3, 3, 1);
        Assert.False(Take(locked, 4, 5));
        Assert.True(Take(At(3, 3, 9), 4, 5));        // its key
        Assert.True(Take(locked, 4, 5));

        Deal(9);
        Card chain = At(1, 1, 1), kelp = At(1, 1, 7);
        Assert.False(Take(chain, 4, 5));
        Assert.False(Take(kelp, 4, 5));
        // Three picks release the kelp (3) but not the chain (4), which the kelp pick then frees.
        foreach (Card c in new[] { At(1, 3, 1), At(1, 3, 3), At(1, 3, 5) }) Assert.True(TakeWithJoker(c));
        Assert.False(Take(chain, 4, 5));
        Assert.True(Take(kelp, 4, 5));
        Assert.True(Take(chain, 4, 5));

        Deal(7);
        Card moss1 = At(1, 1, 3), moss0 = At(1, 1, 1);
        Assert.True(TakeWithJoker(At(1, 1, 5)));
        // The two moss cards take the rest of their picks before they go.
        Assert.False(Take(moss1, 4, 5));
        Assert.False(Take(moss0, 4, 5));
        Assert.True(TakeWithJoker(At(1, 3, 1)));
        Assert.True(Take(moss1, 4, 5));
        Assert.True(Take(moss0, 4, 5));

        Deal(11);
        Card mossUp = At(1, 1, 1);
        Assert.False(Take(mossUp, 5, 6));
        Assert.True(TakeWithJoker(At(1, 1, 3)));
        // Once bare the card is an up card, so 6 goes only on 5.
        Assert.False(Take(mossUp, 7, 6));
        Assert.True(Take(mossUp, 5, 6));
    }

    // Undo takes a pick back whole: its key and the lock it opened are back, the chain and kelp it counted down and the
    // moss it weakened too, so that taking the card again counts once.
    [Fact]
    public void UndoPutsBackWhatThePickReleased()
    {
        // This test undoes three times, and a first run has only two.
        DataManager.ChangeUnDoCount(1);
        Deal(5);
        Card key = At(3, 3, 9), locked = At(3, 3, 1);
        Assert.True(Take(key, 4, 5));
        UnDo();
        Assert.False(Take(locked, 4, 5));
        Assert.True(Take(key, 4, 5));
        Assert.True(Take(locked, 4, 5));

        Deal(9);
        Assert.True(TakeWithJoker(At(1, 3, 1)));
        UnDo();
        foreach (Card c in new[] { At(1, 3, 1), At(1, 3, 3) }) Assert.True(TakeWithJoker(c));
        Assert.False(Take(At(1, 1, 7), 4, 5));        // kelp 3, two picks
        Assert.True(TakeWithJoker(At(1, 3, 5)));
        Assert.False(Take(At(1, 1, 1), 4, 5));        // chain 4, three picks

        Deal(7);
        Assert.True(TakeWithJoker(At(1, 1, 5)));
        UnDo();
        Assert.True(TakeWithJoker(At(1, 3, 1)));
        Assert.False(Take(At(1, 1, 3), 4, 5));        // moss 1, one pick within two steps
    }

    // A run of picks scores 10 x its length, 50 more at the fifth (a completed combo for the daily task); the combo
    // target takes the run when it first reaches it; a draw ends the run.
    [Fact]
    public void ComboTargetAndBonus()
    {
        Deal(4);
        Assert.Equal(4, Game.targetCombo);
        int score = 0;
        // The combo target is reached at the fourth pick and holds 4 from then on.
        int[] targets = { 0, 0, 0, 4, 4 };
        Card[] run = { At(3, 3, 1), At(2, 2, 0), At(2, 2, 2), At(3, 3, 5), At(2, 2, 4) };
        for (int i = 0; i < run.Length; i++)
        {
            Assert.True(TakeWithJoker(run[i]));
            score += 10 * (i + 1);
            Assert.Equal(new[] { i + 1, targets[i] }, new[] { Game.currentCombo, Game.currentTargetCombo });
        }
        // 10 + 20 + 30 + 40 + 50 = 150, plus 50 for the fifth.
        Assert.Equal(score + 50, Game.currentScore);
        Assert.Equal(1, PlayerPrefs.GetInt("CompleteCombo"));
        SceneFixture.Draw();
        Assert.Equal(new[] { 0, 4 }, new[] { Game.currentCombo, Game.currentTargetCombo });
    }

    // Tool 1 takes any uncovered card, blocks and all (the UI off meanwhile); tool 0 makes the current card a joker;
    // tool 2 adds five cards. Before the level: bandages swept off, a joker on the used pile, five cards more.
    [Fact]
    public void ToolsInPlayAndBeforeTheLevel()
    {
        Deal(5);
        Game.UseTool(1);
        Assert.False(Game.eventSystem.activeSelf);
        Assert.True(Take(At(3, 3, 1)));               // locked
        Assert.True(Game.eventSystem.activeSelf);
        Game.UseTool(0);
        Card.cardRandomValue = 0;
        // Tool 0 made the current card a joker, so a 9 can go.
        At(3, 3, 5).SetValue(9);
        Assert.True(Take(At(3, 3, 5)));
        int deck = Deck.Count;
        Game.UseTool(2);
        // Time for the five added cards to reach the deck.
        SceneFixture.Run(1.5f);
        Assert.Equal(deck + 5, Deck.Count);

        Deal(3, true);
        // The pre-level tools add five cards and turn one into the joker on the used pile.
        Assert.Equal(17 + 5, Deck.Count);             // 18 in the file, the first one under the joker
        Card.cardRandomValue = 0;
        At(2, 2, 10).SetValue(9);
        Assert.True(Take(At(2, 2, 10)));
        Assert.True(Take(At(3, 3, 3), 4, 5));         // its bandage gone
    }

    // Level 10's leaf cards are dealt as leaf cards; after that level, with its leaves on the table, the cards dealt
    // again for level 1 carry none.
    [Fact]
    public void LeafCardsAreDealtAsLeavesAndTheirCardsDealtAgainCarryNone()
    {
        Deal(10);
        Assert.True(At(0, 0, 0).isLeaf && At(0, 2, 8).isLeaf);
        Deal(1);
        // Cards dealt again for level 1 carry no leaf left over from level 10.
        Assert.DoesNotContain(Game.allCardList, b => b.GetComponent<Card>().isLeaf);
    }

    // The fourth card skin shows each card's value: the deck's as dealt, the table's as the level file sets it.
    [Fact]
    public void TheFourthCardSkinShowsEveryValue()
    {
        PlayerPrefs.SetInt("CardSkin", 3);
        Deal(1);
        foreach (Card c in Game.allCardList.Select(b => b.GetComponent<Card>()).Where(c => c.cardValue != 100))
            Assert.Contains(c.top.sprite, new[] { c.valueSpriteA[c.cardValue], c.valueSpriteA[c.cardValue + 13] });
    }

    // Fixed levels keep the file's values (level 1: 10 at (1, 1, 0)); the others shift them all by cardRandomValue
    // (level 7: 10 at (1, 1, 5)).
    [Fact]
    public void AFixedLevelKeepsItsValues()
    {
        Deal(1);
        Assert.Equal(0, Card.cardRandomValue);
        Current.SetValue(7);
        Assert.False(Take(At(1, 1, 0)));
        Current.SetValue(9);
        Assert.True(Take(At(1, 1, 0)));

        Deal(7);
        // The file's 10 after the shift, e.g. a cardRandomValue of 5 gives 2, taken here with a
        // current card of 3.
        int shifted = (10 + Card.cardRandomValue) % 13;
        Card.cardRandomValue = 0;
        Current.SetValue(shifted + 1);
        Assert.True(Take(At(1, 1, 5)));
    }
}
