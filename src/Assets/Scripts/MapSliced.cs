/*
 * Numbers the level buttons on one map page and marks the current stage. SetLevelButton runs on
 * each enable and after ChangeButton shifts the page index: it finds the current stage, gives each
 * child LevelButton a stage number, hides numbers past LevelButtonManager.levelCount, and moves
 * the shared light and ani objects onto the current button. The light glides over from the
 * previous button, then shows its first child effect. Unless the stage is listed in
 * DataManager.hardLevel, it also swaps the button image for ani.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapSliced : MonoBehaviour
{
    LevelButton[] levelButton;
    public int index, buttonCount;
    public GameObject light, ani;
    bool isFirst = true;

    void OnEnable()
    {
        SetLevelButton();
    }

    public void SetLevelButton()
    {
        int currentIndex = 1;
        // The current stage is the highest-numbered stage for which GetStageStatus is false, found
        // by scanning down from levelCount; it stays 1 if no stage is false.
        for (int i = LevelButtonManager.levelCount; i > 0; i--)
        {
            if (!DataManager.GetStageStatus(i))
            {
                currentIndex = i;
                break;
            }
        }
        // Includes inactive children so that buttons hidden on an earlier page can be renumbered
        // and shown again.
        levelButton = GetComponentsInChildren<LevelButton>(true);
        for (int i = 0; i < levelButton.Length; i++)
        {
            ani.SetActive(false);
            // For example, index 1, buttonCount 0 and i 2 give 1*61+0+2+1 = 64.
            levelButton[i].index = index * 61 + buttonCount + i + 1;
            levelButton[i].GetComponent<Image>().enabled = true;
            levelButton[i].gameObject.SetActive(levelButton[i].index <= LevelButtonManager.levelCount);
            if (levelButton[i].index < 0) levelButton[i].index = 0;
            levelButton[i].ShowStatus();
            if (levelButton[i].index == currentIndex)
            {
                // The light is first parented to the previous button at its centre and then to
                // this one with its world position kept, so the local move below slides it from
                // the previous button to this one.
                if (i > 0 && light.transform.parent != levelButton[i].transform)
                {
                    light.transform.SetParent(levelButton[i - 1].transform);
                    light.transform.localPosition = Vector3.zero;
                }
                light.SetActive(true);
                light.transform.SetParent(levelButton[i].transform);
                light.transform.localScale = Vector3.one;
                ani.transform.SetParent(levelButton[i].transform);
                ani.transform.localPosition = new Vector3(-0.6f, -9.9f, 0);
                ani.transform.localScale = Vector3.one;
                ani.transform.SetAsFirstSibling();
                GameObject effect = light.transform.GetChild(0).gameObject;
                effect.SetActive(false);
                Image iamge = levelButton[i].GetComponent<Image>();
                bool isHardLevel = false;
                for (int t = 0; t < DataManager.hardLevel.Length; t++)
                {
                    if (levelButton[i].index == DataManager.hardLevel[t])
                    {
                        isHardLevel = true;
                        break;
                    }
                }
                // Kills any move still running so that repeated refreshes never stack tweens on
                // the light.
                light.transform.DOKill();
                light.transform.DOLocalMove(Vector3.zero, 1).Play().SetDelay(0.8f).OnComplete(delegate()
                {
                    effect.SetActive(true);
                    if (!isHardLevel)
                    {
                        ani.transform.SetParent(iamge.transform);
                        ani.transform.localPosition = new Vector3(-0.6f, -9.9f, 0);
                        ani.transform.localScale = Vector3.one;
                        ani.transform.SetAsFirstSibling();
                        ani.SetActive(true);
                        iamge.enabled = false;
                    }
                });
            }
            else
            {
                // Hides the light only when it sits on a button that is no longer the current one.
                if (light.transform.parent == levelButton[i].transform)
                    light.SetActive(false);

            }
        }
    }

    public void ChangeButton(int x)
    {
        index += x;
        SetLevelButton();
    }
}
