/*
 * Offers a rewarded video: opening logs an event, and WatchVideo starts the ad, closes the panel
 * and logs the tap.
 */
using UnityEngine;

public class PanelVideo : PanelBase
{




    public override void OnEnter()
    {
        base.OnEnter(); 
		SystemPorting.SendStatisticsToAndroid("watch_video_dialog_open");
    }

    public void WatchVideo()
    {


		AudioManager.instance.PlaySound(SoundName.ButtonClick);

        SystemPorting.OpenVideoAd();//播放视频

        Exit();

        // Test mode grants gold directly through the SystemNotify object.
        if (DataManager.isTest)
        {
            GameObject.Find("SystemNotify").GetComponent<SystemNotify>().addGold(string.Empty);
        }

		SystemPorting.SendStatisticsToAndroid("watch_video_watch_taped");
    }



    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

}
