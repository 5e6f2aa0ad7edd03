/*
 * Shared enumerations passed between the game's managers and panels: scenes, pop-up panels, sound
 * clips, card kinds, layout modes, animal states, bonus kinds, and the cooking menu and materials.
 * They hold no logic. Each member takes an implicit integer from zero in declaration order, so
 * inserting or reordering members renumbers every member after it.
 */
using UnityEngine;

public enum SceneType
{
    Main,
    Level,
    Play,
    Feed,
    Cook,
}

/// <summary>
/// Member names double as object names: the tool shops find the level panel by looking in their
/// parent for a child named PanelType.Level.ToString().
/// </summary>
public enum PanelType
{
    Pause,
    ToolUnLock,
    ToolShop,
    ToolShop2,
    LivesShop,
    Gift,
    GiftBonus,
    Help,
    Level,
    Rate,
    Fail,
    Skin,
    Pass,
    QuitLevel,
    GoldShop,
    GoldGet,
    SaleOff,
    ToolUseTip,
    Language,
    BonusGet,
    BoxBonus,
    BoxBonusPanel,
    Continue,
    Fish,
    Food,
    FarmCapacity,
    DailyTask,
    Achievement,
    Spin,
    Animal,
    Download,
    HardLevel,
    MoreGame,
    CookBag,
    CookMenu,
    UnlockFood,
    Cooking,
    MaterialShop,
    Order,
    CookingBonus,
    SaleBonus,
    Video,
}


/// <summary>
/// Passed to AudioManager.PlaySound, as with ButtonClick on shop presses.
/// </summary>
public enum SoundName
{

    ButtonClick,
    PlayStar,
    PassStar1,
    PassStar2,
    PassStar3,
    PassScore,
    PickHandCard,
    PickTableCard,
    CantPickCard,
    PickCombo1,
    PickCombo2,
    PickCombo3,
    PickCombo4,
    PickCombo5,
    PickCombo6,
    PickCombo7,
    PickCombo8,
    PickCombo9,
    PickCombo10,
    UseTool,
    BonusGet,
    Pass,
    Fail,
    PickKey,
    BreakLock,
    BreakBandage,
    BreakMoss,
    BreakVine,
    GoldCollcet,
    LevelNext,
    Knife,
    good1,
    good2,
    good3,
    good4,
    good5,
    good6,
    good7,
    good8,
}

public enum CardType
{
    Hand,
    Normal,
    Joker,
    JokerLeft,
    Bandage,
    Key,
    Lock,
    Moss,
    Vine,
    UpDown,
    Chain,
    Kelp,
    MossUpDown,
    Leaf,
    VineUpDown,
}

public enum AnchorType
{
    Point,
    Area,
}

public enum NumAlignmnet
{
    Mid,
    Left,
    Right,
}

public enum AnimalStatus
{
    Hungry,
    Collect,
    Producing,
}

public enum BonusType
{
    Tool,
    Food,
    Material,
}

public enum CookMenuType
{
    F01_Bread,
    F02_Donuts,
    F03_Muffin,
    F04_Macaron,
    F05_Oberra,
    F06_ChocolateCookies,
    F07_AlmondCake,
    F08_Napoleone,
    F09_BostonPie,
    F10_EggTart,
    F11_SwissRoll,
    F12_Tiramisu,
    F13_MousseCake
}

public enum CookMaterial
{
    M01_Milk,
    M02_Flour,
    M03_Almond,
    M4_Cheese,
    M05_Cream,
    M06_SaladOil,
    M07_Chocolate,
    M08_CoffeePowder,
    M09_Salt,
    M10_Sugar,
    M11_Butter,
    M12_Egg,

}
