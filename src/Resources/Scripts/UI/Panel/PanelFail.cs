using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;

public class PanelFail : PanelBase
{
	public Text heartCount;

	public Font[] font;

	public Text levelText;

	public GameObject comboCard;
	public GameObject comboMark;

	public GameObject[] normalCard;
	public GameObject[] noramlMark;

	public Sprite[] markSprite;
	public Sprite[] cardSprite;

	public override void GetData ()
	{
		base.GetData ();
	}

	public override void OnEnter ()
	{
		SystemPorting.OpenSmall(true);

		AudioManager.instance.PlaySound(SoundName.Fail);

		if(DataManager.isEndGame == false)
		{
			DataManager.isEndGame = true;
			SystemPorting.LoseStage(DataManager.stage);
		}

		DataManager.ChangeStrengthCount (-1);

		base.OnEnter ();

		heartCount.text = DataManager.GetStrengthCount ().ToString ();

		ShowTarget ();
		ShowLevel ();
	}

	public void ShowLevel ()
	{
		string[] strings = new string[] { string.Format ("Level {0}", DataManager.stage), // English
			string.Format ("Nivel {0}", DataManager.stage), // Spanish
			string.Format ("Nível {0}", DataManager.stage), // Portuguese
			string.Format ("مستوى {0}", DataManager.stage), // Arabic
			string.Format ("Niveau {0}", DataManager.stage), // French
			string.Format ("レベル{0}", DataManager.stage), // Japanese
			string.Format ("Level {0}", DataManager.stage), // German
			string.Format ("레벨 {0}", DataManager.stage), // Korean
			string.Format ("關卡{0}", DataManager.stage), // Chinese
			string.Format ("स्तर {0}", DataManager.stage), // Indian
			string.Format ("Уровень {0}", DataManager.stage),
			string.Format ("Livello {0}", DataManager.stage), // Italian
			string.Format ("Tingkat {0}", DataManager.stage),
			string.Format ("seviye {0}", DataManager.stage),//土耳其
			string.Format ("Niveau {0}", DataManager.stage),//荷兰
			string.Format ("Nivå {0}", DataManager.stage),//瑞典
		};
		levelText.font = font [0];

		#if UNITY_ANDROID
        switch(PlayerPrefs.GetString("Language"))
        {
        case "English":         levelText.text = strings[0];break;
        case "Spanish":         levelText.text = strings[1];break;
        case "Portuguese":      levelText.text = strings[2];break;
        case "Arabic":          levelText.text = strings[3];break;
        case "French":          levelText.text = strings[4];break;
        case "Japanese":        levelText.text = strings[5];break;
        case "German":          levelText.text = strings[6];break;
        case "Korean":          levelText.text = strings[7];break;
        case "Chinese":         levelText.text = strings[8];break;
        case "Indian":          levelText.text = strings[9]; levelText.font = font[1];break;
        case "Russian":         levelText.text = strings[10];break;
        case "Italian":         levelText.text = strings[11];break;
        case "Indonesian":       levelText.text = strings[12]; break;
        case "Turkish":       levelText.text = strings[13]; break;
        case "Dutch":       levelText.text = strings[14]; break;
        case "Swedish":       levelText.text = strings[15]; break;
        default:                 switch(Application.systemLanguage)
                            {
                                case SystemLanguage.Dutch: levelText.text=strings[14]; break;
                                case SystemLanguage.Swedish: levelText.text=strings[15]; break;
                                case SystemLanguage.Spanish:            levelText.text = strings[1]; break;
                                case SystemLanguage.Portuguese:         levelText.text = strings[2]; break;
                                case SystemLanguage.Arabic:             levelText.text = strings[3]; break;
                                case SystemLanguage.French:             levelText.text = strings[4]; break;
                                case SystemLanguage.Japanese:           levelText.text = strings[5]; break;
                                case SystemLanguage.German:             levelText.text = strings[6]; break;
                                case SystemLanguage.Korean:             levelText.text = strings[7]; break;
                                case SystemLanguage.ChineseTraditional: levelText.text = strings[8]; break;
                                case SystemLanguage.Russian:            levelText.text = strings[10]; break;
                                case SystemLanguage.Italian:            levelText.text = strings[11]; break;
                                case SystemLanguage.Indonesian:        levelText.text = strings[12]; break;
                                case SystemLanguage.Turkish:        levelText.text = strings[13]; break;
                                default:        levelText.text = strings[0]; break;
                            }
            break;
        }
        #endif
	}

	public void Exit ()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		SceneManager.instance.LoadScene (SceneType.Play, SceneType.Level);
	}

	public override void OnExit ()
	{
		OnLoadScene ();

		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		SceneManager.instance.LoadScene (SceneType.Play, SceneType.Level);
	}

	public void Retry ()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);

		if (PlayerPrefs.GetInt ("NoAds") == 0) {
			if (PlayerPrefs.GetInt ("ShowGift30") == 0 && DataManager.stage >= 30) {
				PlayerPrefs.SetInt ("ShowGift30", 1);
				PlayerPrefs.SetInt ("SaleHour", System.DateTime.Now.Hour);
				PlayerPrefs.SetInt ("SaleMinute", System.DateTime.Now.Minute);
				PlayerPrefs.SetInt ("SaleSecond", System.DateTime.Now.Second);

				PlayerPrefs.SetInt ("SaleTimerHour", 2);
				PlayerPrefs.SetInt ("SaleTimerMinute", 0);
				PlayerPrefs.SetInt ("SaleTimerSecond", 0);

				LevelButtonManager.isSale = true;
			}

			if (PlayerPrefs.GetInt ("ShowGift50") == 0 && DataManager.stage >= 50) {
				PlayerPrefs.SetInt ("ShowGift50", 1);
				PlayerPrefs.SetInt ("SaleHour", System.DateTime.Now.Hour);
				PlayerPrefs.SetInt ("SaleMinute", System.DateTime.Now.Minute);
				PlayerPrefs.SetInt ("SaleSecond", System.DateTime.Now.Second);

				PlayerPrefs.SetInt ("SaleTimerHour", 2);
				PlayerPrefs.SetInt ("SaleTimerMinute", 0);
				PlayerPrefs.SetInt ("SaleTimerSecond", 0);

				LevelButtonManager.isSale = true;
			}

			if (PlayerPrefs.GetInt ("ShowGift70") == 0 && DataManager.stage >= 70) {
				PlayerPrefs.SetInt ("ShowGift70", 1);
				PlayerPrefs.SetInt ("SaleHour", System.DateTime.Now.Hour);
				PlayerPrefs.SetInt ("SaleMinute", System.DateTime.Now.Minute);
				PlayerPrefs.SetInt ("SaleSecond", System.DateTime.Now.Second);

				PlayerPrefs.SetInt ("SaleTimerHour", 2);
				PlayerPrefs.SetInt ("SaleTimerMinute", 0);
				PlayerPrefs.SetInt ("SaleTimerSecond", 0);

				LevelButtonManager.isSale = true;
			}
		}

		LevelButtonManager.isRetry = !LevelButtonManager.isSale;
		SceneManager.instance.LoadScene (SceneType.Play, SceneType.Level);
	}

	public void ShowTarget ()
	{
		comboCard.SetActive (false);
		comboMark.SetActive (false);

		for (int i = 0; i < normalCard.Length; i++) {
			normalCard [i].SetActive (false);
			noramlMark [i].SetActive (false);
		}

		if (GameManager.instance.targetCombo > 0) {
			comboCard.SetActive (true);
			comboMark.SetActive (true);

			comboMark.GetComponent<Image> ().sprite = GameManager.instance.currentTargetCombo >= GameManager.instance.targetCombo ? markSprite [0] : markSprite [1];
			comboMark.GetComponent<Image> ().SetNativeSize ();

			for (int i = 1; i < GameManager.instance.targetCard + 1; i++) {
				normalCard [i].SetActive (true);
				normalCard [i].GetComponent<Image> ().sprite = cardSprite [0];

				noramlMark [i].SetActive (true);
				noramlMark [i].GetComponent<Image> ().sprite = i < GameManager.instance.currentTargetCard + 1 ? markSprite [0] : markSprite [1];
				noramlMark [i].GetComponent<Image> ().SetNativeSize ();
			}
		} else {
			comboCard.SetActive (false);
			comboMark.SetActive (false);

			for (int i = 0; i < GameManager.instance.targetCard + GameManager.instance.blueCardCount; i++) {
				normalCard [i].SetActive (true);
				noramlMark [i].SetActive (true);

				if (i < GameManager.instance.blueCardCount) {
					normalCard [i].GetComponent<Image> ().sprite = cardSprite [1];
					noramlMark [i].GetComponent<Image> ().sprite = i < GameManager.instance.currentBlueCard ? markSprite [0] : markSprite [1];
					noramlMark [i].GetComponent<Image> ().SetNativeSize ();
				} else {
					normalCard [i].GetComponent<Image> ().sprite = cardSprite [0];
					noramlMark [i].GetComponent<Image> ().sprite = i - GameManager.instance.blueCardCount < GameManager.instance.currentTargetCard ? markSprite [0] : markSprite [1];
					noramlMark [i].GetComponent<Image> ().SetNativeSize ();
				}
			}
		}
	}
}
