/*
 * Shows progress on three daily tasks, read from PlayerPrefs and compared with fixed targets. A
 * task's collect button is enabled only when the task reached its target and its "DailyTaskBonus"
 * flag is still 0. Collect pays the gold reward, sets the flag, redraws, and opens the gold panel.
 * Visible task slots are stacked from the top, so collected tasks leave no gaps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelDailyTask : PanelBase
{
    public Text[] sliderText;
    public Image[] sliderImage;

    public Button[] collectButton;
    public Sprite[] buttonSprite;

    public GameObject[] slot;
    public Text[] bonusText;


    public override void OnEnter()
    {
        base.OnEnter();
        SystemPorting.OpenMid(true);
        ShowTask();
        SystemPorting.SendStatisticsToAndroid("daily_task_dialog_open");
    }

    void ShowTask()
    {
        for (int i = 0; i < bonusText.Length; i++)
        {
            bonusText[i].text ="x" +  DataManager.taskBonus.ToString();
        }

        // Targets and current values line up by index. Task 0 needs 10, task 1 needs 15 and task 2
        // needs 4.
        int[] completeValue = new int[] { 10, 15, 4 };
        int[] nowValue = new int[] { PlayerPrefs.GetInt("ThougthNewLevel"), PlayerPrefs.GetInt("CompleteCombo"), PlayerPrefs.GetInt("FeedFish")};
        for (int i = 0; i < sliderText.Length; i++)
        {
            sliderText[i].text = nowValue[i] + "/" + completeValue[i];
        }

        for (int i = 0; i < sliderImage.Length; i++)
        {
            // The cast to float keeps the ratio from being cut to zero. For example, 6 of 15 gives
            // 0.4.
            sliderImage[i].fillAmount = (float)nowValue[i] / completeValue[i];
        }

        // Collects only the slots that stay visible. A task that is done and already collected is
        // hidden and left out of the stacking below.
        List<GameObject> chooseSlot = new List<GameObject>();
        for (int i = 0; i < collectButton.Length; i++)
        {
            Color outlineColor = collectButton[i].GetComponentInChildren<Outline>().effectColor;
            if (nowValue[i] >= completeValue[i])
            {
                if (PlayerPrefs.GetInt("DailyTaskBonus" + i) == 0)
                {
                    collectButton[i].enabled = true;
                    collectButton[i].GetComponent<Image>().sprite = buttonSprite[1];
                    collectButton[i].GetComponentInChildren<Outline>().effectColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.5f);
                    chooseSlot.Add(slot[i]);
                    slot[i].SetActive(true);
                }
                else
                {
                    collectButton[i].enabled = false;
                    collectButton[i].GetComponent<Image>().sprite = buttonSprite[0];
                    collectButton[i].GetComponentInChildren<Outline>().effectColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0f);
                    slot[i].SetActive(false);
                }
            }
            else
            {
                collectButton[i].enabled = false;
                collectButton[i].GetComponent<Image>().sprite = buttonSprite[0];
                collectButton[i].GetComponentInChildren<Outline>().effectColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0f);
                chooseSlot.Add(slot[i]);
                slot[i].SetActive(true);
            }
        }

        for (int i = 0; i < chooseSlot.Count; i++)
        {
            // The visible slots sit at y = 150, -40 and -230, 190 units apart.
            chooseSlot[i].transform.localPosition = new Vector3(0f, (150 - i * 190), 0f);
        }
    }

    /// <summary>
    /// The flag is set before ShowTask, so the redraw already hides the collected slot. The
    /// statistics event numbers tasks from 1.
    /// </summary>
    public void Collect(int index)
    {
        AudioManager.instance.PlaySound(SoundName.GoldCollcet);
        DataManager.ChangeGoldCount(DataManager.taskBonus);
        PanelGoldGet.goldValue = DataManager.taskBonus;
        PlayerPrefs.SetInt("DailyTaskBonus" + index, 1);
        ShowTask();
        PanelManager.instance.EnterPanel(PanelType.GoldGet);
        SystemPorting.SendStatisticsToAndroid("daily_task_collect"+(index+1).ToString()+"_taped");
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
