/*
 * Drives one card in a layered 3D grid: it picks the card's rank and face sprites, applies a type
 * overlay (gold, bandage, key, lock, moss, vine, chain, kelp, leaf and up/down variants), and
 * animates covering and flipping. SetCard must run first, because it caches the seven child
 * SpriteRenderers that every other method draws on. The overlay setters share the
 * topEffect/bottomEffect pair and the specialValue field. SetOtherPressed writes this card's cell
 * in GameManager.map and then asks the cards in the layers below to re-check, through
 * SetSelfPressed, whether anything above still covers them. OnRecycle puts the object back into a
 * blank state so it can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Card : MonoBehaviour
{
    /// <summary>
    /// Static, so one offset is shared by every card. It is added to each rank before the mod-13
    /// wrap in SetCard and SetValue.
    /// </summary>
    public static int cardRandomValue = 0;
    internal bool isGold;
    internal bool isBlue;
    internal bool isBack;
    internal bool isPressed;
    internal bool isUsed;
    internal CardType cardType;
    internal int cardValue;
    /// <summary>
    /// Holds the overlay variant for key, lock, moss, vine and leaf. For chain and kelp it holds a
    /// remaining count (1-based), and SetChain/SetKelp compare against its old value to decide
    /// whether to animate.
    /// </summary>
    internal int specialValue;
    /// <summary>
    /// Grid coordinates into GameManager.map. x is the layer: a card is covered by occupied cells
    /// with a larger x, and it covers cells with a smaller x.
    /// </summary>
    internal int x;
    internal int y;
    internal int z;
    internal Vector3 endPos;
    internal Vector3 endAngle;
    internal SpriteRenderer bottomEffect;
    internal SpriteRenderer bottomKnife;
    internal SpriteRenderer bottom;
    internal SpriteRenderer mid;
    internal SpriteRenderer top;
    internal SpriteRenderer topKnife;
    internal SpriteRenderer topEffect;
    public Sprite[] valueSpriteA;
    public Sprite[] midSprite;
    public Sprite[] bottomSprie;
    public Sprite[] goldSprite;
    public Sprite[] knife;
    public Sprite[] bandageSprite;
    internal bool isbandage;    
    public Sprite[] keySprite;
    public GameObject keyPrefab;
    internal bool isKey;
    public Sprite[] lockSprite;
    internal bool isLock;
    public Sprite[] mossSprite;
    internal bool isMoss;
    public Sprite[] vineSprite;
    internal bool isVine;
    /// <summary>
    /// Up/down variant (0 or 1) used by SetUpDown, SetMossUpDown and SetVineUpDown.
    /// </summary>
    internal int upDownValue;
    public Sprite[] upDownSprite;
    public Sprite[] chainSprite;
    internal bool isChain;
    public Sprite[] kelpSprite;
    internal bool isKelp;
    public Sprite[] leafSprite;
    internal bool isLeaf;
    public Sprite[] mossUpDownSprite;
    internal bool isMossUpDown;
    public Sprite[] vineUpDownSprite;
    internal bool isVineUpDown;
    /// <summary>
    /// Key ornament objects spawned by SetKey. Removing the key destroys them by index 0..3.
    /// </summary>
    private List<GameObject> keyGo = new List<GameObject>();

    /// <summary>
    /// Builds a card from a layout code. Odd codes give a face-up card and even or negative codes
    /// give a face-down one. Each odd/even pair then selects a type and overlay, so 3/4 is gold,
    /// 9/10 is a gold bandage, and 20 is lock variant 1 face down. Codes not matched by any branch
    /// leave cardType as it was.
    /// </summary>
    public void SetCard(int index)
    {
        // The renderers are taken by position in GetComponentsInChildren order, so the prefab's
        // child SpriteRenderers must stay in this bottom-to-top order.
        bottomEffect = this.GetComponentsInChildren<SpriteRenderer>()[0];
        bottomKnife = this.GetComponentsInChildren<SpriteRenderer>()[1];
        bottom = this.GetComponentsInChildren<SpriteRenderer>()[2];
        mid = this.GetComponentsInChildren<SpriteRenderer>()[3];
        top = this.GetComponentsInChildren<SpriteRenderer>()[4];
        topKnife = this.GetComponentsInChildren<SpriteRenderer>()[5];
        topEffect = this.GetComponentsInChildren<SpriteRenderer>()[6];

        // Example: a random 5 plus cardRandomValue 10 gives 15, which wraps to 2. The value 100 is
        // kept unwrapped because it marks a joker.
        cardValue = Random.Range(0, 13);
        cardValue += cardRandomValue;
        if (cardValue != 100)
        {
            cardValue = cardValue % 13;
        }
        if (PlayerPrefs.GetInt("CardSkin") == 0)
        {
            // Each rank has two face variants 13 apart. For rank 2 this picks index 2 or 15, so
            // indices 0..25 are ranks and 26 is used for the joker.
            top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
        }
        else if (PlayerPrefs.GetInt("CardSkin") == 1)
        {
            top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
        }
        else if (PlayerPrefs.GetInt("CardSkin") == 2)
        {
            top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
        }
        else if (PlayerPrefs.GetInt("CardSkin") == 3)
        {
            top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
        }

        // The card-back layers come from the skin index too, so midSprite and bottomSprie need an
        // entry for every skin value stored in PlayerPrefs.
        mid.sprite = midSprite[PlayerPrefs.GetInt("CardSkin")];
        bottom.sprite = bottomSprie[PlayerPrefs.GetInt("CardSkin")];
        // Example: index 7 is face up and index 8 is face down. -1 (the hand card) is also face
        // down.
        isBack = (index % 2 == 0 || index < 0);
        if (index == -1)
        {
            this.cardType = CardType.Hand;
        }
        if (index == 1 || index == 2)
        {
            this.cardType = CardType.Normal;
        }
        if (index == 3 || index == 4)
        {
            this.cardType = CardType.Normal;
            SetGold();
        }
        // From here the branches form an else-if chain. The 1/2 and 3/4 checks above are separate
        // ifs, but they cannot overlap with these codes.
        if (index == 5 || index == 6)
        {
            this.cardType = CardType.Joker;
            // The joker rank 100 overrides the random rank drawn above, and its face is always
            // sprite 26.
            cardValue = 100;
            if (PlayerPrefs.GetInt("CardType") == 0)
            {
                top.sprite = valueSpriteA[26];
            }
            else if (PlayerPrefs.GetInt("CardType") == 1)
            {
                top.sprite = valueSpriteA[26];
            }
            else if (PlayerPrefs.GetInt("CardType") == 2)
            {
                top.sprite = valueSpriteA[26];
            }
            else if (PlayerPrefs.GetInt("CardType") == 3)
            {
                top.sprite = valueSpriteA[26];
            }
        }
        else if (index == 7 || index == 8)
        {
            this.cardType = CardType.Bandage;
            SetBandage(true, false);

        }
        else if (index == 9 || index == 10)
        {
            this.cardType = CardType.Bandage;
            SetBandage(true, false);
            SetGold();
        }
        else if (index == 11 || index == 12)
        {
            this.cardType = CardType.Key;
            // Key and lock codes repeat in groups of six per variant: key, lock, gold lock. Key 0
            // is 11/12, key 1 is 17/18, and so on up to key 4 at 35/36.
            SetKey(true, false, 0);
        }
        else if (index == 13 || index == 14)
        {
            this.cardType = CardType.Lock;
            SetLock(true, false, 0);
        }
        else if (index == 15 || index == 16)
        {
            SetGold();
            this.cardType = CardType.Lock;
            SetLock(true, false, 0);
        }
        else if (index == 17 || index == 18)
        {
            this.cardType = CardType.Key;
            SetKey(true, false, 1);
        }
        else if (index == 19 || index == 20)
        {
            this.cardType = CardType.Lock;
            SetLock(true, false, 1);
        }
        else if (index == 21 || index == 22)
        {
            SetGold();
            this.cardType = CardType.Lock;
            SetLock(true, false, 1);
        }
        else if (index == 23 || index == 24)
        {
            this.cardType = CardType.Key;
            SetKey(true, false, 2);
        }
        else if (index == 25 || index == 26)
        {
            this.cardType = CardType.Lock;
            SetLock(true, false, 2);
        }
        else if (index == 27 || index == 28)
        {
            SetGold();
            this.cardType = CardType.Lock;
            SetLock(true, false, 2);
        }
        else if (index == 29 || index == 30)
        {
            this.cardType = CardType.Key;
            SetKey(true, false, 3);
        }
        else if (index == 31 || index == 32)
        {
            this.cardType = CardType.Lock;
            SetLock(true, false, 3);
        }
        else if (index == 33 || index == 34)
        {
            SetGold();
            this.cardType = CardType.Lock;
            SetLock(true, false, 3);
        }
        else if (index == 35 || index == 36)
        {
            this.cardType = CardType.Key;
            SetKey(true, false, 4);
        }
        else if (index == 37 || index == 38)
        {
            this.cardType = CardType.Lock;
            SetLock(true, false, 4);
        }
        else if (index == 39 || index == 40)
        {
            SetGold();
            this.cardType = CardType.Lock;
            SetLock(true, false, 4);
        }
        else if (index == 41 || index == 42)
        {
            this.cardType = CardType.Moss;
            SetMoss(true, false, 0);
        }
        else if (index == 43 || index == 44)
        {
            this.cardType = CardType.Vine;
            SetVine(true, false, 0);
        }
        else if (index == 45 || index == 46)
        {
            SetGold();
            this.cardType = CardType.Vine;
            SetVine(true, false, 0);
        }
        else if (index == 47 || index == 48)
        {
            this.cardType = CardType.Moss;
            SetMoss(true, false, 1);
        }
        else if (index == 49 || index == 50)
        {
            this.cardType = CardType.Vine;
            SetVine(true, false, 1);
        }
        else if (index == 51 || index == 52)
        {
            SetGold();
            this.cardType = CardType.Vine;
            SetVine(true, false, 1);
        }
        else if (index == 53 || index == 54)
        {
            this.cardType = CardType.UpDown;
            SetUpDown(true, false, 0);
        }
        else if (index == 55 || index == 56)
        {
            this.cardType = CardType.UpDown;
            SetUpDown(true, false, 1);
        }
        else if (index == 57 || index == 58)
        {
            this.cardType = CardType.Chain;
            // A chain starts at count 4. On a fresh or recycled card specialValue is 0, so
            // SetChain sees a change and plays the fade-in.
            SetChain(4);
        }
        else if (index == 59 || index == 60)
        {
            SetGold();
            this.cardType = CardType.Chain;
            SetChain(4);
        }
        else if (index == 61 || index == 62)
        {
            this.cardType = CardType.Kelp;
            // Kelp starts at the shared GameManager.kelpMax count, which picks kelpSprite[kelpMax
            // - 1].
            SetKelp(GameManager.kelpMax);
        }
        else if (index == 63 || index == 64)
        {
            SetGold();
            this.cardType = CardType.Kelp;
            SetKelp(GameManager.kelpMax);
        }
        else if (index == 65 || index == 66)
        {
            this.cardType = CardType.Leaf;
            SetLeaf(true, false, 0);
        }
        else if (index == 67 || index == 68)
        {
            SetGold();
            this.cardType = CardType.Leaf;
            SetLeaf(true, false, 0);
        }
        else if (index == 69 || index == 70)
        {
            this.cardType = CardType.Normal;
            // The blue variant replaces the skin-based back sprites with fixed index 1, whatever
            // the CardSkin setting is.
            isBlue = true;
            this.bottom.sprite = bottomSprie[1];
            this.mid.sprite = midSprite[1];
        }
        else if (index == 71 || index == 72)
        {
            SetGold();
            this.cardType = CardType.Moss;
            SetMoss(true, false, 0);
        }
        else if (index == 73 || index == 74)
        {
            SetGold();
            this.cardType = CardType.Moss;
            SetMoss(true, false, 1);
        }
        else if (index == 75 || index == 76)
        {
            this.cardType = CardType.MossUpDown;
            SetMossUpDown(true, false, 0, 0);
        }
        else if (index == 77 || index == 78)
        {
            this.cardType = CardType.MossUpDown;
            SetMossUpDown(true, false, 0, 1);
        }
        else if (index == 79 || index == 80)
        {
            this.cardType = CardType.MossUpDown;
            SetMossUpDown(true, false, 1, 0);
        }
        else if (index == 81 || index == 82)
        {
            this.cardType = CardType.MossUpDown;
            SetMossUpDown(true, false, 1, 1);
        }
        else if (index == 83 || index == 84)
        {
            this.cardType = CardType.VineUpDown;
            SetVineUpDown(true, false, 0, 0);
        }
        else if (index == 85 || index == 86)
        {
            this.cardType = CardType.VineUpDown;
            SetVineUpDown(true, false, 0, 1);
        }
        else if (index == 87 || index == 88)
        {
            this.cardType = CardType.VineUpDown;
            SetVineUpDown(true, false, 1, 0);
        }
        else if (index == 89 || index == 90)
        {
            this.cardType = CardType.VineUpDown;
            SetVineUpDown(true, false, 1, 1);
        }
        // Runs the layer-offset coroutine with no delay, so the back or face orientation matches
        // isBack straight away.
        SetShadow(0);
    }

    /// <summary>
    /// Re-ranks an existing card without touching its overlay. A joker is first turned back into a
    /// normal card, and only index 1000 makes a joker.
    /// </summary>
    public void SetValue(int index)
    {
        if (this.cardType == CardType.Joker)
        {
            this.cardType = CardType.Normal;
        }
        if (index == 1000)
        {
            this.cardType = CardType.Joker;
        }
        // Example: index 14 with offset 0 gives 1. Index 1000 gets wrapped here too, but the joker
        // branch then replaces it with 100.
        cardValue = index + cardRandomValue;
        if (cardValue != 100)
        {
            cardValue = cardValue % 13;
        }
        if (cardType == CardType.Joker)
        {
            cardValue = 100;
            if (PlayerPrefs.GetInt("CardSkin") == 0)
            {
                top.sprite = valueSpriteA[26];
            }
            else if (PlayerPrefs.GetInt("CardSkin") == 1)
            {
                top.sprite = valueSpriteA[26];
            }
            else if (PlayerPrefs.GetInt("CardSkin") == 2)
            {
                top.sprite = valueSpriteA[26];
            }
            else if (PlayerPrefs.GetInt("CardSkin") == 3)
            {
                top.sprite = valueSpriteA[26];
            }
        }
        else
        {
            if (PlayerPrefs.GetInt("CardSkin") == 0)
            {
                // Same two-variant pick as in SetCard, so re-ranking can also change which of the
                // two face variants is shown.
                top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
            }
            else if (PlayerPrefs.GetInt("CardSkin") == 1)
            {
                top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
            }
            else if (PlayerPrefs.GetInt("CardSkin") == 2)
            {
                top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
            }
            else if (PlayerPrefs.GetInt("CardSkin") == 3)
            {
                top.sprite = valueSpriteA[cardValue + Random.Range(0, 2) * 13];
            }
        }
    }

    /// <summary>
    /// Decides whether this card is still covered and updates its look. overturnIndex staggers the
    /// flip when several cards are uncovered by one action.
    /// </summary>
    public void SetSelfPressed(int overturnIndex)
    {
        isPressed = false;

        // Scans every higher layer, each across the 3x3 block of cells centred on (y, z), because
        // a card on the next layer is offset by at most one cell.
        for (int i = x + 1; i < GameManager.map.GetLength(0); i++)
        {
            for (int j = y - 1; j < (y + 2); j++)
            {
                for (int k = z - 1; k < (z + 2); k++)
                {
                    // At the grid edges, j or k can fall outside map; the access then throws and
                    // the empty catch skips that cell.
                    try
                    {
                        if (GameManager.map[i, j, k] > 0)
                        {
                            isPressed = true;
                            // break only leaves the k loop. Once isPressed is true, nothing in the
                            // loop resets it.
                            break;
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }
        if (!isPressed)
        {
            // Only a face-down card flips when uncovered. A face-up one just has its tint restored
            // below.
            if (isBack)
            {
                // Finishes any running transform tweens first so that the pop starts from the
                // final scale.
                this.transform.DOComplete();
                // The scale pops up by 0.175 and returns over two 0.15 s yoyo loops. Example: with
                // overturnIndex 2 the pop starts at 0.2 s.
                this.transform.DOScale(this.transform.localScale + Vector3.one * 0.175F, 0.15F).SetEase(Ease.InOutQuad).SetLoops(2, LoopType.Yoyo).Play().SetDelay(overturnIndex * 0.1F);
                // The 180-degree Y turn starts 0.15 s after the pop (at 0.35 s for overturnIndex
                // 2) and lasts 0.2 s. isBack only becomes false once it completes.
                this.transform.DORotate(new Vector3(0, -180, 0), 0.2F, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetDelay(overturnIndex * 0.1F + 0.15F).Play().OnComplete(() =>
                {
                    isBack = false;
                    SetShadow(0);
                });
            }
        }

        // The tint goes to every child renderer: 0.7 grey while covered, white otherwise.
        SpriteRenderer[] spr = this.GetComponentsInChildren<SpriteRenderer>();
        if (isPressed)
        {
            for (int i = 0; i < spr.Length; i++)
            {
                spr[i].color = new Color(0.7F, 0.7F, 0.7F, 1F);
            }
        }
        else
        {
            for (int i = 0; i < spr.Length; i++)
            {
                spr[i].color = new Color(1, 1, 1, 1);
            }
        }
    }

    /// <summary>
    /// The coroutine is hosted on GameManager.instance.dopath rather than on this card, so
    /// deactivating this card does not stop it.
    /// </summary>
    public void SetShadow(float delayTime)
    {
        GameManager.instance.dopath.StartCoroutine(SetShadowIE(delayTime));
    }

    IEnumerator SetShadowIE(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        // The z offsets stack, from back to front, bottomEffect (0.02), bottom (0.01), mid (0) and
        // topEffect (-0.02), so overlays sit around the card body.
        if (isBack == false)
        {
            ///正面
            bottomEffect.transform.localScale = new Vector3(1, 1, 1);
            bottomEffect.transform.localPosition = new Vector3(0, 0, 0.02f);
            bottom.transform.localScale = new Vector3(1, 1, 1);
            bottom.transform.localPosition = new Vector3(0, 0, 0.01f);
            mid.transform.localScale = new Vector3(1, 1, 1);
            mid.transform.localPosition = new Vector3(0, 0, 0);
            topEffect.transform.localScale = new Vector3(1, 1, 1);
            topEffect.transform.localPosition = new Vector3(0, 0, -0.02f);
        }
        else
        {
            bottomEffect.transform.localScale = new Vector3(1, 1, 1);
            bottomEffect.transform.localPosition = new Vector3(0, 0, 0.02f);
            // When the card is face down, bottom and mid are mirrored on x. top and the knife
            // renderers are left untouched.
            bottom.transform.localScale = new Vector3(-1, 1, 1);
            bottom.transform.localPosition = new Vector3(0, 0, 0.01f);
            mid.transform.localScale = new Vector3(-1, 1, 1);
            mid.transform.localPosition = new Vector3(0, 0, 0);
            topEffect.transform.localScale = new Vector3(1, 1, 1);
            topEffect.transform.localPosition = new Vector3(0, 0, -0.02f);
        }
    }

    /// <summary>
    /// Marks this card's cell as empty (picked) or occupied (1), then re-checks every occupied cell
    /// in lower layers within the 3x3 block. It relies on GameManager.tableCardIsPressedList
    /// holding the Card at the same index as map.
    /// </summary>
    public void SetOtherPressed(bool isPick)
    {
        if (isPick)
        {
            GameManager.map[x, y, z] = 0;
        }
        else
        {
            GameManager.map[x, y, z] = 1;
        }        
        int overturnIndex = 0;
        for (int i = x - 1; i >= 0; i--)
        {
            for (int j = y - 1; j < (y + 2); j++)
            {
                for (int k = z - 1; k < (z + 2); k++)
                {
                    try
                    {
                        if (GameManager.map[i, j, k] > 0)
                        {
                            GameManager.tableCardIsPressedList[i, j, k].SetSelfPressed(overturnIndex);
                            // Each card found gets the next overturnIndex, so uncovered cards flip
                            // 0.1 s apart in scan order: nearest layer first, then by j and k.
                            overturnIndex++;
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }
    }

    /// <summary>
    /// Gold replaces the back sprites and clears both knife sprites. The overlay setters only touch
    /// the effect renderers, so calling it before or after them gives the same result.
    /// </summary>
    void SetGold()
    {
        this.isGold = true;
        this.mid.sprite = this.goldSprite[1];
        this.bottom.sprite = this.goldSprite[0];
        this.topKnife.sprite = null;
        this.bottomKnife.sprite = null;
    }

    /// <summary>
    /// The show path sets the sprites but only fades alpha to 1 when isAni is set. After an
    /// animated hide has faded the renderers to 0, a non-animated show leaves them at that alpha.
    /// </summary>
    public void SetBandage(bool showBandage, bool isAni)
    {
        isbandage = showBandage;
        if (showBandage)
        {
            topEffect.sprite = bandageSprite[0];
            bottomEffect.sprite = bandageSprite[0];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.BreakBandage);
            if (isAni)
            {
                // Removal punches the whole card and fades both effect layers. The sprites are
                // only cleared once the bottom fade completes.
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// specialValue picks the key sprite and is kept for matching against lock variants elsewhere.
    /// </summary>
    public void SetKey(bool showKey, bool isAni, int keyIndex)
    {
        specialValue = keyIndex;
        isKey = showKey;
        if (showKey)
        {
            keyGo.Clear();
            topEffect.sprite = keySprite[keyIndex];
            bottomEffect.sprite = keySprite[keyIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
            // Four ornaments are spawned as children, each rocking -40 degrees on Z forever. The
            // pairs sit at z ±0.025 so they show on both sides of the card.
            for (int i = 0; i < 4; i++)
            {
                GameObject go = Instantiate(keyPrefab);
                go.transform.SetParent(this.transform);
                keyGo.Add(go);
                go.transform.DORotate(new Vector3(0, 0, -40), 1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Yoyo).Play();
            }
            keyGo[0].transform.localPosition = new Vector3(0.9F, 1.6F, -0.025F);
            keyGo[1].transform.localPosition = new Vector3(-0.7F, -0.8F, -0.025F);
            keyGo[2].transform.localPosition = new Vector3(-0.7F, -0.8F, 0.025F);
            keyGo[3].transform.localPosition = new Vector3(0.9F, 1.6F, 0.025F);
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.PickKey);
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
            // Destroys by fixed index 0..3, so it expects the four entries added by an earlier
            // show call.
            for (int i = 0; i < 4; i++)
            {
                Destroy(keyGo[i]);
            }
            keyGo.Clear();
        }
    }

    /// <summary>
    /// Same show/hide pattern as the bandage, with lockIndex stored in specialValue and used to
    /// pick the sprite.
    /// </summary>
    public void SetLock(bool showLock, bool isAni, int lockIndex)
    {
        isLock = showLock;
        this.specialValue = lockIndex;
        if (showLock)
        {
            topEffect.sprite = lockSprite[lockIndex];
            bottomEffect.sprite = lockSprite[lockIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.BreakLock);
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Moss overlay: same show/hide pattern, with mossIndex stored in specialValue.
    /// </summary>
    public void SetMoss(bool showMoss, bool isAni, int mossIndex)
    {
        specialValue = mossIndex;
        isMoss = showMoss;
        if (showMoss)
        {
            topEffect.sprite = mossSprite[mossIndex];
            bottomEffect.sprite = mossSprite[mossIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.BreakMoss);
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Vine overlay: same show/hide pattern, with vineIndex stored in specialValue.
    /// </summary>
    public void SetVine(bool showVine, bool isAni, int vineIndex)
    {
        specialValue = vineIndex;
        isVine = showVine;
        if (showVine)
        {
            topEffect.sprite = vineSprite[vineIndex];
            bottomEffect.sprite = vineSprite[vineIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.BreakVine);
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Unlike the other overlays it sets no is-flag and plays no sound. Only upDownValue records
    /// the variant.
    /// </summary>
    public void SetUpDown(bool showUpDown, bool isAni, int upDownIndex)
    {
        upDownValue = upDownIndex;
        if (showUpDown)
        {
            topEffect.sprite = upDownSprite[upDownIndex];
            bottomEffect.sprite = upDownSprite[upDownIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// ChainIndex is a remaining count. Example: going from 4 to 3 shows chainSprite[2] and plays a
    /// 0.05 punch on both effect layers; reaching 0 fades the overlay out and punches the whole
    /// card.
    /// </summary>
    public void SetChain(int ChainIndex)
    {
        bool isDif;
        if (specialValue == ChainIndex)
        {
            isDif = false;
        }
        else
        {
            isDif = true;
        }
        specialValue = ChainIndex;
        isChain = (ChainIndex > 0);
        if (specialValue > 0)
        {
            topEffect.sprite = chainSprite[specialValue - 1];
            bottomEffect.sprite = chainSprite[specialValue - 1];
            // Animation runs only when the count changed. Calling with the same value just
            // refreshes the sprite, or clears it at 0.
            if (isDif)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                topEffect.transform.DOPunchScale(Vector3.one * 0.05F, 0.5F, 10, 1).Play().OnComplete(() =>
                {
                    // The punch is followed by a scale reset to 1 so repeated punches do not leave
                    // the effect layers mis-sized.
                    topEffect.transform.localScale = Vector3.one;
                });
                bottomEffect.transform.DOPunchScale(Vector3.one * 0.05F, 0.5F, 10, 1).Play().OnComplete(() =>
                {
                    bottomEffect.transform.localScale = Vector3.one;
                });
            }
        }
        else
        {
            if (isDif)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Same counting scheme as SetChain, but isKelp is set before the comparison, and the change
    /// check uses the previous specialValue.
    /// </summary>
    public void SetKelp(int kelpIndex)
    {
        isKelp = (kelpIndex > 0);
        bool isDif;
        if (specialValue == kelpIndex)
        {
            isDif = false;
        }
        else
        {
            isDif = true;
        }
        specialValue = kelpIndex;
        if (specialValue > 0)
        {
            topEffect.sprite = kelpSprite[specialValue - 1];
            bottomEffect.sprite = kelpSprite[specialValue - 1];
            if (isDif)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                topEffect.transform.DOPunchScale(Vector3.one * 0.05F, 0.5F, 10, 1).Play().OnComplete(() =>
                {
                    topEffect.transform.localScale = Vector3.one;
                });
                bottomEffect.transform.DOPunchScale(Vector3.one * 0.05F, 0.5F, 10, 1).Play().OnComplete(() =>
                {
                    bottomEffect.transform.localScale = Vector3.one;
                });
            }
        }
        else
        {
            if (isDif)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Leaf overlay: same show/hide pattern as moss, including the moss break sound.
    /// </summary>
    public void SetLeaf(bool showLeaf, bool isAni, int leafIndex)
    {
        specialValue = leafIndex;
        isLeaf = showLeaf;
        if (showLeaf)
        {
            topEffect.sprite = leafSprite[leafIndex];
            bottomEffect.sprite = leafSprite[leafIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.BreakMoss);
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Sprite index is mossIndex * 2 + upDownIndex. Example: moss 1 with up/down 0 uses sprite 2,
    /// so the array needs four entries for the codes 75..82.
    /// </summary>
    public void SetMossUpDown(bool showMoss, bool isAni, int mossIndex, int upDownIndex)
    {
        specialValue = mossIndex;
        upDownValue = upDownIndex;
        isMossUpDown = showMoss;
        if (showMoss)
        {
            topEffect.sprite = mossUpDownSprite[mossIndex * 2 + upDownIndex];
            bottomEffect.sprite = mossUpDownSprite[mossIndex * 2 + upDownIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.BreakMoss);
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Same indexing as SetMossUpDown: vine 1 with up/down 1 uses sprite 3.
    /// </summary>
    public void SetVineUpDown(bool showVine, bool isAni, int vineIndex, int upDownIndex)
    {
        specialValue = vineIndex;
        upDownValue = upDownIndex;
        isVineUpDown = showVine;
        if (showVine)
        {
            topEffect.sprite = vineUpDownSprite[vineIndex * 2 + upDownIndex];
            bottomEffect.sprite = vineUpDownSprite[vineIndex * 2 + upDownIndex];
            if (isAni)
            {
                topEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(1, 0.25F).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            AudioManager.instance.PlaySound(SoundName.BreakVine);
            if (isAni)
            {
                this.transform.DOPunchScale(Vector3.one * 0.1F, 0.5F, 10, 1).Play();
                topEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play();
                bottomEffect.DOFade(0, 0.25F).SetEase(Ease.Linear).Play().OnComplete(() =>
                {
                    topEffect.sprite = null;
                    bottomEffect.sprite = null;
                });
            }
            else
            {
                topEffect.sprite = null;
                bottomEffect.sprite = null;
            }
        }
    }

    /// <summary>
    /// Returns the card to a blank pooled state: deactivated, unparented, parked at y 1000 and
    /// turned 180 degrees on Y. Flags, coordinates, sprites and renderer colours are cleared so the
    /// next SetCard starts fresh.
    /// </summary>
    public void OnRecycle()
    {
        this.gameObject.SetActive(false);
        this.transform.SetParent(null);
        this.transform.localScale = Vector3.one;
        this.transform.position = new Vector3(0, 1000, 0);
        this.transform.eulerAngles = new Vector3(0, 180, 0);
        isGold = false;
        isBlue = false;
        isBack=false;
        isPressed=false;
        isUsed=false;
        cardType = CardType.Hand;
        cardValue=0;
        specialValue=0;
        x=0;
        y=0;
        z=0;
        endPos = Vector3.zero;
        endAngle = Vector3.zero;
        // Colours are reset to opaque white, which also undoes the covered-grey tint and any alpha
        // left at 0 by fade-outs.
        this.bottomEffect.color = new Color(1, 1, 1, 1);
        this.bottomEffect.sprite = null;

        this.bottomKnife.color = new Color(1, 1, 1, 1);
        this.bottomKnife.sprite = null;

        this.bottom.color = new Color(1, 1, 1, 1);
        this.bottom.sprite = null;

        this.mid.color = new Color(1, 1, 1, 1);
        this.mid.sprite = null;

        this.top.color = new Color(1, 1, 1, 1);
        this.top.sprite = null;

        this.topKnife.color = new Color(1, 1, 1, 1);
        this.topKnife.sprite = null;

        this.topEffect.color = new Color(1, 1, 1, 1);
        this.topEffect.sprite = null;
        isbandage=false;
        isKey=false;
        // The key ornaments are children, so they are destroyed here rather than being parked
        // along with the card.
        if (keyGo.Count > 0)
        {
            for (int i = 0; i < keyGo.Count; i++)
            {
                Destroy(keyGo[i]);
            }
        }
        isLock=false;
        isMoss=false;
        isVine=false;
        isChain=false;
        isKelp=false;
        isLeaf=false;
        isMossUpDown=false;
        isVineUpDown=false;
        upDownValue=0;
    }

    /// <summary>
    /// Gives the five main renderers one sorting order. The two knife renderers keep whatever order
    /// they already had.
    /// </summary>
    public void SetLayer(int index)
    {
        this.bottomEffect.sortingOrder = index;
        this.bottom.sortingOrder = index;
        this.mid.sortingOrder = index;
        this.top.sortingOrder = index;
        this.topEffect.sortingOrder = index;
    }
}
