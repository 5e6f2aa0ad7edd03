/*
 * Shows how many undos are left, or the gold price once none remain, both read from DataManager.
 * UnDo asks GameManager to undo and then redraws, since the count may have changed.
 */
using UnityEngine.UI;
using UnityEngine;

//回朔按鈕：顯示剩餘次數，用完後顯示金幣價格
public class UI_UnDoButton : MonoBehaviour
{
    public Text countText;
    public Text priceText;

    public void Initialize()
    {
        ShowUnDo();
    }

    private void ShowUnDo()
    {
        int count = DataManager.GetUnDoCount();
        countText.gameObject.SetActive(count > 0);
        countText.text = count.ToString();
        priceText.gameObject.SetActive(count <= 0);
        priceText.text = DataManager.unDoPrice.ToString();
    }

    public void UnDo()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        GameManager.instance.UnDo();
        ShowUnDo();
    }

    public void ResetData()
    {
        countText.gameObject.SetActive(false);
        priceText.gameObject.SetActive(false);
    }
}
