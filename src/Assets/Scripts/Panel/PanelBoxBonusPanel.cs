/*
 * Plays out a box reward stored in the static bonus array. Index 0 is the gold count, 1 to 3 are
 * tool counts and 4 is a feed amount. OnEnter repeats the base button setup without the panel pop,
 * then starts ShowBonus. ShowBonus waits for the gold animation before showing items, and ShowTool
 * ends by calling Exit. Coins fly to goldPos while AddGold, delayed to match the flight, credits
 * one gold per coin.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelBoxBonusPanel : PanelBase {
    /// <summary>
    /// With these values the reward is 2 gold and 1 feed, with no tools.
    /// </summary>
    public static int[] bonus = new int[] { 2, 0, 0, 0,1 };

    public GameObject goldPrefab;
    public GameObject goldPos;
    public GameObject[] bonusGo;
    public Text[] count;
    public GameObject farmPos;
	
    public FeedIcon feedIcon;
    private int[] fishScale = new int[] { 40, 40, 40, 40, 30, 40, 40, 40 };

    public override void OnEnter()
    {
        // The static array itself is scaled, so ShowGold and AddGold read the multiplied gold
        // value.
        bonus[0] *= DataManager.goldMultiple;
        if (!isGetData)
        {
            GetData();
        }
        if (canvas == null)
        {
            canvas = GetComponent<CanvasGroup>();
        }

        gameObject.SetActive(true);
        //按钮弹框动画效果
        for (int i = 0; i < button.Length; i++)
        {
            button[i].transform.localScale = new Vector3(0, 1, 1);
            var s1 = button[i].transform.DOScale(new Vector3(1, 1, 1), 0.25f).SetEase(Ease.InQuad);
            var s2 = button[i].transform.DOPunchScale(new Vector3(0.1f, 0, 0), 0.5f, 10, 1);
            GameObject temp = button[i];
            System.Action callBack = delegate()
            {
                temp.transform.localScale = Vector3.one;
            };
            sequence[i] = DOTween.Sequence();
            sequence[i].AppendInterval(0.25f + 0.2f * i);
            sequence[i].Append(s1);
            sequence[i].Append(s2);
            sequence[i].OnComplete(delegate()
            {
                callBack();
            });
            sequence[i].Play();
        }
        // StartCoroutine runs only until the first yield inside ShowGold, so the items below are
        // hidden before ShowTool can reveal any of them.
        StartCoroutine(ShowBonus());
        for (int i = 0; i < bonusGo.Length; i++) {
            bonusGo[i].SetActive(false);
        }
    }

    public IEnumerator ShowBonus() {
        //计算当前加成，显示
        yield return StartCoroutine(ShowGold());
        StartCoroutine(ShowTool());
    }

    public IEnumerator ShowGold() {
        //1号加金币
        //如果获得金币
        if (bonus[0] > 0) { 
            //开始增加金币
            StartCoroutine(AddGold());
            //获得金币道具
            for (int i = 0; i < bonus[0]; i++) {
                // Coins spawn at the panel centre at 1.2 scale, one every 0.1 s.
                GameObject goldTemp = GameObject.Instantiate(goldPrefab);
                goldTemp.transform.SetParent(transform);
                goldTemp.transform.localPosition = Vector3.zero;
                goldTemp.transform.localScale = Vector3.one * 1.2f;

                // The flight path joins two 10-point curves, spawn to midpoint and midpoint to
                // goldPos. It is followed as Catmull-Rom over 0.8 s, and the coin is destroyed at
                // 0.8 s, just as it arrives.
                Vector3 centerPos = (goldTemp.transform.position + goldPos.transform.position) / 2;
                Vector3[] path1 = MyTool.GetCurve(goldTemp.transform.position, centerPos, 0.7f, 10, true);
                Vector3[] path2 = MyTool.GetCurve(centerPos, goldPos.transform.position, 0.7f, 10, false);
                List<Vector3> path = new List<Vector3>();
                path.AddRange(path1);
                path.AddRange(path2);
                goldTemp.transform.DOPath(path.ToArray(), 0.8f, PathType.CatmullRom).Play();

                Destroy(goldTemp,0.8f);
                yield return new WaitForSeconds(0.1f);
            }
        }
        // This 0.5 s pause before the items happens even when no gold was given.
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator AddGold() {
        // The 0.8 s delay matches the first coin's flight, and the 0.1 s steps match spawning.
        // With 4 gold, coins spawn at 0 to 0.3 s and are credited at 0.8 to 1.1 s.
        yield return new WaitForSeconds(0.8f);
        for (int i = 0; i < bonus[0]; i++) {
            GameObject effect =  GameObject.Instantiate(EffectManager.instance.goldAddEffect);
            effect.transform.position = goldPos.transform.position;
            Destroy(effect, 0.5f);
            DataManager.ChangeGoldCount(1);
            AudioManager.instance.PlaySound(SoundName.GoldCollcet);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator ShowTool() {
        List<GameObject> list = new List<GameObject>();
        //增加零食
        for (int i = 1; i < 5; i++)
        {
            // Entries 1 to 4 map to bonusGo and count at i - 1. Entries 1 to 3 add to tool i - 1
            // through ChangeToolCount, while entry 4 is added to FeedController.bonus.
            if (bonus[i] > 0)
            {
                // Each shown item starts at zero scale at x -36.5, then tweens into its row.
                bonusGo[i - 1].transform.localScale = Vector3.zero;
                bonusGo[i - 1].transform.localPosition = new Vector3(-36.5f, 0, 0);
                bonusGo[i - 1].SetActive(true);
                list.Add(bonusGo[i-1]);
                count[i - 1].text = "x" + bonus[i];
                if (i != 4)
                {
                    DataManager.ChangeToolCount(i - 1, bonus[i]);
                }
                else {
                    FeedController.bonus.Add(bonus[i]);
                }
            }
            else
            {
                bonusGo[i - 1].SetActive(false);
            }
        }
        //按照数量修改位置
        if (list.Count == 1)
        {
            // Shown items move to y 150 at 0.6 scale: one centred, two at plus or minus 80, three
            // at -160, 0 and 160, four 160 apart from -260. Each case then waits 1.5 s; with no
            // items, Exit runs at once.
            list[0].transform.DOLocalMove(new Vector3(0, 150, 0), 0.5f).Play();
            list[0].transform.DOScale(Vector3.one* 0.6f, 0.5f).Play();
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(1f);
        }
        else if (list.Count == 2)
        {
            list[0].transform.DOLocalMove(new Vector3(-80, 150, 0), 0.5f).Play();
            list[0].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            list[1].transform.DOLocalMove(new Vector3(80,150,0), 0.5f).Play();
            list[1].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(1f);
        }
        else if (list.Count == 3)
        {
            list[0].transform.DOLocalMove(new Vector3(-160, 150, 0), 0.5f).Play();
            list[0].transform.DOScale(Vector3.one*0.6f, 0.5f).Play();
            list[1].transform.DOLocalMove(new Vector3(0, 150, 0), 0.5f).Play();
            list[1].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            list[2].transform.DOLocalMove(new Vector3(160, 150, 0), 0.5f).Play();
            list[2].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(1f);
        }
        else if (list.Count == 4)
        {
            list[0].transform.DOLocalMove(new Vector3(-260, 150, 0), 0.5f).Play();
            list[0].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            list[1].transform.DOLocalMove(new Vector3(-100, 150, 0), 0.5f).Play();
            list[1].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            list[2].transform.DOLocalMove(new Vector3(60, 150, 0), 0.5f).Play();
            list[2].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            list[3].transform.DOLocalMove(new Vector3(220, 150, 0), 0.5f).Play();
            list[3].transform.DOScale(Vector3.one * 0.6f, 0.5f).Play();
            yield return new WaitForSeconds(0.5f);
            yield return new WaitForSeconds(1f);
        }
        Exit();
    }

    public void Exit() {
        PanelManager.instance.ExitPanel();
        // The feed tip plays only when feed was given and FeedTip is 0, which includes a missing
        // key because GetInt defaults to 0. Setting the key to 1 shows the tip only once.
        if (bonus[4] > 0 && PlayerPrefs.GetInt("FeedTip") == 0) {
            feedIcon.ShowAni();
            PlayerPrefs.SetInt("FeedTip",1);
        }
    }
}
