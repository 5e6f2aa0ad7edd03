/*
 * Offers one tool, picked beforehand through the static toolIndex, in three packs of 1, 3 and 10,
 * each with its own button, and reports opens and purchases to the Android statistics bridge.
 * Prices come from PanelToolShop's tables, chosen by the stored version. Buy(index) treats index
 * as the pack column: it checks the cap and the gold, then adds toolCount[index] tools, takes the
 * matching price and plays the level or play screen animation, or opens the gold shop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelToolShop2 : PanelBase
{

    public Button[] buyButton;
    public static int toolIndex = 0;

    public Image[] toolImage;
    public Text[] priceText;
    public GameObject toolLight;
    public GameObject[] textGo;
    public Sprite[] toolSprite;

    private int[,] toolPrice;

    public PanelLevel panelLevel;

    /// <summary>
    /// Tools granted per pack; button i buys toolCount[i] at price column i.
    /// </summary>
    private int[] toolCount = new int[] { 1, 3, 10 };


    public override void GetData()
    {
        base.GetData();

        toolLight.transform.DOLocalRotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).Play();

    }


    public override void OnEnter()
    {
        // Only tools 0 to 2 have event names; any other tool opens without an event.
        switch (toolIndex)
        {
            case 0:
                SystemPorting.SendStatisticsToAndroid("bottom_king_dialog_open");
                break;
            case 1:
                SystemPorting.SendStatisticsToAndroid("bottom_magic_dialog_open");
                break;
            case 2:
                SystemPorting.SendStatisticsToAndroid("bottom_add_dialog_open");
                break;
            default:
                break;
        }

        if (PlayerPrefs.GetFloat("Version") > 1.27f)
        {
            toolPrice = PanelToolShop.toolPriceNew;
        }
        else
        {
            toolPrice = PanelToolShop.toolPriceOld;
        }


        SystemPorting.OpenSmall(true);

        for (int i = 0; i < buyButton.Length; i++)
        {
            // Capturing i itself would leave every button calling Buy(buyButton.Length), because
            // the for loop shares one variable; the copy gives each lambda its own index.
            int temp = i;

            buyButton[i].onClick.AddListener(() => Buy(temp));
        }


        ShowTool();

        base.OnEnter();

        toolImage[0].gameObject.SetActive(true);
    }

    public override void OnExit()
    {

        for (int i = 0; i < buyButton.Length; i++)
        {
            buyButton[i].onClick.RemoveAllListeners();
        }


        base.OnExit();
    }




    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }


    private void ShowTool()
    {
        for (int i = 0; i < toolImage.Length; i++)
        {
            toolImage[i].sprite = toolSprite[toolIndex];
            toolImage[i].SetNativeSize();
        }


        for (int i = 0; i < priceText.Length; i++)
        {
            // Text i shows column i, so the tables' three columns bound how many price texts there
            // can be.
            priceText[i].text = toolPrice[toolIndex, i].ToString();
        }

        for (int i = 0; i < textGo.Length; i++)
        {
            textGo[i].SetActive(i == toolIndex);
        }


    }



    private void Buy(int index)
    {

        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        if (DataManager.GetToolCount(toolIndex) == DataManager.toolMax)
            return;


        // Example: toolIndex 1 and index 2 cost 80 gold in either table, log
        // bottom_magic_buy3_taped and add 10 tools.
        if (DataManager.GetGoldCount() >= toolPrice[toolIndex, index])
        {

            // Analytics
            if (toolIndex == 0)
            {
                SystemPorting.SendStatisticsToAndroid("bottom_king_buy" + (index + 1).ToString() + "_taped");
            }
            else if (toolIndex == 1)
            {
                SystemPorting.SendStatisticsToAndroid("bottom_magic_buy" + (index + 1).ToString() + "_taped");
            }
            else if (toolIndex == 2)
            {
                SystemPorting.SendStatisticsToAndroid("bottom_add_buy" + (index + 1).ToString() + "_taped");
            }

            Exit();

            DataManager.ChangeToolCount(toolIndex, toolCount[index]);

            DataManager.ChangeGoldCount(-toolPrice[toolIndex, index]);


            if (SceneManager.instance.nowScene == SceneType.Level)
            {
                // Looked up by name among this panel's siblings on each purchase, overwriting the
                // serialized field.
                panelLevel = transform.parent.FindChild(PanelType.Level.ToString()).GetComponent<PanelLevel>();

                PanelManager.instance.StartCoroutine(panelLevel.ShowUnLockAni(toolIndex));

                toolImage[0].gameObject.SetActive(false);
            }
            else
            {
                GameUIManager.instance.toolInPlay.StartCoroutine(GameUIManager.instance.toolInPlay.ShowBuyToolAni(toolIndex));

                toolImage[0].gameObject.SetActive(false);
            }
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }

    }

}
