/*
 * Shows the rewards in cookBonus and credits them on every entry. Index 0 is strength, index 1 is
 * gold, and indices 2 to 7 add to tool counts 0 to 5. Slots with a zero amount are hidden, and the
 * array is not cleared here.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelCookingBonus : PanelBase
{
    /// <summary>
    /// Eight reward entries, matching the slot and count arrays in the same order.
    /// </summary>
    public static int[] cookBonus = new int[8];

    public GameObject[] slot;
    public Text[] count;

    public override void OnEnter()
    {
        base.OnEnter();
        ShowBonus();
        SystemPorting.OpenMid(true);
    }

    void ShowBonus()
    {
        for (int i = 0; i < cookBonus.Length; i++)
        {
            slot[i].SetActive(cookBonus[i] > 0);
            count[i].text = "x" + cookBonus[i].ToString();

            if (i == 0)
            {
                DataManager.ChangeStrengthCount(cookBonus[i]);
            }
            else if (i == 1)
            {
                DataManager.ChangeGoldCount(cookBonus[i]);
            }
            else
            {
                DataManager.ChangeToolCount(i - 2, cookBonus[i]);
            }
        }
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
