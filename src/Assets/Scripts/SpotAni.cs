/*
 * Loops the image's fade out and back, with a random duration and start delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpotAni : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		GetComponent<Image> ().DOFade (0, Random.Range (0.5f, 1.5f)).Play ().SetDelay (Random.Range (0f, 1f)).SetLoops (-1, LoopType.Yoyo);
	}
}
