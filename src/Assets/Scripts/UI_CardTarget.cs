/*
 * Builds and animates the row of level target slots. Index 0 is a combo slot used only when
 * targetCombo is above 0; scoring slots start at index 2 in that case, otherwise at index 1.
 * Initialize appends the slots in use to the parallel slot, card and mark lists, gives the first
 * blueCardCount scoring cards the second sprite, and pops the cards in after a one-second wait.
 * ShowMark, ShowBlue and ShowTargetCombo then toggle marks and update the combo text, and
 * ResetData must empty the lists before Initialize runs again.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_CardTarget : MonoBehaviour
{
    public GameObject[] targetSlot;
    public GameObject[] targetCard;
    public GameObject[] targetMark;
    private Vector3[] fishOriginalPos;
    private Vector3[] fishOriginalScale;

    public Sprite[] cardSprite;

    private List<GameObject> targetSlotList = new List<GameObject>();
    private List<GameObject> targetCardList = new List<GameObject>();
    private List<GameObject> targetMarkList = new List<GameObject>();

    public Text targetComboText;

    /// <summary>
    /// This is a coroutine. targetLength is widened by blueCardCount, so with a combo target the
    /// arrays need targetLength+blueCardCount+2 entries. For example, combo 3, length 2 and blue 1
    /// list slots 0, 2, 3 and 4.
    /// </summary>
    public IEnumerator Initialize(int targetCombo, int targetLength)
    {
        targetLength += GameManager.instance.blueCardCount;
        for (int i = 0; i < targetCard.Length; i++)
        {
            targetCard[i].SetActive(false);
            targetMark[i].SetActive(false);
        }
        if (targetCombo > 0)
        {
            targetSlot[0].SetActive(true);//显示连击槽位
            targetSlot[1].SetActive(false);
            targetSlotList.Add(targetSlot[0]);
            targetCardList.Add(targetCard[0]);
            targetMarkList.Add(targetMark[0]);
            for (int i = 0; i < targetLength; i++)
            {
                targetSlotList.Add(targetSlot[i + 2]);//放取分目标槽位，槽位数等于获得卡牌次数
                targetCardList.Add(targetCard[i + 2]);
                targetMarkList.Add(targetMark[i + 2]);
            }
        }
        else
        {
            targetSlot[1].SetActive(true);
            targetSlot[0].SetActive(false);
            for (int i = 0; i < targetLength; i++)
            {
                targetSlotList.Add(targetSlot[i + 1]);//放取分目标槽位，槽位数等于获得卡牌次数
                targetCardList.Add(targetCard[i + 1]);
                targetMarkList.Add(targetMark[i + 1]);
            }
        }
        // Every card except the combo card starts with cardSprite[0]; the blue ones are
        // overwritten below.
        for (int i = 1; i < targetCard.Length; i++)
        {
            targetCard[i].GetComponent<Image>().sprite = cardSprite[0];
        }
        if (GameManager.instance.blueCardCount > 0)
        {
            for (int i = 1; i <= GameManager.instance.blueCardCount; i++)
            {
                // With a combo target and blueCardCount 2, the blue cards are 2 and 3; without
                // one, they are 1 and 2.
                targetCard[targetCombo > 0 ? i + 1 : i].GetComponent<Image>().sprite = cardSprite[1];//有连击槽位时取分目标从槽位2开始
            }
        }
        // The cards stay hidden for one second before popping in.
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < targetCardList.Count; i++)
        {
            targetCardList[i].SetActive(true);
            Tween ani1 = targetCardList[i].transform.DORotate(new Vector3(0, 0, 360f), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad);
            // From() makes each card grow from zero to its current scale while it spins 360
            // degrees.
            Tween ani2 = targetCardList[i].transform.DOScale(Vector3.zero, 0.5f).From();
            ani1.Play();
            ani2.Play();
        }
        ShowTargetCombo();
    }

    /// <summary>
    /// index is 1-based among the non-blue targets and is shifted past the blue ones. Without a
    /// combo slot the list has no combo entry, so index-1 is used. For example, with blueCardCount
    /// 1 and index 1, the combo case uses entry 2 (slot 3) and the other case uses entry 1 (slot
    /// 2).
    /// </summary>
    public void ShowMark(int index, bool isShow)
    {
        index += GameManager.instance.blueCardCount;
        if (isShow)
        {
            if (GameManager.instance.targetCombo > 0)
            {
                // The mark starts at triple size, shrinks to normal over 0.3 seconds, then gets a
                // small punch.
                targetMarkList[index].transform.localScale = Vector3.one * 3;
                targetMarkList[index].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).Play().OnComplete(() =>
                {
                    targetMarkList[index].transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 10, 1).Play();
                });
                targetMarkList[index].SetActive(true);
            }
            else
            {
                targetMarkList[index - 1].transform.localScale = Vector3.one * 3;
                targetMarkList[index - 1].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).Play().OnComplete(() =>
                {
                    targetMarkList[index - 1].transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 10, 1).Play();
                });
                targetMarkList[index - 1].SetActive(true);
            }
        }
        else
        {
            if (GameManager.instance.targetCombo > 0)
            {
                targetMarkList[index].SetActive(false);
            }
            else
            {
                targetMarkList[index - 1].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Uses the same mark animation for blue targets, with index 1-based among them and not
    /// shifted; indexes above blueCardCount are ignored. Index 1 maps to slot 2 with a combo
    /// target, and to slot 1 without one.
    /// </summary>
    public void ShowBlue(int index, bool isShow) 
    {
        if(index > GameManager.instance.blueCardCount)
        {
            return;
        }
        if (isShow)
        {
            if (GameManager.instance.targetCombo > 0)
            {
                targetMarkList[index].transform.localScale = Vector3.one * 3;
                targetMarkList[index].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).Play().OnComplete(() =>
                {
                    targetMarkList[index].transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 10, 1).Play();
                });
                targetMarkList[index].SetActive(true);
            }
            else
            {
                targetMarkList[index - 1].transform.localScale = Vector3.one * 3;
                targetMarkList[index - 1].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).Play().OnComplete(() =>
                {
                    targetMarkList[index - 1].transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 10, 1).Play();
                });
                targetMarkList[index - 1].SetActive(true);
            }
        }
        else
        {
            if (GameManager.instance.targetCombo > 0)
            {
                targetMarkList[index].SetActive(false);
            }
            else
            {
                targetMarkList[index - 1].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing without a combo target. Once currentTargetCombo reaches targetCombo, the text
    /// shows that value and mark 0 pops in, and the activeSelf check stops it from replaying.
    /// Otherwise the text shows currentCombo and mark 0 is hidden.
    /// </summary>
    public void ShowTargetCombo()
    {
        if (GameManager.instance.targetCombo > 0)
        {
            if (GameManager.instance.currentTargetCombo >= GameManager.instance.targetCombo)
            {
                targetComboText.text = GameManager.instance.currentTargetCombo + "/" + GameManager.instance.targetCombo;
                if (!targetMark[0].activeSelf)
                {
                    targetMark[0].transform.localScale = Vector3.one * 3;
                    targetMark[0].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).Play().OnComplete(() =>
                    {
                        targetMark[0].transform.DOPunchScale(Vector3.one * 0.1f, 0.5f, 10, 1).Play();
                    });
                    targetMark[0].SetActive(true);
                }
            }
            else
            {
                targetComboText.text = GameManager.instance.currentCombo + "/" + GameManager.instance.targetCombo;
                if (targetMark[0].activeSelf)
                {
                    targetMark[0].SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Leaves slot visibility for the next Initialize to set.
    /// </summary>
    public void ResetData()
    {
        targetSlotList.Clear();
        targetCardList.Clear();
        targetMarkList.Clear();
        for (int i = 0; i < targetCard.Length; i++)
        {
            targetCard[i].SetActive(false);
            targetMark[i].SetActive(false);
        }
        targetComboText.text = "0/0";
    }
}
