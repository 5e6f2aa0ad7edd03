/*
 * Shows and sells fish tank expansions. The stars, the consecutive capacity values and the price
 * for the current farm level all come from DataManager. Expand spends gold, raises capacity and
 * level by one each, and refreshes the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFarmCapacity : PanelBase
{
    public GameObject[] star;
    public Text[] capacityText;
    public Text priceText;

    private string[] priceValue = { "0", "39", "59", "79", "99", "129", "159", "199", "249", "????" };

    public override void OnEnter()
    {
        SystemPorting.SendStatisticsToAndroid("fish_tank_expend_dialog_open");
        SystemPorting.OpenSmall(true);

        base.OnEnter();

        ShowStar();
        ShowCapacity();
        ShowPrice();
    }

    public void ShowStar()
    {
        for (int i = 0; i < star.Length; i++)
        {
            // Shows capacity/10 + 1 stars; for example, a capacity of 23 lights 3 stars.
            star[i].SetActive(i < DataManager.GetFarmCapacity() / 10 + 1);
        }
    }

    public void ShowCapacity()
    {
        for (int i = 0; i < capacityText.Length; i++)
        {
            // Each text shows the capacity plus its index, so the first two read as the current
            // and the next capacity.
            capacityText[i].text = (DataManager.GetFarmCapacity() + i).ToString();
        }
    }

    public void ShowPrice()
    {
        // The farm level indexes priceValue directly, and level 0 shows "Free" instead of "0".
        priceText.text = priceValue[DataManager.GetFarmLevel()].ToString();
        if(DataManager.GetFarmLevel() == 0)
        {
            priceText.text = "Free";
        }
    }

    public void Expand()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        // Expansion stops at level 9, so int.Parse is never called on the non-numeric last entry.
        if (DataManager.GetFarmLevel() < 9)
        {
            if (DataManager.GetGoldCount() >= int.Parse(priceValue[DataManager.GetFarmLevel()]))
            {
                SystemPorting.SendStatisticsToAndroid("fish_tank_expend"+(DataManager.GetFarmCapacity()+1).ToString()+"_taped");
                DataManager.ChangeGoldCount(-int.Parse(priceValue[DataManager.GetFarmLevel()]));
                DataManager.SetFarmCapacity(1);
                DataManager.SetFarmLevel(1);
                ShowStar();
                ShowCapacity();
                FeedController.instance.AddAnimalBonus();
            }
            else
            {
                // If gold is short, the gold shop opens; the price is refreshed in both branches.
                PanelManager.instance.EnterPanel(PanelType.GoldShop);
            }
            ShowPrice();
        }
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
