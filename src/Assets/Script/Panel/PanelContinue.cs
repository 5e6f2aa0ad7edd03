/*
 * Runs the out-of-moves dialog shown after a stage is lost. On entry it reports the loss once,
 * lays out the tools whose static counts in tool are positive, and shows either a use or a buy
 * button depending on useTool. The public static fields are read here, but only spinBonus is
 * written, and only when OnExit clears it. Use and Buy close the panel through base.OnExit, clear
 * the panel stack and then apply the tools from a GameManager coroutine. Fail can show a one-time
 * tip before closing, and a repeating invoke refreshes the spin countdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PanelContinue : PanelBase
{
    /// <summary>
    /// Incremented on every OnEnter and built into each statistics event name, so the second
    /// opening sends "out_of_move2_dialog_open". Being static, it keeps counting across panel
    /// instances.
    /// </summary>
    public static int count;
    /// <summary>
    /// When true, the use button is shown and the tool counts are not drawn. When false, the buy
    /// button is shown, priced by price.
    /// </summary>
    public static bool useTool;
    public static int price;
    /// <summary>
    /// One entry per tool slot, with indices 0 to 2 matching toolGo and toolCount. Positive entries
    /// are shown in OnEnter and applied by UseTool or BuyTool.
    /// </summary>
    public static int[] tool = new int[3] { 0, 0, 0};
    /// <summary>
    /// Any positive entry stops OnExit from starting the fail and stops Fail from showing a tip.
    /// OnExit resets every entry to zero.
    /// </summary>
    public static int[] spinBonus = new int[3] { 0, 0, 0};
    public GameObject[] toolGo;
    public ShowNumber[] toolCount;
    public Text priceText;

    public GameObject use, buy;

    /// <summary>
    /// Holds the tools made visible in the last OnEnter, in index order. It is used only to
    /// rearrange layouts of one or two tools.
    /// </summary>
    List<GameObject> showedTool;

    public GameObject spinSlot;
    /// <summary>
    /// Set by ShowSpinStatus and checked by Spin, so a greyed-out spin entry ignores presses.
    /// </summary>
    bool canEnterSpin;


    public GameObject tipMask;
    public GameObject tipSlot;
    public Text tipText;
    public Font[] font;

    public GameObject tipFoodSlot;
    public Image[] foodImage;
    public Sprite[] foodSprite;

    /// <summary>
    /// Reset to true on each OnEnter, so only the first close press of an opening can turn into a
    /// tip.
    /// </summary>
    bool isFirstExit;

    public Text timeText;



    public override void OnEnter()
    {
        count++;
        SystemPorting.SendStatisticsToAndroid("out_of_move"+count+"_dialog_open");

        // The isEndGame flag makes LoseStage run only once, even if this dialog opens several
        // times for the same game.
        if (!DataManager.isEndGame)
        {
            DataManager.isEndGame = true;
            SystemPorting.LoseStage(DataManager.stage);
        }
        base.OnEnter();
        showedTool = new List<GameObject>();
        for (int i = 0; i < tool.Length; i++)
        {
            if (tool[i] > 0)
            {
                toolGo[i].SetActive(true);
                showedTool.Add(toolGo[i]);
                if (!useTool)
                {
                    // Counts are drawn only in buy mode. In use mode the tool icons appear without
                    // numbers.
                    toolCount[i].ShowNumberValue(tool[i]);
                }
            }
            else
            {
                toolGo[i].SetActive(false);
            }
        }
        // One or two visible tools are enlarged 1.3 times and moved to fixed positions. With three
        // tools, or none, the scene layout is left as it is.
        if (showedTool.Count == 1)
        {
            showedTool[0].transform.localScale = Vector3.one * 1.3f;
            showedTool[0].transform.localPosition = new Vector3(-25f, -15f, 0f);
        }
        else if (showedTool.Count == 2)
        {
            showedTool[0].transform.localScale = Vector3.one * 1.3f;
            showedTool[1].transform.localScale = Vector3.one * 1.3f;
            showedTool[0].transform.localPosition = new Vector3(-130f, -15f, 0f);
            showedTool[1].transform.localPosition = new Vector3(80f, -15f, 0f);
        }

        priceText.text = price.ToString();

        use.SetActive(useTool);
        buy.SetActive(!useTool);

        // Cancelling first stops a reopened panel from stacking a second one-second timer on top
        // of the old one.
        CancelInvoke("ShowSpinTimer");
        InvokeRepeating("ShowSpinTimer", 0f, 1f);


        //calculate spin status
        ShowSpinStatus();

        // Each opening starts with the tip hidden and the first-close tip available again.
        isFirstExit = true;
        tipMask.SetActive(false);
    }

    /// <summary>
    /// When DataManager.GetToolStatus(1) is true, every Image and Text under spinSlot is tinted
    /// grey at 0.8 alpha and spinning is blocked. Otherwise they return to opaque white and
    /// spinning is allowed.
    /// </summary>
    void ShowSpinStatus()
    {
        Image[] image = spinSlot.GetComponentsInChildren<Image>();
        Text[] text = spinSlot.GetComponentsInChildren<Text>();
        if (DataManager.GetToolStatus(1))
        {
            canEnterSpin = false;
            for (int i = 0; i < image.Length; i++)
            {
                image[i].color = new Color(0.5f, 0.5f, 0.5f, 0.8f);
            }
            for (int i = 0; i < text.Length; i++)
            {
                text[i].color = new Color(0.5f, 0.5f, 0.5f, 0.8f);
            }
        }
        else
        {
            canEnterSpin = true;
            for (int i = 0; i < image.Length; i++)
            {
                image[i].color = new Color(1f, 1f, 1f, 1f);
            }
            for (int i = 0; i < text.Length; i++)
            {
                text[i].color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }



    /// <summary>
    /// Each spinBonus entry is checked and then cleared in the same pass, so a won bonus prevents
    /// failure only for this exit. For example, {0,2,0} skips the fail and leaves {0,0,0}, while
    /// {0,0,0} starts GameManager's Fail coroutine.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();

        bool canFail = true;

        for (int i = 0; i < spinBonus.Length; i++)
        {
            if(spinBonus[i] > 0)
            {
                canFail = false;
            }
            spinBonus[i] = 0;
        }

        //fail
        if (canFail)
        {
            GameManager.instance.StartCoroutine(GameManager.instance.Fail());
        }

    }

    /// <summary>
    /// Calls base.OnExit instead of this class's OnExit, so the spinBonus check and the fail
    /// coroutine are skipped. The coroutine is started on GameManager, not on this panel.
    /// </summary>
    public void Use()
    {
        base.OnExit();
        PanelManager.instance.panelStack.Clear();
        GameManager.instance.StartCoroutine(UseTool());
    }

    /// <summary>
    /// After half a second, each tool with a positive count has one taken from its stored count and
    /// is applied by its index.
    /// </summary>
    IEnumerator UseTool()
    {
        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlaySound(SoundName.UseTool);
        for (int i = 0; i < tool.Length; i++)
        {
            if (tool[i] > 0)
            {
                DataManager.ChangeToolCount(i, -1);
                GameManager.instance.UseTool(i);
            }
        }
    }

    /// <summary>
    /// The gold check happens at the press. On success, touch input is turned off and the panel
    /// closes. Without enough gold, the gold shop opens and this dialog stays open.
    /// </summary>
    public void Buy()
    {
        if (DataManager.GetGoldCount() >= price)
        {
            SystemPorting.SendStatisticsToAndroid("out_of_move"+count+"_play_on_taped");
            base.OnExit();
            PanelManager.instance.panelStack.Clear();
            GameManager.instance.canTouch = false;
            GameManager.instance.StartCoroutine(BuyTool());
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }
    }

    /// <summary>
    /// The price is taken from gold after the 0.5 second delay, not at the press. Tools 0 and 1 are
    /// applied only when their count is positive. Index 2 always goes to UseTool3 with its count,
    /// even when that count is zero.
    /// </summary>
    IEnumerator BuyTool()
    {
        //play effect
        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.PlaySound(SoundName.UseTool);
        DataManager.ChangeGoldCount(-price);
        for (int i = 0; i < tool.Length; i++)
        {
            if (i < 2)
            {
                if (tool[i] > 0)
                {
                    GameManager.instance.UseTool(i);
                }
            }
            else
            {
                GameManager.instance.StartCoroutine(GameManager.instance.UseTool3(tool[i], 0, 1));
            }
        }
    }

    /// <summary>
    /// Parks both tip panels at y = 800 and slides the gold tip down to y = 75 over 0.8 seconds. It
    /// then fills in a message naming how many gold cards are on the table, in the player's
    /// language. With three gold cards and English, the message reads "You only left 3 gold
    /// cards!".
    /// </summary>
    public void ShowTip()
    {
        tipFoodSlot.transform.localPosition = new Vector3(0f, 800f, 0f);
        tipSlot.transform.localPosition = new Vector3(0f, 800f, 0f);
        tipSlot.transform.DOLocalMove(new Vector3(0f, 75f, 0f), 0.8f).SetEase(Ease.OutBack).Play();

        tipMask.SetActive(true);

        string[] _gold = new string[] { "1 gold card", "1 oro tarjeta", "1 ouro cartão", "1 بطاقة ذهب ", "1 or carte", "1 ゴールド カード", "1 Gold Karte", "1 금 카드", "1 張金牌", "1 सोना कार्ड", "1 золото карта", "1 carta d'oro", "1 kartu emas", "1 altın kart", "1 gouden kaart", "1 guldkort" };

        // Counts the cards on the table whose Card component has isGold set. That count picks the
        // singular or plural wording below.
        int goldNumber = 0;
        for (int i = 0; i < GameManager.instance.tableCardList.Count; i++)
        {
            if (GameManager.instance.tableCardList[i].GetComponent<Card>().isGold)
            {
                goldNumber++;
            }
        }
        if (goldNumber == 1)
        {
            _gold = new string[] { "1 gold card", "1 oro tarjeta", "1 ouro cartão", "1 بطاقة ذهب ", "1 or carte", "1 ゴールド カード", "1 Gold Karte", "1 금 카드", "1 張金牌", "1 सोना कार्ड", "1 золото карта", "1 carta d'oro", "1 kartu emas", "1 altın kart", "1 gouden kaart", "1 guldkort" };
        }
        else
        {
            _gold = new string[] { goldNumber + " gold cards", goldNumber + " oro Tarjetas", goldNumber + " ouro Cartões", goldNumber + "بطاقات ذهب ", goldNumber + " or cartes", goldNumber + " ゴールド カード", goldNumber + " Gold Karten", goldNumber + " 금 카드", goldNumber + " 張金牌", goldNumber + " सोना पत्ते", goldNumber + " золото карты", goldNumber + " carte d'oro", goldNumber + " kartu emas", goldNumber + " altın kartlar", goldNumber + " gouden kaarten", goldNumber + " guldkort" };
        }

        // Each entry's position matches the language order used by both switches below: 0 is
        // English, 1 is Spanish, and so on up to 15, Swedish.
        string[] _tip = new string[]
        {
            string.Format("You only left {0}!", _gold[0]),
            string.Format("Solo has dejado {0}!", _gold[1]),
            string.Format("Você deixou apenas {0}!", _gold[2]),
            string.Format("لقد غادرت {0} فقط!", _gold[3]),
            string.Format("Vous ne laissiez que {0}!", _gold[4]),
            string.Format("あなたは{0}を残しました！", _gold[5]),
            string.Format("Sie haben nur noch {0}!", _gold[6]),
            string.Format("{0} 만 남았습니다.", _gold[7]),
            string.Format("你只剩下{0}了！", _gold[8]),
            string.Format("आपने केवल {0} छोड़ा है!", _gold[9]),
            string.Format("Осталось {0}!.", _gold[10]),
            string.Format("Hai lasciato solo {0}!", _gold[11]),
            string.Format("Kamu tinggalkan {0}!", _gold[12]),
            string.Format("Sen sadece gittin {0}!", _gold[13]),
            string.Format("Je bent alleen weggegaan {0}!", _gold[14]),
            string.Format("Du lämnade bara {0}!", _gold[15])
        };
        // The font is reset on every call because the Indian case switches tipText to font[1].
        tipText.font = font[0];

        switch (PlayerPrefs.GetString("Language"))
        {
            case "English":
                tipText.text = _tip[0];
                break;
            case "Spanish":
                tipText.text = _tip[1];
                break;
            case "Portuguese":
                tipText.text = _tip[2];
                break;
            case "Arabic":
                tipText.text = _tip[3];
                break;
            case "French":
                tipText.text = _tip[4];
                break;
            case "Japanese":
                tipText.text = _tip[5];
                break;
            case "German":
                tipText.text = _tip[6];
                break;
            case "Korean":
                tipText.text = _tip[7];
                break;
            case "Chinese":
                tipText.text = _tip[8];
                break;
            case "Indian":
                tipText.text = _tip[9];
                tipText.font = font[1];
                break;
            case "Russian":
                tipText.text = _tip[10];
                break;
            case "Italian":
                tipText.text = _tip[11];
                break;
            case "Indonesian":
                tipText.text = _tip[12];
                break;
            case "Turkish":
                tipText.text = _tip[13];
                break;
            case "Dutch":
                tipText.text = _tip[14];
                break;
            case "Swedish":
                tipText.text = _tip[15];
                break;
            // Used when the saved "Language" is empty or matches no case. Only the listed system
            // languages get a translation; ChineseTraditional is the only Chinese variant mapped,
            // and every other language falls back to English.
            default:
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        tipText.text = _tip[1];
                        break;
                    case SystemLanguage.Portuguese:
                        tipText.text = _tip[2];
                        break;
                    case SystemLanguage.Arabic:
                        tipText.text = _tip[3];
                        break;
                    case SystemLanguage.French:
                        tipText.text = _tip[4];
                        break;
                    case SystemLanguage.Japanese:
                        tipText.text = _tip[5];
                        break;
                    case SystemLanguage.German:
                        tipText.text = _tip[6];
                        break;
                    case SystemLanguage.Korean:
                        tipText.text = _tip[7];
                        break;
                    case SystemLanguage.ChineseTraditional:
                        tipText.text = _tip[8];
                        break;
                    case SystemLanguage.Russian:
                        tipText.text = _tip[10];
                        break;
                    case SystemLanguage.Italian:
                        tipText.text = _tip[11];
                        break;
                    case SystemLanguage.Indonesian:
                        tipText.text = _tip[12];
                        break;
                    case SystemLanguage.Turkish:
                        tipText.text = _tip[13];
                        break;
                    case SystemLanguage.Dutch:
                        tipText.text = _tip[14];
                        break;
                    case SystemLanguage.Swedish:
                        tipText.text = _tip[15];
                        break;
                    default:
                        tipText.text = _tip[0];
                        break;
                }
                break;
        }


    }


    /// <summary>
    /// Parks the gold tip off-screen and slides the food tip down to y = 70. It shows one image per
    /// collected material, up to the number of foodImage slots. Each image is centred around x =
    /// 100 with 100 units between them. With three materials, the x positions are 0, 100 and 200.
    /// </summary>
    public void ShowTipFood()
    {
        tipSlot.transform.localPosition = new Vector3(0f, 800f, 0f);
        tipFoodSlot.transform.localPosition = new Vector3(0f, 800f, 0f);
        tipFoodSlot.transform.DOLocalMove(new Vector3(0f, 70f, 0f), 0.8f).SetEase(Ease.OutBack).Play();

        tipMask.SetActive(true);

        for (int i = 0; i < foodImage.Length; i++)
        {
            if (i < GameManager.instance.materialCollect.Count)
            {
                foodImage[i].gameObject.SetActive(true);
                // Each materialCollect value is used directly as an index into foodSprite.
                foodImage[i].sprite = foodSprite[GameManager.instance.materialCollect[i]];
                foodImage[i].SetNativeSize();
                foodImage[i].transform.localPosition = new Vector3((i - (GameManager.instance.materialCollect.Count / 2f) + 0.5f) * 100f + 100f, -60f, 0f);
            }
            else
            {
                foodImage[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handles the close button. When no spin bonus was won and four or fewer cards remain, the
    /// first press shows the gold tip and a later press closes the panel. When more than four cards
    /// remain and food was collected, the first press shows the food tip instead. All other presses
    /// hide the mask and exit.
    /// </summary>
    public void Fail()
    {
        SystemPorting.SendStatisticsToAndroid("out_of_move"+count+"_close_taped");
        bool canFail = true;

        for (int i = 0; i < spinBonus.Length; i++)
        {
            if (spinBonus[i] > 0)
            {
                canFail = false;   // buy one will get power card
            }
        }
        // With four or fewer cards on a second press, the food branch is never tried, and control
        // falls through to closing.
        if (canFail && (GameManager.instance.tableCardList.Count <= 4))
        {
            if (isFirstExit)
            {
                AudioManager.instance.PlaySound(SoundName.ButtonClick);
                isFirstExit = false;
                ShowTip();
                return;
            }
        }
        else if (canFail && GameManager.instance.materialCollect.Count > 0 && isFirstExit)
        {
            AudioManager.instance.PlaySound(SoundName.ButtonClick);
            isFirstExit = false;
            ShowTipFood();
            return;
        }
        tipMask.SetActive(false);
        PanelManager.instance.ExitPanel();

    }

    /// <summary>
    /// Ignored while ShowSpinStatus has the spin entry greyed out. Otherwise it logs the tap and
    /// opens the spin panel.
    /// </summary>
    public void Spin()
    {
        if (!canEnterSpin)
            return;

        SystemPorting.SendStatisticsToAndroid("out_of_move"+count+"_win_booster_taped");

        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.Spin);
    }

    /// <summary>
    /// Runs every second from OnEnter and always shows the timer text. The text is updated only
    /// when "FreeSpin" is 0. The elapsed "SpinSecond" value is capped at 3600, which also sets
    /// "CanSpin", and the remaining time is shown as HH:MM:SS. For example, 1000 elapsed seconds
    /// leaves 2600, shown as 00:43:20.
    /// </summary>
    public void ShowSpinTimer()
    {

        timeText.gameObject.SetActive(true);
        //spin show timer
        if (PlayerPrefs.GetInt("FreeSpin") == 0)
        {
            int secondUnti = PlayerPrefs.GetInt("SpinSecond");
            if (secondUnti >= 3600)
            {
                secondUnti = 3600;
                PlayerPrefs.SetInt("CanSpin", 1);
            }
            secondUnti = 3600 - secondUnti;
            timeText.text = (secondUnti / 3600).ToString("D2") + ":" + (secondUnti % 3600 / 60).ToString("D2") + ":" + (secondUnti % 60).ToString("D2");
        }
    }
}
