/*
 * Bobs the object vertically by a random whole offset from -10 to 9, yoyo-looping forever.
 */
using UnityEngine;
using DG.Tweening;

public class CloudAni : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        transform.DOLocalMove(transform.localPosition + new Vector3(0, Random.Range(-10, 10), 0), Random.Range(1f, 2f)).Play().SetLoops(-1, LoopType.Yoyo);
    }
}
