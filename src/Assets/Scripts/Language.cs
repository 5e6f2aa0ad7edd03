/*
 * Sets a Text's font and string from parallel arrays indexed by language, then appends suffix. The
 * saved Language name in PlayerPrefs picks the index; a missing key or any other name falls back
 * to the device's system language, and then to index 0. ShowLanguage runs on Start and again
 * whenever DataManager raises OnChangeLanguage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language : MonoBehaviour
{
	private Text text;
	/// <summary>
	/// Both arrays need sixteen entries in the switch's order, English at 0 through Swedish at 15.
	/// </summary>
	public Font[] textFont;
	public string[] textValue;

	/// <summary>
	/// The text is rebuilt from textValue before the suffix is appended, so repeated refreshes
	/// never double it.
	/// </summary>
	internal string suffix;

	void Start()
	{
		text = GetComponent<Text> ();
		ShowLanguage ();
		DataManager.OnChangeLanguage += ShowLanguage;
	}

	void OnDestroy()
	{
		DataManager.OnChangeLanguage -= ShowLanguage;
	}

	public void ShowLanguage()
	{
		// The event or outside code may call this before Start has fetched the component.
		if (text == null) {
			text = GetComponent<Text> ();
		}
		switch (PlayerPrefs.GetString ("Language")) {
		case "English":
			text.font = textFont [0];
			text.text = textValue [0];
			break;
		case "Spanish":
			text.font = textFont [1];
			text.text = textValue [1];
			break;
		case "Portuguese":
			text.font = textFont [2];
			text.text = textValue [2];
			break;
		case "Arabic":
			text.font = textFont [3];
			text.text = textValue [3];
			break;
		case "French":
			text.font = textFont [4];
			text.text = textValue [4];
			break;
		case "Japanese":
			text.font = textFont [5];
			text.text = textValue [5];
			break;
		case "German":
			text.font = textFont [6];
			text.text = textValue [6];
			break;
		case "Korean":
			text.font = textFont [7];
			text.text = textValue [7];
			break;
		case "Chinese":
			text.font = textFont [8];
			text.text = textValue [8];
			break;
		case "Indian":
			text.font = textFont [9];
			text.text = textValue [9];
			break;
		case "Russian":
			text.font = textFont [10];
			text.text = textValue [10];
			break;
		case "Italian":
			text.font = textFont [11];
			text.text = textValue [11];
			break;
		case "Indonesian":
			text.font = textFont [12];
			text.text = textValue [12];
			break;
		case "Turkish":
			text.font = textFont [13];
			text.text = textValue [13];
			break;
		case "Dutch":
			text.font = textFont [14];
			text.text = textValue [14];
			break;
		case "Swedish":
			text.font = textFont [15];
			text.text = textValue [15];
			break;
		default:
			{
				// The system-language fallback never picks index 9, and only ChineseTraditional
				// maps to 8, so other Chinese variants fall to index 0.
				switch (Application.systemLanguage) {
				case SystemLanguage.Spanish:
					text.font = textFont [1];
					text.text = textValue [1];
					break;
				case SystemLanguage.Portuguese:
					text.font = textFont [2];
					text.text = textValue [2];
					break;
				case SystemLanguage.Arabic:
					text.font = textFont [3];
					text.text = textValue [3];
					break;
				case SystemLanguage.French:
					text.font = textFont [4];
					text.text = textValue [4];
					break;
				case SystemLanguage.Japanese:
					text.font = textFont [5];
					text.text = textValue [5];
					break;
				case SystemLanguage.German:
					text.font = textFont [6];
					text.text = textValue [6];
					break;
				case SystemLanguage.Korean:
					text.font = textFont [7];
					text.text = textValue [7];
					break;
				case SystemLanguage.ChineseTraditional:
					text.font = textFont [8];
					text.text = textValue [8];
					break;
				case SystemLanguage.Russian:
					text.font = textFont [10];
					text.text = textValue [10];
					break;
				case SystemLanguage.Italian:
					text.font = textFont [11];
					text.text = textValue [11];
					break;
				case SystemLanguage.Indonesian:
					text.font = textFont [12];
					text.text = textValue [12];
					break;
				case SystemLanguage.Turkish:
					text.font = textFont [13];
					text.text = textValue [13];
					break;
				case SystemLanguage.Dutch:
					text.font = textFont [14];
					text.text = textValue [14];
					break;
				case SystemLanguage.Swedish:
					text.font = textFont [15];
					text.text = textValue [15];
					break;
				default:
					text.font = textFont [0];
					text.text = textValue [0];
					break;
				}
			}
			break;
		}

		text.text = text.text + suffix;
	}

}
