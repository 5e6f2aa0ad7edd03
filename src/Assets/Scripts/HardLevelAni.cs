/*
 * Every two seconds after a one-second delay, scales up to 1.25, back to 1, then adds a small
 * inward punch, each step chained through OnComplete.
 */
using UnityEngine;
using DG.Tweening;

public class HardLevelAni : MonoBehaviour
{
	void Start()
	{
		InvokeRepeating ("Ani", 1, 2);
	}

	void Ani()
	{
		transform.DOScale (Vector3.one * 1.25f, 0.15f).SetEase (Ease.OutQuad).Play ().OnComplete (() => {
			transform.DOScale (Vector3.one * 1, 0.15f).SetEase (Ease.InQuad).Play ().OnComplete (() => {
				transform.DOPunchScale (Vector3.one * -0.05f, 0.4f, 10).Play ();
			});
		});
	}
}
