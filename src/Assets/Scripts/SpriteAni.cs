/*
 * While enabled, cycles the SpriteRenderer through the sprite array for time seconds per frame,
 * starting a new coroutine after the last frame.
 */
using UnityEngine;
using System.Collections;

public class SpriteAni : MonoBehaviour {

	SpriteRenderer spriteRenderer;
	public Sprite[] sprite;
	public float time;
	void OnEnable()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
		StartCoroutine (Ani ());
	}

	IEnumerator Ani()
	{
		for (int i = 0; i < sprite.Length; i++) 
		{
			spriteRenderer.sprite = sprite [i];
			yield return new WaitForSeconds (time);
		}
		StartCoroutine (Ani ());
	}
}
