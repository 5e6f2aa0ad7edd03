/*
 * Spawns short-lived visual effects and animates them with DOTween: floating score numbers, a
 * tool-clearing animation, tool unlock icons, a joker light and a level tool sweep. Other code
 * reaches it through the static instance, which is set only in Awake, so calls made before this
 * object's Awake find it null. Each method instantiates a prefab, places it, starts its tweens
 * with Play, and removes it either with a delayed Destroy or from a tween's completion callback.
 * The score effect and the joker light read state from GameManager.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class EffectManager : MonoBehaviour
{
    /// <summary>
    /// Each EffectManager assigns itself here in Awake, so the one whose Awake ran last is used.
    /// </summary>
    public static EffectManager instance;

    //卡牌得分特效
    public GameObject scorePrefab;
    public GameObject scoreBluePrefab;

    //道具2清除方块动画
    public GameObject tool2AniPrefab;

    //道具解锁动画
    public GameObject toolUnLockPrefab;
    public Sprite[] toolSprite;

    //藍色牌升等特效
    public GameObject jokerLightPrefab;

    //升等道具1特效
    public GameObject levelTool1Prefab;

    //過關牌型特效
    public GameObject passGameHandEffect;

    //過關BOSS效果
    public GameObject passGameBossEffect;

    //金幣增加特效
    public GameObject goldAddEffect;

    private void Awake()
    {
        instance = this;
    }

    public void ShowPickCardScoreEffect(int scoreValue, Vector3 pos, float moveDis, float time)
    {
        GameObject effect;
        // Any positive currentBlueCard switches to the blue score prefab.
        if(GameManager.instance.currentBlueCard > 0)
        {
            effect = Instantiate(scoreBluePrefab);
        }
        else
        {
            effect = Instantiate(scorePrefab);
        }
        
        effect.transform.position = pos;

        Num_ShowScore num_ShowScore = effect.GetComponent<Num_ShowScore>();
        num_ShowScore.ShowScore(scoreValue, true);

        effect.transform.DOMoveY(effect.transform.position.y + moveDis, time).SetEase(Ease.OutQuad).Play();
        for(int i = 0; i < num_ShowScore.image.Length; i++)
        {
            // The fade waits half the time and lasts half, so with time 1 it runs from 0.5 to 1
            // second and finishes as Destroy fires.
            num_ShowScore.image[i].DOFade(0, time / 2).Play().SetDelay(time / 2);
        }

        Destroy(effect, time);
    }

    public void ShowPickCardScoreEffect(int scoreValue, Vector3 pos, float moveDis, float time, float fadeTime)
    {
        GameObject effect = Instantiate(scorePrefab);
        effect.transform.position = pos;

        Num_ShowScore num_ShowScore = effect.GetComponent<Num_ShowScore>();
        num_ShowScore.ShowScore(scoreValue, true);

        effect.transform.DOMoveY(effect.transform.position.y + moveDis, time).SetEase(Ease.OutQuad).Play();
        for (int i = 0; i < num_ShowScore.image.Length; i++)
        {
            // The fade waits fadeTime and then lasts fadeTime, so with fadeTime 0.3 it runs from
            // 0.3 to 0.6 seconds; the object is destroyed at time plus fadeTime.
            num_ShowScore.image[i].DOFade(0, fadeTime).Play().SetDelay(fadeTime);
        }

        Destroy(effect, time + fadeTime);
    }

    public void ShowHandCardScoreEffect(int scoreValue, Vector3 pos, float moveDis, float time)
    {
        GameObject effect = Instantiate(scorePrefab);
        // Shown at 1.5 times the prefab scale, and the rise is linear rather than easing out.
        effect.transform.localScale = Vector3.one * 1.5f;
        effect.transform.position = pos;

        Num_ShowScore num_ShowScore = effect.GetComponent<Num_ShowScore>();
        num_ShowScore.ShowScore(scoreValue, false);

        effect.transform.DOMoveY(effect.transform.position.y + moveDis, time).SetEase(Ease.Linear).Play();
        for (int i = 0; i < num_ShowScore.image.Length; i++)
        {
            num_ShowScore.image[i].DOFade(0, time * 0.5f).SetDelay(time / 2).Play().SetEase(Ease.InQuad);
        }

        Destroy(effect, time);
    }

    public void ShowTool2AniEffect(Vector3 pos, float time)
    {
        // With pos (0,0,0) the target becomes (2,-1,0), the spawn point (4,-1,0), and the jump
        // power pos.y + 2 is 1.
        pos += new Vector3(2, -1, 0);
        GameObject aniEffect = Instantiate(tool2AniPrefab, pos + new Vector3(2, 0, 0), Quaternion.identity) as GameObject;
        aniEffect.transform.DOJump(pos, pos.y + 2, 1, time).Play();
        aniEffect.transform.DORotate(new Vector3(0, 0, 40), time, RotateMode.LocalAxisAdd).SetEase(Ease.InBack).Play();

        // The extra 0.3 seconds keeps the object alive briefly after the jump and rotation end.
        Destroy(aniEffect, time + 0.3f);
    }

    public void ShowToolUnLockEffect(int toolIndex, Vector3 endPos, float aniTime, float delayTime,bool isHigh)
    {
        GameObject temp = Instantiate(toolUnLockPrefab);
        // toolIndex must be a valid index into toolSprite.
        temp.GetComponent<Image>().sprite = toolSprite[toolIndex];
        temp.GetComponent<Image>().SetNativeSize();

        temp.transform.SetParent(PanelManager.instance.transform);

        // Moving it to the last sibling draws it above the panel's other children.
        temp.transform.SetAsLastSibling();
        if (!isHigh)
        {
            temp.transform.localScale = Vector3.one;
            temp.transform.localPosition = new Vector3(0, 150, 0);
        }
            
        else
        {
            temp.transform.localScale = Vector3.one * 0.7f;
            temp.transform.localPosition = new Vector3(0, 259, 0);
        }
            

        // Tool index 2 shrinks to 0.5 and every other tool to 0.6; both tweens share the same
        // delay and duration.
        temp.transform.DOScale(Vector3.one * (toolIndex == 2 ? 0.5f : 0.6f), aniTime).SetDelay(delayTime).Play();
        temp.transform.DOMove(endPos, aniTime).SetDelay(delayTime).SetEase(Ease.OutQuad).Play().OnComplete(() =>
        {
            Destroy(temp);
        });
    }

    public void ShowJokerLight(float time)
    {
        StartCoroutine(ShowJokerLightDelay(time));
    }
    IEnumerator ShowJokerLightDelay(float time)
    {
        // The light is placed at GameManager's usedPos as read after the wait, not when
        // ShowJokerLight was called.
        yield return new WaitForSeconds(time);
        GameObject temp = Instantiate(jokerLightPrefab);
        temp.transform.position = GameManager.instance.usedPos + new Vector3(-0.07f,0,0);
    }

    public void ShowLevelTool1()
    {
        GameObject temp = Instantiate(levelTool1Prefab);
        temp.transform.position = new Vector3(12, -0.64f, 0);
        // Sweeps from x 12 to x -15 in one second, then the object lingers two more seconds before
        // being destroyed.
        temp.transform.DOMoveX(-15, 1).SetEase(Ease.Linear).Play().OnComplete(()=> 
        {
            Destroy(temp,2);
        });
    }

    IEnumerator RecyclePickEffect(GameObject effect)
    {
        // After two seconds the effect is moved far above the scene and deactivated instead of
        // destroyed.
        yield return new WaitForSeconds(2);
        effect.transform.position = new Vector3(0, 1000, 0);
        effect.SetActive(false);
    }
}
