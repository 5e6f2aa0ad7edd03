// The host's part of the game's scene: the objects Unity would load, with blank placeholder art.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Build makes objects with Root, Child and Add. Wire fills each component's still-null public
/// fields through Placeholder, which wires the components it creates in turn. Callers set hand-made
/// fields before wiring, because Wire keeps any field already set. Panel and Button find objects
/// afterwards by child name.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The scene's roots. The prefabs root stays inactive as the parent of every prefab-like
    /// placeholder.
    /// </summary>
    public static GameObject manager, canvas, prefabs, main, level, play, feed, cook;
    public static LevelButtonManager map;
    public static Camera camera;

    /// <summary>
    /// Wire climbs base classes only while they belong to this assembly, and Buttons makes buttons
    /// only for methods declared in it.
    /// </summary>
    static readonly Assembly game = typeof(DataManager).Assembly;
    /// <summary>
    /// Element types of art arrays. Their length is 40 unless an exact "Class.field" entry in
    /// lengths sets it.
    /// </summary>
    static readonly Type[] assets = { typeof(Sprite), typeof(Font), typeof(Texture2D) };

    // Array lengths where the game indexes with fixed bounds ("Class.*": the class's object arrays); others hold 6,
    // and art 40.
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        { "*.star", 3 }, { "UI_CardTarget.*", 12 }, { "PanelFail.*", 12 }, { "PanelLanguage.*", 16 }, { "Language.*", 16 },
        { "ChangePosByLanguage.*", 16 }, { "ShowNumber.*", 5 }, { "PanelBoxBonus.*", 3 }, { "PanelBoxBonusPanel.*", 4 },
        { "FeedController.*", 7 }, { "PanelMoreGame.*", 5 }, { "PanelDailyTask.*", 3 }, { "PanelMaterialShop.*", 12 },
        { "PanelBag.*", 12 }, { "PanelCookMenu.*", 13 }, { "PanelCookingBonus.*", 8 }, { "PanelCooking.color", 2 }, { "PanelToolShop2.*", 3 },
        { "TalkAni.*", 2 }, { "SpriteAni.sprite", 3 }, { "ImageAni.sprite", 3 },
    };

    // What a placeholder carries beyond its field's type (the game gets it with GetComponent).
    static readonly Dictionary<string, Type[]> carries = new Dictionary<string, Type[]>
    {
        { "UI_CardTarget.targetCard", new[] { typeof(Image) } }, { "UI_CardTarget.targetSlot", new[] { typeof(Canvas) } },
        { "PanelLevel.toolImage", new[] { typeof(Image) } }, { "PanelFail.comboMark", new[] { typeof(Image) } },
        { "PanelFail.normalCard", new[] { typeof(Image) } }, { "PanelFail.noramlMark", new[] { typeof(Image) } },
        { "StartTip.comboText", new[] { typeof(Text) } }, { "PanelCooking.cookingButton", new[] { typeof(Image) } },
        { "PanelDailyTask.collectButton", new[] { typeof(Image) } }, { "EffectManager.scorePrefab", new[] { typeof(Num_ShowScore) } },
        { "EffectManager.scoreBluePrefab", new[] { typeof(Num_ShowScore) } }, { "EffectManager.toolUnLockPrefab", new[] { typeof(Image) } },
        { "CollectBag.materialPrefab", new[] { typeof(Image) } }, { "PanelCooking.materialEffect", new[] { typeof(SpriteRenderer) } },
        { "Animal.animalGold", new[] { typeof(AnimalGoldAni) } }, { "PanelOrder.slotPrefab", new[] { typeof(CookOrderSlot) } },
        { "TipManager.tipLightPrefab", new[] { typeof(SpriteRenderer) } },
    };

    // Children a placeholder holds (the game reaches them with GetChild or GetComponentInChildren).
    static readonly Dictionary<string, Type> children = new Dictionary<string, Type>
    {
        { "TipManager.tipLightPrefab", typeof(SpriteRenderer) }, { "MapSliced.light", typeof(Transform) },
        { "PanelCooking.cookingButton", typeof(Text) }, { "PanelDailyTask.collectButton", typeof(Outline) },
        { "PanelCookMenu.foodNameImage", typeof(Outline) },
    };

    /// <summary>
    /// Element i of FeedController.animalPrefab is a prefab carrying animals[i]; that array's
    /// length of 7 (FeedController.*) matches this list.
    /// </summary>
    static readonly Type[] animals = { typeof(Animal), typeof(Animal_Dog), typeof(Animal_sheep), typeof(Animal_cow),
        typeof(Animal_Alpaca), typeof(Animal_Horse), typeof(Animal_Panda) };

    // Builds the scene inactive, fills the Inspector fields, then activates it root by root, as Unity loads it.
    public static void Build()
    {
        // Never activated, so the placeholders kept under it stay inactive.
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        // Each root starts inactive so that wiring finishes before anything goes live; Build's
        // last line turns roots on.
        manager = Root("Manager");
        Add<DataManager>(manager, "DataManager");
        GameObject audio = Add<AudioManager>(manager, "AudioManager").gameObject;
        Add<AudioSource>(audio, "Sound");
        Add<AudioSource>(audio, "Music");
        Add<SystemNotify>(manager, "SystemNotify");

        GameObject cameraGo = Root("Main Camera");
        cameraGo.transform.position = new Vector3(0, 0, -10);
        camera = cameraGo.AddComponent<Camera>();
        camera.orthographicSize = 8;

        canvas = Root("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<PanelManager>();
        var panels = new List<PanelBase>();
        // One panel per PanelType that has a class. The child is named after the type, which is
        // how Panel finds it. HardLevel also gets a PanelLevel, so two panels carry that class.
        foreach (PanelType type in Enum.GetValues(typeof(PanelType)))
        {
            // the panel class each type opens (the big gift's bonus: PanelGiftBonusGet)
            string name = type == PanelType.HardLevel ? "Level" : type == PanelType.CookBag ? "Bag" : type == PanelType.UnlockFood ? "FoodUnlock"
                : type == PanelType.GiftBonus ? "GiftBonusGet" : type.ToString();
            Type panelClass = game.GetType("Panel" + name);
            // A type without a class gets no child, so Panel finds nothing for it.
            if (panelClass == null) continue;
            GameObject panel = Child(canvas, type.ToString());
            panel.SetActive(false);
            Child(panel, "Panel");
            panel.AddComponent<CanvasGroup>();
            panels.Add((PanelBase)panel.AddComponent(panelClass));
        }
        Add<ADManager>(canvas, "ADManager");
        Add<EffectManager>(canvas, "EffectManager");

        main = Root("Main");
        main.AddComponent<Canvas>();
        // the main menu: its way to the map, the more-games count, the promoted game's icon, a title, its animations
        Buttons(Add<BackLevel>(main, "BackLevel"));
        Add<MenuButton>(main, "MenuButton");
        GameObject loadIcon = Child(main, "LoadIcon");
        loadIcon.AddComponent<Button>();
        Wire(loadIcon.AddComponent<LoadIcon>());
        Title(main);
        // Three clouds 200 apart: x = -200, 0 and 200, at y = 500.
        for (int i = 0; i < 3; i++) Add<CloudAni>(main, "Cloud" + i).transform.localPosition = new Vector3(-200 + 200 * i, 500, 0);
        foreach (Type t in new[] { typeof(SunAni), typeof(SpotAni), typeof(SparkAni), typeof(EyeAni), typeof(ImageAni) }) Animation(main, t);
        Add<LeafAni>(main, "Leaf").rotate = new Vector3(0, 0, 20);
        // The true flag includes inactive objects, needed because main is still inactive; the same
        // holds for the other such calls in Build.
        EyeAni eye = main.GetComponentInChildren<EyeAni>(true);
        eye.aniTime = 0.2f;
        eye.interval = 2;
        ButtonAni start = Add<ButtonAni>(main, "StartButton");
        start.targetScale = new Vector3(1.2f, 1.2f, 1);
        start.time = 0.5f;
        start.ease = DG.Tweening.Ease.Linear;
        Add<Anchor>(main, "Anchor").anchorType = AnchorType.Area;

        level = Root("Level");
        level.AddComponent<Canvas>();
        GameObject feedIcon = Child(level, "FeedIcon");
        feedIcon.AddComponent<Image>();
        // Delegate.CreateDelegate throws if the component has no instance method of that name, so
        // a misspelled handler fails during Build, not on a tap.
        On(feedIcon, Wire(feedIcon.AddComponent<FeedIcon>()), "EnterFeedScene");
        Buttons(Add<CookIcon>(level, "CookIcon"));
        Strength lives = Add<Strength>(level, "Strength");
        Buttons(lives);
        // Wire gave icon six placeholder objects, since Strength has no lengths entry; the second
        // one gets the unlimited-time display.
        Wire(lives.icon[1].AddComponent<ShowUnlimitedTime>());
        Buttons(Add<Gold>(level, "Gold"));
        Add<SaleOff>(level, "SaleOff");
        Buttons(Add<EnterDailyTask>(level, "EnterDailyTask"));
        Buttons(Add<VideoIcon>(level, "VideoIcon"));
        Buttons(Add<OrderIcon>(level, "OrderIcon"));
        TalkAni talk = Add<TalkAni>(level, "TalkAni");
        // The talk starts hidden; Program takes an active mask after the first frame as a first
        // run. TalkAni.* gives text two entries.
        talk.mask.SetActive(false);
        foreach (Text text in talk.text) text.gameObject.SetActive(false);
        // Left unwired because mapSliced is built below; Wire(map) comes afterwards and keeps it.
        map = Add<LevelButtonManager>(level, "LevelMap", false);
        // The map at its top, level 1 on the screen (LevelButtonManager.topPos less SetPosY's offset 450). Its three
        // slices hold one block of 61 levels (1-21, 22-44, 45-61, as ShowMap counts them), stacked at mapPos from their
        // middles: their heights add up to the block's 6850, their buttons spread evenly over them.
        map.transform.localPosition = new Vector3(0, 112074.2f, 0);
        int[] counts = { 21, 23, 17 };
        float[] heights = { 1882, 2150, 2818 };
        map.mapSliced = new GameObject[3];
        // first counts the levels before each slice, giving buttonCount 0, 21 and 44.
        for (int i = 0, first = 0; i < 3; first += counts[i++])
        {
            GameObject sliced = Child(map.gameObject, "MapSliced" + i);
            sliced.GetComponent<RectTransform>().sizeDelta = new Vector2(720, heights[i]);
            for (int b = 0; b < counts[i]; b++)
            {
                GameObject button = Child(sliced, "LevelButton" + b);
                button.AddComponent<Image>();
                button.AddComponent<Button>();
                Wire(button.AddComponent<LevelButton>());
                // Buttons sit at equal steps centred on the slice, lowest first. In slice 0 a step
                // is 1882 / 21 ≈ 89.6, running from y ≈ -896.2 (b = 0) to +896.2 (b = 20).
                button.transform.localPosition = new Vector3(0, heights[i] * ((b + 0.5f) / counts[i] - 0.5f), 0);
            }
            MapSliced part = Wire(sliced.AddComponent<MapSliced>());
            part.buttonCount = first;
            map.mapSliced[i] = part.gameObject;
        }
        MapAnimalAni mapAnimal = Add<MapAnimalAni>(map.gameObject, "MapAnimal");
        mapAnimal.aniName = "chicken_walk";
        foreach (int stage in new[] { 10, 20, 30 })
        {
            LevelBox box = Add<LevelBox>(map.gameObject, "LevelBox" + stage);
            box.index = stage;
            box.bonus = new[] { 2, 1, 0, 0, 1 };
        }
        Wire(map);

        play = Root("Play");
        play.AddComponent<Canvas>();
        Add<GameUIManager>(play, "GameUIManager");
        // Only GameUIManager's object and its placeholders lie under play here, so the undo button
        // is one of those. Buttons gives it a child button for each public parameterless void
        // method: Initialize, UnDo and ResetData.
        Buttons(play.GetComponentInChildren<UI_UnDoButton>(true));
        GameObject table = Root("Table");
        TipManager tips = Add<TipManager>(table, "TipManager");
        foreach (GameObject tip in new[] { tips.mask.gameObject, tips.buleTipGo1, tips.buleTipGo2, tips.scaleTip }) tip.SetActive(false); // shown by a tip
        Animation(table, typeof(SpriteAni));
        SetLayer layer = Add<SetLayer>(table, "Effect");
        layer.layerName = "Tip";
        layer.sortingOrder = 3;
        for (int i = 0; i < 2; i++) Child(layer.gameObject, "Renderer" + i).AddComponent<SpriteRenderer>();
        // Left unwired so the fields set below survive; Wire(gm) fills the rest. The table sits at
        // y 6, while the hand, used and save spots lie along y -6; Program taps handPos and
        // usedPos.
        GameManager gm = Add<GameManager>(table, "GameManager", false);
        gm.startTip = Add<StartTip>(play, "StartTip");
        gm.collectBag = Add<CollectBag>(play, "CollectBag");
        gm.eventSystem = play.GetComponentInChildren<GameUIManager>(true).eventSystem;
        gm.cardPrefab = Card();
        gm.tablePos = new Vector3(0, 6, 0);
        gm.handPos = new Vector3(-4, -6, 0);
        gm.usedPos = new Vector3(0, -6, 0);
        gm.savePos = new Vector3(4, -6, 0);
        Wire(gm);

        feed = Root("Feed");
        feed.AddComponent<Canvas>();
        // Wired only after the Farm child exists. Its button array gets seven entries from
        // FeedController.*, and button[1] and button[3] get handlers below.
        FeedController farm = Add<FeedController>(feed, "FeedController", false);
        Child(farm.gameObject, "Farm");
        Wire(farm);
        On(farm.collectButton, farm, "Collect");
        On(farm.button[1], farm, "AnimalButton");
        On(farm.button[3], farm, "FoodButton");
        Add<SetGrassScale>(feed, "Grass").scale = 1;
        Buttons(Add<BackLevel>(feed, "BackLevel"));
        Buttons(Add<Sliver>(feed, "Sliver"));
        Buttons(Add<Capacity>(feed, "Capacity"));

        cook = Root("Cook");
        cook.AddComponent<Canvas>();
        Buttons(Add<CookScene>(cook, "CookScene"));
        CookingAni cookingAni = Add<CookingAni>(cook, "CookingAni");
        cookingAni.gameObject.SetActive(false);
        Buttons(cookingAni);
        Buttons(Add<BackLevel>(cook, "BackLevel"));

        GameObject scenesGo = Root("SceneManager");
        SceneManager scenes = scenesGo.AddComponent<SceneManager>();
        // Each screen's roots. The level screen also lists the map, a child of level, and the play
        // screen adds the table.
        scenes.mainGo = new[] { main };
        scenes.levelGo = new[] { level, map.gameObject };
        scenes.playGo = new[] { play, table };
        scenes.feedGo = new[] { feed };
        scenes.cookGo = new[] { cook };
        scenes.cookingAni = cookingAni;

        // references the Inspector points at the scene's own objects, then the panels' blank ones
        PanelLevel levelPanel = (PanelLevel)panels.Find(p => p.name == "Level");
        foreach (PanelBase p in panels)
        {
            if (p is PanelToolShop) ((PanelToolShop)p).panelLevel = levelPanel;
            if (p is PanelToolShop2) ((PanelToolShop2)p).panelLevel = levelPanel;
            if (p is PanelToolUnLock) ((PanelToolUnLock)p).panelLevel = levelPanel;
            if (p is PanelBoxBonusPanel) ((PanelBoxBonusPanel)p).feedIcon = feedIcon.GetComponent<FeedIcon>();
            if (p is PanelCooking) ((PanelCooking)p).cookingAni = cookingAni;
            // Wire runs after the references above are set, so it keeps them.
            Buttons(Wire(p));
        }
        // slotPrefab carries a CookOrderSlot through the carries table.
        CookOrderSlot slot = Panel<PanelOrder>(PanelType.Order).slotPrefab.GetComponent<CookOrderSlot>();
        On(slot.button, slot, "Cooking");
        Title(Panel<PanelPause>(PanelType.Pause).gameObject);
        Add<HardLevelAni>(Panel<PanelLevel>(PanelType.HardLevel).gameObject, "HardLevelAni");

        // main, play, table, feed and cook stay inactive here, as does prefabs.
        foreach (GameObject root in new[] { manager, cameraGo, canvas, level, scenesGo }) root.SetActive(true);
    }

    // A panel of the canvas by its type.
    public static T Panel<T>(PanelType type) where T : PanelBase
    {
        // Finds the child named after the type. GetComponent is called on whatever Find returns,
        // so a type with no panel fails here.
        return canvas.transform.Find(type.ToString()).GetComponent<T>();
    }

    // The button that the scene wires to a public handler of a component.
    public static Button Button(Component c, string handler)
    {
        // The child is the one Buttons made, named after the handler.
        return c.transform.Find(handler).GetComponent<Button>();
    }

    /// <summary>
    /// Inactive until Build's last line, or another caller, turns it on.
    /// </summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The child is active itself but goes live only with its root. Find, Panel and Button look
    /// objects up by this name.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Pass wire false when fields must be set by hand before Wire runs.
    /// </summary>
    static T Add<T>(GameObject parent, string name, bool wire = true) where T : Component
    {
        T c = Child(parent, name).AddComponent<T>();
        if (wire) Wire(c);
        return c;
    }

    // A child Button for each public handler of a component (what the scene's buttons call).
    static void Buttons(Component c)
    {
        // A method qualifies only if it is public, instance, void and parameterless, declared in
        // the game's code, and not first declared in PanelBase. A child that already has the name
        // is skipped, so a second call adds nothing.
        foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            if (m.ReturnType == typeof(void) && m.GetParameters().Length == 0 && game == m.DeclaringType.Assembly
                && m.GetBaseDefinition().DeclaringType != typeof(PanelBase) && c.transform.Find(m.Name) == null)
                On(Child(c.gameObject, m.Name), c, m.Name);
    }

    // The object's Button wired to a public handler of a component, as in the Inspector (a copy calls its own).
    static void On(GameObject go, Component c, string handler)
    {
        // An existing Button is reused, so another handler on the same object adds a listener, not
        // a second button.
        Button button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
        button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), c, handler));
    }

    // A title in the player's language, placed for it (placeholder text and height by the language's index).
    static void Title(GameObject parent)
    {
        GameObject go = Child(parent, "Title");
        go.AddComponent<Text>();
        Language language = go.AddComponent<Language>();
        ChangePosByLanguage pos = go.AddComponent<ChangePosByLanguage>();
        // Sixteen entries, one per language index, matching lengths; for example, index 3 shows
        // "Title 3" at y 30.
        language.textValue = new string[16];
        pos.pos = new Vector3[16];
        for (int i = 0; i < 16; i++)
        {
            language.textValue[i] = "Title " + i;
            pos.pos[i] = new Vector3(0, 10 * i, 0);
        }
        // Wired after textValue is set, so those texts are kept.
        Wire(language);
    }

    // An animation on an image or sprite of its own, its frames 0.2 s apart.
    static void Animation(GameObject parent, Type type)
    {
        GameObject go = Child(parent, type.Name);
        go.AddComponent(type == typeof(SpriteAni) ? typeof(SpriteRenderer) : typeof(Image));
        Component c = Wire(go.AddComponent(type));
        // Only a public instance field named time is set, after wiring; types without one keep
        // their defaults.
        FieldInfo time = type.GetField("time");
        if (time != null) time.SetValue(c, 0.2f);
    }

    // Fills every public null Inspector field of a game component with a blank placeholder.
    static T Wire<T>(T c) where T : Component
    {
        // Climbs from the component's own class through the game's base classes, stopping at the
        // first class outside the game. DeclaredOnly reads each field on one level only.
        for (Type t = c.GetType(); t.Assembly == game; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Fields already set are left alone, which is why callers set fields before
                // wiring. Value-type and string fields are skipped too.
                if (f.GetValue(c) != null || f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
                // The key names the declaring class, so an inherited field is looked up under its
                // base class's name.
                string key = t.Name + "." + f.Name;
                if (!f.FieldType.IsArray) { f.SetValue(c, Placeholder(c.gameObject, f.FieldType, f.Name, key)); continue; }
                Type e = f.FieldType.GetElementType();
                // Element fill: "" for strings, prefabs for FeedController.animalPrefab, otherwise
                // placeholders named field plus index (star0, star1, …). Value-type arrays keep
                // their defaults.
                int n = Length(t.Name, f.Name, e);
                Array a = Array.CreateInstance(e, n);
                if (!e.IsValueType)
                    for (int i = 0; i < n; i++)
                        a.SetValue(e == typeof(string) ? "" : key == "FeedController.animalPrefab" ? Prefab(animals[i], "Animal" + i)
                            : Placeholder(c.gameObject, e, f.Name + i, key), i);
                f.SetValue(c, a);
            }
        return c;
    }

    static int Length(string type, string field, Type element)
    {
        int n;
        // Order: exact entry, 40 for art, class wildcard, field wildcard, then 6.
        // UI_StarSlider.star holds GameObjects and matches only "*.star", so it gets 3. A Sprite
        // array in PanelBag gets 40, not 12.
        if (lengths.TryGetValue(type + "." + field, out n)) return n;
        if (Array.IndexOf(assets, element) >= 0) return 40;
        if (lengths.TryGetValue(type + ".*", out n) || lengths.TryGetValue("*." + field, out n)) return n;
        return 6;
    }

    static object Placeholder(GameObject owner, Type type, string name, string key)
    {
        // Art becomes a blank asset named after the field. Any type that is neither a component
        // nor a GameObject gets null.
        if (type == typeof(Sprite)) return Blank(Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero), name);
        if (type == typeof(Font)) return Blank(new Font(), name);
        if (type == typeof(Texture2D)) return Blank(new Texture2D(1, 1), name);
        if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)) return null;
        // Prefab-like fields go under the inactive prefabs root; all others go under the owner.
        bool prefab = name.Contains("Prefab") || name == "animalGold" || name == "materialEffect" || name == "goldAddEffect";
        GameObject go = Child(prefab ? prefabs : owner, name);
        Type[] more;
        // Extra components and two children are added before the field's own component.
        if (carries.TryGetValue(key, out more)) foreach (Type m in more) go.AddComponent(m);
        Type kind;
        if (children.TryGetValue(key, out kind))
            for (int i = 0; i < 2; i++) { GameObject child = Child(go, name + "Child" + i); if (kind != typeof(Transform)) child.AddComponent(kind); }
        // A Transform field takes the object's existing transform; a GameObject field takes the
        // object itself.
        Component c = type == typeof(GameObject) ? null : type == typeof(Transform) ? go.transform : go.AddComponent(type);
        // Each game component on the new object itself, carried ones included, is wired in turn.
        // The gameObject check skips those on its children.
        foreach (Component k in go.GetComponentsInChildren<MonoBehaviour>(true)) if (k.gameObject == go && k.GetType().Assembly == game) Wire(k);
        return c != null ? (object)c : go;
    }

    // A card: seven SpriteRenderers in Card.SetCard's order, a BoxCollider two steps wide and high, the Card.
    static GameObject Card()
    {
        GameObject card = Child(prefabs, "Card");
        foreach (string part in new[] { "bottomEffect", "bottomKnife", "bottom", "mid", "top", "topKnife", "topEffect" })
            Child(card, part).AddComponent<SpriteRenderer>();
        // The collider is 2 units across, 3 high and 0.1 deep.
        card.AddComponent<BoxCollider>().size = new Vector3(2, 3, 0.1f);
        Wire(card.AddComponent<Card>());
        return card;
    }

    static GameObject Prefab(Type animal, string name)
    {
        GameObject go = Child(prefabs, name);
        go.AddComponent<SkeletonGraphic>();
        // The animal's Button calls EnterPanel on the animal component wired here.
        On(go, Wire(go.AddComponent(animal)), "EnterPanel");
        return go;
    }

    static T Blank<T>(T o, string name) where T : UnityEngine.Object
    {
        o.name = name;
        return o;
    }
}
