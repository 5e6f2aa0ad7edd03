/*
 * Drives the lives shop. It offers a one-time free refill and then a paid one, a raise of the life
 * cap, and a period of unlimited lives, all paid for in gold. The countdown text is pushed in by
 * Strength.instance.OnTimer through ShowTimer, and ShowButton refreshes the buy button's greying,
 * the layout and the prices after each purchase attempt. State is kept in PlayerPrefs: "FreeHeart"
 * (0 means the free refill is unused), "StengthMax" (default 5, capped at 8) and the start time of
 * unlimited lives. When gold is short, the gold shop opens instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelLivesShop : PanelBase
{
    public GameObject price;
    public GameObject free;
    public Text timerText;
    public GameObject full;
    public Font[] font;
    public GameObject buyButton;
    public GameObject maxSlot;
    public GameObject unLimitSlot;
    public Text[] priceText;

    /// <summary>
    /// Subscribes ShowTimer to the life timer, so the countdown text updates while the panel
    /// exists.
    /// </summary>
    public override void GetData()
    {
        base.GetData();
        Strength.instance.OnTimer += ShowTimer;
    }

    public override void OnEnter()
    {
        SystemPorting.SendStatisticsToAndroid("buy_lives_dialog_open");
        SystemPorting.OpenSmall(true);
        base.OnEnter();
        // Shows the free badge until the free refill has been claimed, and the price badge after
        // that.
        free.SetActive(PlayerPrefs.GetInt("FreeHeart") == 0);
        price.SetActive(PlayerPrefs.GetInt("FreeHeart") != 0);
        ShowButton();
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    /// <summary>
    /// text is the countdown from the life timer. The special value "Full" hides the countdown and
    /// shows the full indicator. The saved language is tried first; otherwise the system language
    /// is used, with English for unlisted languages.
    /// </summary>
    public void ShowTimer(string text)
    {
        var strs = new[] {
            "Next life in "+text,
		    "Próxima vida en "+text,
		    "Próxima vida em "+text,
		    "الحياة القادمة في "+text,
		    "Suiv. "+text,
		    "次の人生"+text,
		    "Nächstes Leben in "+text,
		    "다음 삶의 "+text,
            "生命恢復還有"+text,
            "में अगले जीवन "+text,
            "Следующая жизнь "+text,
            "Prossima vita in "+text,
			"Kehidupan selanjutnya "+text,
			"Sonraki hayat "+text,
			"Het volgende leven in "+text,
            "Nästa liv i "+text
        };
        // Reset every time because the "Indian" case swaps in font[1].
        timerText.font = font[0];
        var languageSetting = PlayerPrefs.GetString("Language");
        switch (languageSetting)
        {
            case "English":
                timerText.text = strs[0];
                break;
            case "Spanish":
                timerText.text = strs[1];
                break;
            case "Portuguese":
                timerText.text = strs[2];
                break;
            case "Arabic":
                timerText.text = strs[3];
                break;
            case "French":
                timerText.text = strs[4];
                break;
            case "Japanese":
                timerText.text = strs[5];
                break;
            case "German":
                timerText.text = strs[6];
                break;
            case "Korean":
                timerText.text = strs[7];
                break;
            case "Chinese":
                timerText.text = strs[8];
                break;
            case "Indian":
                timerText.text = strs[9];
                timerText.font = font[1];
                break;
            case "Russian":
                timerText.text = strs[10];
                break;
            case "Italian":
                timerText.text = strs[11];
                break;
            case "Indonesian":
                timerText.text = strs[12];
                break;
            case "Turkish":
                timerText.text = strs[13];
                break;
            case "Dutch":
                timerText.text = strs[14];
                break;
            case "Swedish":
                timerText.text = strs[15];
                break;
            default:
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        timerText.text = strs[1];
                        break;

                    case SystemLanguage.Portuguese:
                        timerText.text = strs[2];
                        break;

                    case SystemLanguage.Arabic:
                        timerText.text = strs[3];
                        break;

                    case SystemLanguage.French:
                        timerText.text = strs[4];
                        break;

                    case SystemLanguage.Japanese:
                        timerText.text = strs[5];
                        break;

                    case SystemLanguage.German:
                        timerText.text = strs[6];
                        break;

                    case SystemLanguage.Korean:
                        timerText.text = strs[7];
                        break;

                    case SystemLanguage.ChineseTraditional:
                        timerText.text = strs[8];
                        break;

                    case SystemLanguage.Russian:
                        timerText.text = strs[10];
                        break;

                    case SystemLanguage.Italian:
                        timerText.text = strs[11];
                        break;

                    case SystemLanguage.Indonesian:
                        timerText.text = strs[12];
                        break;

                    case SystemLanguage.Turkish:
                        timerText.text = strs[13];
                        break;

                    case SystemLanguage.Dutch:
                        timerText.text = strs[14];
                        break;

                    case SystemLanguage.Swedish:
                        timerText.text = strs[15];
                        break;

                    default:
                        timerText.text = strs[0];
                        break;
                }
                break;
        }
        timerText.gameObject.SetActive(text != "Full");
        full.gameObject.SetActive(text == "Full");
    }

    /// <summary>
    /// Greys out every Image and Text under the buy button, including inactive ones, once lives
    /// reach the cap, and restores them to white otherwise.
    /// </summary>
    public void ShowButton()
    {
        Image[] img = buyButton.GetComponentsInChildren<Image>(true);
        Text[] text = buyButton.GetComponentsInChildren<Text>(true);
        if (DataManager.GetStrengthCount() >= DataManager.GetSteengthMax())
        {
            for (int i = 0; i < img.Length; i++)
            {
                img[i].color = Color.grey;
            }
            for (int i = 0; i < text.Length; i++)
            {
                text[i].color = Color.grey;
            }
        }
        else
        {
            for (int i = 0; i < img.Length; i++)
            {
                img[i].color = Color.white;
            }
            for (int i = 0; i < text.Length; i++)
            {
                text[i].color = Color.white;
            }
        }

        // Once the cap reaches 8, the cap-raise slot is hidden and the unlimited slot moves up
        // from y = -305 to y = -170 to fill its place.
        maxSlot.SetActive(PlayerPrefs.GetInt("StengthMax", 5) < 8);
        if (PlayerPrefs.GetInt("StengthMax", 5) >= 8)
        {
            unLimitSlot.transform.localPosition = new Vector3(0, -170, 0);
        }
        else
        {
            unLimitSlot.transform.localPosition = new Vector3(0, -305, 0);
        }

        priceText[0].text = DataManager.strengthPrice.ToString();
        priceText[1].text = DataManager.strengthMaxPrice.ToString();
        priceText[2].text = DataManager.strengthUnlimitedPrice.ToString();
    }

    public void Share()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SystemPorting.OpenShare();
    }

    /// <summary>
    /// A refill is refused at full lives. The first refill is free and every later one costs
    /// strengthPrice gold. The full cap is passed as the change in life count.
    /// </summary>
    public void Buy()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        if (DataManager.GetStrengthCount() >= DataManager.GetSteengthMax())
        {
            return;
        }
        else
        {
            if (PlayerPrefs.GetInt("FreeHeart") == 0)
            {
                // The flag is set before the refill, so the free path cannot be taken twice even
                // if the BonusGet panel is reopened.
                PlayerPrefs.SetInt("FreeHeart", 1);
                DataManager.ChangeStrengthCount(DataManager.GetSteengthMax());
                PanelBonusGet.toolIndex = 6;
                PanelBonusGet.bonusType = BonusType.Tool;
                PanelManager.instance.EnterPanel(PanelType.BonusGet);
                // Swaps the badges right away, so the next tap shows the gold price.
                free.SetActive(PlayerPrefs.GetInt("FreeHeart") == 0);
                price.SetActive(PlayerPrefs.GetInt("FreeHeart") != 0);
            }
            else
            {
                if (DataManager.GetGoldCount() >= DataManager.strengthPrice)
                {
                    SystemPorting.SendStatisticsToAndroid("buy_lives_buy1_taped");
                    DataManager.ChangeGoldCount(-DataManager.strengthPrice);
                    DataManager.ChangeStrengthCount(DataManager.GetSteengthMax());
                    PanelBonusGet.toolIndex = 6;
                    PanelBonusGet.bonusType = BonusType.Tool;
                    PanelManager.instance.EnterPanel(PanelType.BonusGet);
                }
                else
                {
                    PanelManager.instance.EnterPanel(PanelType.GoldShop);
                }
            }
        }
        ShowButton();
    }

    /// <summary>
    /// Unlike Buy, there is no full-lives check. On success it stores the local day-of-year, hour,
    /// minute and second as separate preferences, marking when unlimited lives began, and refills
    /// to the cap.
    /// </summary>
    public void BuyUnLimitLife()
    {
        if (DataManager.GetGoldCount() >= DataManager.strengthUnlimitedPrice)
        {
            SystemPorting.SendStatisticsToAndroid("buy_lives_buy3_taped");
            DataManager.ChangeGoldCount(-DataManager.strengthUnlimitedPrice);
            PanelBonusGet.toolIndex = 7;
            PanelBonusGet.bonusType = BonusType.Tool;
            PanelManager.instance.EnterPanel(PanelType.BonusGet);
            PlayerPrefs.SetInt("UnLimitLife_Day", System.DateTime.Now.DayOfYear);
            PlayerPrefs.SetInt("UnLimitLife_Hour", System.DateTime.Now.Hour);
            PlayerPrefs.SetInt("UnLimitLife_Minute", System.DateTime.Now.Minute);
            PlayerPrefs.SetInt("UnLimitLife_Second", System.DateTime.Now.Second);
            DataManager.ChangeStrengthCount(DataManager.GetSteengthMax());
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }
        ShowButton();
    }

    /// <summary>
    /// Raises the cap by one per purchase, up to 8. From the default 5, three purchases give 6, 7
    /// and 8, after which calls return right away.
    /// </summary>
    public void ButAddMaxStrength() 
    {
        if (PlayerPrefs.GetInt("StengthMax", 5) >= 8)
        {
            return;
        }
        if (DataManager.GetGoldCount() >= DataManager.strengthMaxPrice)
        {
            SystemPorting.SendStatisticsToAndroid("buy_lives_buy2_taped");
            DataManager.ChangeGoldCount(-DataManager.strengthMaxPrice);
            PanelBonusGet.toolIndex = 6;
            PanelBonusGet.bonusType = BonusType.Tool;
            PanelManager.instance.EnterPanel(PanelType.BonusGet);
            // The cap is raised first, so the refill just below uses the new maximum.
            PlayerPrefs.SetInt("StengthMax", PlayerPrefs.GetInt("StengthMax", 5) + 1);
            DataManager.ChangeStrengthCount(DataManager.GetSteengthMax());
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }
        ShowButton();
    }
}
