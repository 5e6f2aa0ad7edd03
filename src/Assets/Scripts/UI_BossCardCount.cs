/*
 * Shows a boss count as text; ResetData sets it back to "0".
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_BossCardCount : MonoBehaviour
{
    public Text bossCount;

    public void ShowBossCount(int count)
    {
        bossCount.text = count.ToString();
    }

    public void ResetData() 
    {
        bossCount.text = "0";
    }
}
