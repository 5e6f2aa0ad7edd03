/*
 * Deals a level from its encrypted XML map and runs one play of it: cards are laid on a 3D grid of
 * layer, row and column, a deck fills the hand, and its top card becomes the current card on the
 * used pile. A tap, read by Update through a raycast, either draws from the hand, moves the
 * current card to or from the save slot, or picks a table card whose value sits one step from the
 * current one. After each move AfterMove checks, in order, for a pass, a fail, or no move left,
 * and starts the matching panel. UnDo replays snapshots pushed by Pick and Draw, and ResetData
 * followed by Initialize starts a level again with pooled cards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using DG.Tweening;

//遊戲管理者: deals the level of DataManager.stage and plays it
//Scene objects it expects (set in the Inspector):
//  on an object of the play scene (SceneManager.playGo), active while playing, with
//  cardPrefab  : a card: Card (its sprite arrays filled: valueSpriteA 27, midSprite and bottomSprie one per
//                CardSkin, goldSprite 2, bandageSprite 1, keySprite 5 and keyPrefab, lockSprite 5, mossSprite 2,
//                vineSprite 2, upDownSprite 2, chainSprite 4, kelpSprite kelpMax, leafSprite 1, mossUpDownSprite 4,
//                vineUpDownSprite 4), a BoxCollider (half its size is the table's step), and seven children with
//                a SpriteRenderer each, in Card.SetCard's order (bottomEffect, bottomKnife, bottom, mid, top,
//                topKnife, topEffect)
//  tablePos    : top middle of the table (row 0; a row or column is a step, a layer 0.1 nearer the camera)
//  handPos, usedPos, savePos : the hand deck, the used pile (current card) and the save slot
//  dopath      : any active MonoBehaviour (cards run their shadow coroutine on it)
//  eventSystem : the UI's EventSystem object (off while tool 1 waits for its card)
//  startTip, collectBag : the StartTip and the CollectBag of the play scene
//and Camera.main looking along +z at the cards; GameUIManager, TipManager, EffectManager, AudioManager,
//PanelManager (panels Pass, Fail, Continue, ToolUnLock, GoldShop).
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static int kelpMax = 3;
    /// <summary>
    /// Replaced with arrays sized to the level on each Initialize, so indexes from an earlier level
    /// are not valid after a new deal.
    /// </summary>
    public static int[,,] map;                          //[layer, row, column] 1: a card stands there
    public static Card[,,] tableCardIsPressedList;

    public GameObject cardPrefab;
    public Vector3 tablePos;
    public Vector3 handPos;
    public Vector3 usedPos;
    public Vector3 savePos;
    public MonoBehaviour dopath;
    public GameObject eventSystem;
    public StartTip startTip;
    public CollectBag collectBag;

    public bool canTouch;
    public bool isGameOver;
    public int targetScore;
    public int targetCombo;
    public int targetCard;                              //gold cards
    public int blueCardCount;
    public int currentScore;
    public int currentStarCount;
    public int currentCombo;
    public int currentTargetCombo;
    public int currentTargetCard;
    public int currentBlueCard;

    /// <summary>
    /// Holds the collider of every card made by NewCard, wherever the card now lies; SetCardTouch
    /// and RecycleAllCard both walk this list, so a card made outside NewCard is never disabled or
    /// pooled.
    /// </summary>
    public List<BoxCollider> allCardList = new List<BoxCollider>();    //every card of the level
    public List<GameObject> tableCardList = new List<GameObject>();
    /// <summary>
    /// The top of this stack is the current card that table cards must follow.
    /// </summary>
    public Stack<GameObject> usedCardList = new Stack<GameObject>();
    public List<int> materialCollect = new List<int>();

    private List<Card> handCardList = new List<Card>();                 //the deck, top last
    private Card saveCard;
    private Stack<Card> cardPool = new Stack<Card>();
    /// <summary>
    /// The material number read from each card's XML, which Pick hands to the collect bag.
    /// </summary>
    private Dictionary<Card, int> materials = new Dictionary<Card, int>();
    /// <summary>
    /// Each entry undoes exactly one Pick or Draw, and UnDo pops the top of usedCardList for it;
    /// SaveCard and tool 0 change that pile in other ways, so they clear this stack.
    /// </summary>
    private Stack<UnDoStep> unDoList = new Stack<UnDoStep>();
    private float stepX, stepY;
    private int continueCount;
    private bool isTip;                                 //stage 1 or save area tip waiting for its tap
    private bool isTool2;                               //tool 1 waiting for its card

    class UnDoStep
    {
        public Card card;
        public bool isPick;
        /// <summary>
        /// The score, combo and reached combo target as they were before the move, written back as
        /// they stand.
        /// </summary>
        public int score, combo, targetCombo;
        public System.Action restore;                   //a pick: puts back the key, locks, chains, kelp, moss, vines and leaves it changed
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        RaycastHit hit;
        // A card whose collider is disabled by SetCardTouch is missed by the ray, so this check
        // plus canTouch and isGameOver gate every table tap.
        if (canTouch && !isGameOver && Input.GetMouseButtonDown(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
        {
            Tap(hit.collider.GetComponent<Card>());
        }
    }

    //發牌
    public void Initialize()
    {
        DataManager.isEndGame = false;
        isGameOver = false;
        canTouch = true;
        // Random.Range with ints leaves out its upper bound, so stages not in the fixed list get
        // an offset from 0 to 12.
        Card.cardRandomValue = System.Array.IndexOf(DataManager.fixedAllTimeStage, DataManager.stage) >= 0 ? 0 : Random.Range(0, 13);

        TextAsset text = (TextAsset)Resources.Load("Map/Level" + DataManager.stage.ToString("D3"));
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(EncryptData.DecryptString(text.text, "wwk45486"));
        XmlNode level = doc.SelectSingleNode("LevelData");
        targetScore = int.Parse(level["targetScore"].InnerText);
        targetCombo = int.Parse(level["targetCombo"].InnerText);
        XmlNodeList cards = level.SelectNodes("card");
        // The first pass only finds the grid's size (largest index plus one), because SlotPos
        // needs map's column count before any card can be placed.
        int layers = 0, rows = 0, columns = 0;
        foreach (XmlElement e in cards)
        {
            layers = System.Math.Max(layers, Attr(e, "layer") + 1);
            rows = System.Math.Max(rows, Attr(e, "row") + 1);
            columns = System.Math.Max(columns, Attr(e, "column") + 1);
        }
        map = new int[layers, rows, columns];
        tableCardIsPressedList = new Card[layers, rows, columns];
        BoxCollider box = cardPrefab.GetComponent<BoxCollider>();
        // A column or row step is half a card, so neighbouring slots overlap by half; for example
        // a box 2 wide at scale 1 gives stepX 1.
        stepX = box.size.x * cardPrefab.transform.localScale.x / 2;
        stepY = box.size.y * cardPrefab.transform.localScale.y / 2;

        targetCard = 0;
        blueCardCount = 0;
        foreach (XmlElement e in cards)
        {
            Card card = NewCard();
            card.SetCard(Attr(e, "type"));
            if (e.HasAttribute("value"))
            {
                card.SetValue(Attr(e, "value"));
            }
            card.x = Attr(e, "layer");
            card.y = Attr(e, "row");
            card.z = Attr(e, "column");
            card.transform.position = SlotPos(card);
            card.transform.eulerAngles = new Vector3(0, card.isBack ? 180 : 0, 0);
            card.SetLayer(card.x);
            map[card.x, card.y, card.z] = 1;
            tableCardIsPressedList[card.x, card.y, card.z] = card;
            tableCardList.Add(card.gameObject);
            materials[card] = Attr(e, "material");
            if (card.isGold) targetCard++;
            if (card.isBlue) blueCardCount++;
        }
        for (int i = 0; i < tableCardList.Count; i++)
        {
            // Run only once every card is on the map, since whether a card is covered depends on
            // the cards in the layers around it.
            tableCardList[i].GetComponent<Card>().SetSelfPressed(0);
        }
        // The last card added is the top of the deck, and one is taken at once as the first
        // current card, so handCount must be at least 1 or TakeHandCard fails on an empty list.
        for (int i = int.Parse(level["handCount"].InnerText); i > 0; i--)
        {
            Card card = NewCard();
            card.SetCard(-1);
            PutInHand(card);
        }
        PushUsed(TakeHandCard());

        GameUIManager.instance.Initialize();
        GameUIManager.instance.ShowBossCardCount(tableCardList.Count);
        GameUIManager.instance.ShowHandCardCount(handCardList.Count);
        startTip.ShowStartTip(targetCard + blueCardCount);
        StartCoroutine(HideStartTip());

        //關卡前道具 3-5
        if (PanelLevel.isUseLevelTool[0])
        {
            // Pre-level tool 1 strips every bandage and clears moss, leaves and vines outright
            // (all set), not one stage at a time.
            EffectManager.instance.ShowLevelTool1();
            for (int i = 0; i < tableCardList.Count; i++)
            {
                Card card = tableCardList[i].GetComponent<Card>();
                if (card.isbandage) card.SetBandage(false, true);
                Weaken(card, true);
            }
        }
        if (PanelLevel.isUseLevelTool[1])
        {
            Card joker = NewCard();
            joker.SetCard(-1);
            joker.SetValue(1000);
            // The joker goes on the used pile above the dealt card, so it becomes the current
            // card.
            PushUsed(joker);
        }
        if (PanelLevel.isUseLevelTool[2])
        {
            StartCoroutine(UseTool3(5, 0, 1));
        }

        for (int i = 0; i < 3; i++)
        {
            if (DataManager.stage == DataManager.toolUnlockLevel[i] && DataManager.GetToolStatus(i))
            {
                PanelToolUnLock.toolIndex = i;
                PanelManager.instance.EnterPanel(PanelType.ToolUnLock);
            }
        }
        ShowLevelTip();
        SystemPorting.EnterStage(DataManager.stage);
    }

    int Attr(XmlElement e, string name)
    {
        // A missing attribute reads as 0, so a card with no layer, row or column sits in slot 0
        // and one with no material gets material 0.
        return e.HasAttribute(name) ? int.Parse(e.GetAttribute(name)) : 0;
    }

    Vector3 SlotPos(Card card)
    {
        // Columns are centred on tablePos: with 5 columns, column 0 sits 2 steps left and column 4
        // two steps right; rows go down by one step each and each layer moves 0.1 toward the
        // camera.
        return tablePos + new Vector3((card.z - (map.GetLength(2) - 1) / 2f) * stepX, -card.y * stepY, -card.x * 0.1f);
    }

    IEnumerator HideStartTip()
    {
        yield return new WaitForSeconds(2f);
        startTip.HideStartTip();
    }

    //每種提示只顯示一次
    void ShowLevelTip()
    {
        // Only one tip can show per deal, tried in this order; a stage 1 run with the play tip
        // unseen takes the first branch even when no card can be picked, so no other tip is tried
        // then.
        if (DataManager.stage == 1 && PlayerPrefs.GetInt("PlayTip") == 0)
        {
            List<GameObject> cards = tableCardList.FindAll(go => CanPick(go.GetComponent<Card>(), Current()));
            if (cards.Count > 0)
            {
                PlayerPrefs.SetInt("PlayTip", 1);
                isTip = true;
                SetCardTouch(false);
                TipManager.instance.ShowTip(cards.ToArray(), cards.ConvertAll(go => go.transform.position).ToArray());
            }
        }
        else if (targetCombo > 0 && PlayerPrefs.GetInt("ComboTip") == 0)
        {
            PlayerPrefs.SetInt("ComboTip", 1);
            SetCardTouch(false);
            TipManager.instance.ShowComboTip(null, null, true);
        }
        else if (blueCardCount > 0 && PlayerPrefs.GetInt("BlueTip") == 0)
        {
            PlayerPrefs.SetInt("BlueTip", 1);
            TipManager.instance.ShowBlueTip();
        }
    }

    void SetCardTouch(bool can)
    {
        for (int i = 0; i < allCardList.Count; i++)
        {
            allCardList[i].enabled = can;
        }
    }

    Card NewCard()
    {
        // Reused cards come back from the pool made active and reparented, and every card, new or
        // reused, is registered in allCardList again.
        Card card = cardPool.Count > 0 ? cardPool.Pop() : Instantiate(cardPrefab).GetComponent<Card>();
        card.gameObject.SetActive(true);
        card.transform.SetParent(transform);
        BoxCollider box = card.GetComponent<BoxCollider>();
        box.enabled = true;
        allCardList.Add(box);
        return card;
    }

    Card Current()
    {
        return usedCardList.Peek().GetComponent<Card>();
    }

    Card TakeHandCard()
    {
        Card card = handCardList[handCardList.Count - 1];
        handCardList.RemoveAt(handCardList.Count - 1);
        return card;
    }

    void PutInHand(Card card)
    {
        handCardList.Add(card);
        card.isUsed = false;
        card.isBack = true;
        card.transform.DOKill();
        // Each card added shifts 0.05 left and 0.01 nearer the camera, so the deck shows as a
        // fanned stack with its last card in front.
        card.transform.position = handPos + new Vector3(-0.05f, 0, -0.01f) * handCardList.Count;
        card.transform.eulerAngles = new Vector3(0, 180, 0);
        card.SetLayer(handCardList.Count);
        card.SetShadow(0);
    }

    //放到使用區, 成為現在的牌
    void PushUsed(Card card)
    {
        usedCardList.Push(card.gameObject);
        card.isUsed = true;
        card.isBack = false;
        card.transform.DOKill();
        card.transform.eulerAngles = Vector3.zero;
        // Each card pushed lands 0.01 nearer the camera and one sorting layer higher, above the
        // previous current card.
        card.transform.DOMove(usedPos + new Vector3(0, 0, -0.01f * usedCardList.Count), 0.25f).Play();
        card.SetLayer(20 + usedCardList.Count);
        card.SetShadow(0);
    }

    void Tap(Card card)
    {
        // While tool 1 waits, every tap other than on an uncovered table card is ignored.
        if (isTool2)
        {
            if (tableCardList.Contains(card.gameObject) && !card.isPressed)
            {
                isTool2 = false;
                eventSystem.SetActive(true);
                TipManager.instance.EixtTool2Tip();
                EffectManager.instance.ShowTool2AniEffect(card.transform.position, 0.5f);
                Pick(card);
            }
        }
        else if (handCardList.Contains(card))
        {
            Draw();
        }
        else if (card.isUsed)
        {
            SaveCard();
        }
        else if (card.isBack || !CanPick(card, Current()))
        {
            AudioManager.instance.PlaySound(SoundName.CantPickCard);
        }
        else if (card.isbandage)
        {
            card.SetBandage(false, true);
        }
        else
        {
            Pick(card);
        }
    }

    //能否接在 current 上 (face down cards turn up as soon as they are uncovered)
    bool CanPick(Card card, Card current)
    {
        if (card.isPressed || card.isLock || card.isChain || card.isKelp || card.isMoss || card.isVine || card.isLeaf
            || card.cardType == CardType.MossUpDown && card.isMossUpDown || card.cardType == CardType.VineUpDown && card.isVineUpDown)
        {
            return false;
        }
        // A value of 100 on either card matches anything.
        if (card.cardValue == 100 || current.cardValue == 100)
        {
            return true;
        }
        // Values wrap at 13: with current 12, a card of 0 counts as one higher, and with current
        // 0, a card of 12 counts as one lower.
        bool up = card.cardValue == (current.cardValue + 1) % 13;
        bool down = current.cardValue == (card.cardValue + 1) % 13;
        if (card.cardType == CardType.UpDown || card.cardType == CardType.MossUpDown || card.cardType == CardType.VineUpDown)
        {
            // Up-down cards allow only one direction: upDownValue 0 needs the value one higher,
            // anything else the value one lower.
            return card.upDownValue == 0 ? up : down;
        }
        return up || down;
    }

    void Pick(Card card)
    {
        if (isTip)
        {
            isTip = false;
            TipManager.instance.ExitTip(true, true);
        }
        // The snapshot is taken before the score and combo change, and each change to other cards
        // below adds its reverse to restore.
        UnDoStep step = new UnDoStep { card = card, isPick = true, score = currentScore, combo = currentCombo, targetCombo = currentTargetCombo };
        unDoList.Push(step);
        Vector3 pos = card.transform.position;
        tableCardList.Remove(card.gameObject);
        card.SetOtherPressed(true);
        PushUsed(card);

        currentCombo++;
        // Every fifth pick in a row earns 50 more on top of 10 times the combo; the fifth pick of
        // a run adds 50 + 50.
        bool canBonus = currentCombo % 5 == 0;
        currentScore += 10 * currentCombo;
        if (card.isGold)
        {
            currentTargetCard++;
            GameUIManager.instance.ShowTargetCard(currentTargetCard, true);
            AudioManager.instance.PlaySound(SoundName.GoldCollcet);
        }
        if (card.isBlue)
        {
            currentBlueCard++;
            GameUIManager.instance.ShowBlueCard(currentBlueCard, true);
        }
        EffectManager.instance.ShowPickCardScoreEffect(10 * currentCombo, pos, 1, 1);
        if (canBonus)
        {
            currentScore += 50;
            EffectManager.instance.ShowPickCardScoreEffect(50, pos + new Vector3(0, 1, 0), 1, 1, 0.5f);
            PlayerPrefs.SetInt("CompleteCombo", PlayerPrefs.GetInt("CompleteCombo") + 1);
        }
        // The combo sound climbs one step per pick and stays on the tenth from combo 10 on.
        AudioManager.instance.PlaySound(SoundName.PickCombo1 + System.Math.Min(currentCombo, 10) - 1);
        GameUIManager.instance.ChangeScore(currentScore);
        GameUIManager.instance.ShowCurrentCombo(currentCombo, canBonus);
        // The reached combo target is set once, at the first run long enough; longer runs after
        // that don't raise it.
        if (currentTargetCombo < targetCombo && currentCombo >= targetCombo)
        {
            currentTargetCombo = currentCombo;
        }
        GameUIManager.instance.ShowTargetCombo();

        int key = card.isKey ? card.specialValue : -1;
        if (card.isKey)
        {
            card.SetKey(false, true, key);
            step.restore += () => card.SetKey(true, true, key);
        }
        // The picked card has already left tableCardList, so it is not weakened or changed by its
        // own pick.
        for (int i = 0; i < tableCardList.Count; i++)
        {
            Card other = tableCardList[i].GetComponent<Card>();
            int count = other.specialValue;
            if (other.isLock && other.specialValue == key)
            {
                other.SetLock(false, true, key);
                step.restore += () => other.SetLock(true, true, key);
            }
            // Every chain and kelp card on the table loses one count per pick wherever it lies,
            // and undo sets back the count captured here.
            if (other.isChain)
            {
                other.SetChain(count - 1);
                step.restore += () => other.SetChain(count);
            }
            if (other.isKelp)
            {
                other.SetKelp(count - 1);
                step.restore += () => other.SetKelp(count);
            }
            // Moss, leaves and vines weaken within two rows and two columns of the pick in any
            // layer, a 5 by 5 area; Weaken returns null for other cards, and adding null leaves
            // restore unchanged.
            if (System.Math.Abs(other.y - card.y) <= 2 && System.Math.Abs(other.z - card.z) <= 2)
            {
                step.restore += Weaken(other, false);
            }
        }
        collectBag.Collect(pos, materials[card]);
        GameUIManager.instance.ShowBossCardCount(tableCardList.Count);
        AfterMove();
    }

    //青苔、藤蔓、葉子退一階 (1 -> 0, 0 -> 無); all: 全部清除. Returns what puts the stage back (undo), else null
    System.Action Weaken(Card card, bool all)
    {
        // With all unset, stage 1 drops to stage 0 and stage 0 removes the cover; the returned
        // action sets back the stage read here.
        bool keep = !all && card.specialValue > 0;
        int stage = card.specialValue;
        if (card.cardType == CardType.Moss && card.isMoss)
        {
            card.SetMoss(keep, true, 0);
            return () => card.SetMoss(true, true, stage);
        }
        else if (card.cardType == CardType.Leaf && card.isLeaf)
        {
            card.SetLeaf(keep, true, 0);
            return () => card.SetLeaf(true, true, stage);
        }
        else if (card.cardType == CardType.Vine && card.isVine)
        {
            card.SetVine(keep, true, 0);
            return () => card.SetVine(true, true, stage);
        }
        else if (card.cardType == CardType.MossUpDown && card.isMossUpDown)
        {
            card.SetMossUpDown(keep, false, 0, card.upDownValue);
            // Once the cover is gone, the card stays an up-down card with the same direction.
            if (!keep) card.SetUpDown(true, false, card.upDownValue);
            return () => card.SetMossUpDown(true, false, stage, card.upDownValue);
        }
        else if (card.cardType == CardType.VineUpDown && card.isVineUpDown)
        {
            card.SetVineUpDown(keep, false, 0, card.upDownValue);
            if (!keep) card.SetUpDown(true, false, card.upDownValue);
            return () => card.SetVineUpDown(true, false, stage, card.upDownValue);
        }
        return null;
    }

    //抽手牌
    void Draw()
    {
        Card card = TakeHandCard();
        // No isPick, so UnDo returns this card to the hand rather than to a table slot.
        unDoList.Push(new UnDoStep { card = card, score = currentScore, combo = currentCombo, targetCombo = currentTargetCombo });
        PushUsed(card);
        // Drawing breaks the run, so the next pick counts again from a combo of 1.
        currentCombo = 0;
        AudioManager.instance.PlaySound(SoundName.PickHandCard);
        GameUIManager.instance.ShowHandCardCount(handCardList.Count);
        GameUIManager.instance.ShowTargetCombo();
        AfterMove();
    }

    //保留區: 空則收下現在的牌, 否則與現在的牌交換
    void SaveCard()
    {
        // With the slot empty, the current card may leave only if another card stays on the pile
        // to become current.
        if (saveCard == null && usedCardList.Count < 2)
        {
            return;
        }
        Card card = Current();
        usedCardList.Pop();
        if (saveCard != null)
        {
            PushUsed(saveCard);
        }
        saveCard = card;
        card.transform.DOKill();
        card.transform.DOMove(savePos, 0.25f).Play();
        // Undo steps assume the top of the used pile is the card of the last step, which no longer
        // holds after a save or swap.
        unDoList.Clear();
        if (isTip)
        {
            //the first call ends the save area tip, the second fades the mask and lets every card be touched
            isTip = false;
            TipManager.instance.ExitTip(true, true);
            TipManager.instance.ExitTip(true, true);
        }
        AfterMove();
    }

    void AfterMove()
    {
        // Passing needs only the gold, blue and combo targets; score only decides the stars, and
        // passing is checked before a cleared table counts as a fail.
        if (currentTargetCard >= targetCard && currentBlueCard >= blueCardCount && currentTargetCombo >= targetCombo)
        {
            StartCoroutine(Pass());
        }
        else if (tableCardList.Count == 0)
        {
            StartCoroutine(Fail());
        }
        else if (!HasMove())
        {
            StartCoroutine(OutOfMoves());
        }
        else if (!isTip && saveCard == null && usedCardList.Count > 1 && DataManager.stage > 1 && PlayerPrefs.GetInt("SaveAreaTip") == 0)
        {
            PlayerPrefs.SetInt("SaveAreaTip", 1);
            isTip = true;
            SetCardTouch(false);
            TipManager.instance.ShowSaveAreaTip();
        }
    }

    //手牌、桌上的牌、保留區的牌(或現在牌下面那張)是否還有一步
    bool HasMove()
    {
        if (handCardList.Count > 0)
        {
            return true;
        }
        // Stack.ToArray lists the top first, so used[1] is the card under the current one, the
        // card a save would bring back with the slot empty.
        GameObject[] used = usedCardList.ToArray();
        Card current = Current();
        Card other = saveCard != null ? saveCard : used.Length > 1 ? used[1].GetComponent<Card>() : null;
        for (int i = 0; i < tableCardList.Count; i++)
        {
            Card card = tableCardList[i].GetComponent<Card>();
            if (CanPick(card, current) || other != null && CanPick(card, other))
            {
                return true;
            }
        }
        return false;
    }

    IEnumerator Pass()
    {
        isGameOver = true;
        yield return new WaitForSeconds(0.5f);
        // Each card left in the hand adds 50 at the end, 0.1 seconds apart.
        while (handCardList.Count > 0)
        {
            Card card = TakeHandCard();
            currentScore += 50;
            EffectManager.instance.ShowHandCardScoreEffect(50, card.transform.position, 1, 0.5f);
            card.gameObject.SetActive(false);
            GameUIManager.instance.ChangeScore(currentScore);
            GameUIManager.instance.ShowHandCardCount(handCardList.Count);
            yield return new WaitForSeconds(0.1f);
        }
        // For example, with a target of 300, a score of 200 gives 600 >= 600 and so 2 stars, and
        // 199 gives 1.
        currentStarCount = currentScore >= targetScore ? 3 : currentScore * 3 >= targetScore * 2 ? 2 : 1;
        for (int i = 0; i < materialCollect.Count; i++)
        {
            DataManager.ChangeMaterialCount(materialCollect[i], 1);
        }
        // isEndGame, cleared by Initialize, keeps the win from being reported twice for one deal.
        if (!DataManager.isEndGame)
        {
            DataManager.isEndGame = true;
            SystemPorting.WinStage(DataManager.stage);
        }
        PanelManager.instance.EnterPanel(PanelType.Pass);
    }

    //沒步了: 提供再五張
    IEnumerator OutOfMoves()
    {
        // Only touch is stopped here, not the game, so UseTool3 can restore touch after cards are
        // bought.
        canTouch = false;
        yield return new WaitForSeconds(0.5f);
        continueCount++;
        PanelContinue.tool = new int[] { 0, 0, 5 };
        PanelContinue.useTool = DataManager.GetToolCount(2) > 0;
        // The price rises with each offer in the same deal: with goldMultiple 1, the third offer
        // costs 27.
        PanelContinue.price = 9 * DataManager.goldMultiple * continueCount;
        PanelManager.instance.EnterPanel(PanelType.Continue);
    }

    public IEnumerator Fail()
    {
        isGameOver = true;
        yield return new WaitForSeconds(0.5f);
        PanelManager.instance.EnterPanel(PanelType.Fail);
    }

    //道具 (已付費): 0 現在的牌變鬼牌, 1 任取一張沒被壓住的牌, 2 加五張手牌
    public void UseTool(int toolIndex)
    {
        if (toolIndex == 0)
        {
            Current().SetValue(1000);
            EffectManager.instance.ShowJokerLight(0.2f);
            // Undo is cleared because the current card's value changed after the last snapshot.
            unDoList.Clear();
        }
        else if (toolIndex == 1)
        {
            isTool2 = true;
            // The UI's buttons and every card collider are turned off until Tap accepts an
            // uncovered card for the tool.
            eventSystem.SetActive(false);
            SetCardTouch(false);
            TipManager.instance.ShowTool2Tip(tableCardList.FindAll(go => !go.GetComponent<Card>().isPressed));
        }
        else
        {
            StartCoroutine(UseTool3(5, 0, 1));
        }
    }

    //加 count 張手牌
    public IEnumerator UseTool3(int count, int delayTime, int aniTime)
    {
        // The int delays convert to seconds; touch turns on again only after aniTime, which also
        // ends the stop set by OutOfMoves.
        yield return new WaitForSeconds(delayTime);
        for (int i = 0; i < count; i++)
        {
            Card card = NewCard();
            card.SetCard(-1);
            PutInHand(card);
        }
        GameUIManager.instance.ShowHandCardCount(handCardList.Count);
        yield return new WaitForSeconds(aniTime);
        canTouch = true;
    }

    //回朔上一次取牌或抽牌
    public void UnDo()
    {
        if (!canTouch || isGameOver || unDoList.Count == 0)
        {
            return;
        }
        // Each undo spends a stored undo first, then gold; with neither, the gold shop opens and
        // nothing is undone.
        if (DataManager.GetUnDoCount() > 0)
        {
            DataManager.ChangeUnDoCount(-1);
        }
        else if (DataManager.GetGoldCount() >= DataManager.unDoPrice)
        {
            DataManager.ChangeGoldCount(-DataManager.unDoPrice);
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
            return;
        }
        UnDoStep step = unDoList.Pop();
        Card card = step.card;
        // The step's card is the top of the used pile, since each Pick and Draw pushes its card
        // there and SaveCard clears the stack.
        usedCardList.Pop();
        if (step.isPick)
        {
            card.isUsed = false;
            card.transform.DOKill();
            card.transform.DOMove(SlotPos(card), 0.25f).Play();
            card.SetLayer(card.x);
            tableCardList.Add(card.gameObject);
            card.SetOtherPressed(false);
            if (card.isGold)
            {
                // The counter display is updated with the count before it goes down.
                GameUIManager.instance.ShowTargetCard(currentTargetCard, false);
                currentTargetCard--;
            }
            if (card.isBlue)
            {
                GameUIManager.instance.ShowBlueCard(currentBlueCard, false);
                currentBlueCard--;
            }
            materialCollect.Remove(materials[card] - 1);
            if (step.restore != null) step.restore();
            GameUIManager.instance.ShowBossCardCount(tableCardList.Count);
        }
        else
        {
            PutInHand(card);
            GameUIManager.instance.ShowHandCardCount(handCardList.Count);
        }
        // Score and combo go back to the snapshot as a whole, which also undoes any combo bonus
        // that move earned.
        currentScore = step.score;
        currentCombo = step.combo;
        currentTargetCombo = step.targetCombo;
        GameUIManager.instance.ChangeScore(currentScore);
        GameUIManager.instance.ShowTargetCombo();
    }

    public void ResetData()
    {
        // Stopping coroutines first keeps a pending Pass, Fail or hand refill from acting on the
        // next deal.
        StopAllCoroutines();
        RecycleAllCard();
        currentScore = 0;
        currentStarCount = 0;
        currentCombo = 0;
        currentTargetCombo = 0;
        currentTargetCard = 0;
        currentBlueCard = 0;
        materialCollect.Clear();
        unDoList.Clear();
        continueCount = 0;
        isTip = false;
        isTool2 = false;
        GameUIManager.instance.ResetData();
        TipManager.instance.ResetData();
    }

    //所有牌回收
    public void RecycleAllCard()
    {
        for (int i = 0; i < allCardList.Count; i++)
        {
            // Every card ever made through NewCard is listed here, so the hand, table, pile and
            // saved card all return to the pool.
            Card card = allCardList[i].GetComponent<Card>();
            card.transform.DOKill();
            card.OnRecycle();
            cardPool.Push(card);
        }
        allCardList.Clear();
        tableCardList.Clear();
        usedCardList.Clear();
        handCardList.Clear();
        materials.Clear();
        saveCard = null;
    }
}
