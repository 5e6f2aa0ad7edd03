/*
 * Drives the pause menu. On entry it slides the panel and its buttons in from the left, shows only
 * the buttons that fit the current scene, and refreshes the language flag, the more-games badge
 * and the music and sound switches. On exit it slides the panel out and hides it. GetData must run
 * before the first entry, because it records the resting positions the animations return to and
 * subscribes the language and badge refreshers to outside events. Music and sound settings live in
 * PlayerPrefs as 1 or 0. The other buttons hand off to PanelManager, SceneManager or
 * SystemPorting.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class PanelPause : PanelBase
{
    /// <summary>
    /// Resting local position of each entry in the inherited button array, captured in GetData.
    /// OnEnter snaps every button back to it before animating, so a tween cut short on an earlier
    /// visit cannot shift the layout.
    /// </summary>
    private Vector3[] originalPos;
    /// <summary>
    /// Resting local position of the sliding panel, restored at the start of each OnEnter.
    /// </summary>
    private Vector3 panelOriginalPos;
    public GameObject moreGameGo;
    public Text moreGameText;
    /// <summary>
    /// Number shown on the more-games badge. It is static, so it is shared by every pause panel and
    /// kept across openings; a value of 0 or less hides the badge.
    /// </summary>
    public static int moreGameCount;
    public GameObject buttonMainMenu;
    public GameObject buttonQiutLevel;
    public GameObject buttonQiutGame;
    public GameObject buttonResume;
    public GameObject buttonMoreGame;
    public GameObject backToMap;
    public GameObject backToGame;
    public GameObject backToMain;
    public Image languageImag;
    public Sprite[] languageSprite;
    public GameObject musicOn;
    public GameObject musicOff;
    public GameObject soundOn;
    public GameObject soundOff;

    /// <summary>
    /// Runs after base.GetData, because the loop below reads button and panel. Each call adds both
    /// handlers to their events once more, which is why OnEnter calls it only while isGetData is
    /// false.
    /// </summary>
    public override  void GetData()
    {
        base.GetData();
        originalPos = new Vector3[button.Length];
        for ( int i = 0; i < originalPos.Length; i++)
        {
            originalPos[i] = button[i].transform.localPosition;
        }
        panelOriginalPos = panel.transform.localPosition;
        DataManager.OnChangeLanguage += ShowLanguage;
        SystemPorting.onOpenMore += ShowMoreGame;
    }

    public override  void OnEnter()
    {
        SystemPorting.OpenLeft(true);
        if (!isGetData)
        {
            GetData();
        }
        ShowButton();
        ShowSwitch();
        if (canvas == null)
        {
            canvas = GetComponent<CanvasGroup>();
        }
        // Undo any offset left by an earlier visit, because the From tweens below take the current
        // positions as their end points.
        for ( int i = 0; i < originalPos.Length; i++)
        {
            button[i].transform.localPosition = originalPos[i];
        }
        panel.transform.localPosition = panelOriginalPos;
        // From() makes the panel start at x = -800 and end at its resting x, over 0.5 s.
        panel.DOLocalMoveX(-800f, 0.5f).SetEase(Ease.InOutQuad).From().Play().OnComplete(() =>
       {
       });
        gameObject.SetActive(true);
        for ( int i = 0; i < button.Length; i++)
        {
            // Each button starts 500 units left of its resting position and slides back in over
            // 0.4 s.
            var sequenceRight = button[i].transform.DOLocalMove(originalPos[i] + new Vector3(-500f, 0, 0), 0.4f).From().SetEase(Ease.InOutQuad);
            // The for-loop variable i is one variable shared by every closure, so the button and
            // its position are copied into per-iteration locals for the callback.
            GameObject temp = button[i];
            var temOriPos = originalPos[i];
            Action callBack = () =>
            {
                temp.transform.localPosition = temOriPos;
            };
            sequence[i] = DOTween.Sequence();
            // Stagger: buttons 0 and 1 wait 0.2 s, then each later button waits 0.1 s more (button
            // 2 waits 0.3 s, button 3 waits 0.4 s). The inherited sequence array needs at least as
            // many slots as button.
            sequence[i].AppendInterval(0.2f + 0.1f * (i < 2 ? 0 : i - 1));
            sequence[i].Append(sequenceRight);
            // When the sequence finishes, the button is set exactly to its resting position.
            sequence[i].OnComplete(() =>
            {
                callBack();
            });
            sequence[i].Play();
        }
        ShowLanguage();
        ShowMoreGame();
    }

    /// <summary>
    /// Also subscribed to SystemPorting.onOpenMore in GetData, so the badge refreshes whenever that
    /// event fires.
    /// </summary>
    public  void ShowMoreGame()
    {
        moreGameText.text = moreGameCount.ToString();
        moreGameGo.SetActive(moreGameCount > 0);
    }

    /// <summary>
    /// Slides the panel 800 units left in 0.25 s, then moves it back by 800 and deactivates the
    /// object, so it is hidden at its resting position. base.OnExit is not called.
    /// </summary>
    public override  void OnExit()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        panel.DOLocalMoveX(panel.transform.localPosition.x - 800f, 0.25f).SetEase(Ease.Linear).Play().OnComplete(() =>
        {
            panel.transform.localPosition = panel.transform.localPosition + new Vector3(800f, 0, 0);
            gameObject.SetActive(false);
        });
        // Completing the staggered sequences jumps each button to its end and runs its callback,
        // so no button is left mid-slide if the panel closes during the entry animation.
        for ( int i = 0; i < sequence.Length; i++)
        {
            sequence[i].Complete();
        }
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    /// <summary>
    /// Each of the three scene kinds shows one action button and the matching back label. For any
    /// scene other than Level, Play or Main, all six stay hidden.
    /// </summary>
    private void ShowButton()
    {
        buttonMainMenu.SetActive(SceneManager.instance.nowScene == SceneType.Level);
        buttonQiutLevel.SetActive(SceneManager.instance.nowScene == SceneType.Play);
        buttonQiutGame.SetActive(SceneManager.instance.nowScene == SceneType.Main);
        backToMap.SetActive(SceneManager.instance.nowScene == SceneType.Level);
        backToGame.SetActive(SceneManager.instance.nowScene == SceneType.Play);
        backToMain.SetActive(SceneManager.instance.nowScene == SceneType.Main);
    }

    /// <summary>
    /// The saved language wins. If it matches none of the sixteen cases, the device language
    /// decides, and anything still unmatched shows sprite 0. languageSprite needs at least sixteen
    /// entries.
    /// </summary>
    private void ShowLanguage()
    {
        string language = PlayerPrefs.GetString("Language");
        //English,Spanish,Portuguese,Arabic,French,Japanese,German,Korean,Indian,Chinese,Russian,Italian,Indonesian,Turkish,Dutch,Swedish
        switch (language)
        {
            case "English":
            {
                    languageImag.sprite = languageSprite[0];
                    return;
                }
                case "Spanish":
                {
                    languageImag.sprite = languageSprite[1];
                    return;
                }
                case "Portuguese":
                {
                    languageImag.sprite = languageSprite[2];
                    return;
                }
                case "Arabic":
                {
                    languageImag.sprite = languageSprite[3];
                    return;
                }
                case "French":
                {
                    languageImag.sprite = languageSprite[4];
                    return;
                }
                case "Japanese":
                {
                    languageImag.sprite = languageSprite[5];
                    return;
                }
                case "German":
                {
                    languageImag.sprite = languageSprite[6];
                    return;
                }
                case "Korean":
                {
                    languageImag.sprite = languageSprite[7];
                    return;
                }
                case "Indian":
                {
                    languageImag.sprite = languageSprite[8];
                    return;
                }
                case "Chinese":
                {
                    languageImag.sprite = languageSprite[9];
                    return;
                }
                case "Russian":
                {
                    languageImag.sprite = languageSprite[10];
                    return;
                }
                case "Italian":
                {
                    languageImag.sprite = languageSprite[11];
                    return;
                }
                case "Indonesian":
                {
                    languageImag.sprite = languageSprite[12];
                    return;
                }
                case "Turkish":
                {
                    languageImag.sprite = languageSprite[13];
                    return;
                }
                case "Dutch":
                {
                    languageImag.sprite = languageSprite[14];
                    return;
                }
                case "Swedish":
                {
                    languageImag.sprite = languageSprite[15];
                    return;
                }
        }

        // The device switch has no Indian case, and only ChineseTraditional maps to sprite 9, so
        // SystemLanguage.Chinese or ChineseSimplified fall through to sprite 0.
        switch (Application.systemLanguage)
        {
                case SystemLanguage.Spanish:
                {
                    languageImag.sprite = languageSprite[1];
                    return;
                }
                case SystemLanguage.Portuguese:
                {
                    languageImag.sprite = languageSprite[2];
                    return;
                }
                case SystemLanguage.Arabic:
                {
                    languageImag.sprite = languageSprite[3];
                    return;
                }
                case SystemLanguage.French:
                {
                    languageImag.sprite = languageSprite[4];
                    return;
                }
                case SystemLanguage.Japanese:
                {
                    languageImag.sprite = languageSprite[5];
                    return;
                }
                case SystemLanguage.German:
                {
                    languageImag.sprite = languageSprite[6];
                    return;
                }
                case SystemLanguage.Korean:
                {
                    languageImag.sprite = languageSprite[7];
                    return;
                }
                case SystemLanguage.ChineseTraditional:
                {
                    languageImag.sprite = languageSprite[9];
                    return;
                }
                case SystemLanguage.Russian:
                {
                    languageImag.sprite = languageSprite[10];
                    return;
                }
                case SystemLanguage.Italian:
                {
                    languageImag.sprite = languageSprite[11];
                    return;
                }
                case SystemLanguage.Indonesian:
                {
                    languageImag.sprite = languageSprite[12];
                    return;
                }
                case SystemLanguage.Turkish:
                {
                    languageImag.sprite = languageSprite[13];
                    return;
                }
                case SystemLanguage.Dutch:
                {
                    languageImag.sprite = languageSprite[14];
                    return;
                }
                case SystemLanguage.Swedish:
                {
                    languageImag.sprite = languageSprite[15];
                    return;
                }
        }

        languageImag.sprite = languageSprite[0];
    }

    /// <summary>
    /// Writes 1 or 0 under Music before calling ChangeBGMVolume, then refreshes the switch icons.
    /// </summary>
    public void ChangeMusicVolume(bool on)
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PlayerPrefs.SetFloat("Music", on ? 1f : 0f);
        AudioManager.instance.ChangeBGMVolume();
        ShowSwitch();
    }

    /// <summary>
    /// Only stores the setting and refreshes the icons; unlike the music switch, no AudioManager
    /// volume call follows.
    /// </summary>
    public void ChangeSoundVolume(bool on)
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PlayerPrefs.SetFloat("Sound", on ? 1f : 0f);
        ShowSwitch();
    }

    /// <summary>
    /// A missing key counts as 1 (on). Any stored value other than exactly 1 shows the off icon, so
    /// each pair always has exactly one icon visible.
    /// </summary>
    public void ShowSwitch()
    {
        musicOn.SetActive(PlayerPrefs.GetFloat("Music", 1f) == 1f);
        musicOff.SetActive(PlayerPrefs.GetFloat("Music", 1f) != 1f);
        soundOn.SetActive(PlayerPrefs.GetFloat("Sound", 1f) == 1f);
        soundOff.SetActive(PlayerPrefs.GetFloat("Sound", 1f) != 1f);
    }

    public void HelpHints()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.Help);
    }

    public void Language()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.Language);
    }

    public void MainMenu()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SceneManager.instance.LoadScene(SceneType.Level, SceneType.Main);
    }

    /// <summary>
    /// Closes the pause panel before opening the quit-level confirmation. No click sound plays
    /// here.
    /// </summary>
    public void QiutLevel()
    {
        PanelManager.instance.ExitPanel();
        PanelManager.instance.EnterPanel(PanelType.QuitLevel);
    }

    /// <summary>
    /// Opens the in-game download panel when PanelDownload has loaded; otherwise it opens the
    /// platform exit dialog through SystemPorting.
    /// </summary>
    public void QiutGame()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        if (PanelDownload.isLoaded)
        {
            PanelManager.instance.EnterPanel(PanelType.Download);
        }
        else
        {
            SystemPorting.OpenExitDialog();
        }
    }

    public void Resume()
    {
        Exit();
    }

    /// <summary>
    /// When PanelMoreGame has loaded, opens it and logs an event named after the current scene;
    /// otherwise opens the platform page. In both cases onOpenMore is raised afterwards, which also
    /// refreshes this panel's badge through ShowMoreGame.
    /// </summary>
    public void MoreGame()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        if (PanelMoreGame.isLoaded)
        {
            PanelManager.instance.EnterPanel(PanelType.MoreGame);
            if (SceneManager.instance.nowScene == SceneType.Main)
            {
                SystemPorting.SendStatisticsToAndroid("more_game_main_menu_dialog_open");
            }
            else if (SceneManager.instance.nowScene == SceneType.Level)
            {
                SystemPorting.SendStatisticsToAndroid("more_game_level_menu_dialog_open");
            }
            else if (SceneManager.instance.nowScene == SceneType.Play)
            {
                SystemPorting.SendStatisticsToAndroid("more_game_game_menu_dialog_open");
            }
        }
        else
        {
            SystemPorting.OpenMore();
        }
        if (SystemPorting.onOpenMore != null)
        {
            SystemPorting.onOpenMore();
        }
    }
}
