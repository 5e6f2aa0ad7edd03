/*
 * Shows one animal's picture, owned count, production rate and prices, and lets the player buy or
 * sell it. The static animalType must be set before the panel opens. It indexes animalSprite and
 * FeedController's producing and price tables, so all of them must share one ordering. OnEnter
 * fills every field once. After that, Buy and Sell refresh only the count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelAnimal : PanelBase
{

    public Image animalImage;//show select animal
    public Sprite[] animalSprite;//alll animal sprite

    public Text animalCountText;

    public Text producingText;
    public Text buyPrice;
    public Text sellPrice;

    public static int animalType = 0;

    public override void OnEnter()
    {
        // The statistics key uses animalType + 1, so index 0 is reported as fish1.
        SystemPorting.SendStatisticsToAndroid("fish_tank_fish" + (animalType + 1) + "_taped");
        base.OnEnter();
        ShowAnimalImage();
        ShowAnimalCount();
        ShowProducing();
        ShowPrice();
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();//return
    }

    public void ShowAnimalImage()
    {
        animalImage.sprite = animalSprite[animalType];
        animalImage.SetNativeSize();
    }

    public void ShowAnimalCount()
    {
        animalCountText.text = "x" + DataManager.GetAniCount(animalType);
    }

    public void ShowProducing()
    {
        producingText.text = FeedController.animalProducing[animalType] + "/2.5H";
    }

    public void ShowPrice()
    {
        buyPrice.text = FeedController.animalPriceValue[animalType] + "";
        // The sell price shown is the buy price divided by 3, so a price of 90 shows 30.
        sellPrice.text = (FeedController.animalPriceValue[animalType] / 3) + "";
    }

    public void Buy()
    {
        FeedController.instance.BuyAnimal(animalType);
        ShowAnimalCount();
    }

    public void Sell()
    {
        // With a count of zero, nothing happens: no statistic and no sale call.
        if (DataManager.GetAniCount(animalType) > 0)
        {
            SystemPorting.SendStatisticsToAndroid("fish_tank_fish" + (animalType + 1) + "_sell_taped");
            FeedController.instance.SellAnimal(animalType);
            ShowAnimalCount();
        }
    }
}
