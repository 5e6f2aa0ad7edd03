// The farm, the kitchen, orders and materials.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmTests : IDisposable
{
    public FarmTests()
    {
        SceneFixture.Reset();
    }

    // The animals bought are sold back, so the farm of the next test starts empty.
    public void Dispose()
    {
        // Kinds 0 to 6 are emptied one sale at a time. Each SellAnimal must lower GetAniCount, or
        // the loop does not end. A null instance means the farm was never entered.
        if (FeedController.instance != null)
            for (int t = 0; t < 7; t++)
                while (DataManager.GetAniCount(t) > 0) FeedController.instance.SellAnimal(t);
        // Lets the sales settle before the next test starts.
        SceneFixture.Run(3);
    }

    // The farm icon tapped, open from stage 8.
    static FeedController EnterFarm()
    {
        DataManager.SetStageStatus(8, false);
        SceneFixture.ReloadMap();
        SceneFixture.Click(Scene.level.GetComponentInChildren<FeedIcon>().GetComponent<Button>());
        SceneFixture.Run(1);
        return FeedController.instance;
    }

    // The chickens (kind 0) or the dogs (kind 1) of the farm.
    static Animal[] Animals(int kind)
    {
        // Any kind other than 0 means dogs. The exact type is compared because dogs are also found
        // as Animal, and a type test would count them as chickens.
        Type type = kind == 0 ? typeof(Animal) : typeof(Animal_Dog);
        // Includes inactive animals.
        return Scene.feed.GetComponentsInChildren<Animal>(true).Where(a => a.GetType() == type).ToArray();
    }

    static string Playing(Animal animal)
    {
        // Reads track 0. Spine's GetCurrent gives null when nothing plays there, and this line
        // then fails.
        return animal.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.GetCurrent(0).Animation.Name;
    }

    static void Materials(int food)
    {
        // Adds one of each listed material, so a material listed twice gets two.
        foreach (CookMaterial m in DataManager.cookFood[(CookMenuType)food])
            DataManager.ChangeMaterialCount((int)m, 1);
    }

    // The kitchen entered, its menu opened and a dish chosen.
    static PanelCooking Choose(int food)
    {
        // The kitchen is entered only when not already shown, so Choose and Cook can run more than
        // once in a test.
        if (SceneFixture.Shown != SceneType.Cook)
        {
            SceneFixture.Click(Scene.level.GetComponentInChildren<CookIcon>(), "EnterCookScene");
            SceneFixture.Run(1);
        }
        SceneFixture.Click(Scene.cook.GetComponentInChildren<CookScene>(), "CookMenu");
        SceneFixture.Run(1);
        Scene.Panel<PanelCookMenu>(PanelType.CookMenu).FoodButton(food);
        SceneFixture.Run(1);
        // Null when another panel opened instead, such as the unlock panel for a locked dish.
        return SceneFixture.OpenPanel as PanelCooking;
    }

    static CookingAni Cook(int food)
    {
        Materials(food);
        SceneFixture.Click(Choose(food), "Cooking");
        // Waits out the 1.5 s before cooking is under way.
        SceneFixture.Run(1.5f);
        return Scene.cook.GetComponentInChildren<CookingAni>(true);
    }

    // An animal bought, collected as silver, fed with silver, producing, sold.
    [Fact]
    public void AnAnimalIsBoughtCollectedFedAndSold()
    {
        DataManager.ChangeGoldCount(100);
        FeedController farm = EnterFarm();
        SceneFixture.Click(farm.button[1].GetComponent<Button>());
        Assert.True(farm.menuSlot[0].activeSelf && farm.button[3].activeSelf);
        farm.ShowAnimalPanel(0);
        SceneFixture.Run(1);
        PanelAnimal panel = Assert.IsType<PanelAnimal>(SceneFixture.OpenPanel);
        SceneFixture.Click(panel, "Buy");
        Assert.Equal(1, DataManager.GetAniCount(0));
        Assert.Equal(100 - FeedController.animalPriceValue[0], DataManager.GetGoldCount());
        Assert.Equal("1/1", Scene.feed.GetComponentInChildren<Capacity>().capacityText.text);

        // the first chicken comes ready to collect
        Animal chicken = Animals(0).Last();
        SceneFixture.Run(1.1f);
        Assert.True(chicken.collectTip.activeSelf);
        SceneFixture.Click(farm.collectButton.GetComponent<Button>());
        SceneFixture.Run(40);
        // Silver is kept from 0 to 999, so only the product modulo 1000 shows as silver.
        Assert.Equal(FeedController.animalProducing[0] % 1000, DataManager.GetSliverCount());
        Assert.Equal(AnimalStatus.Hungry, chicken.GetAnimalStatus());
        Assert.True(chicken.hungryTip.activeSelf);

        SceneFixture.Click(farm.button[3].GetComponent<Button>());
        Assert.True(farm.menuSlot[1].activeSelf);
        farm.BuyFood(0);
        Assert.Equal(FeedController.animalProducing[0] - FeedController.foodPriceValue[0], DataManager.GetSliverCount());
        Assert.Equal(AnimalStatus.Producing, chicken.GetAnimalStatus());
        // FeedFish counts feedings; it stays 0 when the food finds no hungry animal.
        Assert.Equal(1, PlayerPrefs.GetInt("FeedFish"));
        // Sets the feeding time so the chicken is due at once, instead of waiting out
        // collectInterval.
        DataManager.SetAnimalTime(0, 1, DataManager.collectInterval);
        Assert.Equal(AnimalStatus.Collect, chicken.GetAnimalStatus());

        // a tap on the chicken opens its panel, where it is sold
        SceneFixture.Exit();
        SceneFixture.Click(chicken.GetComponent<Button>());
        SceneFixture.Run(1);
        // The panel opened by the tap is the same instance as the one the chicken was bought from.
        Assert.Same(panel, SceneFixture.OpenPanel);
        int gold = DataManager.GetGoldCount();
        SceneFixture.Click(panel, "Sell");
        Assert.Equal(0, DataManager.GetAniCount(0));
        // A sale returns a third of the price, using integer division: a price of 100 gives 33.
        Assert.Equal(gold + FeedController.animalPriceValue[0] / 3, DataManager.GetGoldCount());
        // The sold chicken leaves the hierarchy only after a frame has run.
        SceneFixture.Run(0.1f);
        Assert.DoesNotContain(chicken, Animals(0));
    }

    // Food paid past the silver takes just the gold missing, silver kept 0-999: 1400 from 1 gold and 400 silver, then
    // from 3 gold and 400 silver.
    [Fact]
    public void FoodPaidPastTheSilverTakesJustTheGoldMissing()
    {
        for (int i = 2; i <= 40; i++) DataManager.SetStageStatus(i, false);
        DataManager.ChangeGoldCount(FeedController.animalPriceValue[3] + 1);
        DataManager.ChangeSliverCount(400);
        FeedController farm = EnterFarm();
        farm.BuyAnimal(3);
        farm.BuyFood(3);
        // Worked numbers: the price of kind 3 plus 1 gold leaves 1 gold and 400 silver. The 1400
        // food takes all 400 silver and the 1 gold (1000), leaving 0 and 0.
        Assert.Equal(new[] { 0, 0 }, new[] { DataManager.GetGoldCount(), DataManager.GetSliverCount() });
        // Food goes only to a hungry animal of its kind, so kind 3 is made hungry again before the
        // second feeding.
        DataManager.SetAnimalHungry(3, 1, true);
        DataManager.ChangeGoldCount(3);
        DataManager.ChangeSliverCount(400);
        farm.BuyFood(3);
        // 3 gold and 400 silver pay 1400 with one gold. That leaves 2 gold, and silver stays at 0
        // rather than going negative.
        Assert.Equal(new[] { 2, 0 }, new[] { DataManager.GetGoldCount(), DataManager.GetSliverCount() });
        Assert.Equal("0", Scene.feed.GetComponentInChildren<Sliver>().sliverText.text);
    }

    // Buying needs gold (else the gold shop) and room (else the capacity panel); food is for a hungry animal of
    // its kind and needs silver or gold (else the gold shop).
    [Fact]
    public void BuyingAndFeedingLeadToTheShopsOrTheCapacityPanel()
    {
        FeedController farm = EnterFarm();
        farm.ShowAnimalPanel(0);
        SceneFixture.Run(1);
        SceneFixture.Click(Scene.Panel<PanelAnimal>(PanelType.Animal), "Buy");
        SceneFixture.Run(1);
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        Assert.Equal(0, DataManager.GetAniCount(0));
        SceneFixture.Exit();

        DataManager.ChangeGoldCount(2 * FeedController.animalPriceValue[0]);
        SceneFixture.Click(Scene.Panel<PanelAnimal>(PanelType.Animal), "Buy");
        SceneFixture.Run(1);
        SceneFixture.Click(Scene.Panel<PanelAnimal>(PanelType.Animal), "Buy");
        SceneFixture.Run(1);
        Assert.IsType<PanelFarmCapacity>(SceneFixture.OpenPanel);
        Assert.Equal(1, DataManager.GetAniCount(0));
        PanelManager.instance.ExitPanel();
        SceneFixture.Exit();

        farm.BuyFood(0); // the chicken is not hungry: nothing
        Assert.Equal(0, PlayerPrefs.GetInt("FeedFish"));
        SceneFixture.Run(1.1f);
        SceneFixture.Click(farm.collectButton.GetComponent<Button>());
        SceneFixture.Run(40);
        // Gold and silver are taken down so the food cannot be paid and the gold shop opens.
        DataManager.ChangeGoldCount(-99999);
        DataManager.ChangeSliverCount(-DataManager.GetSliverCount());
        farm.BuyFood(0);
        SceneFixture.Run(1);
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        Assert.Equal(AnimalStatus.Hungry, Animals(0).Last().GetAnimalStatus());
    }

    // Animals given by a box wait for room: the capacity panel, its first expansion free, then for gold (else the
    // gold shop).
    [Fact]
    public void TheCapacityIsExpandedForTheAnimalsGiven()
    {
        int before = Animals(0).Length;
        // Two given animals wait for room; after the expansion they are counted as kind 0.
        FeedController.bonus.AddRange(new[] { 1, 1 });
        EnterFarm();
        PanelFarmCapacity panel = Assert.IsType<PanelFarmCapacity>(SceneFixture.OpenPanel);
        Assert.Equal("Free", panel.priceText.text);
        SceneFixture.Click(panel, "Expand");
        Assert.Equal(2, DataManager.GetFarmCapacity());
        Assert.Equal(2, DataManager.GetAniCount(0));
        Assert.Equal(before + 2, Animals(0).Length);
        Assert.Equal("2/2", Scene.feed.GetComponentInChildren<Capacity>().capacityText.text);
        // After the free expansion the next one costs 39, so 40 gold leaves 1.
        Assert.Equal("39", panel.priceText.text);

        SceneFixture.Run(1);
        SceneFixture.Click(panel, "Expand");
        SceneFixture.Run(1);
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        SceneFixture.Exit();
        DataManager.ChangeGoldCount(40);
        SceneFixture.Click(panel, "Expand");
        Assert.Equal(3, DataManager.GetFarmCapacity());
        Assert.Equal(1, DataManager.GetGoldCount());
    }

    [Fact]
    public void TheFarmEntryIsOpenFromStage8()
    {
        FeedIcon icon = Scene.level.GetComponentInChildren<FeedIcon>();
        SceneFixture.Click(icon.GetComponent<Button>());
        SceneFixture.Run(1);
        Assert.Equal(SceneType.Level, SceneFixture.Shown);
        Assert.False(icon.GetComponent<Image>().enabled);
        EnterFarm();
        Assert.Equal(SceneType.Feed, SceneFixture.Shown);
        Assert.True(icon.GetComponent<Image>().enabled);
    }

    // The dog's animation follows its state: hungry, eating, walking while producing, happy when ready; fed before
    // New Year, it is ready after it.
    [Fact]
    public void AnimalsAnimateByTheirState()
    {
        for (int i = 2; i <= 20; i++) DataManager.SetStageStatus(i, false);
        DataManager.ChangeGoldCount(1000);
        FeedController farm = EnterFarm();
        farm.BuyAnimal(1);
        Animal dog = Animals(1).Last();
        Assert.Equal("dog_hungry", Playing(dog));
        farm.BuyFood(1);
        Assert.Equal("dog_eat", Playing(dog));
        SceneFixture.Run(3);
        Assert.Equal("dog_walk3", Playing(dog));
        SceneFixture.LastYear("1Animal1Time_");       // fed before New Year: ready after it
        Assert.Equal(AnimalStatus.Collect, dog.GetAnimalStatus());
        DataManager.SetAnimalTime(1, 1, DataManager.collectInterval);
        // Reloading the farm applies the new state to the dog's animation.
        SceneFixture.Load(SceneType.Level);
        SceneFixture.Load(SceneType.Feed);
        Assert.Equal("dog_happy", Playing(dog));
    }

    // A dish chosen, its missing materials bought, cooked, hurried with gold, given; its order's bonus paid.
    [Fact]
    public void ADishIsCookedHurriedGivenAndItsOrderPaid()
    {
        // Strength is lowered by one so the order's payment shows in the count checked at the end.
        DataManager.ChangeStrengthCount(-1);
        DataManager.ChangeGoldCount(100);
        PanelCooking cooking = Choose(0);
        Assert.False(cooking.cookingButton.enabled);
        for (int i = 0; i < 3; i++) cooking.BuyMaterial(i);
        // 100 - 16 - 40 - 20 = 24, the gold the hurry price is later taken from.
        Assert.Equal(100 - 2 * 8 - 2 * 20 - 20, DataManager.GetGoldCount());
        Assert.True(cooking.cookingButton.enabled);

        SceneFixture.Click(cooking, "Cooking");
        Assert.Equal(0, DataManager.GetMaterialCount((int)CookMaterial.M02_Flour));
        Assert.False(cooking.gameObject.activeSelf);
        SceneFixture.Run(1.5f);
        Assert.True(CookingAni.isCooking);

        SceneFixture.Click(Scene.cook.GetComponentInChildren<CookingAni>(), "FaskCook");
        Assert.Equal(24 - DataManager.foodFastPrice[0], DataManager.GetGoldCount());
        Assert.False(CookingAni.isCooking);
        Assert.IsType<PanelBonusGet>(SceneFixture.OpenPanel);
        SceneFixture.Run(4);
        Assert.IsType<PanelCookingBonus>(SceneFixture.OpenPanel);
        Assert.True(DataManager.GetOrderStatus(1));
        Assert.Equal(5, DataManager.GetStrengthCount());
    }

    // A dish cooks on its timer, also away from the kitchen (given on return); no gold to hurry: the gold shop.
    [Fact]
    public void ADishCooksOnItsTimer()
    {
        CookingAni oven = Cook(0);
        SceneFixture.Click(oven, "FaskCook");
        SceneFixture.Run(1);
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        Assert.True(CookingAni.isCooking);
        SceneFixture.Load(SceneType.Level);
        // CookSecond is moved back by the dish's time, so the dish is due.
        PlayerPrefs.SetInt("CookSecond", PlayerPrefs.GetInt("CookSecond") - DataManager.foodTime[0]); // its time passes
        SceneFixture.Run(1);
        Assert.False(CookingAni.isCooking);
        Assert.False(Scene.Panel<PanelBonusGet>(PanelType.BonusGet).gameObject.activeSelf);
        SceneFixture.Load(SceneType.Cook);
        Assert.IsType<PanelBonusGet>(SceneFixture.OpenPanel);
    }

    // A dish put on before New Year is done after it.
    [Fact]
    public void ADishPutOnBeforeNewYearIsDoneAfterIt()
    {
        Cook(0);
        SceneFixture.LastYear("Cook");
        SceneFixture.Run(1.1f);
        Assert.False(CookingAni.isCooking);
    }

    // Food opens with its stage or for gold (else the gold shop); cooking needs every material of the dish.
    [Fact]
    public void FoodIsUnlockedAndCookedWithAllItsMaterials()
    {
        Choose(1);
        PanelFoodUnlock unlock = Assert.IsType<PanelFoodUnlock>(SceneFixture.OpenPanel);
        SceneFixture.Click(unlock, "UnLock");
        SceneFixture.Run(1);
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        PanelManager.instance.ExitPanel();
        DataManager.ChangeGoldCount(DataManager.foodPrice[1]);
        SceneFixture.Click(unlock, "UnLock");
        Assert.True(DataManager.GetFoodStatus(1));
        Assert.Equal(0, DataManager.GetGoldCount());
        SceneFixture.Exit();

        DataManager.SetStageStatus(24, false);
        Materials(4);
        DataManager.ChangeMaterialCount((int)CookMaterial.M03_Almond, -1); // its fifth material short
        PanelCooking cooking = Choose(4);
        Assert.True(DataManager.GetFoodStatus(4));
        Assert.False(cooking.cookingButton.enabled);
        cooking.BuyMaterial(4);
        SceneFixture.Run(1);
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
    }

    // The bonus is paid once, for an open order of the dish only, whatever bonus was shown before.
    [Fact]
    public void AnOrderBonusIsPaidOnceForItsDish()
    {
        DataManager.ChangeGoldCount(100);
        SceneFixture.Click(Cook(0), "FaskCook");
        SceneFixture.Run(4);
        Assert.IsType<PanelCookingBonus>(SceneFixture.OpenPanel);
        PanelManager.instance.ExitPanel();
        SceneFixture.Click(Cook(0), "FaskCook");
        SceneFixture.Run(4);
        Assert.False(Scene.Panel<PanelCookingBonus>(PanelType.CookingBonus).gameObject.activeSelf);

        // Order 1 is reopened. Dish 0 paid it before, so the dish 1 cooked below must leave it
        // open.
        DataManager.SetOrderStatus(1, false);
        SceneFixture.Click(Scene.cook.GetComponentInChildren<CookScene>(), "CookBag");
        SceneFixture.Run(1);
        Scene.Panel<PanelBag>(PanelType.CookBag).MaterialButton(0); // milk is bread's index: no order bonus for it
        SceneFixture.Run(1);
        Scene.Panel<PanelMaterialShop>(PanelType.MaterialShop).Buy(1);
        SceneFixture.Run(3);
        // After 3 s the shop is still on top, so no order bonus was shown for the milk.
        Assert.IsType<PanelMaterialShop>(SceneFixture.OpenPanel);
        PanelManager.instance.ExitPanel();
        SceneFixture.Exit();
        DataManager.SetFoodStatus(1, true);
        SceneFixture.Click(Cook(1), "FaskCook");
        SceneFixture.Run(4);
        Assert.False(Scene.Panel<PanelCookingBonus>(PanelType.CookingBonus).gameObject.activeSelf);
        Assert.False(DataManager.GetOrderStatus(1));
    }

    // The first visit to the map (the scene's talk, copied as it loads for a new player): the talk, then a tap leads
    // to the level.
    [Fact]
    public void TheFirstVisitTalksThenPlays()
    {
        TalkAni seen = Scene.level.GetComponentInChildren<TalkAni>();
        // A copy of the map's talk starts as it does for a new player.
        TalkAni talk = UnityEngine.Object.Instantiate(seen, seen.transform.parent);
        Assert.False(talk.mask.activeSelf);
        SceneFixture.Run(6);
        Assert.True(talk.mask.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("IsTalk"));
        Assert.StartsWith("Chef", talk.text[0].text);
        Assert.Equal(SceneType.Level, SceneFixture.Shown);
        Input.Press(Vector3.zero);
        SceneFixture.Run(1);
        Assert.Equal(SceneType.Play, SceneFixture.Shown);
        // The copy is removed so it does not stay on the map for the next test.
        UnityEngine.Object.Destroy(talk.gameObject);
    }

    // Orders to do, then done; the ready one marked, not one short of a material; its slot leads to cooking it.
    [Fact]
    public void OrdersAreListedAndTheReadyOneCooked()
    {
        DataManager.SetStageStatus(10, false);
        DataManager.SetStageStatus(24, false);
        DataManager.SetOrderStatus(1, true);
        Materials(4);
        DataManager.ChangeMaterialCount((int)CookMaterial.M03_Almond, -1);
        SceneFixture.ReloadMap();
        OrderIcon icon = Scene.level.GetComponentInChildren<OrderIcon>();
        Assert.Equal("2", icon.countText.text);

        Materials(2);
        icon.EnterOrder();
        SceneFixture.Run(1);
        PanelOrder panel = Assert.IsType<PanelOrder>(SceneFixture.OpenPanel);
        // Sorted by descending height, so the slots read from top to bottom.
        CookOrderSlot[] slots = panel.scrollRect.GetComponentsInChildren<CookOrderSlot>().OrderBy(s => -s.transform.localPosition.y).ToArray();
        // The active text of a slot names its dish: 2 and 4 are to do, and 0 is done.
        Assert.Equal(new[] { 2, 4, 0 }, slots.Select(s => Array.FindIndex(s.text, t => t.activeSelf)));
        // Dish 4 is one almond short, so only dish 2 is marked ready.
        Assert.Equal(new[] { true, false, false }, slots.Select(s => s.readyMark.activeSelf));
        Assert.Equal(new[] { false, false, true }, slots.Select(s => s.cookedMark.activeSelf));

        SceneFixture.Click(slots[0].button.GetComponent<Button>());
        SceneFixture.Run(1);
        Assert.Equal(SceneType.Cook, SceneFixture.Shown);
        Assert.IsType<PanelCooking>(SceneFixture.OpenPanel);
        Assert.Equal(2, PanelCooking.foodIndex);
        Assert.True(Scene.Panel<PanelCooking>(PanelType.Cooking).cookingButton.enabled);
    }

    // The orders reopened at once, then with fewer orders, show one slot an order and no more.
    [Fact]
    public void OrdersReopenedShowOneSlotAnOrder()
    {
        DataManager.SetStageStatus(10, false);
        DataManager.SetStageStatus(24, false);
        PanelOrder panel = Scene.Panel<PanelOrder>(PanelType.Order);
        SceneFixture.Enter(PanelType.Order);
        PanelManager.instance.ExitPanel();
        SceneFixture.Run(0.2f);
        SceneFixture.Enter(PanelType.Order); // before the slots shown last are put back
        SceneFixture.Exit();
        DataManager.SetStageStatus(24, true);
        SceneFixture.Enter(PanelType.Order);
        // With stage 24 closed again, two orders give exactly two slots; none are left over from
        // the quick reopening.
        Assert.Equal(2, panel.scrollRect.GetComponentsInChildren<CookOrderSlot>().Length);
    }

    // Materials bought in the bag's shop for gold (else the gold shop), shown in the bag.
    [Fact]
    public void MaterialsAreBought()
    {
        SceneFixture.Load(SceneType.Cook);
        SceneFixture.Click(Scene.cook.GetComponentInChildren<CookScene>(), "CookBag");
        SceneFixture.Run(1);
        PanelBag bag = Assert.IsType<PanelBag>(SceneFixture.OpenPanel);
        bag.MaterialButton(3);
        SceneFixture.Run(1);
        PanelMaterialShop shop = Assert.IsType<PanelMaterialShop>(SceneFixture.OpenPanel);
        shop.Buy(3);
        SceneFixture.Run(1);
        Assert.IsType<PanelGoldShop>(SceneFixture.OpenPanel);
        PanelManager.instance.ExitPanel();
        DataManager.ChangeGoldCount(100);
        shop.Buy(3);
        // Three bought at once cost three times the material's price.
        Assert.Equal(100 - 3 * DataManager.materialPrice[3], DataManager.GetGoldCount());
        Assert.Equal(3, DataManager.GetMaterialCount(3));
        Assert.Equal("3", bag.materialCount[3].text);
        Assert.IsType<PanelBonusGet>(SceneFixture.OpenPanel);
    }

    // Materials taken with their cards in play (here with tool 1, card after card) are kept after the pass.
    [Fact]
    public void MaterialsCollectedInPlayAreKeptAfterAPass()
    {
        for (int t = 0; t < 3; t++) DataManager.SetToolStatus(t, false); // no unlock panel on the table
        // Plays the first of levels 1 to 20 whose decrypted map holds "material=", so the level
        // has material cards to collect.
        SceneFixture.Play(Enumerable.Range(1, 20).First(s => EncryptData.DecryptString(
            ((TextAsset)Resources.Load("Map/Level" + s.ToString("D3"))).text, "wwk45486").Contains("material=")));
        GameManager game = GameManager.instance;
        // At most 100 moves, so a table that never empties cannot hang the test.
        for (int moves = 0; moves < 100 && game.tableCardList.Count > 0 && !game.isGameOver; moves++)
        {
            game.UseTool(1);
            int before = game.tableCardList.Count;
            // The table list is copied because a tap can take a card out of it, and changing a
            // List while enumerating it throws. The first tap that changes the count ends the
            // pass, so each move uses the tool again.
            foreach (GameObject card in game.tableCardList.ToArray())
            {
                SceneFixture.Tap(card);
                if (game.tableCardList.Count != before) break;
            }
        }
        int[] collected = game.materialCollect.ToArray();
        Assert.NotEmpty(collected);
        SceneFixture.Run(5);
        Assert.IsType<PanelPass>(SceneFixture.OpenPanel);
        // Each material's count in the bag must equal how often it was taken, so the bag holds
        // none of them before play.
        foreach (int m in collected) Assert.Equal(collected.Count(x => x == m), DataManager.GetMaterialCount(m));
    }
}
