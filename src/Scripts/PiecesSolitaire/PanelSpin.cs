/*
 * Runs a reward wheel of eight 45-degree segments. While idle the wheel turns endlessly. The stop
 * button spends either the free spin or spinPrice gold to ease the wheel onto a chosen segment,
 * then grants that segment's reward. The static isSpining flag makes the same button alternate
 * between stopping the wheel and, once a reward is shown, restarting the idle loop. From the stop
 * until that restart, PanelManager.canExitPanel is false. PlayerPrefs keys CanSpin and FreeSpin
 * decide whether the next stop is free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;

public class PanelSpin : PanelBase
{
    public GameObject spinBg;
    public GameObject light;
    public GameObject clickMask;
    public GameObject textStop;
    public GameObject textStopGold;
    public GameObject textPlayOn;
    public GameObject stopButton;
    public Image exitButton;
    public GameObject mask;
    public Image toolImage;
    public Sprite[] toolSprite;
    /// <summary>
    /// True while the wheel idles and a press should stop it; false once a reward is shown and a
    /// press should restart it. It is static and OnEnter does not reset it, so it carries over
    /// between openings.
    /// </summary>
    public static bool isSpining = true;
    /// <summary>
    /// Lets segment 2 be landed on once per OnEnter; after that, a roll of 2 becomes 3.
    /// </summary>
    public static bool canSpinTool2 = true;
    /// <summary>
    /// OnEnter runs here too, so the wheel starts turning as soon as the object starts.
    /// </summary>
    private void Start()
    {
        OnEnter();
    }

    public override void GetData()
    {
        base.GetData();
    }
    public override void OnEnter()
    {
        SystemPorting.SendStatisticsToAndroid("win_booster_dialog_open");
        base.OnEnter();
        light.SetActive(false);
        // Kills any tween targeting the wheel transform before zeroing the angle, so an earlier
        // rotation cannot run alongside the new idle loop.
        DOTween.Kill(spinBg.transform);
        spinBg.transform.localEulerAngles = Vector3.zero;
        // Idle loop: adds -360 degrees every second, with Incremental loops continuing from where
        // each cycle ended.
        spinBg.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).Play();
        ShowButton();
        canSpinTool2 = true;
    }

    public void Exit()
    {
        SystemPorting.SendStatisticsToAndroid("win_booster_close_taped");
        PanelManager.instance.ExitPanel();
    }
    public void Spin()
    {
        SystemPorting.SendStatisticsToAndroid("win_booster_stop_taped");
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        int index = UnityEngine.Random.Range(0, 8);
        index = 2;
        if (index==2)
        {
            if (canSpinTool2)
            {
                canSpinTool2 = false;
            }
            else
            {
                index = 3;
            }
        }
        light.SetActive(false);
        // Free path: CanSpin is 1 and FreeSpin is 0. Any other combination takes the paid path
        // below.
        if (PlayerPrefs.GetInt("CanSpin") == 1 && PlayerPrefs.GetInt("FreeSpin") == 0)
        {
            if ( isSpining)
            {
                clickMask.SetActive(true);
                PanelManager.canExitPanel = false;
                exitButton.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                DOTween.Kill(spinBg.transform);
                Image[] image = stopButton.GetComponentsInChildren<Image>(true);
                Text[] text = stopButton.GetComponentsInChildren<Text>(true);
                for ( int i = 0; i < image.Length; i++)
                {
                    image[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                }
                for ( int i = 0; i < text.Length; i++)
                {
                    text[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                }
                StartCoroutine(SotpPointer());
                // Makes three full turns plus enough to reach the segment, a relative angle of
                // -(1080 + z + 45·index). From z = 100 with index 2 that is -1270, ending at
                // -1170, which is -90 degrees. Segment n therefore always lands at -45·n.
                spinBg.transform.DOLocalRotate(new Vector3(0, 0, -360 * 3f - spinBg.transform.localEulerAngles.z - index * 45), 6f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad).
                    Play().OnComplete(() =>
                    {
                        light.SetActive(true);
                        clickMask.SetActive(false);
                        textStop.SetActive(false);
                        textStopGold.SetActive(false);
                        textPlayOn.SetActive(true);
                        isSpining = false;
                        for ( int i = 0; i < image.Length; i++)
                        {
                            image[i].color = new Color(1f, 1f, 1f, 1f);
                        }
                        for ( int i = 0; i < text.Length; i++)
                        {
                            text[i].color = new Color(1f, 1f, 1f, 1f);
                        }
                        Bonus(index);
                    });
                // The free spin is used up as soon as the wheel starts, so ShowButton offers the
                // gold price next time; SpinSecond is reset to 0 at the same moment.
                PlayerPrefs.SetInt("CanSpin", 0);
                PlayerPrefs.SetInt("SpinSecond", 0);
            }
            else
            {
                // Restart branch: allows leaving again, hides the reward overlay, restores the
                // exit button, then returns the wheel to zero and restarts its idle loop.
                PanelManager.canExitPanel = true;
                mask.SetActive(false);
                exitButton.color = new Color(1f, 1f, 1f, 1f);
                isSpining = true;
                ShowButton();
                DOTween.Kill(spinBg.transform);
                spinBg.transform.localEulerAngles = Vector3.zero;
                spinBg.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).Play();
            }
        }
        else
        {
            if ( isSpining)
            {
                // Gold is taken before the wheel moves. With too little gold, the gold shop opens
                // instead and the wheel keeps idling.
                if (DataManager.GetGoldCount() >= DataManager.spinPrice)
                {
                    clickMask.SetActive(true);
                    PanelManager.canExitPanel = false;
                    exitButton.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    DataManager.ChangeGoldCount(-DataManager.spinPrice);
                    Image[] image = stopButton.GetComponentsInChildren<Image>(true);
                    Text[] text = stopButton.GetComponentsInChildren<Text>(true);
                    for ( int i = 0; i < image.Length; i++)
                    {
                        image[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    }
                    for ( int i = 0; i < text.Length; i++)
                    {
                        text[i].color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    }
                    DOTween.Kill(spinBg.transform);
                    StartCoroutine(SotpPointer());
                    spinBg.transform.DOLocalRotate(new Vector3(0, 0, -360 * 3f - spinBg.transform.localEulerAngles.z - index * 45), 6f, RotateMode.LocalAxisAdd).SetEase(Ease.OutQuad).
                        Play().OnComplete(() =>
                        {
                            clickMask.SetActive(false);
                            light.SetActive(true);
                            textStop.SetActive(false);
                            textStopGold.SetActive(false);
                            textPlayOn.SetActive(true);
                            isSpining = false;
                            for ( int i = 0; i < image.Length; i++)
                            {
                                image[i].color = new Color(1f, 1f, 1f, 1f);
                            }
                            for ( int i = 0; i < text.Length; i++)
                            {
                                text[i].color = new Color(1f, 1f, 1f, 1f);
                            }
                            Bonus(index);
                        });
                }
                else
                {
                    PanelManager.instance.EnterPanel(PanelType.GoldShop);
                }
            }
            else
            {
                PanelManager.canExitPanel = true;
                mask.SetActive(false);
                exitButton.color = new Color(1f, 1f, 1f, 1f);
                isSpining = true;
                ShowButton();
                DOTween.Kill(spinBg.transform);
                spinBg.transform.localEulerAngles = Vector3.zero;
                spinBg.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear).Play();
            }
        }
    }


    /// <summary>
    /// Shows the free-stop label when a free spin is available, otherwise the gold-price label. The
    /// play-on label stays hidden in both cases until a spin ends.
    /// </summary>
    private void ShowButton()
    {
        if (PlayerPrefs.GetInt("CanSpin") == 1 && PlayerPrefs.GetInt("FreeSpin") == 0)
        {
            textStop.SetActive(true);
            textStopGold.SetActive(false);
            textPlayOn.SetActive(false);
        }
        else
        {
            textStop.SetActive(false);
            textStopGold.SetActive(true);
            textPlayOn.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the won tool's sprite over the reward mask, counts it in PanelContinue.spinBonus and
    /// applies it through GameManager.UseTool. Segments 0 and 6 give tool 0; 1, 3, 5 and 7 give
    /// tool 2; 2 gives tool 1 and re-enables GameManager's eventSystem; 4 gives both tool 2 and
    /// tool 0. index must be 0 to 7 for the toolSprite lookup.
    /// </summary>
    private void Bonus(int index)
    {
        AudioManager.instance.PlaySound(SoundName.BonusGet);
        mask.SetActive(true);
        toolImage.sprite = toolSprite[index];
        toolImage.SetNativeSize();
        switch (index)
        {
            case 0:
                {
                    PanelContinue.spinBonus[0]++;
                    GameManager.instance.UseTool(0);
                    return;
                }
            case 1:
                {
                    PanelContinue.spinBonus[2]++;
                    GameManager.instance.UseTool(2);
                    return;
                }
            case 2:
                {
                    PanelContinue.spinBonus[1]++;
                    GameManager.instance.UseTool(1);
                    GameManager.instance.eventSystem.SetActive(true);
                    return;
                }
            case 3:
                {
                    PanelContinue.spinBonus[2]++;
                    GameManager.instance.UseTool(2);
                    return;
                }
            case 4:
                {
                    PanelContinue.spinBonus[2]++;
                    PanelContinue.spinBonus[0]++;
                    GameManager.instance.UseTool(2);
                    GameManager.instance.UseTool(0);
                    return;
                }
            case 5:
                {
                    PanelContinue.spinBonus[2]++;
                    GameManager.instance.UseTool(2);
                    return;
                }
            case 6:
                {
                    PanelContinue.spinBonus[0]++;
                    GameManager.instance.UseTool(0);
                    return;
                }
            case 7:
                {
                    PanelContinue.spinBonus[2]++;
                    GameManager.instance.UseTool(2);
                    return;
                }
                default:
                {
                    return;
                }
        }
    }

    IEnumerator SotpPointer()
    {
        yield return new WaitForSeconds(5f);
    }
}
