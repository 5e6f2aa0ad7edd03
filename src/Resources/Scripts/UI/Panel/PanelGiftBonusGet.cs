/*
 * Lists the gift's rewards. The PlayerPrefs value IsBigGiftBought, which reads 0 when unset,
 * indexes giftToolValue and giftGoldValue, so it must be a valid index into both arrays. Every
 * tool text shows the same count.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelGiftBonusGet : PanelBase
{
    public Text[] giftToolCountText;
    public Text giftGoldText;

    public override void OnEnter()
    {
        base.OnEnter();

        ShowBonus();

        AudioManager.instance.PlaySound(SoundName.BonusGet);
    }

    public void ShowBonus()
    {
        for (int i = 0; i < giftToolCountText.Length; i++)
        {
            giftToolCountText[i].text = "x" + DataManager.giftToolValue[PlayerPrefs.GetInt("IsBigGiftBought")].ToString();
        }
        giftGoldText.text = "x" + DataManager.giftGoldValue[PlayerPrefs.GetInt("IsBigGiftBought")].ToString();
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
