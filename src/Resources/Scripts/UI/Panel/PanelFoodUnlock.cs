/*
 * Shows the food selected by the static foodIndex, which the caller sets before opening, together
 * with its price. UnLock deducts the price, marks the food unlocked, fires OnUnlockEnd and closes
 * the panel. If gold is short, it opens the gold shop instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFoodUnlock : PanelBase
{
    public Image foodImage;
    public Sprite[] foodSprite;
    public Text priceText;

    //static value
    public static int foodIndex;

    /// <summary>
    /// Static callback, invoked only after a successful purchase; a null value is skipped.
    /// </summary>
    public static System.Action OnUnlockEnd;

    public override void OnEnter()
    {
        base.OnEnter();

        ShowFood();
        SystemPorting.OpenMid(true);
    }

    public void ShowFood()
    {
        foodImage.sprite = foodSprite[foodIndex];
        foodImage.SetNativeSize();

        priceText.text = DataManager.foodPrice[foodIndex].ToString();
    }

    public void UnLock()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        if (DataManager.GetGoldCount() >= DataManager.foodPrice[foodIndex])
        {
            DataManager.ChangeGoldCount(-DataManager.foodPrice[foodIndex]);
            DataManager.SetFoodStatus(foodIndex, true);
            if(OnUnlockEnd != null)
            {
                OnUnlockEnd();
            }
            Exit();
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
