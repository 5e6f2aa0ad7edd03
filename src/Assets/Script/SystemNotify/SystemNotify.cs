/*
 * Handles string notifications for video readiness, purchases and video rewards, and applies them
 * to game state. notifyItemBought grants gold, tools or unlimited-life time depending on a numeric
 * tag, then opens the matching panel. isVideoReady is static, so every instance shares it, and
 * test mode forces it true on Start. OnBought fires after each purchase has been handled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
public class SystemNotify : MonoBehaviour {
    public GameObject[] gift;

    public static Action OnBought;
	// Use this for initialization
	void Start () {
        if (DataManager.isTest)
        {
            isVideoReady = true;
        }
        SetGift();
	}
	public static bool isVideoReady = false;
    void SetGift()
    {
        for (int i = 0; i < gift.Length; i++)
        {
            gift[i].SetActive(isVideoReady);
        }
    }
    public void notifyVideoReady(string param)
    {
        // An empty parameter leaves the flag unchanged but still refreshes the gifts. "1" sets the
        // flag, and any other number clears it.
        if (param.Length > 0)
        {
            if (int.Parse(param) == 1)
            {
                isVideoReady = true;
            }
            else
            {
                isVideoReady = false;
            }
        }
        SetGift();
    }
	public void notifyItemBought(string result)
	{
        // Every purchase marks the player as having bought.
        PlayerPrefs.SetInt("HaveBoughtGold", 1);

        int tag = int.Parse(result);
        // Tags below 7 pay goldShopValue[tag − 1], so tag 3 pays the third entry. Tag 7 only opens
        // the sale panel, and tags of 8 and above are gift packs.
        if (tag < 8 && tag != 7)
        {
            int num = DataManager.goldShopValue[tag - 1];
            DataManager.ChangeGoldCount(num);
            PanelGoldGet.goldValue = num;
            PanelManager.instance.EnterPanel(PanelType.GoldGet);
        }
        else if(tag == 7)
        {
            PanelManager.instance.EnterPanel(PanelType.SaleBonus);
        }
        else
        {
            // The IsBigGiftBought count indexes the gift tables and is incremented after payment.
            // The first gift uses index 0 and the second uses index 1.
            DataManager.ChangeGoldCount(DataManager.giftGoldValue[PlayerPrefs.GetInt("IsBigGiftBought")]);
            PanelManager.instance.EnterPanel(PanelType.GiftBonus);
        }

        if (tag >= 8)
        {
            // Each of the six tool types and the undo count receive the same amount.
            for (int i = 0; i < 6; i++)
            {
                DataManager.ChangeToolCount(i, DataManager.giftToolValue[PlayerPrefs.GetInt("IsBigGiftBought")]);
            }
            DataManager.ChangeUnDoCount(DataManager.giftToolValue[PlayerPrefs.GetInt("IsBigGiftBought")]);
            PlayerPrefs.SetInt("IsBigGiftBought", PlayerPrefs.GetInt("IsBigGiftBought") + 1);
        }

        // Strength shows unlimited life while under 24 hours have passed since this stamp.
        // Backdating by 18 hours leaves 6 hours, backdating by 12 leaves 12, and tag 13 gives a
        // full day.
        if (tag == 11)
        {
            PlayerPrefs.SetInt("UnLimitLife_Day", System.DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("UnLimitLife_Hour", System.DateTime.Now.Hour - 18);
            PlayerPrefs.SetInt("UnLimitLife_Minute", System.DateTime.Now.Minute);
            PlayerPrefs.SetInt("UnLimitLife_Second", System.DateTime.Now.Second);
        }
        if (tag == 12)
        {
            PlayerPrefs.SetInt("UnLimitLife_Day", System.DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("UnLimitLife_Hour", System.DateTime.Now.Hour- 12);
            PlayerPrefs.SetInt("UnLimitLife_Minute", System.DateTime.Now.Minute);
            PlayerPrefs.SetInt("UnLimitLife_Second", System.DateTime.Now.Second);
        }
        if (tag == 13)
        {
            PlayerPrefs.SetInt("UnLimitLife_Day", System.DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("UnLimitLife_Hour", System.DateTime.Now.Hour);
            PlayerPrefs.SetInt("UnLimitLife_Minute", System.DateTime.Now.Minute);
            PlayerPrefs.SetInt("UnLimitLife_Second", System.DateTime.Now.Second);
        }
        if(OnBought != null)
        {
            OnBought();
        }
    }


    public void addGold(string param)
    {
        // The panel amount is set before the panel opens; param is not read.
        PanelGoldGet.goldValue = DataManager.videoBonusGoldValue;
        DataManager.ChangeGoldCount(DataManager.videoBonusGoldValue);
        PanelManager.instance.EnterPanel(PanelType.GoldGet);
    }
}
