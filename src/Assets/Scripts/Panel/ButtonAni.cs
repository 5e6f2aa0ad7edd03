/*
 * On start, loops a scale tween forever, easing to targetScale over time seconds and back again.
 */
using UnityEngine;
using DG.Tweening;
public class ButtonAni : MonoBehaviour
{
    //目标缩放
    public Vector3 targetScale;
    //缩放时间
    public float time;
    //动画效果
    public Ease ease;
    public void Start()
    {
        //缩放动画
        transform.DOScale(targetScale, time).SetEase(ease).Play().SetLoops(-1,LoopType.Yoyo);
    }
}
