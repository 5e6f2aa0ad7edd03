/*
 * Cycles the Image through the sprite array, holding each for time seconds, and repeats by
 * starting a fresh coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ImageAni : MonoBehaviour
{
	private Image image;
	public Sprite[] sprite;
	public float time;

	void OnEnable()
	{
		image = GetComponent<Image> ();
		StartCoroutine (Ani ());
	}

	IEnumerator Ani()
	{
		for (int i = 0; i < sprite.Length; i++) {
			image.sprite = sprite [i];
			yield return new WaitForSeconds (time);
		}
		StartCoroutine (Ani ());
	}
}
