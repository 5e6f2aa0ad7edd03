/*
 * Shows the hand's card count as text, with "0" after ResetData.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_HandCardCount : MonoBehaviour
{
    public Text handCount;

    public void ShowHandCount(int count)
    {
        handCount.text = count.ToString();
    }

    public void ResetData()
    {
        handCount.text = "0";
    }
}
