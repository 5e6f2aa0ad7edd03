/*
 * Runs tutorial-style highlights. A half-transparent mask fades in, and the highlighted cards or
 * target-slot canvases move onto the "Tip" sorting layer. Pooled light objects mark positions.
 * Each Show method raises its mode flag or fills tipLightList and tipCards. The matching Exit
 * method fades the mask, restores the "Card" or "Default" layer in the fade's OnComplete callback,
 * and returns the lights to the pool. ExitTip hands off to the save-area or combo exit when their
 * flags are set; combo and blue tips end on a left click polled in Update, and ResetData tears
 * everything down at once.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TipManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component has awakened.
    /// </summary>
    public static TipManager instance;

    public Image mask;

    /// <summary>
    /// Set by ShowSaveAreaTip and consumed by ExitTip, which clears it and routes to
    /// ExitSaveAreaTip.
    /// </summary>
    private bool isSaveAreaTip;
    /// <summary>
    /// While true, every left click seen in Update ends the combo tip.
    /// </summary>
    private bool isComboTip;
    /// <summary>
    /// While true, each left click advances the two-step blue tip through ExitBlueTip.
    /// </summary>
    private bool isBlueTip;

    /// <summary>
    /// These are the first and second steps of the blue tip; ExitBlueTip checks whether the first
    /// is active to decide which step a click ends.
    /// </summary>
    public GameObject buleTipGo1;
    public GameObject buleTipGo2;

    public GameObject tipLightPrefab;

    /// <summary>
    /// Holds the lights placed by ShowTip and ShowSaveAreaTip; every exit recycles them and clears
    /// the list.
    /// </summary>
    private List<GameObject> tipLightList = new List<GameObject>();

    public GameObject scaleTip;

    /// <summary>
    /// Holds the cards moved onto the "Tip" layer. The exits restore their layer, but only
    /// ResetData empties this list.
    /// </summary>
    private List<GameObject> tipCards = new List<GameObject>();

    private Stack<GameObject> tipLightPool = new Stack<GameObject>();

    /// <summary>
    /// Kept apart from tipLightList, so only EixtTool2Tip recycles these lights.
    /// </summary>
    private List<GameObject> tool2TipLight = new List<GameObject>();

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // Both checks run every frame, so during the blue tip's first step a click only advances
        // it to the second step.
        if (isComboTip && Input.GetMouseButtonDown(0))
        {
            ExitComboTip();
        }
        if (isBlueTip && Input.GetMouseButtonDown(0))
        {
            ExitBlueTip();
        }
    }

    /// <summary>
    /// cards and pos are parallel arrays: pos[i] places the light for cards[i], so pos must be at
    /// least as long as cards.
    /// </summary>
    public void ShowTip(GameObject[] cards, Vector3[] pos)
    {
        tipCards.AddRange(cards);
        for (int i = 0; i < cards.Length; i++)
        {
            SpriteRenderer[] renderers = cards[i].GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                // The exit methods later put these renderers back on "Card" with order 0.
                renderers[j].sortingLayerName = "Tip";
                renderers[j].sortingOrder = 2;
            }
        }
        mask.DOFade(0.5f, 0.5f).Play();
        mask.gameObject.SetActive(true);
        for (int i = 0; i < cards.Length; i++)
        {
            // Only the highlighted cards get their BoxCollider enabled here.
            cards[i].GetComponent<BoxCollider>().enabled = true;
            GameObject tipLight = GetTipLight();
            // Child 0 is shown only for the first card. That light's child 1 also pulses forever
            // (-1 loops), while the others fade in once and stay opaque.
            tipLight.transform.GetChild(0).gameObject.SetActive(i == 0);
            tipLight.transform.localScale = cards[i].transform.lossyScale;
            tipLight.SetActive(true);
            tipLight.transform.position = pos[i];
            tipLight.transform.GetChild(1).transform.eulerAngles = cards[i].transform.eulerAngles;
            tipLightList.Add(tipLight);

            // Any running fade is killed and alpha is zeroed before the new fade. RecycleTipLight
            // does not reset child 1's alpha, so a reused light would otherwise start from its old
            // value.
            tipLight.transform.GetChild(1).GetComponent<SpriteRenderer>().DOKill();
            tipLight.transform.GetChild(1).GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
            tipLight.transform.GetChild(1).GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear).SetLoops(i == 0 ? -1 : 1, LoopType.Yoyo).Play();
        }
    }

    /// <summary>
    /// canTouch sets enabled on every entry of allCardList once the fade ends. isFade chooses
    /// between fading the mask to 0 and hiding it, or keeping it visible at 0.5.
    /// </summary>
    public void ExitTip(bool canTouch, bool isFade)
    {
        // The save-area and combo tips have their own exits. The flag is cleared before
        // delegating, and the rest of this method is skipped.
        if (isSaveAreaTip)
        {
            isSaveAreaTip = false;
            ExitSaveAreaTip();
            return;
        }
        if (isComboTip)
        {
            isComboTip = false;
            ExitComboTip();
            return;
        }
        mask.DOFade(isFade ? 0 : 0.5f, 0.25f).Play().OnComplete(() =>
        {
            mask.gameObject.SetActive(!isFade);
            for (int i = 0; i < GameManager.instance.allCardList.Count; i++)
            {
                GameManager.instance.allCardList[i].enabled = canTouch;
            }
            for (int i = 0; i < tipCards.Count; i++)
            {
                SpriteRenderer[] renderers = tipCards[i].GetComponentsInChildren<SpriteRenderer>();
                for (int j = 0; j < renderers.Length; j++)
                {
                    renderers[j].sortingLayerName = "Card";
                    renderers[j].sortingOrder = 0;
                }
            }
        });
        // Lights are recycled immediately, not after the fade.
        for (int i = 0; i < tipLightList.Count; i++)
        {
            RecycleTipLight(tipLightList[i]);
        }
        tipLightList.Clear();
    }

    /// <summary>
    /// Highlights the top card of usedCardList with two lights: one at usedPos that fades in once,
    /// and one at savePos with child 0 shown that pulses forever. These fades target the root
    /// SpriteRenderer rather than child 1, and RecycleTipLight kills and zeroes that root renderer.
    /// </summary>
    public void ShowSaveAreaTip()
    {
        isSaveAreaTip = true;
        GameObject currentCard = GameManager.instance.usedCardList.Peek();
        tipCards.Add(currentCard);
        SpriteRenderer[] renderers = currentCard.GetComponentsInChildren<SpriteRenderer>();
        for (int j = 0; j < renderers.Length; j++)
        {
            renderers[j].sortingLayerName = "Tip";
            renderers[j].sortingOrder = 2;
        }
        mask.DOFade(0.5f, 0.5f).Play();
        mask.gameObject.SetActive(true);
        currentCard.GetComponent<BoxCollider>().enabled = true;
        GameObject blueLight = GetTipLight();
        blueLight.transform.GetChild(0).gameObject.SetActive(false);
        blueLight.transform.localScale = currentCard.transform.lossyScale;
        blueLight.SetActive(true);
        blueLight.transform.position = GameManager.instance.usedPos;
        tipLightList.Add(blueLight);

        blueLight.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear).SetLoops(1, LoopType.Yoyo).Play();
        GameObject yellowLight = GetTipLight();
        yellowLight.transform.GetChild(0).gameObject.SetActive(true);
        yellowLight.transform.localScale = currentCard.transform.lossyScale;
        yellowLight.SetActive(true);
        yellowLight.transform.position = GameManager.instance.savePos;
        tipLightList.Add(yellowLight);

        yellowLight.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).Play();
    }

    /// <summary>
    /// Unlike ExitTip, this leaves the mask active at 0.5 alpha and does not change the card
    /// enabled flags; only the tip cards' layers are restored after the 0.25-second fade.
    /// </summary>
    public void ExitSaveAreaTip()
    {
        mask.DOFade(0.5f, 0.25f).Play().OnComplete(() =>
        {
            for (int i = 0; i < tipCards.Count; i++)
            {
                SpriteRenderer[] renderers = tipCards[i].GetComponentsInChildren<SpriteRenderer>();
                for (int j = 0; j < renderers.Length; j++)
                {
                    renderers[j].sortingLayerName = "Card";
                    renderers[j].sortingOrder = 0;
                }
            }
        });
        for (int i = 0; i < tipLightList.Count; i++)
        {
            RecycleTipLight(tipLightList[i]);
        }
        tipLightList.Clear();
    }

    public void ShowComboTip(GameObject[] cards, Vector3[] pos, bool isCanHideComboTip)
    {
        isComboTip = true;
        // targetSlot[0] is the combo slot that UI_CardTarget.Initialize activates when there is a
        // combo target.
        Canvas canvas = GameUIManager.instance.cardTarget.targetSlot[0].GetComponent<Canvas>();
        canvas.sortingLayerName = "Tip";
        canvas.sortingOrder = 5;
        mask.DOFade(0.5f, 0.5f).Play();
        mask.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reached from ExitTip or from a click in Update. It returns slot 0's canvas to "Default";
    /// after the fade it re-enables all cards, restores the tip cards' layers and hides the mask.
    /// </summary>
    public void ExitComboTip()
    {
        isComboTip = false;
        Canvas canvas = GameUIManager.instance.cardTarget.targetSlot[0].GetComponent<Canvas>();
        canvas.sortingLayerName = "Default";
        canvas.sortingOrder = 5;
        mask.DOFade(0f, 0.25f).Play().OnComplete(() =>
        {
            for (int i = 0; i < GameManager.instance.allCardList.Count; i++)
            {
                GameManager.instance.allCardList[i].enabled = true;
            }
            for (int i = 0; i < tipCards.Count; i++)
            {
                SpriteRenderer[] renderers = tipCards[i].GetComponentsInChildren<SpriteRenderer>();
                for (int j = 0; j < renderers.Length; j++)
                {
                    renderers[j].sortingLayerName = "Card";
                    renderers[j].sortingOrder = 0;
                }
            }
            mask.gameObject.SetActive(false);
        });
        for (int i = 0; i < tipLightList.Count; i++)
        {
            RecycleTipLight(tipLightList[i]);
        }
        tipLightList.Clear();
    }

    /// <summary>
    /// Starts the two-step blue tip, with step one lifting targetSlot[1].
    /// </summary>
    public void ShowBlueTip()
    {
        isBlueTip = true;
        buleTipGo1.SetActive(true);

        Canvas canvas = GameUIManager.instance.cardTarget.targetSlot[1].GetComponent<Canvas>();
        canvas.sortingLayerName = "Tip";
        canvas.sortingOrder = 5;

        mask.DOFade(0.5f, 0.5f).Play();
        mask.gameObject.SetActive(true);
    }

    /// <summary>
    /// The first click, while buleTipGo1 is active, switches to buleTipGo2 and moves the highlight
    /// from slot 1 to the scoring slots after the blue ones. The second click fades out and ends
    /// the tip.
    /// </summary>
    public void ExitBlueTip()
    {
        if (buleTipGo1.activeSelf)
        {
            buleTipGo1.SetActive(false);
            buleTipGo2.SetActive(true);

            Canvas canvas1 = GameUIManager.instance.cardTarget.targetSlot[1].GetComponent<Canvas>();
            canvas1.sortingLayerName = "Default";
            canvas1.sortingOrder = 5;

            // Covers slots 1+blueCardCount up to, but not including, 1+blueCardCount+targetCard.
            // For example, blueCardCount 2 and targetCard 3 lift slots 3, 4 and 5.
            for (int i = 1 + GameManager.instance.blueCardCount; i < 1 + GameManager.instance.blueCardCount + GameManager.instance.targetCard; i++)
            {
                Canvas canvas2 = GameUIManager.instance.cardTarget.targetSlot[i].GetComponent<Canvas>();
                canvas2.sortingLayerName = "Tip";
                canvas2.sortingOrder = 5;
            }
        }
        else
        {
            isBlueTip = false;
            buleTipGo2.SetActive(false);
            // The lifted canvases are returned to "Default" only when the 0.25-second fade
            // completes.
            mask.DOFade(0f, 0.25f).Play().OnComplete(() =>
            {
                for (int i = 1 + GameManager.instance.blueCardCount; i < 1 + GameManager.instance.blueCardCount + GameManager.instance.targetCard; i++)
                {
                    Canvas canvas = GameUIManager.instance.cardTarget.targetSlot[i].GetComponent<Canvas>();
                    canvas.sortingLayerName = "Default";
                    canvas.sortingOrder = 5;
                }
                mask.gameObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Pooled lights come back hidden and parked at y 1000, so callers set scale, position and
    /// active state themselves.
    /// </summary>
    private GameObject GetTipLight()
    {
        if (tipLightPool.Count > 0)
        {
            return tipLightPool.Pop();
        }
        return Instantiate(tipLightPrefab);
    }

    /// <summary>
    /// Kills fades on both the root and child 1 so no tween keeps changing a pooled light. It then
    /// parks the light hidden at y 1000 with a fixed rotation and zero root alpha before pushing it
    /// onto the pool.
    /// </summary>
    private void RecycleTipLight(GameObject tipLight)
    {
        tipLight.GetComponent<SpriteRenderer>().DOKill();
        tipLight.transform.GetChild(1).GetComponent<SpriteRenderer>().DOKill();
        tipLight.SetActive(false);
        tipLight.transform.position = new Vector3(0, 1000, 0);
        tipLight.transform.eulerAngles = new Vector3(0, -180, 0);
        tipLight.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0);
        tipLightPool.Push(tipLight);
    }

    /// <summary>
    /// Tears everything down immediately with no tweens: it re-enables every card, restores the tip
    /// cards' layers, recycles tipLightList, empties tipCards, and hides the mask and the scale
    /// tip.
    /// </summary>
    public void ResetData()
    {
        mask.gameObject.SetActive(false);
        for (int i = 0; i < GameManager.instance.allCardList.Count; i++)
        {
            GameManager.instance.allCardList[i].enabled = true;
        }
        for (int i = 0; i < tipCards.Count; i++)
        {
            SpriteRenderer[] renderers = tipCards[i].GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                renderers[j].sortingLayerName = "Card";
                renderers[j].sortingOrder = 0;
            }
        }
        for (int i = 0; i < tipLightList.Count; i++)
        {
            RecycleTipLight(tipLightList[i]);
        }
        tipLightList.Clear();
        tipCards.Clear();

        mask.gameObject.SetActive(false);
        scaleTip.SetActive(false);
    }

    public void ShowTool2Tip(List<GameObject> cards)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            GameObject tipLight = GetTipLight();
            // Each light is laid exactly over its card's position and rotation, with child 1's
            // local rotation zeroed, and pulses forever until EixtTool2Tip.
            tipLight.transform.GetChild(1).transform.localEulerAngles = Vector3.zero;
            tipLight.transform.GetChild(0).gameObject.SetActive(false);
            tipLight.transform.localScale = cards[i].transform.lossyScale;
            tipLight.SetActive(true);
            tipLight.transform.position = cards[i].transform.position;
            tipLight.transform.rotation = cards[i].transform.rotation;
            tool2TipLight.Add(tipLight);

            tipLight.transform.GetChild(1).GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).Play();
        }

        tipCards.AddRange(cards);
        for (int i = 0; i < cards.Count; i++)
        {
            SpriteRenderer[] renderers = cards[i].GetComponentsInChildren<SpriteRenderer>();
            for (int j = 0; j < renderers.Length; j++)
            {
                renderers[j].sortingLayerName = "Tip";
                renderers[j].sortingOrder = 2;
            }
        }
        mask.DOFade(0.5f, 0.5f).Play();
        mask.gameObject.SetActive(true);
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Calls ExitTip with canTouch and isFade true, unless a save-area or combo flag diverts it. It
    /// then recycles the tool lights, which ExitTip does not track.
    /// </summary>
    public void EixtTool2Tip()
    {
        ExitTip(true, true);
        for (int i = 0; i < tool2TipLight.Count; i++)
        {
            RecycleTipLight(tool2TipLight[i]);
        }
        tool2TipLight.Clear();
    }

    /// <summary>
    /// Showing resets the mask to transparent black before fading it to 0.5; hiding deactivates it
    /// at once, without a fade.
    /// </summary>
    public void ShowScaleTip(bool show)
    {
        if (show)
        {
            mask.color = new Color(0, 0, 0, 0);
            mask.DOFade(0.5f, 0.5f).Play();
        }
        mask.gameObject.SetActive(show);
        scaleTip.SetActive(show);
    }
}
