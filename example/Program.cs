// The start: builds the scene, runs the engine's frame loop on its clock and plays level N (args[0], by default the
// newest level open) as a player would, printing what the screen's texts show; on a first run, the talk that leads
// into level 1. Which card is taken is the game's answer to a tap.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        // the game's ad addresses answered by the ad-server stand-in on this machine
        AdServer server = new AdServer();
        System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(server.url);
        Scene.Build();
        Host.Run(1);

        TalkAni talk = Scene.level.GetComponentInChildren<TalkAni>();
        if (talk.mask.activeSelf)
        {
            // a first run: each tap shows the talk's line whole, or the next one; after the last, level 1 is dealt
            for (int taps = 0; taps < 10 && !Scene.play.activeSelf; taps++)
            {
                Input.Press(Vector3.zero);
                Host.Run(1);
            }
            Console.WriteLine("Talk: " + talk.text[0].text + " " + talk.text[1].text);
            Host.Run(2);
            Console.WriteLine("Level " + DataManager.stage + ", target score " + GameUIManager.instance.scoreTarget.targetScoreText.text);
        }
        else
        {
            LevelButton[] open = Scene.map.GetComponentsInChildren<LevelButton>().Where(b => b.numImage.gameObject.activeSelf).ToArray();
            string stage = args.Length > 0 ? args[0] : open.Max(b => int.Parse(b.numImage.text)).ToString();
            LevelButton button = open.FirstOrDefault(b => b.numImage.text == stage);
            if (button == null)
            {
                Console.WriteLine("Level " + stage + " is locked.");
                return 1;
            }
            button.GetComponent<Button>().onClick.Invoke();
            Host.Run(1);
            PanelLevel levelPanel = Scene.canvas.GetComponentsInChildren<PanelLevel>().First(); // the level's, or a hard level's
            Console.WriteLine(levelPanel.levelText.text + ", target score " + levelPanel.scoreText.text);

            Scene.Button(levelPanel, "Play").onClick.Invoke();
            Host.Run(3);
        }
        PanelPass pass = Scene.Panel<PanelPass>(PanelType.Pass);
        PanelContinue offer = Scene.Panel<PanelContinue>(PanelType.Continue);
        PanelFail fail = Scene.Panel<PanelFail>(PanelType.Fail);
        GameUIManager hud = GameUIManager.instance;
        string shown = null;
        for (int moves = 0; moves < 500 && !pass.gameObject.activeSelf && !offer.gameObject.activeSelf && !fail.gameObject.activeSelf; moves++)
        {
            string now = "score " + hud.currentScore.scoreText.text + ", hand " + hud.handCardCount.handCount.text;
            if (now != shown) Console.WriteLine(now);
            shown = now;
            int before = GameManager.instance.tableCardList.Count;
            foreach (GameObject card in GameManager.instance.tableCardList.ToArray())
            {
                Tap(card.transform.position);
                if (GameManager.instance.tableCardList.Count != before || pass.gameObject.activeSelf) break;
            }
            if (GameManager.instance.tableCardList.Count != before || pass.gameObject.activeSelf) continue;
            string hand = hud.handCardCount.handCount.text;
            Tap(GameManager.instance.handPos);
            if (hand == hud.handCardCount.handCount.text) Tap(GameManager.instance.usedPos);    // a tip lights the current card
        }
        Host.Run(5);
        if (pass.gameObject.activeSelf)
            Console.WriteLine("Pass: " + pass.levelText.text + ", score " + pass.scoreText.text + ", stars " + pass.star.Count(s => s.activeSelf));
        else if (offer.gameObject.activeSelf)
            Console.WriteLine("Out of moves: Continue offers " + PanelContinue.tool[2] + " more cards for " + offer.priceText.text + " gold");
        else if (fail.gameObject.activeSelf)
            Console.WriteLine("Failed: the table is cleared, a target unmet");
        else
        {
            Console.WriteLine("The level did not end.");
            return 1;
        }
        return 0;
    }

    // A tap where a card stands on the screen, then a moment for the game to answer.
    static void Tap(Vector3 position)
    {
        Input.Press(Camera.main.WorldToScreenPoint(position));
        Host.Run(0.4f);
    }
}
