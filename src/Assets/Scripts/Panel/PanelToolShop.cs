/*
 * Sells a single pack of one tool, chosen beforehand through the static toolIndex, for gold.
 * OnEnter picks the price table by the stored version, wires the buy button and fills sprite,
 * caption and price, and OnExit unwires it. Buy checks the tool cap and the balance, then adds one
 * tool, takes the gold and starts the animation in the level screen or the play screen; short of
 * gold, it opens the gold shop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelToolShop : PanelBase
{

    public Button buyButton;
    public static int toolIndex = 0;

    public Image toolImage;
    public Text priceText;
    public GameObject toolLight;
    public GameObject[] textGo;
    public Sprite[] toolSprite;

    private int[,] toolPrice;

    public PanelLevel panelLevel;

    private int[] toolCount = new int[] { 1, 3, 10 };

    /// <summary>
    /// Rows are tools by toolIndex and columns are pack sizes; this panel reads only column 0, and
    /// PanelToolShop2 reads the same public tables.
    /// </summary>
    public static int[,] toolPriceOld =
		{{ 8, 22, 64 },
		{ 10, 25, 80 },
		{ 7, 18,  55 },
		{ 8, 22, 64 },
		{ 5, 12,  40 },
		{ 20, 50, 160}};


    public static int[,] toolPriceNew =
		{{ 9, 22, 70 },
		{ 10, 25, 80 },
		{ 7, 18,  55 },
		{ 9, 22, 70 },
		{ 9, 22, 70 },
		{ 59, 150, 470}};

    public override void GetData()
    {
        base.GetData();

        toolLight.transform.DOLocalRotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).Play();

    }


    public override void OnEnter()
    {
        // PlayerPrefs.GetFloat returns 0 for a missing key, so a fresh install gets the old table,
        // while a stored 1.28 picks the new one.
        if (PlayerPrefs.GetFloat("Version") > 1.27f)
        {
            toolPrice = toolPriceNew;
        }
        else
        {
            toolPrice = toolPriceOld;
        }

        SystemPorting.OpenMid(true);

        // Paired with RemoveAllListeners in OnExit; without it each reopening would stack another
        // Buy handler, and one press would buy repeatedly.
        buyButton.onClick.AddListener(Buy);

        ShowTool();

        base.OnEnter();

        toolImage.gameObject.SetActive(true);
    }

    public override void OnExit()
    {
        buyButton.onClick.RemoveAllListeners();

        base.OnExit();
    }




    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }


    private void ShowTool()
    {
        toolImage.sprite = toolSprite[toolIndex];
        toolImage.SetNativeSize();

        for (int i = 0; i < textGo.Length; i++)
        {
            textGo[i].SetActive(i == toolIndex);
        }


        priceText.text = toolPrice[toolIndex, 0].ToString();

    }



    private void Buy()
    {

        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        // A tool already at DataManager.toolMax can't be bought, though the click sound still
        // plays.
        if (DataManager.GetToolCount(toolIndex) == DataManager.toolMax)
            return;


        if (DataManager.GetGoldCount() >= toolPrice[toolIndex, 0])
        {


            Exit();

            DataManager.ChangeToolCount(toolIndex, 1);

            DataManager.ChangeGoldCount(-toolPrice[toolIndex, 0]);


            if (SceneManager.instance.nowScene == SceneType.Level)
            {
                panelLevel = transform.parent.FindChild(PanelType.Level.ToString()).GetComponent<PanelLevel>();

                PanelManager.instance.StartCoroutine(panelLevel.ShowUnLockAni(toolIndex));

                toolImage.gameObject.SetActive(false);
            }
            else
            {
                GameUIManager.instance.toolInPlay.StartCoroutine(GameUIManager.instance.toolInPlay.ShowBuyToolAni(toolIndex));

                toolImage.gameObject.SetActive(false);
            }
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }

    }

}
