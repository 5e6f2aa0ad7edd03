// Cross-promotion (with the ad-server stand-in), the level-file tool, numbers, effects and tips, scene animations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExtrasTests : IDisposable
{
    readonly List<GameObject> made = new List<GameObject>();

    public ExtrasTests()
    {
        SceneFixture.Reset();
    }

    public void Dispose()
    {
        // The host carries out Destroy at the end of a frame, so one frame is run after the
        // objects are destroyed.
        foreach (GameObject go in made) UnityEngine.Object.Destroy(go);
        Host.Frame(1f / 30);
    }

    // An object holding the components, inactive until the test has set their fields, as the scene holds them.
    GameObject Make(params Type[] components)
    {
        // Named after the last type given, so an empty list throws. The object is inactive before
        // the components are added, so AddComponent does not wake them before the test sets their
        // fields.
        GameObject go = new GameObject(components[components.Length - 1].Name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        made.Add(go);
        return go;
    }

    static Sprite[] Sprites(int n, float width)
    {
        return Enumerable.Range(0, n).Select(i => Sprite.Create(new Texture2D((int)width, 30), new Rect(0, 0, width, 30), Vector2.zero)).ToArray();
    }

    // Frames until done (the ad server answers on its own threads).
    static void Until(Func<bool> done)
    {
        // At most 300 frames with 10 ms sleeps between them, giving the ad server's threads time
        // to answer; after that the check fails.
        for (int i = 0; i < 300 && !done(); i++)
        {
            Host.Frame(1f / 30);
            Thread.Sleep(10);
        }
        Assert.True(done());
    }

    // The values seen in each frame for the given seconds.
    static List<T> Watch<T>(float seconds, Func<T> value)
    {
        // Holds the value before the first frame as well. The 0.0001 slack stops float steps from
        // adding a frame, so 2 s gives 60 frames and 61 values.
        var seen = new List<T> { value() };
        for (float t = 0; t < seconds - 0.0001f; t += 1f / 30)
        {
            Host.Frame(1f / 30);
            seen.Add(value());
        }
        return seen;
    }

    /// <summary>
    /// Folds an angle into [-180, 180): 350 gives (890 % 360) - 180 = -10. Holds for a down to
    /// -540, since C#'s % keeps a negative sign.
    /// </summary>
    static float Angle(float a)
    {
        return (a + 540) % 360 - 180;
    }

    [Fact]
    public void MoreGamesReadFromTheAdServerShowFiveIconsAndATapIsRemembered()
    {
        PanelPause pause = Scene.Panel<PanelPause>(PanelType.Pause);
        PanelMoreGame panel = Scene.Panel<PanelMoreGame>(PanelType.MoreGame);
        MenuButton menuButton = Scene.main.GetComponentInChildren<MenuButton>(true);
        int loads = 0;
        Action loaded = () => loads++;
        SystemPorting.onOpenMore += loaded;
        try
        {
            // not loaded (offline): the Android side shows its own
            PanelMoreGame.isLoaded = false;
            // The panel is not loaded, so More games goes to the Android side as saveParam:7.
            SceneFixture.Enter(PanelType.Pause);
            SceneFixture.Click(pause, "MoreGame");
            Assert.Equal("saveParam:7", AndroidJavaClass.calls.Last());

            // The blank sprites are kept to show that loading replaced every icon.
            Sprite[] blank = panel.iconImage.Select(i => i.sprite).ToArray();
            loads = 0;
            // Run as a coroutine on the panel manager; onOpenMore counts each finished load.
            PanelManager.instance.StartCoroutine(panel.LoadText());
            Until(() => loads == 1);
            Assert.True(PanelMoreGame.isLoaded);
            Assert.Equal("5", menuButton.countValue.text);
            Assert.True(menuButton.count.activeSelf);

            SceneFixture.Click(pause, "MoreGame");
            Assert.Same(panel, SceneFixture.OpenPanel);
            for (int i = 0; i < 5; i++)
            {
                Assert.NotSame(blank[i], panel.iconImage[i].sprite);
                Assert.True(panel.mark[i].activeSelf);
            }
            Assert.Equal("5", panel.count.text);

            // a tap opens the game's page (the game itself is not offered) and clears its mark
            panel.DownLoad(0);
            string link = "https://play.google.com/store/apps/details?id=example.game1";
            Assert.Equal(link, Application.openedURLs.Last());
            // The opened link is remembered as a PlayerPrefs key set to 1.
            Assert.Equal(1, PlayerPrefs.GetInt(link));
            Assert.False(panel.mark[0].activeSelf);
            Assert.Equal("4", panel.count.text);
            Assert.Equal("4", menuButton.countValue.text);

            // read again: the game already opened comes last, without its mark
            loads = 0;
            PanelManager.instance.StartCoroutine(panel.LoadText());
            Until(() => loads == 1);
            // ShowIcon puts the game already opened last, so its unmarked slot is index 4.
            panel.ShowIcon();
            Assert.Equal(new[] { true, true, true, true, false }, panel.mark.Select(m => m.activeSelf));
            panel.DownLoad(4);
            Assert.Equal(link, Application.openedURLs.Last());
            Assert.Equal("4", panel.count.text);
        }
        finally
        {
            // The statics are put back so other tests start with nothing loaded.
            SystemPorting.onOpenMore -= loaded;
            PanelMoreGame.isLoaded = false;
            PanelPause.moreGameCount = 0;
        }
    }

    // The promoted game's icon on the main menu shows once its image is downloaded; game 2's, gone from the server,
    // does not.
    [Fact]
    public void ThePromotedGamesIconShowsWhenItsImageLoads()
    {
        LoadIcon icon = Scene.main.GetComponentInChildren<LoadIcon>(true);
        string saved = Path.Combine(Application.dataPath, "Resources", "Icon0.png"); // the icon kept once shown
        // The kept icon is deleted so the main menu has to download it.
        File.Delete(saved);
        SceneFixture.Load(SceneType.Main);
        Until(() => icon.image[0].enabled);
        // Deleted again, so game 2's icon cannot come from the file left by game 1.
        File.Delete(saved);
        PlayerPrefs.SetInt("LoadIconIndex", 1);
        SceneFixture.Load(SceneType.Level);
        SceneFixture.Load(SceneType.Main);
        Assert.False(icon.image[0].enabled);
    }

    [Fact]
    public void LevelFilesAreWrittenEncryptedForTheLevelsCountedAndReadBack()
    {
        // A fresh folder for each run, removed at the end.
        string dir = Path.Combine(Path.GetTempPath(), "levels-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "Map"));
        Directory.CreateDirectory(Path.Combine(dir, "Assets", "Resources", "Map"));
        // 101 level files while levelCount is 100, so Level101 must not be written.
        for (int i = 1; i <= 101; i++)
            File.WriteAllText(Path.Combine(dir, "Map", "Level" + i.ToString("000") + ".xml"), "<LevelData><targetScore>" + i * 100 + "</targetScore></LevelData>");
        string cwd = Directory.GetCurrentDirectory();
        int levelCount = LevelButtonManager.levelCount;
        try
        {
            // EncryptData reads Map and writes Assets/Resources/Map under the working directory;
            // the directory is restored in finally.
            Directory.SetCurrentDirectory(dir);
            LevelButtonManager.levelCount = 100;
            Make(typeof(EncryptData)).SetActive(true);
            Host.Frame(1f / 30);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            LevelButtonManager.levelCount = levelCount;
        }
        foreach (int i in new[] { 1, 10, 100 })
        {
            string text = File.ReadAllText(Path.Combine(dir, "Assets", "Resources", "Map", "Level" + i.ToString("000") + ".txt"));
            // Hex byte pairs joined by dashes.
            Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2})*$", text);
            Assert.Equal("<LevelData><targetScore>" + i * 100 + "</targetScore></LevelData>", EncryptData.DecryptString(text, "wwk45486"));
        }
        Assert.False(File.Exists(Path.Combine(dir, "Assets", "Resources", "Map", "Level101.txt")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void NumbersAreLaidOutDigitByDigit()
    {
        GameObject go = Make(typeof(ShowNumber));
        ShowNumber number = go.GetComponent<ShowNumber>();
        number.numImage = Enumerable.Range(0, 5).Select(i => new GameObject("digit" + i).AddComponent<Image>()).ToArray();
        foreach (Image i in number.numImage) i.transform.SetParent(go.transform);
        number.numSprite = Sprites(10, 20);
        number.interval = 2;
        go.SetActive(true);

        // three digits of 20 and two gaps of 2, centred
        number.ShowNumberValue(305);
        Assert.Equal(new[] { true, true, true, false, false }, number.numImage.Select(i => i.gameObject.activeSelf));
        Assert.Equal(new[] { number.numSprite[3], number.numSprite[0], number.numSprite[5] }, number.numImage.Take(3).Select(i => i.sprite));
        Assert.Equal(new[] { -22f, 0f, 22f }, number.numImage.Take(3).Select(i => i.transform.localPosition.x));
        number.numAlignmnet = NumAlignmnet.Left;
        number.ShowNumberValue(42);
        // Left-aligned, the first middle is half a digit in, at 10, and the next is 22 further
        // along. Right-aligned mirrors this: -32 and -10.
        Assert.Equal(new[] { 10f, 32f }, number.numImage.Take(2).Select(i => i.transform.localPosition.x));
        number.numAlignmnet = NumAlignmnet.Right;
        number.ShowNumberValue(42);
        Assert.Equal(new[] { -32f, -10f }, number.numImage.Take(2).Select(i => i.transform.localPosition.x));

        // the curve the gold flies along starts and ends where it is asked to
        Vector3[] curve = MyTool.GetCurve(new Vector3(0, 0, 0), new Vector3(4, 2, 0), 0.5f, 10, true);
        Assert.Equal(10, curve.Length);
        Assert.True(Vector3.Distance(curve[0], new Vector3(0, 0, 0)) < 0.001f && Vector3.Distance(curve[9], new Vector3(4, 2, 0)) < 0.001f);
    }

    [Fact]
    public void ALevelShowsItsStartTipTargetsTipsAndScoreEffects()
    {
        SceneManager.instance.LoadScene(SceneType.Level, SceneType.Play);
        Host.Run(1.5f);
        GameManager game = GameManager.instance;
        // the start tip has come down with the level's goal; the boss count and the target cards are shown
        Assert.Equal(80f, game.startTip.transform.localPosition.y, 3);
        Assert.True(game.startTip.normalSlot.activeSelf);
        Assert.Equal(game.tableCardList.Count.ToString(), GameUIManager.instance.bossCardCount.bossCount.text);
        Assert.Equal(game.targetCard, GameUIManager.instance.cardTarget.targetCard.Count(c => c.activeSelf));

        // a tip lights cards above the mask, and leaves
        GameObject[] cards = game.tableCardList.Take(2).ToArray();
        TipManager.instance.ShowTip(cards, cards.Select(c => c.transform.position).ToArray());
        Assert.True(TipManager.instance.mask.gameObject.activeSelf);
        Assert.All(cards[1].GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal("Tip", r.sortingLayerName));
        // Find returns only active objects, so the light is found only while it is shown.
        Assert.NotNull(GameObject.Find("tipLightPrefab(Clone)"));
        TipManager.instance.ExitTip(true, true);
        Host.Run(0.3f);
        Assert.False(TipManager.instance.mask.gameObject.activeSelf);
        Assert.All(cards[1].GetComponentsInChildren<SpriteRenderer>(), r => Assert.Equal("Card", r.sortingLayerName));
        Assert.Null(GameObject.Find("tipLightPrefab(Clone)"));

        // a card's score: its digits laid out, rising, gone after its second
        EffectManager.instance.ShowPickCardScoreEffect(10, new Vector3(1, 2, 0), 1, 1);
        GameObject effect = GameObject.Find("scorePrefab(Clone)");
        Num_ShowScore score = effect.GetComponent<Num_ShowScore>();
        Assert.Equal(new[] { true, true, false }, score.image.Take(3).Select(i => i.gameObject.activeSelf));
        Assert.Equal(new[] { score.sprite[1], score.sprite[0] }, score.image.Take(2).Select(i => i.sprite));
        Assert.Equal(new[] { -score.width / 2, score.width / 2 }, score.image.Take(2).Select(i => i.transform.localPosition.x));
        Host.Run(0.5f);
        Assert.True(effect.transform.position.y > 2);
        Host.Run(0.6f);
        // Compared with ==, not Assert.Null: destroying does not clear the reference, and only
        // Object's equality reads a destroyed object as null.
        Assert.True(effect == null);
        // By now the start tip has moved from 80 up to 1000.
        Assert.Equal(1000f, game.startTip.transform.localPosition.y, 3);
    }

    // The combo tip leaves at its tap, and a blue tip later takes its own two taps with the mask kept between them;
    // beside a combo slot the blue targets take the slots after it (level 18: two blue cards, a combo target).
    [Fact]
    public void TheComboAndBlueTipsLeaveAtTheirTapsAndBlueTargetsFollowTheComboSlot()
    {
        // Stage 4 shows the combo tip and stage 7 the blue tip.
        DataManager.stage = 4;
        SceneFixture.Load(SceneType.Play);
        SceneFixture.Run(2);
        TipManager tips = TipManager.instance;
        Assert.True(tips.mask.gameObject.activeSelf);
        TapAside();
        Assert.False(tips.mask.gameObject.activeSelf);
        DataManager.stage = 7;
        SceneFixture.Load(SceneType.Level);
        SceneFixture.Load(SceneType.Play);
        SceneFixture.Run(2);
        TapAside();
        Assert.True(tips.buleTipGo2.activeSelf);
        Assert.True(tips.mask.gameObject.activeSelf);
        TapAside();
        Assert.False(tips.mask.gameObject.activeSelf);

        SceneFixture.Play(18);
        UI_CardTarget target = GameUIManager.instance.cardTarget;
        Assert.Equal(2, GameManager.instance.blueCardCount);
        Assert.Equal(new[] { target.cardSprite[0], target.cardSprite[1], target.cardSprite[1], target.cardSprite[0] },
            target.targetCard.Skip(1).Take(4).Select(c => c.GetComponent<Image>().sprite));
    }

    static void TapAside()
    {
        // Input is cleared at the end of every frame, so one press counts as a single tap.
        Input.Press(Vector3.zero);
        SceneFixture.Run(0.5f);
    }

    [Fact]
    public void EffectsAreDestroyedWhenDone()
    {
        SceneManager.instance.LoadScene(SceneType.Level, SceneType.Play);
        Host.Run(0.1f);
        // the level tool sweeps across in a second and goes two seconds later
        EffectManager.instance.ShowLevelTool1();
        GameObject sweep = GameObject.Find("levelTool1Prefab(Clone)");
        Host.Run(1.1f);
        Assert.Equal(-15f, sweep.transform.position.x, 3);
        // 2.9 s in, the sweep is still there; by 3.2 s, a second of sweeping and two more, it is
        // gone.
        Host.Run(1.8f);
        Assert.True(sweep != null);
        Host.Run(0.3f);
        Assert.True(sweep == null);
        // an unlocked tool flies from the middle of the canvas to its place, then goes
        EffectManager.instance.ShowToolUnLockEffect(1, new Vector3(3, -4, 0), 0.5f, 0.2f, false);
        GameObject tool = GameObject.Find("toolUnLockPrefab(Clone)");
        Assert.Same(EffectManager.instance.toolSprite[1], tool.GetComponent<Image>().sprite);
        Assert.Equal(new Vector3(0, 150, 0), tool.transform.localPosition);
        Host.Run(0.65f);
        Assert.True(tool != null);
        Host.Run(0.15f);
        Assert.True(tool == null);
    }

    // The scene's animations, seen once their scene is shown.
    [Fact]
    public void AnimationsMoveAndScale()
    {
        SceneFixture.Load(SceneType.Main);
        GameObject[] clouds = Scene.main.GetComponentsInChildren<CloudAni>().Select(c => c.gameObject).ToArray();
        GameObject leaf = Scene.main.GetComponentInChildren<LeafAni>().gameObject;
        GameObject button = Scene.main.GetComponentInChildren<ButtonAni>().gameObject;
        DataManager.stage = 16;
        SceneFixture.Enter(PanelType.HardLevel);
        GameObject hard = Scene.canvas.GetComponentInChildren<HardLevelAni>().gameObject;

        float leafStart = leaf.transform.localEulerAngles.z;
        List<Vector3[]> seen = Watch(2f, () => new[] { leaf.transform.localEulerAngles, hard.transform.localScale, button.transform.localScale }
            .Concat(clouds.Select(c => c.transform.localPosition)).ToArray());
        // clouds drift up or down by less than 10 from where the scene holds them
        Assert.Equal(3, clouds.Length);
        // The clouds are placed at y 500.
        Assert.All(seen, s => Assert.All(s.Skip(3), p => Assert.True(Math.Abs(p.y - 500) <= 10)));
        Assert.Contains(seen, s => s.Skip(3).Any(p => p.y != 500));
        // the leaf turns by its angle and back, a second each way
        float[] turned = seen.Select(s => Angle(s[0].z - leafStart)).ToArray();
        Assert.InRange(turned.Max() - turned.Min(), 19f, 20.01f);
        Assert.InRange(Angle(seen.Last()[0].z - leafStart), -1.5f, 1.5f);
        // the hard-level mark beats every two seconds, the button swells and shrinks in its time
        Assert.InRange(seen.Max(s => s[1].x), 1.2f, 1.26f);
        Assert.InRange(seen.Max(s => s[2].x), 1.18f, 1.2f);
        Assert.InRange(seen.Min(s => s[2].x), 1f, 1.02f);
    }

    [Fact]
    public void AnimationsFade()
    {
        SceneFixture.Load(SceneType.Main);
        Image[] all = new Type[] { typeof(SunAni), typeof(SpotAni), typeof(SparkAni), typeof(EyeAni) }
            .Select(t => Scene.main.GetComponentsInChildren<MonoBehaviour>().First(m => m.GetType() == t).GetComponent<Image>()).ToArray();
        Assert.InRange(all[0].transform.localScale.x, 0.5f, 1f);
        List<float[]> seen = Watch(4.5f, () => all.Select(i => i.color.a).ToArray());
        // the sun, spots and sparks fade out and in again
        for (int i = 0; i < 3; i++) Assert.True(seen.Min(s => s[i]) < 0.05f && seen.Max(s => s[i]) > 0.95f);
        // the eye closes, and opens again after its interval
        int closed = seen.FindIndex(s => s[3] == 0);
        // The eye closes within the first 40 frames, about 1.3 s, and is open again within 50
        // frames after that.
        Assert.InRange(closed, 0, 40);
        Assert.Contains(seen.Skip(closed + 50), s => s[3] == 1);
    }

    // Frames shown one after the other, 0.2 s each, back to the first.
    static void Cycles(Sprite[] frames, Func<Sprite> shown)
    {
        List<Sprite> seen = Watch(0.7f, shown);
        // Runs of the same sprite are collapsed into one entry each.
        seen = seen.Where((f, i) => i == 0 || f != seen[i - 1]).ToList();
        int first = Array.IndexOf(frames, seen[0]);
        // 0.7 s at 0.2 s a frame shows four frames, starting wherever the cycle was; the index
        // wraps over the three sprites.
        Assert.Equal(Enumerable.Range(first, 4).Select(i => frames[i % 3]), seen);
    }

    [Fact]
    public void AnimationsCycleTheirFrames()
    {
        SceneFixture.Load(SceneType.Play);
        SpriteAni sprite = GameManager.instance.transform.parent.GetComponentInChildren<SpriteAni>();
        Cycles(sprite.sprite, () => sprite.GetComponent<SpriteRenderer>().sprite);
        SceneFixture.Load(SceneType.Main);
        ImageAni image = Scene.main.GetComponentInChildren<ImageAni>();
        Cycles(image.sprite, () => image.GetComponent<Image>().sprite);

        // the map's animal plays its animation again every two or three seconds
        SceneFixture.Load(SceneType.Level);
        MapAnimalAni animal = Scene.map.GetComponentInChildren<MapAnimalAni>();
        Spine.TrackEntry entry = animal.skeletonGraphic.AnimationState.GetCurrent(0);
        Assert.Equal("chicken_walk", entry.Animation.Name);
        Host.Run(3.1f);
        Assert.NotSame(entry, animal.skeletonGraphic.AnimationState.GetCurrent(0));
    }

    [Fact]
    public void GrassScaleAndLayerAreSet()
    {
        SceneFixture.Load(SceneType.Feed);
        SceneFixture.Load(SceneType.Play);
        Transform grass = Scene.feed.GetComponentInChildren<SetGrassScale>(true).transform;
        SpriteRenderer[] renderers = GameManager.instance.transform.parent.GetComponentInChildren<SetLayer>().GetComponentsInChildren<SpriteRenderer>();

        // 480/262.5 of the height, for the screen's aspect (1280x720)
        Assert.Equal(1.8285714f * 720 / 1280, grass.localScale.x, 4);
        Assert.Equal(1f, grass.localScale.y);
        Assert.Equal(2, renderers.Length);
        Assert.All(renderers, r => Assert.True(r.sortingLayerName == "Tip" && r.sortingOrder == 3));
    }
}
