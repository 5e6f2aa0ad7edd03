/*
 * Flies a collected coin along a curved path to the Sliver counter. On arrival it refreshes the
 * animal's tips, plays the collect sound, adds its value through DataManager and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class AnimalGoldAni : MonoBehaviour
{

    //金币图标
    public GameObject goldImage;
    //数值
    public Text value;
    //播放动画
    public void PlayAni(Animal animal,int _value)
    {
        value.text = _value.ToString();
        // Random arguments make each coin's curve differ.
        Vector3[] path = MyTool.GetCurve(transform.position, Sliver.instance.transform.position, Random.Range(0.3f, 0.9f), 10, Random.Range(-1f, 1f) > 0f);
        // Travel time is distance divided by 15; for example, 300 units takes 20 s.
        goldImage.transform.DOPath(path, Vector3.Distance(transform.position, Sliver.instance.transform.position) / (15), PathType.CatmullRom, PathMode.Full3D, 10).Play().OnComplete(() =>
         {
             animal.ShowAnimalStatus();
             AudioManager.instance.PlaySound(SoundName.GoldCollcet);
             //增加金币
             DataManager.ChangeSliverCount(_value);
             Destroy(gameObject);
         });
        //value移动
        value.transform.DOLocalMoveY(100, 0.7f).Play();
        // The number rises 100 units over 0.7 s and fades out during the second half of that time.
        value.DOFade(0, 0.35f).SetDelay(0.35f).Play();

    }
}
