/*
 * Gives the image a random scale and fades it out and back endlessly at a random speed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SunAni : MonoBehaviour {

	// Use this for initialization
	void Start () {
		transform.localScale = Vector3.one * Random.Range(0.5f, 1f);
		GetComponent<Image>().DOFade(0, Random.Range(1f, 2f)).SetLoops(-1, LoopType.Yoyo).Play();
	}
}
