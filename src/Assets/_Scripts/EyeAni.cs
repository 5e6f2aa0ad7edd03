/*
 * Each cycle waits a random 0 to 1 s, fades alpha to its opposite over aniTime, waits interval and
 * starts the next.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class EyeAni : MonoBehaviour
{
    Image image;
    public float aniTime;
    public float interval;
    void OnEnable()
    {
        image = GetComponent<Image>();
        image.color = new Color(1, 1, 1, 1);
        StartCoroutine(Ani());
    }

    IEnumerator Ani()
    {
        yield return new WaitForSeconds(Random.Range(0f, 1f));
        // Abs(1 - a) flips 1 to 0 and 0 to 1.
        image.DOFade(Mathf.Abs(1 - image.color.a), aniTime).SetEase(Ease.Linear).Play();
        yield return new WaitForSeconds(interval);
        StartCoroutine(Ani());
    }
}
