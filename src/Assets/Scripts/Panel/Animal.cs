/*
 * Drives one farm animal on screen. It reads the animal's hunger flag and production timer from
 * DataManager, shows the matching tip or progress bar, and wanders the pen playing Spine
 * animations. SetAnimal must be called first. It stores the type and index that every DataManager
 * lookup uses, then starts a once-a-second status refresh, a once-a-second slider position reset
 * and the self-restarting MoveAni loop. Feed stops that loop, clears hunger and resets the timer,
 * and FeedAni restarts the loop when eating ends. Collect marks the animal hungry and spawns a
 * coin that pays out and refreshes the tips when it lands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using Spine;
using UnityEngine.UI;
public class Animal : MonoBehaviour
{
    //动物类型
    internal int animalType;
    //动物序号
    internal int animalIndex;
    //canvas
    public Canvas canvas;
    //饥饿提示
    public GameObject hungryTip;
    //收集提示
    public GameObject collectTip;
    //饥饿slider
    public GameObject hungerSlider;
    //喂食特效
    public GameObject feedGo;
    //收获金币预制体
    public GameObject animalGold;

    //滑条图片
    public Image slider;
    //原始饥饿位置
    private Vector3 hungrySliderPos;
    //设置动物
    public void SetAnimal(int type,int index)
    {
        //记录饥饿条的初始位置
        hungrySliderPos = hungerSlider.transform.localPosition;


        // Type and index are the key for every DataManager call below; both stay 0 until this
        // runs.
        animalType = type;
        animalIndex = index;

        // Status runs at once and then every second, while the slider reset first runs after one
        // second. StopAllCoroutines in Feed does not cancel these, because InvokeRepeating is
        // separate from coroutines.
        InvokeRepeating("ShowAnimalStatus", 0, 1.0f);
        InvokeRepeating("ShowSliderPos", 1f, 1.0f);
        // Starts the wander loop; each MoveAni run ends by starting a fresh copy of itself.
        StartCoroutine(MoveAni());
    }
    //show滑条位置
    private void ShowSliderPos()
    {
        // Snaps the hunger bar back to the position recorded in SetAnimal, undoing any change made
        // to its local position elsewhere.
        hungerSlider.transform.localPosition = hungrySliderPos;
    }
    //移动动画
    public virtual IEnumerator MoveAni()
    {
        // Stops any move tween still running on this transform so two moves never overlap.
        DOTween.Kill(transform);
        //获得移动目标点
        Vector3 targetPos = GetMoveTarget();
        SkeletonGraphic aniController = GetComponent<SkeletonGraphic>();
        //根据移动时间播放动画
        float time = Vector3.Distance(transform.localPosition, targetPos) / 15;
        // Integer Random.Range excludes its max, so a is 1 to 4, each equally likely.
        int a = Random.Range(1, 5);

        switch (GetAnimalStatus())
        {
            //饥饿状态
            case AnimalStatus.Hungry:
                // When a is 1 or 2 (half the time), a hungry animal stays put for half the walk
                // time, playing the hungry clip once and then a looping one; otherwise it walks to
                // the target.
                if (a == 1 || a == 2)
                {
                    time /= 2;
                    aniController.AnimationState.SetAnimation(0, "chicken_hangry", false);
                    aniController.AnimationState.AddAnimation(0, "chicken_hangry2", true, 0);
                }
                else
                {

                    aniController.AnimationState.SetAnimation(0, "chicken_walk", true);
                    transform.DOLocalMove(targetPos, time).Play();
                    // Keeps the scale's size but sets the x sign by direction: positive when the
                    // target is to the left, negative when it is to the right.
                    transform.localScale = new Vector3(targetPos.x < transform.localPosition.x ? Mathf.Abs(transform.localScale.x) : -Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                break;
            //产出收集状态
            case AnimalStatus.Collect:
                // A ready animal stands in place for half the walk time.
                time /= 2;
                aniController.AnimationState.SetAnimation(0, "chicken_stand", true);
                break;
            //生产状态
            case AnimalStatus.Producing:
                // For a 1, plays the two fly clips once each, then loops standing for the full
                // time. For a 2, it stands for a quarter of the time. For a 3 or 4, it walks to
                // the target.
                if (a == 1)
                {
                    aniController.AnimationState.SetAnimation(0, "chicken_fly", false);
                    aniController.AnimationState.AddAnimation(0, "chicken_fly2", false, 0);
                    aniController.AnimationState.AddAnimation(0, "chicken_stand", true, 0);
                }
                else if (a == 2)
                {
                    time /= 4;
                    aniController.AnimationState.SetAnimation(0, "chicken_stand", true);
                }
                else if (a == 3 || a == 4)
                {
                    aniController.AnimationState.SetAnimation(0, "chicken_walk", true);
                    transform.DOLocalMove(targetPos, time).Play();
                    transform.localScale = new Vector3(targetPos.x < transform.localPosition.x ? Mathf.Abs(transform.localScale.x) : -Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                break;
        }
        // After the wait, a new MoveAni picks a fresh target and status. The loop only ends when
        // coroutines are stopped, as in Feed.
        yield return new WaitForSeconds(time);
        StartCoroutine(MoveAni());
    }
    //UpDate
    private void Update()
    {
        //根据y轴调整图层
        canvas.sortingOrder = 200 - (int)transform.localPosition.y;
        //调整slider大小
        ShowHungerSlider((DataManager.collectInterval - DataManager.GetAnimalTime(animalType, animalIndex)) / (DataManager.collectInterval*1.0f));
        // Applies the inverse of the animal's scale to the bar so it keeps its size and is not
        // mirrored. For example, an x scale of -1 gives the bar -1, and the two cancel out.
        hungerSlider.transform.localScale = new Vector3(1 / transform.localScale.x, 1 / transform.localScale.y, 1 / transform.localScale.z);
    }
    //获得移动位置
    public Vector3 GetMoveTarget()
    {
        Vector3 targetPos;
        do
        {
            // Picks integer points with x from -180 to 149 and y from -110 to 139, retrying until
            // one is at least 200 units from the current spot.
            targetPos = new Vector3(Random.Range(-180, 150), Random.Range(-110, 140), 0);
        }
        while (Vector3.Distance(transform.localPosition, targetPos) < 200);

        return targetPos;
    }
    //获得动物的状态
    public AnimalStatus GetAnimalStatus()
    {
        // Hunger is checked first, so a hungry animal reports Hungry even if its timer has passed
        // collectInterval.
        if (DataManager.GetAnimalHungry(animalType, animalIndex))
        {
            return AnimalStatus.Hungry;
        }
        // Once elapsed time reaches collectInterval the animal is ready to collect; below that it
        // is still producing.
        if (DataManager.GetAnimalTime(animalType, animalIndex) >= DataManager.collectInterval)
        {
            return AnimalStatus.Collect;
        }
        return AnimalStatus.Producing;
    }
    //设置动物动画
    public void ShowAnimalStatus()
    {
        // Exactly one of the three indicators is shown, matching the status.
        hungryTip.SetActive(GetAnimalStatus() == AnimalStatus.Hungry);
        collectTip.SetActive(GetAnimalStatus() == AnimalStatus.Collect);
        hungerSlider.SetActive(GetAnimalStatus() == AnimalStatus.Producing);
    }
    //喂食
    public void Feed()
    {
        // Kills the current move and ends the MoveAni loop so the walk cannot run over the eat
        // animation.
        DOTween.Kill(transform);
        StopAllCoroutines();
        // Clearing hunger and resetting the timer puts the animal back in Producing. The bar
        // starts full, since the fill is (interval - time) / interval with time at 0, and drains
        // as time grows.
        DataManager.SetAnimalHungry(animalType, animalIndex, false);
        DataManager.ResetAnimalTime(animalType, animalIndex);
        // Refreshes the tips at once instead of waiting for the next one-second tick.
        ShowAnimalStatus();
        StopAllCoroutines();
        StartCoroutine(FeedAni());
    }
    //喂食动画
    public virtual IEnumerator FeedAni()
    {
        feedGo.SetActive(true);
        // Plays the eat clips at 0.75 speed. After 5.5 s the speed returns to 1 and the wander
        // loop restarts.
        GetComponent<SkeletonGraphic>().timeScale = 0.75f;
        GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chicken_set_up", false);
        GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "chicken_eat", true, 0);
        yield return new WaitForSeconds(5f + 0.5f);
        GetComponent<SkeletonGraphic>().timeScale = 1f;
        StartCoroutine(MoveAni());
        feedGo.SetActive(false);
    }
    //收集动物金币
    public void Collect()
    {
        //饥饿状态
        DataManager.SetAnimalHungry(animalType, animalIndex, true);
        //生成金币动画
        GameObject go = Instantiate(animalGold);
        // The coin is parented beside the animal rather than under it, so the animal's flipped
        // scale does not mirror it. It starts 100 units above the animal.
        go.transform.SetParent(transform.parent);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = transform.localPosition + new Vector3(0, 100, 0);
        // The payout is looked up by animal type in FeedController.animalProducing. The coin adds
        // it and refreshes this animal's tips when it lands.
        go.GetComponent<AnimalGoldAni>().PlayAni(this,FeedController.animalProducing[animalType]);
    }
    //进入动物面板
    public void EnterPanel()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        // The panel reads this static type, so it is set before the panel is entered.
        PanelAnimal.animalType = animalType;
        PanelManager.instance.EnterPanel(PanelType.Animal);
    }
    //滑条动画
    public void ShowHungerSlider(float value){
        // Value is the image fill fraction, from 0 (empty) to 1 (full).
        slider.fillAmount = value;
    }
}
