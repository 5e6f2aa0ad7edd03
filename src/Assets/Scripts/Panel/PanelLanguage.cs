/*
 * Lets the player choose the game language. Each entry of the mark array stands for one language,
 * and only the selected entry is active. ShowLanguage marks the language stored in PlayerPrefs, or
 * falls back to the device language, and then raises DataManager.OnChangeLanguage. Change only
 * moves the mark. Done saves the chosen language name, closes the panel and runs ShowLanguage
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelLanguage: PanelBase 
{
	//--------------------- Public Parameter -------------------------------

	public GameObject[] mark;

	//--------------------- Private Parameter -------------------------------

	int languageIndex=0;

	public override void OnEnter ()
	{
		SystemPorting.OpenMid(true);
		ShowLanguage();
		// This reads back the mark that ShowLanguage just turned on, so it must run after
		// ShowLanguage. It returns -1 if no mark is active.
		languageIndex = System.Array.FindIndex(mark, m => m.activeSelf);
		base.OnEnter ();
	}

	public void Exit()
	{
		PanelManager.instance.ExitPanel();
	}

	void ShowLanguage()
	{
		for(int i=0;i<mark.Length;i++)
		{
			mark[i].SetActive(false);
		}
		// Stored names map to fixed mark positions from 0 to 15. These must match the positions
		// Done writes, and the mark array needs at least 16 entries.
		switch (PlayerPrefs.GetString("Language")) 
		{
		case "English":
			mark [0].SetActive (true);
			break;
		case "Spanish":
			mark [1].SetActive (true);
			break;
		case "Portuguese":
			mark [2].SetActive (true);
			break;
		case "Arabic":
			mark [3].SetActive (true);
			break;
		case "French":
			mark [4].SetActive (true);
			break;
		case "Japanese":
			mark [5].SetActive (true);
			break;
		case "German":
			mark [6].SetActive (true);
			break;
		case "Korean":
			mark [7].SetActive (true);
			break;
		case "Indian":
			mark [8].SetActive (true);
			break;
		case "Chinese":
			mark [9].SetActive (true);
			break;
		case "Russian":
			mark [10].SetActive (true);
			break;
		case "Italian":
			mark [11].SetActive (true);
			break;
		case "Indonesian":
			mark [12].SetActive (true);
			break;
		case "Turkish":
			mark [13].SetActive (true);
			break;
		case "Dutch":
			mark [14].SetActive (true);
			break;
		case "Swedish":
			mark [15].SetActive (true);
			break;
		default:
			// With no stored language, the device language picks the mark. There is no device case
			// for mark 8, and any unlisted language marks English.
			switch (Application.systemLanguage) {
			case SystemLanguage.Spanish:
				mark [1].SetActive (true);
				break;
			case SystemLanguage.Portuguese:
				mark [2].SetActive (true);
				break;
			case SystemLanguage.Arabic:
				mark [3].SetActive (true);
				break;
			case SystemLanguage.French:
				mark [4].SetActive (true);
				break;
			case SystemLanguage.Japanese:
				mark [5].SetActive (true);
				break;
			case SystemLanguage.German:
				mark [6].SetActive (true);
				break;
			case SystemLanguage.Korean:
				mark [7].SetActive (true);
				break;
			case SystemLanguage.Chinese:
				mark [9].SetActive (true);
				break;
			case SystemLanguage.Russian:
				mark [10].SetActive (true);
				break;
			case SystemLanguage.Italian:
				mark [11].SetActive (true);
				break;
			case SystemLanguage.Indonesian:
				mark [12].SetActive (true);
				break;
			case SystemLanguage.Turkish:
				mark [13].SetActive (true);
				break;
			case SystemLanguage.Dutch:
				mark [14].SetActive (true);
				break;
			case SystemLanguage.Swedish:
				mark [15].SetActive (true);
				break;
			default:
				mark [0].SetActive (true);
				break;
			}
			break;
		}

		// Listeners are told about the language each time ShowLanguage runs, including when the
		// panel is entered without any change.
		if(DataManager.OnChangeLanguage!=null)
		{
			DataManager.OnChangeLanguage();
		}
	}

	/// <summary>
	/// Updates only the check marks. Nothing is saved until Done runs.
	/// </summary>
	public void Change(int x)
	{
		AudioManager.instance.PlaySound(SoundName.ButtonClick);
		languageIndex = x;
		for(int i=0;i<mark.Length;i++)
		{
			mark[i].SetActive(false);
		}
		mark[languageIndex].SetActive(true);
	}

	/// <summary>
	/// The panel closes before the name is saved. ShowLanguage then re-marks the saved language and
	/// raises the change event.
	/// </summary>
	public void Done()
	{
		Exit();
		switch (languageIndex) {
		case 0:
			PlayerPrefs.SetString ("Language", "English");
			break;
		case 1:
			PlayerPrefs.SetString ("Language", "Spanish");
			break;
		case 2:
			PlayerPrefs.SetString ("Language", "Portuguese");
			break;
		case 3:
			PlayerPrefs.SetString ("Language", "Arabic");
			break;
		case 4:
			PlayerPrefs.SetString ("Language", "French");
			break;
		case 5:
			PlayerPrefs.SetString ("Language", "Japanese");
			break;
		case 6:
			PlayerPrefs.SetString ("Language", "German");
			break;
		case 7:
			PlayerPrefs.SetString ("Language", "Korean");
			break;
		case 8:
			PlayerPrefs.SetString ("Language", "Indian");
			break;
		case 9:
			PlayerPrefs.SetString ("Language", "Chinese");
			break;
		case 10:
			PlayerPrefs.SetString ("Language", "Russian");
			break;
		case 11:
			PlayerPrefs.SetString ("Language", "Italian");
			break;
		case 12:
			PlayerPrefs.SetString ("Language", "Indonesian");
			break;
		case 13:
			PlayerPrefs.SetString ("Language", "Turkish");
			break;
		case 14:
			PlayerPrefs.SetString ("Language", "Dutch");
			break;
		case 15:
			PlayerPrefs.SetString ("Language", "Swedish");
			break;
		// An index outside 0 to 15, such as -1, saves English.
		default:
			PlayerPrefs.SetString ("Language", "English");
			break;
		}
		ShowLanguage();
	}
}
