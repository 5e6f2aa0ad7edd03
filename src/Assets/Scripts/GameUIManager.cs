/*
 * Passes game state to the play screen's UI widgets through one static instance. Initialize and
 * ResetData reach each widget in turn, with GameManager supplying the target values, and the
 * remaining methods forward single updates straight through.
 */
using UnityEngine;

//遊戲介面管理者
public class GameUIManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it is null until this object has awoken, and a later instance replaces it.
    /// </summary>
    public  static  GameUIManager    instance;					 
    public  GameObject  eventSystem;
    public  UI_CardTarget       cardTarget;                    //卡牌目標
    public  UI_ScoreTarget      scoreTarget;                   //分數目標
    public  UI_CurrentScore     currentScore;                  //現在分數
    public  UI_StarSlider       starSlider;                    //滑桿星星
    public  UI_BossCardCount    bossCardCount;                 //魔王卡計數
    public  UI_HandCardCount    handCardCount;                 //手牌張數
    public  UI_SaveArea         saveArea;                      //保留區卡槽
    public  UI_ToolInPlay       toolInPlay;                    //道具區
    public  UI_UnDoButton       unDoButton;                    //回朔按鈕
    public  UI_Combo            combo;
    public  UI_Level            level;

    void Awake()
    {
        instance = this; 
    }

    ///設置能夠點的範圍
    public void CanTouchUI(bool can)
    {
        // Turning off the EventSystem object stops all UI input from being routed, so passing
        // false blocks every touch until this is called again with true.
        eventSystem.SetActive(can);
    }

    //初始化所有分數與目標
    public  void Initialize()
    {
        // Runs as a coroutine owned by this component, so the card target may finish setting up
        // over later frames while the calls below complete at once.
        StartCoroutine(cardTarget.Initialize(GameManager.instance.targetCombo, GameManager.instance.targetCard));    //初始化卡牌目標
        scoreTarget.Initialize(GameManager.instance.targetScore);
        currentScore.Initialize();
        starSlider.Initialize();
        saveArea.Initialize();
        toolInPlay.Initialize();
        unDoButton.Initialize();
        level.Initialize();
    }

    //重置所有分數與目標
    public void ResetData()
    {
        cardTarget.ResetData();
        scoreTarget.ResetData();
        currentScore.ResetData();
        starSlider.ResetData();
        bossCardCount.ResetData();
        handCardCount.ResetData();
        saveArea.ResetData();
        toolInPlay.ResetData();
        unDoButton.ResetData();
        combo.ResetData(); 
    }

    //顯示魔王卡計數
    public void ShowBossCardCount(int count)
    {
        bossCardCount.ShowBossCount(count);
    }

    //顯示手牌張數
    public void ShowHandCardCount(int count)
    {
        handCardCount.ShowHandCount(count);
    }

    //改變現在分數
    public void ChangeScore(int scoreValue)
    {
        currentScore.ChangeScore(scoreValue);
        // The value is treated as the full score, so with a target of 1000 a value of 1000 marks
        // the target complete and 999 does not.
        scoreTarget.TargetComplete(scoreValue >= GameManager.instance.targetScore);
        starSlider.ShowSlider(scoreValue);
    }

    //顯示目標卡牌
    public void ShowTargetCard(int index, bool isShow)
    {
        cardTarget.ShowMark(index, isShow);
    }

    //顯示青龍卡牌
    public  void    ShowBlueCard(int index, bool isShow)
    {
        cardTarget.ShowBlue(index, isShow);
    }

    //顯示目標連擊
    public void ShowTargetCombo()
    {
        cardTarget.ShowTargetCombo();
    }

    //顯示現在相同卡牌連擊
    public void ShowCurrentCombo(int value, bool canBonus)
    {
        combo.ShowCombo(value, canBonus);
    }
}
