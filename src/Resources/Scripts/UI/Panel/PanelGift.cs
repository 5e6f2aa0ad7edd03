/*
 * Offers a video reward. Watch closes the panel and hides it at once at full scale, then requests
 * a video ad; in test mode it grants gold directly through SystemNotify.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PanelGift : PanelBase
{
    
    public override void OnEnter()
    {
        SystemPorting.OpenMid(true);
        base.OnEnter();
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    public void Watch()
    {

        Exit();

        // Kills the panel's tweens without completing them, so the scale reset and the
        // deactivation are not undone by a running exit animation.
        panel.DOKill(false);
        gameObject.SetActive(false);
        panel.transform.localScale = Vector3.one;

        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        if(DataManager.isTest)
            GameObject.Find("SystemNotify").GetComponent<SystemNotify>().addGold(string.Empty);

        SystemPorting.OpenVideoAd();
    }

}
