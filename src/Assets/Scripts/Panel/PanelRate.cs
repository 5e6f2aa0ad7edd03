/*
 * Rating prompt. Every choice closes it and logs a statistics event; only the five-star choice
 * saves Rate as 1 and calls SystemPorting.Open5Star.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelRate : PanelBase
{
    public GameObject exitButton;

    public  override void OnEnter()
    {
        SystemPorting.SendStatisticsToAndroid("rate_dialog_open");
        base.OnEnter();
        // The close button is hidden while DataManager.stage is 54, leaving only the star choices.
        exitButton.SetActive(DataManager.stage != 54);
    }
    public  void Exit()
    {
        SystemPorting.SendStatisticsToAndroid("rate_close_taped");
        PanelManager.instance.ExitPanel();
    }
    public void Star1_4()
    {
        SystemPorting.SendStatisticsToAndroid("rate_1_4star_taped");
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.ExitPanel();
    }
    public void Star5()
    {
        SystemPorting.SendStatisticsToAndroid("rate_5star_taped");
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PlayerPrefs.SetInt("Rate", 1);
        SystemPorting.Open5Star();
        PanelManager.instance.ExitPanel();
    }
}
