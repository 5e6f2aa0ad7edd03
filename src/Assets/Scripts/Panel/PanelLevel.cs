/*
 * Builds the pre-level dialog: the stage title, earned stars, target score and three booster
 * slots. OnEnter resets selections the player cannot afford, fills every display, pops the panel
 * in and starts the button wobble loops. Half a second later it may open the tool-unlock panel.
 * Booster slots 0–2 map to tool ids 3–5 in DataManager. The static isUseLevelTool array carries
 * the player's toggles between UseTool and Play. Play spends one of each selected tool and then
 * loads the play scene.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class PanelLevel : PanelBase
{
    /// <summary>
    /// Index 0 is the default font for levelText; index 1 is swapped in only for the "Indian"
    /// language setting.
    /// </summary>
    public Font[] font;
    public Text levelText;
    public GameObject[] star;
    public Text scoreText;
    public GameObject[] toolImage;
    public GameObject[] mark;
    public GameObject[] count;
    public Text[] countText;
    public GameObject[] countSlot;
    public GameObject[] toolAdd;
    public Image[] toolSlotImage;
    public Sprite[] toolSlotSprite;
    public GameObject[] toolLock;
    /// <summary>
    /// Guards Play against repeated taps. It is set true in OnEnter and cleared on the first
    /// accepted tap, and it stays false until the panel is entered again unless the lives check
    /// sends the player to the shop.
    /// </summary>
    private bool canPlay;
    /// <summary>
    /// Static, so booster selections survive closing and reopening this panel. Slot i refers to
    /// tool id i + 3.
    /// </summary>
    public static bool[] isUseLevelTool = new bool[3];


    /// <summary>
    /// Subscribes ShowAllTool to DataManager.OnToolChange, so buying a tool elsewhere (e.g. in the
    /// tool shop opened by UseTool) refreshes the slots here. OnEnter calls this only while
    /// isGetData is false.
    /// </summary>
    public override void GetData()
    {
        SystemPorting.SendStatisticsToAndroid("game_target_dialog_open");
        DataManager.OnToolChange += ShowAllTool;
        base.GetData();
    }

    public override void OnEnter()
    {
        SystemPorting.OpenSmall(true);
        // Clears the selection of any booster whose stock is zero or below, so a slot never stays
        // selected with nothing to spend.
        for (int i = 0; i < 3; i++)
        {
            if (DataManager.GetToolCount(3+i) <= 0)
            {
                isUseLevelTool[i] = false;
            }
        }
        for (int i = 0; i < particle.Length; i++)
        {
            particle[i].SetActive(false);
        }
        ShowLevel();
        ShowStar();
        ShowScore();
        ShowAllTool();
        if (!isGetData)
        {
            GetData();
        }
        if (canvas == null)
        {
            canvas = GetComponent<CanvasGroup>();
        }

        // Finishes any scale tween still running on the panel, so the pop-in below always starts
        // cleanly from zero.
        panel.DOComplete();
        panel.transform.localScale = Vector3.zero;
            // Overshoot pop 0 → 1.1 → 0.95 → 1.03 → 1, then a 0.08 s hold; the durations total 1.0
            // s. Particles are enabled only when the chain ends.
            panel.transform.DOScale(Vector3.one * 1.1f, 0.3f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
            {
                panel.transform.DOScale(Vector3.one * 0.95f, 0.28f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
                {
                    panel.transform.DOScale(Vector3.one * 1.03f, 0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
                    {
                        panel.transform.DOScale(Vector3.one * 1f, 0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
                        {
                            panel.transform.DOScale(Vector3.one * 1f, 0.08f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
                            {
                                for (int i = 0; i < particle.Length; i++)
                                {
                                    particle[i].SetActive(true);
                                }
                            });});});});});

        gameObject.SetActive(true);
        // Kills and resets each button's scale before starting a new ButtonAni loop. Button 0 gets
        // an extra 0.4 s delay so the buttons do not wobble in unison.
        for (int i = 0; i < button.Length; i++)
        {
            button[i].transform.DOKill();
            button[i].transform.localScale = new Vector3(1, 1, 1);
            StartCoroutine(ButtonAni(button[i], 1.5f, i == 0));
        }
        // Delayed so the unlock panel appears after the pop-in has begun.
        Invoke("UnLockTool", 0.5f);
        canPlay = true;
    }

    public override void OnExit()
    {
        base.OnExit();
        for (int i = 0; i < particle.Length; i++)
        {
            particle[i].SetActive(false);
        }
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    /// <summary>
    /// Picks the stage title for the saved "Language" preference and returns early on a match.
    /// Otherwise it falls back to Application.systemLanguage, where anything not listed gets s[0].
    /// </summary>
    public void ShowLevel()
    {
        string[] s = new[] {
		    "Level "+DataManager.stage,
		    "Nivel "+DataManager.stage,
		    "Nível "+DataManager.stage,
		    "مستوى "+DataManager.stage,
		    "Niveau "+DataManager.stage,
		    "レベル"+DataManager.stage,
		    "Level "+DataManager.stage,
		    "레벨 "+DataManager.stage,
		    "關卡"+DataManager.stage,
		    "स्तर "+DataManager.stage,
		    "Уровень "+DataManager.stage,
		    "Livello "+DataManager.stage,
		    "Tingkat "+DataManager.stage,
		    "seviye " + DataManager.stage,
		    "Niveau " + DataManager.stage,
		    "Nivå " + DataManager.stage
        };

        // Reset on every call because the "Indian" case replaces the font, and the Text component
        // keeps it across calls.
        levelText.font = font[0];
        var languageSetting = PlayerPrefs.GetString("Language");
        switch (languageSetting)
        {
            case "English":
                levelText.text = s[0];
                return;
            case "Spanish":
                levelText.text = s[1];
                return;
            case "Portuguese":
                levelText.text = s[2];
                return;
            case "Arabic":
                levelText.text = s[3];
                return;
            case "French":
                levelText.text = s[4];
                return;
            case "Japanese":
                levelText.text = s[5];
                return;
            case "German":
                levelText.text = s[6];
                return;
            case "Korean":
                levelText.text = s[7];
                return;
            case "Chinese":
                levelText.text = s[8];
                return;
            case "Indian":
                levelText.text = s[9];
                levelText.font = font[1];
                return;
            case "Russian":
                levelText.text = s[10];
                return;
            case "Italian":
                levelText.text = s[11];
                return;
            case "Indonesian":
                levelText.text = s[12];
                return;
            case "Turkish":
                levelText.text = s[13];
                return;
            case "Dutch":
                levelText.text = s[14];
                return;
            case "Swedish":
                levelText.text = s[15];
                return;
        }

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Spanish:
                levelText.text = s[1];
                break;

            case SystemLanguage.Portuguese:
                levelText.text = s[2];
                break;

            case SystemLanguage.Arabic:
                levelText.text = s[3];
                break;

            case SystemLanguage.French:
                levelText.text = s[4];
                break;

            case SystemLanguage.Japanese:
                levelText.text = s[5];
                break;

            case SystemLanguage.German:
                levelText.text = s[6];
                break;


            case SystemLanguage.Korean:
                levelText.text = s[7];
                break;


            case SystemLanguage.ChineseTraditional:
                levelText.text = s[8];
                break;


            case SystemLanguage.Russian:
                levelText.text = s[10];
                break;

            case SystemLanguage.Italian:
                levelText.text = s[11];
                break;

            case SystemLanguage.Indonesian:
                levelText.text = s[12];
                break;

            case SystemLanguage.Turkish:
                levelText.text = s[13];
                break;

            case SystemLanguage.Dutch:
                levelText.text = s[14];
                break;

            case SystemLanguage.Swedish:
                levelText.text = s[15];
                break;

            default:
                levelText.text = s[0];
                break;
        }
    }

    private void ShowStar()
    {
        for (int i = 0; i < star.Length; i++)
        {
            star[i].SetActive(i < DataManager.GetStageStars(DataManager.stage));
        }
    }

    /// <summary>
    /// Reads the target score from the stage's map asset. The stage number is zero-padded to three
    /// digits: 7 → "Level007", 42 → "Level042", 123 → "Level123".
    /// </summary>
    private void ShowScore()
    {
        string str = DataManager.stage.ToString();
        if (str.Length == 1)
        {
            str = "Level00" + str;
        }
        else if (str.Length == 2)
        {
            str = "Level0" + str;
        }
        else
        {
            str = "Level" + str;
        }

        TextAsset m_binary = (TextAsset)Resources.Load("Map/" + str);
        XmlDocument doc = new XmlDocument();
        // The asset text is decrypted with a fixed key before XML parsing. The
        // LevelData/targetScore node must exist and hold an integer, or the parse throws.
        string xmlStr = EncryptData.DecryptString(m_binary.text, "wwk45486");
        doc.LoadXml(xmlStr);
        XmlNode levelData = doc.SelectSingleNode("LevelData");
        XmlNode targetScore = levelData.SelectSingleNode("targetScore");
        int score = int.Parse(targetScore.InnerText);
        scoreText.text = score.ToString();
    }


    /// <summary>
    /// Refreshes one booster slot. toolIndex is 0–2 and the DataManager tool id is toolIndex + 3.
    /// </summary>
    private void ShowTool(int toolIndex)
    {
        // A true status means the tool is locked: the icon turns grey, the slot uses sprite 0 and
        // the lock icon shows.
        bool isLock = DataManager.GetToolStatus(toolIndex + 3);
        toolImage[toolIndex].GetComponent<Image>().color = isLock ? Color.grey : Color.white;
        toolSlotImage[toolIndex].sprite = toolSlotSprite[isLock ? 0 : 1];
        toolLock[toolIndex].SetActive(isLock);
        // The mark is checked before it is activated below, so the pop from 3× down to normal
        // scale, followed by a punch, plays only when a slot becomes selected, not on every
        // refresh.
        if (!isLock && isUseLevelTool[toolIndex] && !mark[toolIndex].activeSelf)
        {
            mark[toolIndex].transform.DOKill();
            mark[toolIndex].transform.localScale = Vector3.one;
            mark[toolIndex].transform.DOScale(Vector3.one*3,0.3f).SetEase(Ease.InQuad).From().Play().OnComplete(() =>
            {
                mark[toolIndex].transform.DOPunchScale(Vector3.one*0.1f, 0.5f, 10).Play();
            });
        }
        // Visibility rules: the mark needs the slot unlocked, selected and stocked. The count
        // badge needs it unlocked and unselected. The add icon appears when it is unlocked with
        // zero stock. The number shows only while unselected with nonzero stock.
        mark[toolIndex].SetActive(!isLock && isUseLevelTool[toolIndex] && DataManager.GetToolCount(toolIndex + 3) > 0);
        count[toolIndex].SetActive(!isLock && !isUseLevelTool[toolIndex]);
        toolAdd[toolIndex].SetActive(!isLock && DataManager.GetToolCount(toolIndex + 3) == 0);
        countText[toolIndex].gameObject.SetActive(!isUseLevelTool[toolIndex] && DataManager.GetToolCount(toolIndex + 3) != 0);
        countText[toolIndex].text = DataManager.GetToolCount(toolIndex + 3).ToString();
    }

    private void ShowAllTool()
    {
        for (int i = 0; i < 3; i++)
        {
            ShowTool(i);
        }
    }

    /// <summary>
    /// Tapping a locked slot does nothing. With no stock it opens the tool shop for tool id
    /// toolIndex + 3. Otherwise it toggles the slot's selection; nothing is spent until Play.
    /// </summary>
    public void UseTool(int toolIndex)
    {
        if (DataManager.GetToolStatus(toolIndex + 3))
        {
            return;
        }
        if (DataManager.GetToolCount(toolIndex + 3) <= 0)
        {
            AudioManager.instance.PlaySound(SoundName.ButtonClick);
            PanelToolShop.toolIndex = toolIndex + 3;
            PanelManager.instance.EnterPanel(PanelType.ToolShop);
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.ButtonClick);
            isUseLevelTool[toolIndex] = !isUseLevelTool[toolIndex];
            ShowTool(toolIndex);
        }
    }

    /// <summary>
    /// Needs at least one life. With none, canPlay is restored and the lives shop opens, so the
    /// player can tap again after buying.
    /// </summary>
    public void Play()
    {
        if (!canPlay)
        {
            return;
        }
        canPlay = false;
        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        if (DataManager.GetStrengthCount() <= 0)
        {
            canPlay = true;
            PanelManager.instance.EnterPanel(PanelType.LivesShop);
        }
        else
        {
            SystemPorting.SendStatisticsToAndroid("game_target_play_open");
            for (int i = 0; i < isUseLevelTool.Length; i++)
            {
                if (isUseLevelTool[i])
                {
                    // Each selected booster costs exactly one unit. The "ToolUseCount" preference
                    // adds up boosters used across all plays.
                    DataManager.ChangeToolCount(i+3,-1);
                    PlayerPrefs.SetInt("ToolUseCount",PlayerPrefs.GetInt("ToolUseCount")+1);
                    SystemPorting.SendStatisticsToAndroid("game_target_booster"+(i+1).ToString()+"_taped");
                }
            }

            Exit();
            // The delay coroutine runs on PanelManager.instance instead of this panel, so the 0.4
            // s wait goes on even if Exit disables this panel.
            PanelManager.instance.StartCoroutine(LoadScene());
        }
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(0.4f);
        SceneManager.instance.LoadScene(SceneType.Level, SceneType.Play);
    }

    /// <summary>
    /// Stages 19, 28 and 47 map to tool ids 3, 4 and 5. The unlock panel opens only while that tool
    /// is still locked.
    /// </summary>
    void UnLockTool()
    {
        if (DataManager.stage == 19)
        {
            if (DataManager.GetToolStatus(3))
            {
                PanelToolUnLock.toolIndex = 3;
                PanelManager.instance.EnterPanel(PanelType.ToolUnLock);
            }
        }
        else if (DataManager.stage == 28)
        {
            if (DataManager.GetToolStatus(4))
            {
                PanelToolUnLock.toolIndex = 4;
                PanelManager.instance.EnterPanel(PanelType.ToolUnLock);
            }
        }
        else if (DataManager.stage == 47)
        {
            if (DataManager.GetToolStatus(5))
            {
                PanelToolUnLock.toolIndex = 5;
                PanelManager.instance.EnterPanel(PanelType.ToolUnLock);
            }
        }
    }

    /// <summary>
    /// index is a tool id (3–5), hence toolImage[index - 3]. The slots are redrawn 1 s after the
    /// effect starts.
    /// </summary>
    public IEnumerator ShowUnLockAni(int index)
    {
        EffectManager.instance.ShowToolUnLockEffect(index, toolImage[index - 3].transform.position, 0.5f, 0.5f, false);
        yield return new WaitForSeconds(1f);
        ShowAllTool();
    }

    /// <summary>
    /// Squash-and-stretch with scale 0.08: (1.08, 0.96) → (0.92, 1.04) → (1.064, 0.96) → (0.936,
    /// 1.04) → (1, 1), taking 0.85 s in total.
    /// </summary>
    public IEnumerator ButtonAni(GameObject go, float time,bool isDelay)
    {
        yield return new WaitForSeconds(time+(isDelay?0.4f:0));
        float scale = 0.08f;
        go.transform.DOScale(new Vector3(1 + scale, 1 - scale / 2, 1), 0.2f).Play().OnComplete(() =>
        {
            go.transform.DOScale(new Vector3(1 - scale, 1 + scale / 2, 1), 0.2f).Play().OnComplete(() =>
            {
                go.transform.DOScale(new Vector3(1 + scale * 0.8f, 1 - scale / 2, 1), 0.15f).Play().OnComplete(() =>
                {
                    go.transform.DOScale(new Vector3(1 - scale * 0.8f, 1 + scale / 2, 1), 0.15f).Play().OnComplete(() =>
                    {
                        go.transform.DOScale(new Vector3(1, 1, 1), 0.15f).Play().OnComplete(() =>
                        {

                        });
                    });
                });
            });
        });

        // The tweens are not awaited. This 3 s wait starts with them, and the restarted coroutine
        // waits time again, so with time = 1.5 a wobble begins every 4.5 s.
        yield return new WaitForSeconds(3f);
        StartCoroutine(ButtonAni(go, time, false));
    }
}
