/*
 * Shows the bonus contents and grants them on close: the gold amount at goldShopValue[6] and 2 of
 * tool 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelSaleBonus : PanelBase
{
    public Text[] count;

    public override void OnEnter()
    {
        base.OnEnter();
        SystemPorting.OpenMid(true);
        ShowBonus();
    }

    private void ShowBonus()
    {
        count[0].text = "x" + DataManager.goldShopValue[6];
        count[1].text = "x" + 2;
    }

    public override void OnExit()
    {
        base.OnExit();
        // Granted on every exit, whatever closes the panel; the amounts match those shown by
        // ShowBonus.
        DataManager.ChangeGoldCount(DataManager.goldShopValue[6]);
        DataManager.ChangeToolCount(0, 2);
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
