/*
 * Level-failed panel. On entry it shows the stage number in the chosen language, together with the
 * score. Both buttons run the same routine: it closes the panel, recycles the cards, takes one
 * strength, then after 0.4 s calls LoadScene with Play and Level. Retry also sets
 * LevelButtonManager.isRetry before starting it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class PanelRetry : PanelBase
{
    public Font[] font;
    public Text levelText;
    public Text scoreText;
    public override  void OnEnter()
    {
        SystemPorting.OpenMid(true);
        base.OnEnter();
        ShowLevel();
        ShowScore();
    }

    public  void ShowLevel()
    {
        // Twelve labels, one per supported language, each with the stage appended. Index 6
        // (German) reuses the English wording. The switch below picks the entry.
        string[] level = {"Level " + DataManager.stage,
                "Nivel " + DataManager.stage,
                "Nível " + DataManager.stage,
                "مستوى " + DataManager.stage,
                "Niveau " + DataManager.stage,
                "レベル" +DataManager.stage,
                  "Level " +DataManager.stage,
                             "레벨 "+DataManager.stage,
                             "關卡"+DataManager.stage,
                             "स्तर "+DataManager.stage,
                             "Уровень "+DataManager.stage,
                             "Livello " +DataManager.stage
                        };
        // Reset to the default font first, so a label drawn earlier in the Indian font does not
        // keep it after the language changes. Only the Indian case switches to font[1].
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
            // An unset or unlisted saved language falls back to the device language, where only
            // these ten are recognized. Indian has no device case, and only ChineseTraditional
            // matches Chinese, so every other device language gets the English label.
            default:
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
                    default:
                        levelText.text = level[0];
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Scores up to 99999 are zero-padded to five digits, so 42 becomes 00042; larger scores print
    /// in full, such as 123456.
    /// </summary>
    public  void ShowScore()
    {
        var score = "";
        if ( GameManager.instance.currentScore > 99999)
        {
            score = GameManager.instance.currentScore.ToString();
        }
        else
        {
            score = GameManager.instance.currentScore.ToString("D5");
        }
        scoreText.text = score;
    }

    public  void Exit()
    {
        StartCoroutine(QuitLevel());
    }

    /// <summary>
    /// Only the flag differs from Exit; it is set before the shared routine starts.
    /// </summary>
    public  void Retry()
    {
        LevelButtonManager.isRetry = true;
        StartCoroutine(QuitLevel());
    }

    private IEnumerator QuitLevel()
    {
        PanelManager.instance.ExitPanel();
        GameManager.instance.RecycleAllCard();
        // Every way out of this panel, Retry included, costs one strength.
        DataManager.ChangeStrengthCount(-1);
        yield return new WaitForSeconds(0.4f);
        SceneManager.instance.LoadScene(SceneType.Play, SceneType.Level);
    }
}
