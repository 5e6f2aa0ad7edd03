// The shared fixture: one scene a process (DataManager.Awake runs once), and each test put back to a first run
// through the game's own calls. Every test class calls SceneFixture.Reset() in its constructor.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class SceneFixture
{
    /// <summary>
    /// Scene.Build runs once a process; every later Reset only puts the built scene's state back.
    /// </summary>
    static bool built;
    static readonly AdServer adServer = new AdServer();

    // Every request of the test process goes to the ad-server stand-in (the proxy is read once, at the first request).
    [ModuleInitializer]
    internal static void UseAdServer()
    {
        HttpClient.DefaultProxy = new WebProxy(adServer.url);
    }

    // No save data, the Level scene shown, no panel open.
    public static void Reset()
    {
        if (!built)
        {
            // A new directory a process, so no save of an earlier run is read; set before the
            // first PlayerPrefs call and Scene.Build below.
            string dir = Path.Combine(Path.GetTempPath(), "scene-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(dir, "PlayerPrefs.txt"));
            PlayerPrefs.SetInt("IsTalk", 1); // the first visit's talk seen: a test plays it on a copy of the scene's
            Scene.Build();
            Run(0.1f);
            built = true;
        }
        // Cleared before DataInitialize, so the data start from empty save data; this also drops
        // the IsTalk mark set above.
        PlayerPrefs.DeleteAll();
        DataManager.DataInitialize();
        DataManager.stage = 1;
        DataManager.isEndGame = false;
        LevelButtonManager.isEnterNext = LevelButtonManager.isRetry = LevelButtonManager.isSale = LevelButtonManager.isRate = false;
        PanelManager.canExitPanel = true;
        // what the game keeps across plays: the map visits, the boxes' animals, the boosters marked
        LevelButtonManager.enterLevelSceneCount = 0;
        FeedController.bonus.Clear();
        PanelLevel.isUseLevelTool[0] = PanelLevel.isUseLevelTool[1] = PanelLevel.isUseLevelTool[2] = false;
        Run(1);
        if (Shown != SceneType.Main) Load(SceneType.Main); // the game never loads a scene onto the one shown
        // panels left open outside PanelManager's stack (e.g. by a pending coroutine)
        foreach (PanelBase p in Scene.canvas.GetComponentsInChildren<PanelBase>()) p.gameObject.SetActive(false);
        Load(SceneType.Level);
    }

    // The game's scene switch from the scene shown, and a moment for it.
    public static void Load(SceneType scene)
    {
        SceneManager.instance.LoadScene(Shown, scene);
        Run(1);
    }

    // A panel entered or the top one left through PanelManager, and a moment for it.
    public static void Enter(PanelType type)
    {
        PanelManager.instance.EnterPanel(type);
        Run(1);
    }

    public static void Exit()
    {
        PanelManager.instance.ExitPanel();
        Run(1);
    }

    // The level of a stage dealt, its one-time tips already seen, and a moment for it.
    public static void Play(int stage)
    {
        SeeTips();
        DataManager.stage = stage;
        // Already in play, the map is shown first, as the game never loads a scene onto the one
        // shown.
        if (Shown == SceneType.Play) Load(SceneType.Level);
        Load(SceneType.Play);
        Run(2);
    }

    // The one-time tips of play marked seen.
    public static void SeeTips()
    {
        foreach (string tip in new[] { "PlayTip", "ComboTip", "BlueTip", "SaveAreaTip" }) PlayerPrefs.SetInt(tip, 1);
    }

    // A tap on the hand deck: a card drawn.
    public static void Draw()
    {
        Input.Press(Camera.main.WorldToScreenPoint(GameManager.instance.handPos));
        Run(0.5f);
    }

    /// <summary>
    /// Read from the hand's count label; int.Parse throws if it holds no whole number.
    /// </summary>
    public static int HandCount { get { return int.Parse(GameUIManager.instance.handCardCount.handCount.text); } }

    // The map shown again, as after the main menu.
    public static void ReloadMap()
    {
        Load(SceneType.Main);
        Load(SceneType.Level);
    }

    // A clock kept in PlayerPrefs (day of year, hour, minute, second) saved as the game saves it, but on Dec 31 of last
    // year at this time of day: started before New Year, a day or more ago.
    public static void LastYear(string stamp)
    {
        // Going back DayOfYear days lands on the last day of the year before, at the same time of
        // day: on day 64, 64 days back.
        DateTime then = DateTime.Now.AddDays(-DateTime.Now.DayOfYear);
        // 365 or 366, the last day's number.
        PlayerPrefs.SetInt(stamp + "Day", then.DayOfYear);
        PlayerPrefs.SetInt(stamp + "Hour", then.Hour);
        PlayerPrefs.SetInt(stamp + "Minute", then.Minute);
        PlayerPrefs.SetInt(stamp + "Second", then.Second);
    }

    public static void Run(float seconds)
    {
        Host.Run(seconds);
    }

    // A tap where the object stands on the screen, through the engine's input.
    public static void Tap(GameObject go)
    {
        Input.Press(Camera.main.WorldToScreenPoint(go.transform.position));
        // One frame, so the press is taken before the next call.
        Host.Frame(1f / 30);
    }

    // A tap on a button, taken by an active and enabled one only, as by the event system.
    public static void Click(Button button)
    {
        // A disabled or hidden button takes no click and throws nothing, as with the event system.
        if (button.enabled && button.gameObject.activeInHierarchy) button.onClick.Invoke();
        Host.Frame(1f / 30);
    }

    // The button the scene wires to a component's public handler, clicked.
    public static void Click(Component c, string handler)
    {
        Click(Scene.Button(c, handler));
    }

    // The scene shown, by its active root.
    public static SceneType Shown
    {
        get
        {
            // The first active root in this order wins; Level is what's left when none of the
            // others is active.
            return Scene.play.activeSelf ? SceneType.Play : Scene.feed.activeSelf ? SceneType.Feed : Scene.cook.activeSelf ? SceneType.Cook
                : Scene.main.activeSelf ? SceneType.Main : SceneType.Level;
        }
    }

    // The panel on top: the last active one of the canvas (EnterPanel puts it last).
    public static PanelBase OpenPanel
    {
        get
        {
            PanelBase open = null;
            for (int i = 0; i < Scene.canvas.transform.childCount; i++)
            {
                PanelBase p = Scene.canvas.transform.GetChild(i).GetComponent<PanelBase>();
                // Later children overwrite earlier ones, so the last active panel wins; null when
                // none is active.
                if (p != null && p.gameObject.activeSelf) open = p;
            }
            return open;
        }
    }
}
