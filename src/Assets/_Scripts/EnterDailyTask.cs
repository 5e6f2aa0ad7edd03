/*
 * On enable, shows a tip dot and a looping pulse when any daily counter has reached its goal while
 * its DailyTaskBonus flag is still 0. The button stops the pulse, hides the dot and opens the
 * daily task panel.
 */
using UnityEngine;
using DG.Tweening;

public class EnterDailyTask : MonoBehaviour {
    public GameObject tipPoint;
    void OnEnable()
    {
        ShowTip();
    }
    private void ShowTip()
    {
        tipPoint.SetActive(false);
        bool showTip = false;
        // Goals pair with counters by position: counter i needs getTask[i] and checks the flag
        // DailyTaskBonus plus i.
        int[] getTask = { 10, 15, 4};
        int[] taskArray = { PlayerPrefs.GetInt("ThougthNewLevel"), PlayerPrefs.GetInt("CompleteCombo"), PlayerPrefs.GetInt("FeedFish")};
        for (int i = 0; i < taskArray.Length; i++)
        {
            if (taskArray[i] >= getTask[i] && PlayerPrefs.GetInt("DailyTaskBonus" + i) == 0)
                showTip = true;
        }
        if (showTip)
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            tipPoint.SetActive(true);
            transform.DOScale(Vector3.one * 1.1f, 0.5f).Play().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuad);
        }
    }

    public void EnterButton()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        tipPoint.SetActive(false);
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.DailyTask);
    }
}
