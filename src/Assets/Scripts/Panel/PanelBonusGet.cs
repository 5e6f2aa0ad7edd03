/*
 * Pops up a reward icon for a tool, food or material, chosen by the static bonusType and toolIndex
 * set before entry, and closes itself after two seconds. On exit it searches for a cooking order
 * that the rewarded food completes. If it finds one, it marks the order and opens the cooking
 * bonus panel once the shrink tween has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PanelBonusGet : PanelBase
{

    public GameObject[] toolLight;
    public Image toolImage;
    public Sprite[] toolSprite;
    public Sprite[] foodSprite;
    public Sprite[] materialSprite;

    public static int toolIndex = 0;
    public static BonusType bonusType = BonusType.Tool;
    private bool getCookBonus = false;

    public override void GetData()
    {
        // The endless 4-second light spin is started here rather than in OnEnter, so it is created
        // once instead of stacking on every entry.
        base.GetData();
        //let light rotate
        toolLight[1].transform.DOLocalRotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).Play();
    }

    public override void OnEnter()
    {
        AudioManager.instance.PlaySound(SoundName.BonusGet);
        // Light 0 shows for food, light 1 (the spinning one) for tools and materials.
        toolLight[0].SetActive(bonusType == BonusType.Food ? true : false);
        toolLight[1].SetActive(!(bonusType == BonusType.Food) ? true : false);
        switch (bonusType)
        {
            case BonusType.Tool:
                toolImage.sprite = toolSprite[toolIndex];
                break;
            case BonusType.Food:
                toolImage.sprite = foodSprite[toolIndex];
                break;
            case BonusType.Material:
                toolImage.sprite = materialSprite[toolIndex];
                break;
        }
        toolImage.SetNativeSize();
        base.OnEnter();
        // Invoke finds Exit by name, so renaming that method would silently stop the auto-close.
        Invoke("Exit", 2f);
    }

    void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    public override void OnExit()
    {
        int orderIndex = 0;
        List<CookMenuType> list = new List<CookMenuType>();
        for (int i = 0; i < LevelButtonManager.levelCount; i++)
        {
            // Only stages with a cookOrder entry and a false stage status are checked. The first
            // unfinished order matching the food wins, so at most one order is rewarded per exit.
            if (DataManager.cookOrder.ContainsKey(i) && DataManager.GetStageStatus(i) == false)
            {
                if (bonusType == BonusType.Food && DataManager.cookOrder[i] == (CookMenuType)toolIndex && !DataManager.GetOrderStatus(i))
                {
                    getCookBonus = true;
                    orderIndex = i;
                    PanelCookingBonus.cookBonus = DataManager.cookOrderBonus[i];
                    break;
                }
            }
        }
        // base.OnExit is not called, so no click sound plays and the entry tween is not killed
        // first.
        panel.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).Play().OnComplete(delegate
        {
            panel.transform.localScale = Vector3.one;
            gameObject.SetActive(false);
            if (bonusType == BonusType.Food && getCookBonus)
            {
                // The order is marked done only after the panel has hidden, and the flag is
                // cleared so the next exit starts fresh.
                DataManager.SetOrderStatus(orderIndex, true);
                getCookBonus = false;
                PanelManager.instance.EnterPanel(PanelType.CookingBonus);
            }
        });
        for (int i = 0; i < sequence.Length; i++)
        {
            sequence[i].Complete();
        }
    }
}
