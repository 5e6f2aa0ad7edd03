/*
 * One entry of the cooking menu: shows a dish's sprite and label, a cook button or a cooked mark,
 * and a pulsing ready mark when stored materials cover the recipe. IsReady tallies the recipe from
 * DataManager.cookFood and compares each count with DataManager.GetMaterialCount. Cooking hands
 * the dish to CookScene through its static fields before loading the Cook scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class CookOrderSlot : MonoBehaviour
{
    public Image foodImage;
    public Sprite[] foodSprite;
    public GameObject[] text;
    public GameObject button;
    public GameObject cookedMark;
    public GameObject readyMark;
    CookMenuType mCookMenuType;
    bool mIsCooked;
    /// <summary>
    /// Parallel lists rebuilt on each IsReady call: the distinct recipe materials and how many of
    /// each the recipe needs.
    /// </summary>
    List<CookMaterial> materialType = new List<CookMaterial>();
    List<int> materialCount = new List<int>();
    public void ShowInfo(CookMenuType cookMenuType, bool isCooked)
    {
        mCookMenuType = cookMenuType;
        mIsCooked = isCooked;
        // The menu enum value indexes both foodSprite and the label objects, of which only the
        // matching one stays active.
        foodImage.sprite = foodSprite[(int)cookMenuType];
        foodImage.SetNativeSize();
        for (int i = 0; i < text.Length; i++)
            text[i].SetActive((int)cookMenuType == i);
        button.SetActive(!isCooked);
        cookedMark.SetActive(isCooked);
        readyMark.SetActive(!isCooked && IsReady());
        // Killing the tween and resetting scale first keeps repeated ShowInfo calls from stacking
        // pulses or leaving a squashed mark.
        readyMark.transform.DOKill();
        readyMark.transform.localScale = Vector3.one;
        if (readyMark.activeSelf)
        {
            readyMark.transform.DOScale(new Vector3(1.075f,0.925f,1), 0.5f).Play().SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void Cooking()
    {
        CookScene.isCook = true;
        CookScene.foodIndex = (int)mCookMenuType;
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        SceneManager.instance.LoadScene(SceneType.Level, SceneType.Cook);
    }

    public bool IsReady()
    {
        if (mIsCooked) return false;
        bool result = true;
        List<CookMaterial> temp = DataManager.cookFood[mCookMenuType];
        materialType = new List<CookMaterial>();
        materialCount = new List<int>();
        for (int i = 0; i < temp.Count; i++)
        {
            // Example: recipe [A, B, A] gives materialType [A, B] and materialCount [2, 1].
            if (materialType.Contains(temp[i]))
            {
                for (int j = 0; j < materialType.Count;j++)if (materialType[j] == temp[i]) materialCount[j]++;
            }
            else
            {
                materialType.Add(temp[i]);
                materialCount.Add(1);
            }
        }
        // Checks at most six distinct materials; the dish is ready only if each checked one is in
        // stock at its needed count.
        for (int i = 0; i < 6; i++)
        {
            if (i < materialCount.Count)
            {
                if (DataManager.GetMaterialCount((int)materialType[i]) < materialCount[i])
                    result = false;

            }
        }
        return result;
    }

}
