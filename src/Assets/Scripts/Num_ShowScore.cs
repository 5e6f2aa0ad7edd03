/*
 * Draws an integer as a left-to-right row of digit sprites centred on the local origin, hiding any
 * renderers it does not need, then either flashes the light sprite once or hides it.
 */
using DG.Tweening;
using UnityEngine;

public class Num_ShowScore : MonoBehaviour
{
    public SpriteRenderer[] image;   //都是从左到右
    public Sprite[] sprite;
    public float width;
    public SpriteRenderer lightSprite;

    public void ShowScore(int value, bool showLight)
    {
        int len = value.ToString().Length;
        for (int i = 0; i < image.Length; i++)
        {
            image[i].gameObject.SetActive(i < len);
        }
        for (int i = 0; i < len; i++)
        {
            // Picks the digit for slot i. For example, 305 with i 0 gives (305 % 1000) / 100 =
            // 3.05, truncated to 3.
            image[i].sprite = sprite[(int)((value % Mathf.Pow(10, len - i)) / Mathf.Pow(10, len - i - 1))];
        }
        for (int i = 0; i < len; i++)
        {
            image[i].transform.localPosition = new Vector3((i - len / 2f + 0.5f) * width, 0, 0);
        }
        if (showLight)
        {
            lightSprite.DOFade(1f, 0.2f).Play().SetLoops(2, LoopType.Yoyo);
        }
        else
        {
            lightSprite.DOFade(0f, 0f).Play();
        }
    }
}
