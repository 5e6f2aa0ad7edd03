/*
 * Fills the score bar toward GameManager's target and lights the stars, with a sound and a punch
 * for each one that turns on.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class UI_StarSlider : MonoBehaviour
{
    public Image slider;
    public GameObject[] star;

    public void Initialize()
    {
        ShowSlider(0);
    }

    //星星在目標分數的三分之一、三分之二與全部時亮起
    public void ShowSlider(int scoreValue)
    {
        int targetScore = GameManager.instance.targetScore;
        // A target of 0 fills the bar for any score of 0 or more, without dividing.
        slider.fillAmount = scoreValue >= targetScore ? 1f : (float)scoreValue / targetScore;
        for (int i = 0; i < star.Length; i++)
        {
            // With target 300, a score of 200 lights stars 0 and 1 (600 >= 300, 600 >= 600) but
            // not star 2 (needs 900).
            bool isLight = scoreValue * 3 >= targetScore * (i + 1);
            if (isLight && !star[i].activeSelf)
            {
                AudioManager.instance.PlaySound(SoundName.PlayStar);
                star[i].transform.localScale = Vector3.one;
                star[i].transform.DOPunchScale(Vector3.one * 0.3f, 0.5f, 10).Play();
            }
            star[i].SetActive(isLight);
        }
    }

    public void ResetData()
    {
        slider.fillAmount = 0;
        for (int i = 0; i < star.Length; i++)
        {
            star[i].SetActive(false);
        }
    }
}
