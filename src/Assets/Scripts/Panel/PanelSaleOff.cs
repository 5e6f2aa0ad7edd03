/*
 * Offer panel that shows the goldShopValue[6] amount; Buy starts purchase 7 through SystemPorting.
 */
using UnityEngine;
public class PanelSaleOff : PanelBase
{
    public ShowNumber showNumber;

    public override  void OnEnter()
    {
        SystemPorting.OpenMid(true);
        showNumber.ShowNumberValue(DataManager.goldShopValue[6]);
        base.OnEnter();
        SystemPorting.SendStatisticsToAndroid("starter_pack_dialog_open");
    }
    public  void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
    public void Buy()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        // In test mode the purchase notification goes straight to the object named SystemNotify,
        // in addition to the real purchase call that follows.
        if (DataManager.isTest)
        {
            GameObject.Find("SystemNotify").GetComponent<SystemNotify>().notifyItemBought("7");
        }
        SystemPorting.BuyItem(7);
        SystemPorting.SendStatisticsToAndroid("starter_pack_buy_taped");
    }
}
