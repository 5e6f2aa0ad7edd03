/*
 * Shows and sells the one material chosen by the static materialIndex. OnEnter refreshes the
 * images, prices and description, then opens the mid slot through SystemPorting. Buy checks gold,
 * deducts it, adds the material, fires OnBuyEnd and opens the BonusGet panel. When gold is short
 * it opens the GoldShop panel instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PanelMaterialShop : PanelBase {
    public static int materialIndex=0;
    public Image[] materialImage;
    public Sprite[] materialSprite;
    public Text[] materialPrice;
    public Text[] context;
    public static Action OnBuyEnd;

    public override void OnEnter()
    {
        base.OnEnter();
        ShowMaterial();
        SystemPorting.OpenMid(true);
    }
    public void ShowMaterial()
    {
        for (int i = 0; i < materialImage.Length; i++)
        {
            // Every image slot shows the same sprite, chosen by materialIndex, so materialSprite
            // needs an entry at that index.
            materialImage[i].sprite = materialSprite[materialIndex];
            materialImage[i].SetNativeSize();
        }
        for (int i = 0; i < materialPrice.Length; i++)
        {
        	// Price labels use multipliers of 1, 3 and 10 for labels 0, 1 and 2, and 1 for any
        	// later label. A unit price of 20 shows 20, 60 and 200.
        	int temp=1;
        	if(i==0)
        	{
        		temp=1;
        	}
        	if(i==1)
        	{
        		temp=3;
        	}
        	if(i==2)
        	{
        		temp=10;
        	}
            materialPrice[i].text =(DataManager.materialPrice[materialIndex]*temp).ToString();
        }
        for (int i = 0; i < context.Length; i++)
        {
            // Only the description text whose index equals materialIndex stays visible.
            context[i].gameObject.SetActive(i == materialIndex);

        }
    }
    public void Buy(int count)
    {
        // The cost is unit price times count. A price of 20 with count 3 needs at least 60 gold.
        if (DataManager.GetGoldCount() >= DataManager.materialPrice[materialIndex]*count)
        {
            DataManager.ChangeGoldCount(-DataManager.materialPrice[materialIndex]*count);
            DataManager.ChangeMaterialCount(materialIndex, count);
           if(OnBuyEnd!=null)
           {
           	OnBuyEnd.Invoke();
           }
			// BonusGet reads these statics, so they are set before EnterPanel opens it.
			PanelBonusGet.toolIndex=materialIndex;
			PanelBonusGet.bonusType = BonusType.Material;
			PanelManager.instance.EnterPanel(PanelType.BonusGet);
        }
        else
        {
        	AudioManager.instance.PlaySound(SoundName.ButtonClick);
        	PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }
    }
    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
