/*
 * Shows how many of each bag material the player holds and opens the material shop for a tapped
 * slot. GetData subscribes ShowMaterialCount to PanelMaterialShop.OnBuyEnd, so counts refresh
 * after a purchase. PanelBase runs GetData only while isGetData is false, so the subscription is
 * made once per panel instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBag : PanelBase
{

    public Text[] materialCount;//materails that use for go home
    public GameObject[] materialAdd;//add materials 

    public override void GetData()
    {
        base.GetData();
        PanelMaterialShop.OnBuyEnd += ShowMaterialCount;
    }

    public override void OnEnter()
    {
        base.OnEnter();
        ShowMaterialCount();
        SystemPorting.OpenMid(true);
    }

    public void ShowMaterialCount()
    {
        for (int i = 0; i < materialCount.Length; i++)
        {
            materialCount[i].text = DataManager.GetMaterialCount(i) + "";
            // A slot shows its count text when the count is above zero and its add button
            // otherwise, never both.
            materialCount[i].gameObject.SetActive(DataManager.GetMaterialCount(i) > 0 ? true : false);
            materialAdd[i].gameObject.SetActive(DataManager.GetMaterialCount(i) <= 0 ? true : false);
        }
    }

    public void MaterialButton(int index)
    {
        PanelMaterialShop.materialIndex = index;
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.MaterialShop);
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
