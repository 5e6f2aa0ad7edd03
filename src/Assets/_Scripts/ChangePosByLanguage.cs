/*
 * Moves this object to a local position chosen by the current language, once at start and again
 * whenever DataManager raises its language-change event. The saved "Language" preference is tried
 * first; when it is missing or not one of the eleven listed names, the device's system language
 * picks the slot instead.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

public class ChangePosByLanguage : MonoBehaviour {
    /// <summary>
    /// Indexed by language slot: 0 English, 1 Spanish, 2 Portuguese, 3 Arabic, 4 French, 5
    /// Japanese, 6 German, 7 Korean, 8 Chinese, 9 Indian, 10 Russian, so it needs at least eleven
    /// entries.
    /// </summary>
    public Vector3[] pos;
    // Use this for initialization
    void Start()
    {
        // Subscribing and then calling directly places the object for the current language right
        // away and again on each later change.
        DataManager.OnChangeLanguage += ChangePos;
        ChangePos();
    }

    private void ChangePos()
    {
        switch (PlayerPrefs.GetString("Language"))
        {
            case "English":
                transform.localPosition = pos[0];
                break;
            case "Spanish":
                transform.localPosition = pos[1];
                break;
            case "Portuguese":
                transform.localPosition = pos[2];
                break;
            case "Arabic":
                transform.localPosition = pos[3];
                break;
            case "French":
                transform.localPosition = pos[4];
                break;
            case "Japanese":
                transform.localPosition = pos[5];
                break;
            case "German":
                transform.localPosition = pos[6];
                break;
            case "Korean":
                transform.localPosition = pos[7];
                break;
            case "Chinese":
                transform.localPosition = pos[8];
                break;
            case "Indian":
                transform.localPosition = pos[9];
                break;
            case "Russian":
                transform.localPosition = pos[10];
                break;
            // Reached when the preference is unset or holds a name not listed above.
            default:
                // No system language maps to slot 9, so that slot is reachable only through the
                // saved preference; only ChineseTraditional maps to slot 8, and other Chinese
                // variants fall to the default.
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        transform.localPosition = pos[1];
                        break;
                    case SystemLanguage.Portuguese:
                        transform.localPosition = pos[2];
                        break;
                    case SystemLanguage.Arabic:
                        transform.localPosition = pos[3];
                        break;
                    case SystemLanguage.French:
                        transform.localPosition = pos[4];
                        break;
                    case SystemLanguage.Japanese:
                        transform.localPosition = pos[5];
                        break;
                    case SystemLanguage.German:
                        transform.localPosition = pos[6];
                        break;
                    case SystemLanguage.Korean:
                        transform.localPosition = pos[7];
                        break;
                    case SystemLanguage.ChineseTraditional:
                        transform.localPosition = pos[8];
                        break;
                    case SystemLanguage.Russian:
                        transform.localPosition = pos[10];
                        break;
                    // Any other system language, English included, uses slot 0.
                    default:
                        transform.localPosition = pos[0];
                        break;
                }
                break;
        }
    }
}
