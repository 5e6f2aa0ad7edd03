/*
 * Shows the recipe for the food chosen in the static foodIndex. The recipe's material list is
 * grouped into distinct types with needed counts, and up to six slots show how many are owned
 * against how many are needed, along with the gold cost of any shortfall. The cook button is
 * enabled only when every need is met. BuyMaterial pays for exactly the missing amount and
 * redraws, and Cooking spends the materials and starts the animation coroutine on PanelManager.
 * materialType and materialCount are parallel lists, rebuilt by ShowMaterial and indexed by slot
 * everywhere else.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class PanelCooking : PanelBase
{
    public static int foodIndex;

    public Image foodImage;
    public Sprite[] foodSprite;

    public Image[] slotImage;
    public Sprite[] slotSprite;

    public Image[] materialImage;
    public Sprite[] materialSprite;
    public Text[] materialCountText;
    public Color[] color;

    public Button[] buyButton;
    public Text[] priceText;

    public Button cookingButton;

    /// <summary>
    /// Parallel lists: entry j of materialCount is the number of materialType[j] that the recipe
    /// needs.
    /// </summary>
    List<CookMaterial> materialType = new List<CookMaterial>();
    List<int> materialCount = new List<int>();

    /// <summary>
    /// Cleared on every ShowMaterial; this class never sets it to true.
    /// </summary>
    public static bool completedOrder;

    public GameObject materialEffect;
    public Transform targetPos;
    public CookingAni cookingAni;


    public override void OnEnter()
    {
        base.OnEnter();
        ShowMaterial();
    }

    public void ShowMaterial()
    {
        completedOrder = false;
        foodImage.sprite = foodSprite[foodIndex];
        foodImage.SetNativeSize();
        // A recipe may list a material more than once. For example, [A, B, A] becomes types [A, B]
        // with counts [2, 1].
        List<CookMaterial> get = DataManager.cookFood[(CookMenuType)foodIndex];

        materialType = new List<CookMaterial>();
        materialCount = new List<int>();

        for (int i = 0; i < get.Count; i++)
        {
            if (materialType.Contains(get[i]))
            {
                for (int j = 0; j < materialType.Count; j++)
                {
                    if (materialType[j] == get[i])
                    {
                        materialCount[j]++;
                    }
                }
            }
            else
            {
                materialType.Add(get[i]);
                materialCount.Add(1);
            }
        }

        // Six fixed slots, so slotImage and the other per-slot arrays need at least six entries.
        // Slots past the number of types are hidden.
        for (int i = 0; i < 6; i++)
        {
            if (i < materialType.Count)
            {
                slotImage[i].gameObject.SetActive(true);
                // Owned at least as many as needed: normal slot sprite, first text colour, and no
                // buy button.
                if (DataManager.GetMaterialCount((int)materialType[i]) >= materialCount[i])
                {
                    slotImage[i].sprite = slotSprite[0];
                    materialImage[i].sprite = materialSprite[(int)materialType[i]];
                    materialImage[i].gameObject.SetActive(true);
                    materialCountText[i].text = DataManager.GetMaterialCount((int)materialType[i]).ToString() + "/" + materialCount[i];
                    materialCountText[i].color = color[0];
                    buyButton[i].gameObject.SetActive(false);
                }
                else
                {
                    slotImage[i].sprite = slotSprite[1];
                    materialImage[i].sprite = materialSprite[(int)materialType[i]];
                    materialImage[i].gameObject.SetActive(true);
                    materialCountText[i].text = DataManager.GetMaterialCount((int)materialType[i]).ToString() + "/" + materialCount[i];
                    materialCountText[i].color = color[1];
                    buyButton[i].gameObject.SetActive(true);
                    // The cost is the unit price times the shortfall. With a price of 5, a need of
                    // 3 and 1 owned, the cost is 10.
                    priceText[i].text = (DataManager.materialPrice[(int)materialType[i]] * (materialCount[i] - DataManager.GetMaterialCount((int)materialType[i]))).ToString();
                }
                materialImage[i].SetNativeSize();
            }
            else
            {
                slotImage[i].gameObject.SetActive(false);
            }
        }

        ShowCookingButtonStatus();

    }

    /// <summary>
    /// Checks the same six slots as ShowMaterial. Turning off the Button component blocks clicks,
    /// and the grey tint shows that state.
    /// </summary>
    public void ShowCookingButtonStatus()
    {
        bool canCook = true;
        for (int i = 0; i < 6; i++)
        {
            if (i < materialCount.Count)
            {
                if (DataManager.GetMaterialCount((int)materialType[i]) < materialCount[i])
                {
                    canCook = false;
                }
            }
        }

        if (canCook)
        {
            cookingButton.enabled = true;
            cookingButton.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            cookingButton.GetComponentInChildren<Text>().color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            cookingButton.enabled = false;
            cookingButton.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            cookingButton.GetComponentInChildren<Text>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
        }
    }

    /// <summary>
    /// The index is a slot index into the parallel lists. With enough gold, it adds exactly the
    /// shortfall, so the owned count equals the need, and then redraws. Otherwise it opens the gold
    /// shop and changes nothing.
    /// </summary>
    public void BuyMaterial(int index)
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        if (DataManager.GetGoldCount() >= DataManager.materialPrice[(int)materialType[index]] * (materialCount[index] - DataManager.GetMaterialCount((int)materialType[index])))
        {
            DataManager.ChangeGoldCount(-DataManager.materialPrice[(int)materialType[index]] * (materialCount[index] - DataManager.GetMaterialCount((int)materialType[index])));
            DataManager.ChangeMaterialCount((int)materialType[index], materialCount[index] - DataManager.GetMaterialCount((int)materialType[index]));
            ShowMaterial();
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }
    }

    /// <summary>
    /// Ignored while CookingAni.isCooking is set. Every needed amount is subtracted without
    /// checking again, so this depends on the cook button being disabled when something is short.
    /// </summary>
    public void Cooking()
    {
        if (CookingAni.isCooking)
            return;

        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        for (int i = 0; i < materialCount.Count; i++)
        {
            DataManager.ChangeMaterialCount((int)materialType[i], -materialCount[i]);
        }

        PanelManager.instance.OnLoadScene();
        PanelManager.instance.StartCoroutine(CookingAniIE());
    }

    /// <summary>
    /// Spawns one effect per material slot at its image's world position. Each effect flies along a
    /// curve to 2 units below targetPos over 1 second, bending one way or the other depending on
    /// whether i is odd or even. It shrinks to zero over the last half second and is destroyed at 1
    /// second. The price is shown right away, and cooking starts once the flights have ended.
    /// </summary>
    public IEnumerator CookingAniIE()
    {
        cookingAni.CookStart();
        for (int i = 0; i < materialCount.Count; i++)
        {
            GameObject go = Instantiate(materialEffect);
            go.transform.position = new Vector3(materialImage[i].transform.position.x, materialImage[i].transform.position.y, materialImage[i].transform.position.z);
            go.transform.localScale = Vector3.one * 2f;
            go.GetComponent<SpriteRenderer>().sprite = materialImage[i].sprite;
            Vector3[] path = MyTool.GetCurve(go.transform.position, (targetPos.position + new Vector3(0f, -2f, 0f)), 0.9f, 10, i % 2 == 1);
            go.transform.DOPath(path, 1f, PathType.CatmullRom).Play();
            go.transform.DOScale(Vector3.zero, 0.5f).SetDelay(0.5f).Play();
            Destroy(go, 1f);
        }

        cookingAni.ShowPrice(PanelCooking.foodIndex);


        yield return new WaitForSeconds(1f);
        cookingAni.Cooking(PanelCooking.foodIndex);
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
