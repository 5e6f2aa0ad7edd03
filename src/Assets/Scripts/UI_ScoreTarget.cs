/*
 * Shows the level's target score and a check mark that pops in once the target is reached.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class UI_ScoreTarget : MonoBehaviour
{
    public Text targetScoreText;
    public GameObject targetMark;

    public void Initialize(int targetScore)
    {
        targetScoreText.text = targetScore.ToString();
    }

    //達到目標分數時顯示勾
    public void TargetComplete(bool isComplete)
    {
        // The pop plays only when the mark turns on, so repeated calls while the target stays
        // complete leave it still.
        if (isComplete && !targetMark.activeSelf)
        {
            targetMark.transform.localScale = Vector3.one * 3;
            targetMark.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.InQuad).Play();
        }
        targetMark.SetActive(isComplete);
    }

    public void ResetData()
    {
        targetScoreText.text = "0";
        targetMark.SetActive(false);
    }
}
