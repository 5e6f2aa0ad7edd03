/*
 * Shows the combo count for one second. ShowCombo first clears any earlier display. A positive
 * count is then written, with the bonus mark shown if allowed, and the counter pops from 1.5× to
 * normal size. The timer, or a direct call, ends the display through ResetData.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class UI_Combo : MonoBehaviour
{
    public GameObject comboGo;
    public Text comboText;
    public GameObject bonus;

    //顯示連擊一秒
    public void ShowCombo(int value, bool canBonus)
    {
        ResetData();
        if (value <= 0)
        {
            return;
        }
        comboText.text = value.ToString();
        bonus.SetActive(canBonus);
        comboGo.SetActive(true);
        comboGo.transform.DOKill();
        comboGo.transform.localScale = Vector3.one * 1.5f;
        comboGo.transform.DOScale(Vector3.one, 0.2f).Play();
        Invoke("ResetData", 1f);
    }

    public void ResetData()
    {
        CancelInvoke("ResetData");
        comboGo.SetActive(false);
        bonus.SetActive(false);
    }
}
