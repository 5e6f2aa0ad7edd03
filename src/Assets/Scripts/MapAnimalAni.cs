/*
 * Plays the named Spine animation once on track 0, then replays it every two to three seconds at
 * random by starting a new coroutine each time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Spine.Unity;

public class MapAnimalAni : MonoBehaviour {
	public SkeletonGraphic skeletonGraphic;
	public string aniName;
	void OnEnable () {
		StartCoroutine (Ani());
	}

	IEnumerator Ani()
	{
		skeletonGraphic.AnimationState.SetAnimation (0, aniName, false);
		yield return new WaitForSeconds (Random.Range (2f, 3f));
		StartCoroutine (Ani());
	}
}
