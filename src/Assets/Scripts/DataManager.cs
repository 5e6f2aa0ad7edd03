using System;
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    public static int[] stageTarget;
    public static bool isTest = false;
    public static bool isEndGame = false;
    public static int goldMultiple = 4;
    public static int stage = 1;
    public static int itemRange = 5;
    //升起高度
    public static float cardHigh = 0.1f;
    //商城价格 - 几金币 / 花多少美元
    public static float[] goldShopPrice = { 1.99f, 5.99f, 9.99f, 22.99f, 39.99f, 79.99f };
    //商城金币数量
    public static int[] goldShopValue = { 15, 50, 100, 250, 500, 1000, 100 };
    //礼包价格
    public static float[] giftPrice = { 1.99f, 5.99f, 15.99f, 32.99f, 59.99f, 99.99f};
    //礼包金币数量
    public static int[] giftGoldValue = { 20, 50, 100, 250, 500, 1000 };
    //礼包工具 - 选择，撤销，刷新，突出，移除，工具箱数量
    public static int[] giftToolValue = { 1, 1, 3, 5, 8, 20 };
    //视频奖励 - 几金币
    public static int videoBonusGoldValue = 4;
    //常规固定关卡
    public static int[] fixedAllTimeStage = new int[6] { 1, 2, 3, 4, 5, 17 };
    //转盘价格
    public static int spinPrice = 8;
    //任务奖励
    public static int taskBonus = 4;
    //困难关卡
    public static int[] hardLevel = new int[] { 
        16,
        19,
        25,
        31,
        35,
        38,
        44,
        50,
        56,
        60,
        62,
        63,
        68,
        69,
        70,
        75,
        78,
        79,
        85,
        88,
        92,
        95,
        100,
        105,
        109,
        111,
        118,
        119,
        126,
        132,
        135,
        136,
        138,
        141,
        146,
        148,
        151,
        156,
        161,
        162,
        170,
        178,
        183,
        187,
        190,
        197,
        199,
        210,
        220,
        229,
        230,
        234,
        241,
        245,
        247,
        260,
        268,
        269,
        272,
        285,
        288,
        290,
        298,
        299,
        309,
        310,
        316,
        321,
        325,
        328,
        333,
        338,
        343,
        353,
        363,
        365,
        369,
        376,
        381,
        384,
        389,
        392,
        394,
        403,
        411,
        413,
        414
    };
    //工具解锁时间
    public static int[] toolUnlockLevel = new int[6] { 6, 12, 14, 19, 28, 47 };
    //解锁料理的关卡时间
    public static int[] unlockFoodLevel = new int[] { 1, 6, 10, 15, 24, 32, 52, 69, 79, 95, 108, 135, 143 };
    //菜品价格
    public static int[] foodPrice = new int[13] { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130 };
    //菜品耗时
    public static int[] foodTime = new int[13] { 3, 5, 15, 25, 50, 70, 100, 120, 180, 230, 320, 450, 600 };
    //菜品加急金币
    public static int[] foodFastPrice = new int[13] { 4, 4, 8, 12, 20, 24, 32, 36, 60, 80, 100, 120, 160 };
    //food material price
    public static int[] materialPrice = new int[12] { 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 5, 5 };
    //所有菜品
    public static Dictionary<CookMenuType, List<CookMaterial>> cookFood = new Dictionary<CookMenuType, List<CookMaterial>>();
    //点单
    public static Dictionary<int, CookMenuType> cookOrder = new Dictionary<int, CookMenuType>();
    //订单全部完成的奖励
    public static Dictionary<int, int[]> cookOrderBonus = new Dictionary<int, int[]>();
    //体力回复
    public static int strengthRecover = 15;
    //体力购买金币
    public static int strengthPrice = 39;
    //体力最大值购买金币
    public static int strengthMaxPrice = 99;
    //体力无限
    public static int strengthUnlimitedPrice = 119;
    //上一步加金币
    public static int unDoPrice = 1;
    //工具最大值
    public static int toolMax = 99;
    //金蛋生产时间
    public static int collectInterval = 150;
    private void Awake()
    {
        for (int g = 0; g < materialPrice.Length; g++)
        {
            materialPrice[g] *= goldMultiple;
        }
        for (int h = 0; h < goldShopValue.Length; h++)
        {
            goldShopValue[h] *= goldMultiple;
        }
        for (int i = 0; i < giftGoldValue.Length; i++)
        {
            giftGoldValue[i] *= goldMultiple;
        }
        for (int j = 0; j < PanelToolShop.toolPriceNew.GetLength(0); j++)
        {
            for (int k = 0; k < PanelToolShop.toolPriceNew.GetLength(1); k++)
            {
                PanelToolShop.toolPriceNew[j, k] *= goldMultiple;
            }
        }
        for (int l = 0; l < PanelToolShop.toolPriceOld.GetLength(0); l++)
        {
            for (int m = 0; m < PanelToolShop.toolPriceOld.GetLength(1); m++)
            {
                PanelToolShop.toolPriceOld[l, m] *= goldMultiple;
            }
        }
        for (int n = 0; n < FeedController.animalProducing.Length; n++)
        {
            FeedController.animalProducing[n] *= goldMultiple;
        }
        for (int i = 0; i < FeedController.animalPriceValue.Length; i++)
        {
            FeedController.animalPriceValue[i] *= goldMultiple;
        }
        for (int i = 0; i < FeedController.foodPriceValue.Length; i++)
        {
            FeedController.foodPriceValue[i] *= goldMultiple;
        }
        spinPrice *= goldMultiple;
        unDoPrice *= goldMultiple;

        DataInitialize();

        InvokeRepeating("SetSpinSecond", 0, 1);

        if (isTest == true)
        {
            toolUnlockLevel = new int[6] { 2, 3, 4, 5, 6, 7 };
        }

        cookFood.Add(CookMenuType.F01_Bread, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M11_Butter
            }));
        cookFood.Add(CookMenuType.F02_Donuts, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M12_Egg, CookMaterial.M10_Sugar
            }));
        cookFood.Add(CookMenuType.F03_Muffin, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M11_Butter, CookMaterial.M10_Sugar
            }));
        cookFood.Add(CookMenuType.F04_Macaron, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M03_Almond, CookMaterial.M03_Almond, CookMaterial.M03_Almond,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M10_Sugar
            }));
        cookFood.Add(CookMenuType.F05_Oberra, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M11_Butter,
                CookMaterial.M11_Butter, CookMaterial.M11_Butter, CookMaterial.M10_Sugar,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M03_Almond, CookMaterial.M03_Almond, CookMaterial.M03_Almond,
                CookMaterial.M08_CoffeePowder, CookMaterial.M08_CoffeePowder
            }));
        cookFood.Add(CookMenuType.F06_ChocolateCookies, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M07_Chocolate, CookMaterial.M07_Chocolate, CookMaterial.M07_Chocolate,
                CookMaterial.M07_Chocolate, CookMaterial.M07_Chocolate, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M09_Salt,
                CookMaterial.M09_Salt, CookMaterial.M09_Salt, CookMaterial.M09_Salt,
                CookMaterial.M09_Salt
            }));
        cookFood.Add(CookMenuType.F07_AlmondCake, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M11_Butter, CookMaterial.M11_Butter, CookMaterial.M11_Butter,
                CookMaterial.M11_Butter, CookMaterial.M11_Butter, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M03_Almond, CookMaterial.M03_Almond,
                CookMaterial.M03_Almond, CookMaterial.M03_Almond, CookMaterial.M03_Almond,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M10_Sugar,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour
            }));
        cookFood.Add(CookMenuType.F08_Napoleone, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M11_Butter, CookMaterial.M11_Butter, CookMaterial.M11_Butter,
                CookMaterial.M09_Salt, CookMaterial.M09_Salt, CookMaterial.M09_Salt,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M10_Sugar,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg
            }));
        cookFood.Add(CookMenuType.F09_BostonPie, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M06_SaladOil, CookMaterial.M06_SaladOil,
                CookMaterial.M06_SaladOil, CookMaterial.M06_SaladOil, CookMaterial.M06_SaladOil,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M10_Sugar,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg
            }));
        cookFood.Add(CookMenuType.F10_EggTart, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg, CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M10_Sugar,
                CookMaterial.M10_Sugar
            }));
        cookFood.Add(CookMenuType.F11_SwissRoll, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M06_SaladOil,
                CookMaterial.M06_SaladOil, CookMaterial.M06_SaladOil, CookMaterial.M06_SaladOil,
                CookMaterial.M06_SaladOil, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M10_Sugar,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M05_Cream,
                CookMaterial.M05_Cream, CookMaterial.M05_Cream, CookMaterial.M05_Cream,
                CookMaterial.M05_Cream
            }));
        cookFood.Add(CookMenuType.F12_Tiramisu, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M4_Cheese, CookMaterial.M4_Cheese, CookMaterial.M4_Cheese,
                CookMaterial.M4_Cheese, CookMaterial.M4_Cheese, CookMaterial.M4_Cheese,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M12_Egg, CookMaterial.M12_Egg, CookMaterial.M12_Egg,
                CookMaterial.M10_Sugar, CookMaterial.M10_Sugar, CookMaterial.M10_Sugar,
                CookMaterial.M10_Sugar, CookMaterial.M08_CoffeePowder, CookMaterial.M08_CoffeePowder,
                CookMaterial.M08_CoffeePowder, CookMaterial.M08_CoffeePowder, CookMaterial.M08_CoffeePowder,
                CookMaterial.M08_CoffeePowder, CookMaterial.M08_CoffeePowder, CookMaterial.M05_Cream,
                CookMaterial.M05_Cream, CookMaterial.M05_Cream, CookMaterial.M05_Cream
            }));
        cookFood.Add(CookMenuType.F13_MousseCake, new List<CookMaterial>(
            new CookMaterial[] {
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M01_Milk,
                CookMaterial.M01_Milk, CookMaterial.M01_Milk, CookMaterial.M07_Chocolate,
                CookMaterial.M07_Chocolate, CookMaterial.M07_Chocolate, CookMaterial.M07_Chocolate,
                CookMaterial.M07_Chocolate, CookMaterial.M4_Cheese, CookMaterial.M4_Cheese,
                CookMaterial.M4_Cheese, CookMaterial.M4_Cheese, CookMaterial.M4_Cheese,
                CookMaterial.M4_Cheese, CookMaterial.M08_CoffeePowder, CookMaterial.M08_CoffeePowder,
                CookMaterial.M08_CoffeePowder, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M02_Flour, CookMaterial.M02_Flour,
                CookMaterial.M02_Flour, CookMaterial.M11_Butter, CookMaterial.M11_Butter,
                CookMaterial.M11_Butter, CookMaterial.M11_Butter, CookMaterial.M11_Butter
            }));

        cookOrder.Add(1, CookMenuType.F01_Bread);
        cookOrderBonus.Add(1, new int[] { 1, 0, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(6, CookMenuType.F02_Donuts);
        cookOrderBonus.Add(6, new int[] { 1, 0, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(10, CookMenuType.F03_Muffin);
        cookOrderBonus.Add(10, new int[] { 2, 2, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(15, CookMenuType.F04_Macaron);
        cookOrderBonus.Add(15, new int[] { 2, 3, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(24, CookMenuType.F05_Oberra);
        cookOrderBonus.Add(24, new int[] { 2, 4, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(32, CookMenuType.F06_ChocolateCookies);
        cookOrderBonus.Add(32, new int[] { 2, 8, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(52, CookMenuType.F07_AlmondCake);
        cookOrderBonus.Add(52, new int[] { 2, 12, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(69, CookMenuType.F08_Napoleone);
        cookOrderBonus.Add(69, new int[] { 3, 8, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(79, CookMenuType.F09_BostonPie);
        cookOrderBonus.Add(79, new int[] { 3, 20, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(95, CookMenuType.F10_EggTart);
        cookOrderBonus.Add(95, new int[] { 4, 22, 0, 0, 0, 0, 0, 0 });

        cookOrder.Add(108, CookMenuType.F11_SwissRoll);
        cookOrderBonus.Add(108, new int[] { 4, 10, 0, 0, 0, 1, 0, 0 });

        cookOrder.Add(135, CookMenuType.F12_Tiramisu);
        cookOrderBonus.Add(135, new int[] { 3, 10, 0, 0, 0, 0, 1, 0 });

        cookOrder.Add(143, CookMenuType.F13_MousseCake);
        cookOrderBonus.Add(143, new int[] { 2, 10, 0, 0, 0, 0, 0, 1 });
    }

    public static System.Action OnChangeLanguage;

    public static System.Action OnGoldChange;

    public static System.Action OnSliverChange;

    public static System.Action OnStrengthChange;

    public static System.Action OnToolChange;

    public static System.Action OnChangeAnimal;

    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.D))
        {
            PlayerPrefs.DeleteAll();
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            ChangeGoldCount(999);
            ChangeToolCount(0, 9);
        }
#endif
    }

    public static void DataInitialize()
    {
        if (PlayerPrefs.GetInt("First") == 0)
        {
            PlayerPrefs.SetFloat("Version", 1.31f);
            PlayerPrefs.SetInt("First", 1);
            PlayerPrefs.SetInt("Gold", 0);
            PlayerPrefs.SetInt("Sliver", 0);
            PlayerPrefs.SetInt("Strength", GetSteengthMax());
            for (int i = 0; i < 6; i++)
            {
            }
            PlayerPrefs.SetInt("StrengthDay", DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("StrengthHour", DateTime.Now.Hour);
            PlayerPrefs.SetInt("StrengthMinute", DateTime.Now.Minute);
            PlayerPrefs.SetInt("StrengthSecond", DateTime.Now.Second);
            PlayerPrefs.SetInt("StrengthTimerMinute", strengthRecover - 1);
            PlayerPrefs.SetInt("StrengthTimerSecond", 60);
            PlayerPrefs.SetInt("SaleHour", DateTime.Now.Hour);
            PlayerPrefs.SetInt("SaleMinute", DateTime.Now.Minute);
            PlayerPrefs.SetInt("SaleSecond", DateTime.Now.Second);
            PlayerPrefs.SetInt("SaleTimerHour", 2);
            PlayerPrefs.SetInt("SaleTimerMinute", 0);
            PlayerPrefs.SetInt("SaleTimerSecond", 0);
            PlayerPrefs.SetInt("UnDo", 2);
            SetStageStatus(1, false);
            if (isTest == true)
            {
                for (int j = 0; j < 6; j++)
                {
                    ChangeToolCount(j, 1);
                    SetToolStatus(j, false);
                }
            }
            if (isTest == true)
            {
                PlayerPrefs.SetInt("Strength", GetSteengthMax());
                PlayerPrefs.SetInt("Gold", 2000);
            }
            PlayerPrefs.SetInt("FishPoolCapacity", 1);
            PlayerPrefs.SetInt("TaskLevel", 0);
            PlayerPrefs.SetInt("TaskLevelBonus", 0);
            PlayerPrefs.SetInt("TaskCombo", 0);
            PlayerPrefs.SetInt("TaskComboBonus", 0);
            PlayerPrefs.SetInt("TaskFish", 0);
            PlayerPrefs.SetInt("TaskFishBonus", 0);
            PlayerPrefs.SetInt("TaskYear", DateTime.Now.Year);
            PlayerPrefs.SetInt("TaskDay", DateTime.Now.DayOfYear);

            PlayerPrefs.SetInt("CanSpin", 1);
        }
        if (DateTime.Now.Year > PlayerPrefs.GetInt("TaskYear"))
        {
            PlayerPrefs.SetInt("TaskLevel", 0);
            PlayerPrefs.SetInt("TaskLevelBonus", 0);
            PlayerPrefs.SetInt("TaskCombo", 0);
            PlayerPrefs.SetInt("TaskComboBonus", 0);
            PlayerPrefs.SetInt("TaskFish", 0);
            PlayerPrefs.SetInt("TaskFishBonus", 0);
            PlayerPrefs.SetInt("TaskYear", DateTime.Now.Year);
            PlayerPrefs.SetInt("TaskDay", DateTime.Now.DayOfYear);
        }
        else if (DateTime.Now.DayOfYear > PlayerPrefs.GetInt("TaskDay"))
        {
            PlayerPrefs.SetInt("TaskLevel", 0);
            PlayerPrefs.SetInt("TaskLevelBonus", 0);
            PlayerPrefs.SetInt("TaskCombo", 0);
            PlayerPrefs.SetInt("TaskComboBonus", 0);
            PlayerPrefs.SetInt("TaskFish", 0);
            PlayerPrefs.SetInt("TaskFishBonus", 0);
            PlayerPrefs.SetInt("TaskYear", DateTime.Now.Year);
            PlayerPrefs.SetInt("TaskDay", DateTime.Now.DayOfYear);
        }
        //检测新的每日任务
        if (PlayerPrefs.GetInt("DailyTaskDay") != DateTime.Now.DayOfYear)
        {
            ResetTaskData();
            PlayerPrefs.SetInt("DailyTaskDay", DateTime.Now.DayOfYear);
        }
    }

    private static void ResetTaskData()
    {
        PlayerPrefs.SetInt("ThougthNewLevel", 0);
        PlayerPrefs.SetInt("CompleteCombo", 0);
        PlayerPrefs.SetInt("FeedFish", 0);
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("DailyTaskBonus" + i, 0);
        }
    }

    public static void ChangeMusicVolume(float volume)
    {
        PlayerPrefs.SetFloat("Music", volume);
        AudioManager.instance.ChangeBGMVolume();
    }

    public static void ChangeSoundVolume(float volume)
    {
        PlayerPrefs.SetFloat("Sound", volume);
    }

    public static bool GetStageStatus(int stage)
    {
        return PlayerPrefs.GetInt("StageLock" + stage) == 0;
    }

    public static void SetStageStatus(int stage, bool isLock)
    {
        PlayerPrefs.SetInt("StageLock" + stage, (!isLock) ? 1 : 0);
    }

    public static int GetStageStars(int stage)
    {
        return PlayerPrefs.GetInt("Stage" + stage + "Star");
    }

    public static void SetStageStars(int stage, int starCount)
    {
        if (PlayerPrefs.GetInt("Stage" + stage + "Star") < starCount)
        {
            PlayerPrefs.SetInt("Stage" + stage + "Star", starCount);
        }
    }

    public static int GetStageScore(int stage)
    {
        return PlayerPrefs.GetInt("Stage" + stage + "Score");
    }

    public static void SetStageScore(int stage, int scoreCount)
    {
        PlayerPrefs.SetInt("Stage" + stage + "Score", scoreCount);
    }

    public static void ChangeGoldCount(int goldChangeCount)
    {
        PlayerPrefs.SetInt("Gold", PlayerPrefs.GetInt("Gold") + goldChangeCount);
        if (PlayerPrefs.GetInt("Gold") <= 0)
        {
            PlayerPrefs.SetInt("Gold", 0);
        }
        else if (PlayerPrefs.GetInt("Gold") > 99999)
        {
            PlayerPrefs.SetInt("Gold", 99999);
        }
        if (OnGoldChange != null)
        {
            OnGoldChange.Invoke();
        }
    }

    public static int GetGoldCount()
    {
        return PlayerPrefs.GetInt("Gold");
    }

    public static void ChangeSliverCount(int sliverChangeCount)
    {
        PlayerPrefs.SetInt("Sliver", PlayerPrefs.GetInt("Sliver") + sliverChangeCount);
        if (PlayerPrefs.GetInt("Sliver") < 0)
        {
            ChangeGoldCount((PlayerPrefs.GetInt("Sliver") + 1) / 1000 - 1);
            PlayerPrefs.SetInt("Sliver", (1000 + PlayerPrefs.GetInt("Sliver") % 1000) % 1000);
        }
        else if (PlayerPrefs.GetInt("Sliver") > 999)
        {
            ChangeGoldCount(PlayerPrefs.GetInt("Sliver") / 1000);
            PlayerPrefs.SetInt("Sliver", PlayerPrefs.GetInt("Sliver") % 1000);
        }
        if (OnSliverChange != null)
        {
            OnSliverChange.Invoke();
        }
    }

    public static int GetSliverCount()
    {
        return PlayerPrefs.GetInt("Sliver");
    }

    public static void ChangeStrengthCount(int strengthChangeCount)
    {
        if(strengthChangeCount < 0)
        {
            int sec = PassedDays(PlayerPrefs.GetInt("UnLimitLife_Day")) * 24 * 60 * 60 +
                (DateTime.Now.Hour - PlayerPrefs.GetInt("UnLimitLife_Hour")) * 60 * 60 +
                (DateTime.Now.Minute - PlayerPrefs.GetInt("UnLimitLife_Minute")) * 60 +
                (DateTime.Now.Second - PlayerPrefs.GetInt("UnLimitLife_Second"));
            if(sec < 24 * 60 * 60)
            {
                return;
            }
        }
        PlayerPrefs.SetInt("Strength", PlayerPrefs.GetInt("Strength") + strengthChangeCount);
        if (PlayerPrefs.GetInt("Strength") <= 0)
        {
            PlayerPrefs.SetInt("Strength", 0);

        }
        else if (PlayerPrefs.GetInt("Strength") > GetSteengthMax())
        {
            PlayerPrefs.SetInt("Strength", GetSteengthMax());

        }
        if (OnStrengthChange != null)
        {
            OnStrengthChange.Invoke();
        }
    }

    public static int GetStrengthCount()
    {
        return PlayerPrefs.GetInt("Strength");
    }

    public static int GetSteengthMax()
    {
        return PlayerPrefs.GetInt("StengthMax", 5);
    }

    public static bool GetToolStatus(int toolIndex)
    {
        return PlayerPrefs.GetInt("ToolLock" + toolIndex) == 0;
    }

    public static void SetToolStatus(int toolIndex, bool isLock)
    {
        PlayerPrefs.SetInt("ToolLock" + toolIndex, (!isLock) ? 1 : 0);
    }

    public static void ChangeToolCount(int toolIndex, int toolChangeCount)
    {
        PlayerPrefs.SetInt("Tool" + toolIndex, PlayerPrefs.GetInt("Tool" + toolIndex) + toolChangeCount);
        if (PlayerPrefs.GetInt("Tool" + toolIndex) <= 0)
        {
            PlayerPrefs.SetInt("Tool" + toolIndex, 0);
        }
        else if (PlayerPrefs.GetInt("Tool" + toolIndex) > toolMax)
        {
            PlayerPrefs.SetInt("Tool" + toolIndex, toolMax);
        }
        if (OnToolChange != null)
        {
            OnToolChange.Invoke();
        }
    }

    public static int GetToolCount(int toolIndex)
    {
        return PlayerPrefs.GetInt("Tool" + toolIndex);
    }

    public static float GetVersion()
    {
        return PlayerPrefs.GetFloat("Version");
    }

    public static void ChangeUnDoCount(int value)
    {
        PlayerPrefs.SetInt("UnDo", PlayerPrefs.GetInt("UnDo") + value);
    }

    public static int GetUnDoCount()
    {
        return PlayerPrefs.GetInt("UnDo");
    }

    public void SetSpinSecond()
    {
        PlayerPrefs.SetInt("SpinSecond", PlayerPrefs.GetInt("SpinSecond") + 1);
    }

    public static int GetFarmCapacity()
    {
        return PlayerPrefs.GetInt("FarmCapacity", 1);
    }

    public static void SetFarmCapacity(int count)
    {
        PlayerPrefs.SetInt("FarmCapacity", GetFarmCapacity() + count);
        if (OnChangeAnimal != null)
        {
            OnChangeAnimal.Invoke();
        }
    }

    public static int GetFarmLevel()
    {
        return PlayerPrefs.GetInt("FarmLevel");
    }

    public static void SetFarmLevel(int count)
    {
        PlayerPrefs.SetInt("FarmLevel", PlayerPrefs.GetInt("FarmLevel") + count);
    }

    public static int GetAnimalAllCount()
    {
        int count = 0;
        for (int i = 0; i < 8; i++)
        {
            count += GetAniCount(i);
        }
        return count;
    }

    public static int GetAniCount(int animalType)
    {
        return PlayerPrefs.GetInt("Animal" + animalType + "Count");
    }

    public static void ChangeAniCount(int animalType, int changeCount)
    {
        PlayerPrefs.SetInt("Animal" + animalType + "Count", GetAniCount(animalType) + changeCount);
        if (OnChangeAnimal != null)
        {
            OnChangeAnimal.Invoke();
        }
    }

    //從存下的年內第幾天到今天過了幾天 (存下的一天比今天晚: 那天在去年)
    public static int PassedDays(int savedDay)
    {
        return DateTime.Now.DayOfYear - savedDay + (savedDay > DateTime.Now.DayOfYear ? new DateTime(DateTime.Now.Year - 1, 12, 31).DayOfYear : 0);
    }

    public static int GetAnimalTime(int animalType, int animalIndex)
    {
        int minutes = PassedDays(PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Time_Day")) * 24 * 60 + (DateTime.Now.Hour - PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Time_Hour")) * 60 + (DateTime.Now.Minute - PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Time_Minute"));
        int seconds = PassedDays(PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Time_Day")) * 24 * 60 * 60 + (DateTime.Now.Hour - PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Time_Hour")) * 60 * 60 + (DateTime.Now.Minute - PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Time_Minute")) * 60 + (DateTime.Now.Second - PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Time_Second"));

        if (isTest == true)
        {
            return seconds;
        }
        return minutes;


    }
    public static void SetAnimalTime(int animalType, int animalIndex, int value)
    {
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Time_Day", DateTime.Now.DayOfYear);
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Time_Hour", DateTime.Now.Hour);
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Time_Minute", DateTime.Now.Minute - value);
    }

    public static void ResetAnimalTime(int animalType, int animalIndex)
    {
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Time_Day", DateTime.Now.DayOfYear);
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Time_Hour", DateTime.Now.Hour);
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Time_Minute", DateTime.Now.Minute);
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Time_Second", DateTime.Now.Second);
    }

    public static bool GetAnimalHungry(int animalType, int animalIndex)
    {
        return PlayerPrefs.GetInt(animalType + "Animal" + animalIndex + "Hungry") == 0;
    }

    public static void SetAnimalHungry(int animalType, int animalIndex, bool hungry)
    {
        PlayerPrefs.SetInt(animalType + "Animal" + animalIndex + "Hungry", (!hungry) ? 1 : 0);
    }

    public static bool GetFoodStatus(int index)
    {
        return PlayerPrefs.GetInt("Food" + index) == 1;
    }

    public static void SetFoodStatus(int index, bool unLock)
    {
        PlayerPrefs.SetInt("Food" + index, (!unLock) ? 0 : 1);
    }

    public static int GetMaterialCount(int index)
    {
        return PlayerPrefs.GetInt("Material" + index);
    }

    public static void ChangeMaterialCount(int index, int changeCount)
    {
        PlayerPrefs.SetInt("Material" + index, PlayerPrefs.GetInt("Material" + index) + changeCount);
        if (PlayerPrefs.GetInt("Material" + index) < 0)
        {
            PlayerPrefs.SetInt("Material" + index, 0);
        }
		if (PlayerPrefs.GetInt("Material" + index) > 99)
		{
            PlayerPrefs.SetInt("Material" + index, 99);
        }
    }

    public static bool GetOrderStatus(int index)
    {
        return PlayerPrefs.GetInt("Order" + index) == 1;
    }

    public static void SetOrderStatus(int index, bool unLock)
    {
        PlayerPrefs.SetInt("Order" + index, (!unLock) ? 0 : 1);
    }
}
