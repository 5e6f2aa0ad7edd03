/*
 * Shows the score as text, with "0" after Initialize or ResetData.
 */
using UnityEngine.UI;
using UnityEngine;

public class UI_CurrentScore : MonoBehaviour
{
    public Text scoreText;

    public void Initialize()
    {
        scoreText.text = "0";
    }

    public void ChangeScore(int scoreValue)
    {
        scoreText.text = scoreValue.ToString();
    }

    public void ResetData()
    {
        scoreText.text = "0";
    }
}
