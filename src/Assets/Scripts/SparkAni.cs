/*
 * Fades the image to transparent and back forever, over a random 1 to 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SparkAni : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		GetComponent<Image> ().DOFade (0, Random.Range (1f, 2f)).SetEase (Ease.InQuad).Play ().SetLoops (-1, LoopType.Yoyo);
	}
}
