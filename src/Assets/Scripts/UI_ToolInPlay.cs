/*
 * Shows the three in-play tools and spends them. Each tool is drawn from DataManager's lock status
 * and count. Awake hooks ShowAllTool to DataManager.OnToolChange, so every tool change redraws all
 * three. UseTool ignores a locked tool, opens the tool shop when none are left, and otherwise
 * spends one, opens the use tip and tells GameManager. Both animation coroutines play the unlock
 * effect at the tool's image, wait one second and redraw. The arrays need at least three entries.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

//遊戲中的道具0-2
public class UI_ToolInPlay : MonoBehaviour
{
    public Image[] toolImage;
    public GameObject[] toolLock;
    public GameObject[] toolAdd;
    public Text[] countText;

    void Awake()
    {
        DataManager.OnToolChange += ShowAllTool;
    }

    public void Initialize()
    {
        ShowAllTool();
    }

    private void ShowTool(int toolIndex)
    {
        // True means locked: a grey image and the lock icon. Unlocked shows the add sign at count
        // 0, otherwise the count.
        bool isLock = DataManager.GetToolStatus(toolIndex);
        int count = DataManager.GetToolCount(toolIndex);
        toolImage[toolIndex].color = isLock ? Color.grey : Color.white;
        toolLock[toolIndex].SetActive(isLock);
        toolAdd[toolIndex].SetActive(!isLock && count == 0);
        countText[toolIndex].gameObject.SetActive(!isLock && count > 0);
        countText[toolIndex].text = count.ToString();
    }

    private void ShowAllTool()
    {
        for (int i = 0; i < 3; i++)
        {
            ShowTool(i);
        }
    }

    public void UseTool(int toolIndex)
    {
        if (DataManager.GetToolStatus(toolIndex))
        {
            return;
        }
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        if (DataManager.GetToolCount(toolIndex) <= 0)
        {
            // Set before the panel is entered, so the index is in place for it.
            PanelToolShop2.toolIndex = toolIndex;
            PanelManager.instance.EnterPanel(PanelType.ToolShop2);
        }
        else
        {
            DataManager.ChangeToolCount(toolIndex, -1);
            PanelToolUseTip.toolIndex = toolIndex;
            PanelManager.instance.EnterPanel(PanelType.ToolUseTip);
            GameManager.instance.UseTool(toolIndex);
        }
    }

    public IEnumerator ShowBuyToolAni(int toolIndex)
    {
        return ShowUnLockAni(toolIndex);
    }

    public IEnumerator ShowUnLockAni(int toolIndex)
    {
        EffectManager.instance.ShowToolUnLockEffect(toolIndex, toolImage[toolIndex].transform.position, 0.5f, 0.5f, false);
        yield return new WaitForSeconds(1f);
        ShowAllTool();
    }

    public void ResetData()
    {
        // Stopping coroutines keeps a pending unlock redraw from undoing this reset.
        StopAllCoroutines();
        for (int i = 0; i < 3; i++)
        {
            toolLock[i].SetActive(false);
            toolAdd[i].SetActive(false);
            countText[i].gameObject.SetActive(false);
        }
    }
}
