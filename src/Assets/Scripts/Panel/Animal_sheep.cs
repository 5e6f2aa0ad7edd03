/*
 * Sheep version of MoveAni and FeedAni, with no random choice. Hungry and ready sheep both stay in
 * place for a quarter of the walk time, and only a producing sheep walks to the target. Feeding
 * loops sheepStandEat at 0.75 speed for 2.5 s, then the speed resets and the wander loop restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
public class Animal_sheep : Animal
{
    //移动动画
    public override IEnumerator MoveAni()
    {

        DOTween.Kill(transform);
        //获得移动目标点
        Vector3 targetPos = GetMoveTarget();
        SkeletonGraphic aniController = GetComponent<SkeletonGraphic>();
        //根据移动时间播放动画
        float time = Vector3.Distance(transform.localPosition, targetPos) / 15;
        switch (GetAnimalStatus())
        {
            //饥饿状态
            case AnimalStatus.Hungry:
                // For example, 20 s of walk time becomes 5 s of waiting.
                time /= 4;

                aniController.AnimationState.SetAnimation(0, "sheepHangry", true);
                break;
            //产出收集状态
            case AnimalStatus.Collect:
                time /= 4;
                // Queued with AddAnimation, so the previous clip finishes its cycle before
                // sheepStand starts.
                aniController.AnimationState.AddAnimation(0, "sheepStand", true, 0);

                break;
            //生产状态
            case AnimalStatus.Producing:
                aniController.AnimationState.SetAnimation(0, "sheepWalk", true);
                //交换位置
                transform.DOLocalMove(targetPos, time).Play();
                // Only the x sign changes with direction, as in Animal.
                transform.localScale = new Vector3(targetPos.x < transform.localPosition.x ? Mathf.Abs(transform.localScale.x) : -Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);

                break;
        }

        yield return new WaitForSeconds(time);
        StartCoroutine(MoveAni());
    }
    //喂食动画
    public override IEnumerator FeedAni()
    {
        feedGo.SetActive(true);
        GetComponent<SkeletonGraphic>().timeScale = 0.75f;
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "sheepStandEat", true);

        yield return new WaitForSeconds(2.5f);
        GetComponent<SkeletonGraphic>().timeScale = 1f;
        StartCoroutine(MoveAni());
        feedGo.SetActive(false);
    }
}
