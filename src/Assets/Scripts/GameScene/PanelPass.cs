/*
 * Runs the level-complete panel. OnEnter logs a statistic, may flag a rating prompt, picks the
 * normal or gold share button, records the win once, tries a full-screen ad, and bounces the panel
 * and both buttons into view. It then calls Initialize, which saves score and stars, updates the
 * next stage's status, hides stars and particles, and starts three coroutines that reveal stars,
 * their particles and a counting score. ShowLevel and Showscore pick localized text from the saved
 * "Language" preference, falling back to the device language. canShowParicle links OnEnter,
 * OnPause and the particle coroutine, and DataManager.stage drives nearly every branch.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PanelPass : PanelBase {
    public GameObject exit;
    public GameObject cantClickPanel;
    public GameObject normalShare;
    public GameObject goldShare;

    /// <summary>
    /// font[0] is the default for both texts; font[1] is set only for the "Indian" preference, so
    /// at least two entries are needed.
    /// </summary>
    public Font[] font;

    public Text levelText;
    public Text scoreText;
    /// <summary>
    /// Indexed in step with the inherited particle array; Initialize and the coroutines use the
    /// same index for both, so particle needs at least star.Length entries.
    /// </summary>
    public GameObject[] star;

    /// <summary>
    /// Set true at the end of OnEnter and false by OnPause; ShowStarParticle reads it at each step,
    /// so particles due after a pause are switched off instead of on.
    /// </summary>
    private bool canShowParicle;

    public override void OnEnter() {
        SystemPorting.SendStatisticsToAndroid("win_dialog_open");
        // On stages 12, 21, 32, 45 and 54 a rating prompt is flagged unless "Rate" is non-zero; an
        // unset key reads as 0, so it is flagged until something stores a non-zero value.
        if (DataManager.stage == 12 || DataManager.stage == 21 || DataManager.stage == 32 || DataManager.stage == 45 || DataManager.stage == 54) {
            if (PlayerPrefs.GetInt ("Rate") == 0) {
                LevelButtonManager.isRate = true;
            }
        }

        SystemPorting.OpenSmall(true);

        AudioManager.instance.PlaySound (SoundName.Pass);

        // "ShareGold" is 1 once the gold share was used (see Share). Reaching stage 30, 60, 90 or
        // 120 for the first time clears it so gold is offered again, and the per-milestone key
        // stops a replay of that stage from clearing it a second time.
        if (PlayerPrefs.GetInt ("ShareGold") == 1) {
            if (DataManager.stage == 30 && PlayerPrefs.GetInt ("ShareGold30") == 0) {
                PlayerPrefs.SetInt ("ShareGold", 0);
                PlayerPrefs.SetInt ("ShareGold30", 1);
            }
            if (DataManager.stage == 60 && PlayerPrefs.GetInt ("ShareGold60") == 0) {
                PlayerPrefs.SetInt ("ShareGold", 0);
                PlayerPrefs.SetInt ("ShareGold60", 1);
            }
            if (DataManager.stage == 90 && PlayerPrefs.GetInt ("ShareGold90") == 0) {
                PlayerPrefs.SetInt ("ShareGold", 0);
                PlayerPrefs.SetInt ("ShareGold90", 1);
            }
            if (DataManager.stage == 120 && PlayerPrefs.GetInt ("ShareGold120") == 0) {
                PlayerPrefs.SetInt ("ShareGold", 0);
                PlayerPrefs.SetInt ("ShareGold120", 1);
            }
        }
        // Gold share appears from stage 10 while "ShareGold" is 0. Example: gold used at stage 20,
        // then stage 30 first cleared: the block above resets "ShareGold" to 0 and the gold button
        // shows again.
        if (DataManager.stage >= 10 && PlayerPrefs.GetInt ("ShareGold") == 0) {
            normalShare.SetActive(false);
            goldShare.SetActive(true);
        } else {
            normalShare.SetActive(true);
            goldShare.SetActive(false);
        }


        // isEndGame makes WinStage report the current stage once, until something else clears the
        // flag.
        if (!DataManager.isEndGame)
        {
            DataManager.isEndGame = true;
            SystemPorting.WinStage(DataManager.stage);
        }

        // Any exception from the ad call is discarded so the panel still opens and animates.
        try
        {
            SystemPorting.OpenFullScreenAd();
        }
        catch
        {
        }

        if (!isGetData)
            GetData();

        if (canvas == null)
            canvas = GetComponent<CanvasGroup>();

        // Any tween running on panel is first completed, and the scale is set to zero so the
        // bounce always starts from nothing.
        panel.DOComplete();
        panel.transform.localScale = Vector3.zero;

        // Five chained steps: 0 to 1.1 in 0.3s, down to 0.95 in 0.28s, up to 1.03 in 0.17s, to 1
        // in 0.17s, then a 0.08s hold at 1, about 1.0s in all.
        panel.transform.DOScale(Vector3.one*1.1f, 0.3f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
        {
            panel.transform.DOScale(Vector3.one*0.95f, 0.28f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
            {
                panel.transform.DOScale(Vector3.one*1.03f, 0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
                {
                    panel.transform.DOScale(Vector3.one, 0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(() =>
                    {
                        panel.transform.DOScale(Vector3.one, 0.08f).SetEase(Ease.InOutCubic).Play().OnComplete(() => { });
                    });

                });

            });
        });
        gameObject.SetActive(true);

        // Kills earlier tweens without completing them, so an endless pulse from a previous
        // showing stops before the scale is reset to zero.
        button[0].transform.DOKill(false);
        button[0].transform.localScale = new Vector3(0, 0, 0);
        // The button grows in after a 2s delay, once the panel bounce has finished, then gets a
        // short punch.
        button[0].transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(2f).SetEase(Ease.InQuad).Play().OnComplete(() =>
        {
            button[0].transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0), 0.5f, 10, 1).Play().OnComplete(() =>
            {
                // Button 0 pulses only on stages 10, 16, 22 and so on. Example: stage 16 gives
                // (16-10)%6 = 0 and pulses; stage 15 gives 5 and does not.
                if (DataManager.stage >= 10 && (DataManager.stage-10) % 6==0)
                {
                    // Loops -1 repeats forever, yoyoing between normal scale and 1.05 by 0.95,
                    // until the next DOKill.
                    button[0].transform.DOScale(new Vector3(1.05f, 0.95f, 1), 0.5f).SetEase(Ease.Linear).Play().SetLoops(-1, LoopType.Yoyo);
                }
            });
        });

        button[1].transform.DOKill(false);
        button[1].transform.localScale = new Vector3(0, 0, 0);
        button[1].transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetDelay(2f).SetEase(Ease.InQuad).Play().OnComplete(() =>
        {
            button[1].transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0), 0.5f, 10, 1).Play().OnComplete(() =>
            {
                // Unlike button 0, button 1 pulses after its punch on every stage.
                button[1].transform.DOScale(new Vector3(1.05f, 0.95f, 1), 0.5f).SetEase(Ease.Linear).Play().SetLoops(-1, LoopType.Yoyo);
            });
        });

        // The coroutines started here wait at least 0.5s before reading canShowParicle, so setting
        // it just afterwards is in time for the first particle.
        Initialize();
        canShowParicle = true;

        ShowLevel();
    }
    public void ShowLevel()
    {
        // The order here must match the indexes used in both switches below; index 9 is reached
        // only through the "Indian" preference.
        string[] level = new string[] {
            string.Format("Level {0}",DataManager.stage),
            string.Format("Nivel {0}",DataManager.stage),
            string.Format("Nível {0}",DataManager.stage),
            string.Format("مستوى {0}",DataManager.stage),
            string.Format("Niveau {0}",DataManager.stage),
            string.Format("レベル{0}",DataManager.stage),
            string.Format("Level {0}",DataManager.stage),
            string.Format("레벨 {0}",DataManager.stage),
             string.Format("關卡{0}",DataManager.stage),
            string.Format("स्तर {0}",DataManager.stage),
            string.Format("Уровень {0}",DataManager.stage),
            string.Format("Livello {0}",DataManager.stage),
            string.Format("Tingkat {0}",DataManager.stage),
            string.Format("seviye {0}",DataManager.stage),
            string.Format("Niveau {0}",DataManager.stage),
            string.Format("Nivå {0}",DataManager.stage),
        };
        // Reset on every call so font[1] from an earlier "Indian" text does not stay on another
        // language.
        levelText.font = font[0];
        switch (PlayerPrefs.GetString("Language"))
        {
            case "English":
                levelText.text = level[0];
                break;
            case "Spanish":
                levelText.text = level[1];
                break;
            case "Portuguese":
                levelText.text = level[2];
                break;
            case "Arabic":
                levelText.text = level[3];
                break;
            case "French":
                levelText.text = level[4];
                break;
            case "Japanese":
                levelText.text = level[5];
                break;
            case "German":
                levelText.text = level[6];
                break;
            case "Korean":
                levelText.text = level[7];
                break;
            case "Chinese":
                levelText.text = level[8];
                break;
            case "Indian":
                levelText.text = level[9];
                levelText.font = font[1];
                break;
            case "Russian":
                levelText.text = level[10];
                break;
            case "Italian":
                levelText.text = level[11];
                break;
            case "Indonesian":
                levelText.text = level[12];
                break;
            case "Turkish":
                levelText.text = level[13];
                break;
            case "Dutch":
                levelText.text = level[14];
                break;
            case "Swedish":
                levelText.text = level[15];
                break;
            default:
                // Used when no preference is saved or it matches no case. System languages with no
                // case here, such as simplified Chinese or Hindi, get index 0.
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        levelText.text = level[1];
                        break;
                    case SystemLanguage.Portuguese:
                        levelText.text = level[2];
                        break;
                    case SystemLanguage.Arabic:
                        levelText.text = level[3];
                        break;
                    case SystemLanguage.French:
                        levelText.text = level[4];
                        break;
                    case SystemLanguage.Japanese:
                        levelText.text = level[5];
                        break;
                    case SystemLanguage.German:
                        levelText.text = level[6];
                        break;
                    case SystemLanguage.Korean:
                        levelText.text = level[7];
                        break;
                    case SystemLanguage.ChineseTraditional:
                        levelText.text = level[8];
                        break;
                    case SystemLanguage.Russian:
                        levelText.text = level[10];
                        break;
                    case SystemLanguage.Italian:
                        levelText.text = level[11];
                        break;
                    case SystemLanguage.Indonesian:
                        levelText.text = level[12];
                        break;
                    case SystemLanguage.Turkish:
                        levelText.text = level[13];
                        break;
                    case SystemLanguage.Dutch:
                        levelText.text = level[14];
                        break;
                    case SystemLanguage.Swedish:
                        levelText.text = level[15];
                        break;
                    default:
                        levelText.text = level[0];
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Writes the localized score label; called with 0 from Initialize and then with each
    /// intermediate value of the ShowScore tween.
    /// </summary>
    public void Showscore(int scoreValue)
    {
        // "D5" pads to at least five digits: 42 prints as "00042", and scores above 99999 print
        // every digit.
        string[] scoreString = new string[] {
            string.Format("Score:{0}",scoreValue.ToString("D5")),
            string.Format("Puntuación:{0}",scoreValue.ToString("D5")),
            string.Format("Pontuação:{0}",scoreValue.ToString("D5")),
            string.Format("تسجيل:{0}",scoreValue.ToString("D5")),
            string.Format("Score:{0}",scoreValue.ToString("D5")),
            string.Format("スコア{0}",scoreValue.ToString("D5")),
            string.Format("Ergebnis:{0}",scoreValue.ToString("D5")),
            string.Format("점수:{0}",scoreValue.ToString("D5")),
            string.Format("分數：{0}",scoreValue.ToString("D5")),
            string.Format("स्कोर:{0}",scoreValue.ToString("D5")),
            string.Format("Оценка:{0}",scoreValue.ToString("D5")),
            string.Format("Punto:{0}",scoreValue.ToString("D5")),
            string.Format("Skor:{0}",scoreValue.ToString("D5")),
            string.Format("Gol:{0}",scoreValue.ToString("D5")),
            string.Format("partituur:{0}",scoreValue.ToString("D5")),
            string.Format("Göra:{0}",scoreValue.ToString("D5")),
        };
        // Same language resolution as ShowLevel, including the font reset and the font[1] switch
        // for "Indian".
        scoreText.font = font[0];
        switch (PlayerPrefs.GetString("Language"))
        {
            case "English":
                scoreText.text = scoreString[0];
                break;
            case "Spanish":
                scoreText.text = scoreString[1];
                break;
            case "Portuguese":
                scoreText.text = scoreString[2];
                break;
            case "Arabic":
                scoreText.text = scoreString[3];
                break;
            case "French":
                scoreText.text = scoreString[4];
                break;
            case "Japanese":
                scoreText.text = scoreString[5];
                break;
            case "German":
                scoreText.text = scoreString[6];
                break;
            case "Korean":
                scoreText.text = scoreString[7];
                break;
            case "Chinese":
                scoreText.text = scoreString[8];
                break;
            case "Indian":
                scoreText.text = scoreString[9];
                scoreText.font = font[1];
                break;
            case "Russian":
                scoreText.text = scoreString[10];
                break;
            case "Italian":
                scoreText.text = scoreString[11];
                break;
            case "Indonesian":
                scoreText.text = scoreString[12];
                break;
            case "Turkish":
                scoreText.text = scoreString[13];
                break;
            case "Dutch":
                scoreText.text = scoreString[14];
                break;
            case "Swedish":
                scoreText.text = scoreString[15];
                break;
            default:
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        scoreText.text = scoreString[1];
                        break;
                    case SystemLanguage.Portuguese:
                        scoreText.text = scoreString[2];
                        break;
                    case SystemLanguage.Arabic:
                        scoreText.text = scoreString[3];
                        break;
                    case SystemLanguage.French:
                        scoreText.text = scoreString[4];
                        break;
                    case SystemLanguage.Japanese:
                        scoreText.text = scoreString[5];
                        break;
                    case SystemLanguage.German:
                        scoreText.text = scoreString[6];
                        break;
                    case SystemLanguage.Korean:
                        scoreText.text = scoreString[7];
                        break;
                    case SystemLanguage.ChineseTraditional:
                        scoreText.text = scoreString[8];
                        break;
                    case SystemLanguage.Russian:
                        scoreText.text = scoreString[10];
                        break;
                    case SystemLanguage.Italian:
                        scoreText.text = scoreString[11];
                        break;
                    case SystemLanguage.Indonesian:
                        scoreText.text = scoreString[12];
                        break;
                    case SystemLanguage.Turkish:
                        scoreText.text = scoreString[13];
                        break;
                    case SystemLanguage.Dutch:
                        scoreText.text = scoreString[14];
                        break;
                    case SystemLanguage.Swedish:
                        scoreText.text = scoreString[15];
                        break;
                    default:
                        scoreText.text = scoreString[0];
                        break;
                }
                break;
        }
    }


    private void Initialize()
    {
        // Score and stars for the stage just won are stored before the reveal, taken from
        // GameManager's current values.
        DataManager.SetStageScore(DataManager.stage, GameManager.instance.currentScore);

        DataManager.SetStageStars(DataManager.stage, GameManager.instance.currentStarCount);

        // The counter rises only when the next stage's status was true before this win; status is
        // then set to false, so replaying the stage does not count it again.
        if (DataManager.GetStageStatus(DataManager.stage+1))
        {
            PlayerPrefs.SetInt("ThougthNewLevel",PlayerPrefs.GetInt("ThougthNewLevel")+1);
        }
        DataManager.SetStageStatus(DataManager.stage+1, false);
        #region 隐藏有go按钮
        // The exit button is shown only from stage 3 on; earlier stages have only the buttons
        // handled by Next and Share.
        if (DataManager.stage>=3)
        {
            exit.SetActive(true);
        }
        else
        {
            exit.SetActive(false);
        }
        #endregion
        #region 隐藏星星

        // Every star and particle is hidden first, so a star count lower than last time leaves
        // none of the old ones showing.
        for (var i = 0;i<star.Length;i++)
        {
            star[i].SetActive(false);
            particle[i].SetActive(false);
        }
        #endregion

        // Shows a zeroed score at once; ShowScore starts counting up from 0 after 0.5s.
        Showscore(0);
        StartCoroutine(ShowStar());
        StartCoroutine(ShowScore());
    }
    /// <summary>
    /// Stars appear at 0.5s, 1.3s and 2.1s; each starts at four times its size and shrinks to
    /// normal over 0.5s.
    /// </summary>
    IEnumerator ShowStar()
    {
        yield return new WaitForSeconds(0.5f);

        // Started here, the particle coroutine waits a further 0.45s, so each particle appears at
        // 0.95s, 1.75s and 2.55s, about when its star settles.
        StartCoroutine(ShowStarParticle());

        int i = 0;
        while (i< GameManager.instance.currentStarCount)
        {
            // Only the first three stars have their own sounds; any further star appears silently.
            switch (i)
            {
                case 0:
                    AudioManager.instance.PlaySound(SoundName.PassStar1);
                    break;
                case 1:
                    AudioManager.instance.PlaySound(SoundName.PassStar2);
                    break;
                case 2:
                    AudioManager.instance.PlaySound(SoundName.PassStar3);
                    break;
                default:
                    break;
            }

            star[i].transform.localScale = Vector3.one*4;
            star[i].transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.Linear).Play();
            star[i].SetActive(true);
            yield return new WaitForSeconds(0.8f);
            i++;
        }
    }

    /// <summary>
    /// Particles use the same 0.8s spacing as ShowStar so each stays in step with its star.
    /// </summary>
    IEnumerator ShowStarParticle()
    {
        yield return new WaitForSeconds(0.45f);
        int i = 0;
        while (i < GameManager.instance.currentStarCount)
        {
            particle[i].SetActive(canShowParicle);
            yield return new WaitForSeconds(0.8f);
            i++;
        }
    }

    IEnumerator ShowScore()
    {
        yield return new WaitForSeconds(0.5f);
        int scoreValue = 0;
        // Tweens a local int from 0 to currentScore over 2s; each update plays the tick sound and
        // rewrites the label, so the sound fires every frame the tween runs.
        DOTween.To(() => scoreValue, x => scoreValue = x, GameManager.instance.currentScore, 2f).Play().
              OnUpdate(() =>
              {
                  AudioManager.instance.PlaySound(SoundName.PassScore);
                  Showscore(scoreValue);
              });
    }

    /// <summary>
    /// Returns from the Play scene to the Level scene without logging or calling OnLoadScene,
    /// unlike OnExit.
    /// </summary>
    public void Exit()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SceneManager.instance.LoadScene(SceneType.Play, SceneType.Level);
    }

    public override void OnExit() {
        SystemPorting.SendStatisticsToAndroid("win_close_taped");
        // OnLoadScene is called before loading the Level scene, the step Exit leaves out.
        OnLoadScene();
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SceneManager.instance.LoadScene(SceneType.Play, SceneType.Level);
    }

    public void Next() {
        SystemPorting.SendStatisticsToAndroid("win_next_taped");
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        // Stages below 3 stay in this scene: cards are recycled and the stage is incremented
        // before ResetData and Initialize, so those rebuild the next stage.
        if(DataManager.stage <3)
        {
            GameManager.instance.RecycleAllCard();
            PanelManager.instance.OnLoadScene();
            DataManager.stage++;
            GameManager.instance.ResetData();
            GameManager.instance.Initialize();
        }
        else
        {
            // From stage 3 on, a flag is set for the Level scene and all three level tools are
            // reset before the scene loads.
            LevelButtonManager.isEnterNext = true;
            PanelLevel.isUseLevelTool[0] = false;
            PanelLevel.isUseLevelTool[1] = false;
            PanelLevel.isUseLevelTool[2] = false;

            SceneManager.instance.LoadScene(SceneType.Play, SceneType.Level);

        }

    }

    /// <summary>
    /// The share sheet opens on every tap, but the reward is granted only while the gold button is
    /// showing.
    /// </summary>
    public void Share()
    {
        SystemPorting.SendStatisticsToAndroid("win_share_taped");
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SystemPorting.OpenShare();

        if (goldShare.activeSelf)
        {
            goldShare.SetActive(false);
            normalShare.SetActive(true);
            // Setting "ShareGold" to 1 keeps later wins on the normal button until a milestone
            // stage in OnEnter clears it.
            PlayerPrefs.SetInt("ShareGold", 1);
            DataManager.ChangeGoldCount(3);
            // goldValue is set before EnterPanel so the GoldGet panel can read the 3 just added.
            PanelGoldGet.goldValue = 3;
            PanelManager.instance.EnterPanel(PanelType.GoldGet);
        }
    }

    /// <summary>
    /// Clearing the flag makes particles still due in ShowStarParticle switch off; stars and score
    /// keep animating.
    /// </summary>
    public override void OnPause() {
        canShowParicle = false;
        base.OnPause();
    }

}
