/*
 * Shows the current stage number, read from DataManager.stage at Initialize.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_Level : MonoBehaviour
{
    public Text levelText;

    public void Initialize()
    {
        levelText.text = DataManager.stage.ToString();
    }
}
