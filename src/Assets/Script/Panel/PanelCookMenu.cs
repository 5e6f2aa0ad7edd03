/*
 * Draws the cooking menu, with each food slot shown as unlocked or locked based on DataManager's
 * food status. Pressing a slot opens the cooking panel or the unlock panel, and the chosen index
 * is handed over through that panel's static foodIndex. GetData hooks ShowStatus to
 * PanelFoodUnlock.OnUnlockEnd, so the menu redraws after an unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCookMenu : PanelBase {

    public Image[] foodSlotImage;
    public Image[] foodNameImage;
    public Image[] foodImage;

    public Sprite[] foodSlotSprite;
    public Sprite[] foodNameSprite;
    public Sprite[] foodSprite;
    public Sprite[] foodLockSprite;


    public override void GetData()
    {
        base.GetData();
        PanelFoodUnlock.OnUnlockEnd += ShowStatus;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        ShowStatus();
        SystemPorting.OpenSmall(true);
    }

    /// <summary>
    /// First marks food i as unlocked whenever GetStageStatus returns false for its entry in
    /// unlockFoodLevel. It then uses sprite index 0 for unlocked food and 1 for locked food, and
    /// sets the name outline alpha to 0.5 or 0.
    /// </summary>
    public void ShowStatus()
    {
        //unlock food
        for (int i = 0; i < DataManager.unlockFoodLevel.Length; i++)
        {
            if (!DataManager.GetStageStatus(DataManager.unlockFoodLevel[i]))
            {
                DataManager.SetFoodStatus(i, true);
            }
        }


        for (int i = 0; i < foodSlotImage.Length; i++)
        {
            foodSlotImage[i].sprite = foodSlotSprite[DataManager.GetFoodStatus(i) ? 0 : 1];
            foodNameImage[i].sprite = foodNameSprite[DataManager.GetFoodStatus(i) ? 0 : 1];
            foodNameImage[i].GetComponentInChildren<Outline>().effectColor = new Color(foodNameImage[i].GetComponentInChildren<Outline>().effectColor.r, foodNameImage[i].GetComponentInChildren<Outline>().effectColor.g, foodNameImage[i].GetComponentInChildren<Outline>().effectColor.b, DataManager.GetFoodStatus(i) ? 0.5f : 0f);
            foodImage[i].sprite = DataManager.GetFoodStatus(i) ? foodSprite[i] : foodLockSprite[i];
        }
    }

    /// <summary>
    /// The index is the slot position, matching the order of the food arrays and DataManager's food
    /// status.
    /// </summary>
    public void FoodButton(int index)
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        if (DataManager.GetFoodStatus(index))
        {
            PanelCooking.foodIndex = index;
            PanelManager.instance.EnterPanel(PanelType.Cooking);
        }
        else
        {
            PanelFoodUnlock.foodIndex = index;
            PanelManager.instance.EnterPanel(PanelType.UnlockFood);
        }
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    /// <summary>
    /// Empty overrides, so pausing or resuming leaves this panel as it is.
    /// </summary>
    public override void OnPause()
    {
    }

    public override void OnResume()
    {
    }
}
