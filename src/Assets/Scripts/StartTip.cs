/*
 * Slides the level start banner in from above and back out, picks one of three slots from
 * GameManager's goals, and writes the combo goal in the player's language. ShowStartTip picks the
 * slot and builds the text, then moves the banner to y 80 with a small bounce; HideStartTip sends
 * it back to y 1000. ShowLanguage reads the textValue array that ShowTarget fills, so it shows the
 * current combo only after ShowTarget has run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartTip : MonoBehaviour {
    
    public Font indan, normal;
    public GameObject normalSlot, comboSlot, blueSlot;
    public GameObject comboText;
 
    public void ShowStartTip(int count)
    {
        // blueSlot shows whenever there are blue cards, and comboSlot needs a combo above zero
        // with exactly zero blue cards; with blue 0 and combo 5, only comboSlot shows.
        normalSlot.SetActive(GameManager.instance.blueCardCount <= 0 && GameManager.instance.targetCombo <= 0);
        comboSlot.SetActive(GameManager.instance.targetCombo > 0 && GameManager.instance.blueCardCount == 0);
        blueSlot.SetActive(GameManager.instance.blueCardCount > 0);

        ShowTarget();
        transform.localPosition = new Vector3(0, 1000, 0);
        // The bounce starts only once the slide has finished, through OnComplete.
        transform.DOLocalMove(new Vector3(0, 80, 0), 0.7f).SetEase(Ease.OutQuad).Play().OnComplete(delegate
        {
            transform.DOPunchPosition(new Vector3(0, 10, 0), 0.5f, 4).Play();
        });
    }

    public void HideStartTip()
    {
        transform.DOLocalMove(new Vector3(0, 1000, 0), 0.5f).SetEase(Ease.InBack).Play();
    }

    /// <summary>
    /// Eleven entries, one per language, in the order of the indices ShowLanguage uses.
    /// </summary>
    private string[] textValue = new string[11];

    void ShowTarget()
    {
        int combo = GameManager.instance.targetCombo;
        // Rebuilt on every call so that each translation carries the current targetCombo.
        textValue = new string[11] {
			"Collect " + combo + " cards in a row.",
			"Recoger " + combo + " tarjetas en una fila.",
			"Recolha " + combo + " cartões em uma fileira.",
			"جمع " + combo + " البطاقات في صف واحد.",
			"Recueillir les " + combo + " cartes dans une rangée.",	
			"行の" + combo + "のカードを集めます。",
			"Sammeln Sie " + combo + " Karten in einer Reihe.",						
			"행에서 " + combo + " 카드를 수집합니다.",
			"一步之內收集" + combo + "張牌",
			"एक पंक्ति में " + combo + " कार्ड एकत्र।",
			"Соберите " + combo + " карты подряд."
		};
        ShowLanguage();
    }

    public void ShowLanguage()
    {
        Text text = comboText.GetComponent<Text>();
        // Resets the font first so that the Indian font set by an earlier call does not carry over
        // to another language.
        text.font = normal;
        // A saved Language value takes priority; a missing or unknown value falls back to the
        // device language.
        switch (PlayerPrefs.GetString("Language"))
        {
            case "English":
                text.text = textValue[0];
                break;
            case "Spanish":
                text.text = textValue[1];
                break;
            case "Portuguese":
                text.text = textValue[2];
                break;
            case "Arabic":
                text.text = textValue[3];
                break;
            case "French":
                text.text = textValue[4];
                break;
            case "Japanese":
                text.text = textValue[5];
                break;
            case "German":
                text.text = textValue[6];
                break;
            case "Korean":
                text.text = textValue[7];
                break;
            case "Chinese":
                text.text = textValue[8];
                break;
            case "Indian":
                text.text = textValue[9];
                text.font = indan;
                break;
            case "Russian":
                text.text = textValue[10];
                break;
            default:
                // This fallback has no Hindi case, so only a saved Indian choice uses index 9 and
                // the indan font. Only ChineseTraditional maps to index 8, and other Chinese
                // variants get English.
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        text.text = textValue[1];
                        break;
                    case SystemLanguage.Portuguese:
                        text.text = textValue[2];
                        break;
                    case SystemLanguage.Arabic:
                        text.text = textValue[3];
                        break;
                    case SystemLanguage.French:
                        text.text = textValue[4];
                        break;
                    case SystemLanguage.Japanese:
                        text.text = textValue[5];
                        break;
                    case SystemLanguage.German:
                        text.text = textValue[6];
                        break;
                    case SystemLanguage.Korean:
                        text.text = textValue[7];
                        break;
                    case SystemLanguage.ChineseTraditional:
                        text.text = textValue[8];
                        break;
                    case SystemLanguage.Russian:
                        text.text = textValue[10];
                        break;
                    default:
                        text.text = textValue[0];
                        break;
                }
                break;
        }
    }
}
