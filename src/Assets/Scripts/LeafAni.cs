/*
 * Rocks the object by adding rotate to its local rotation over one second and back, forever;
 * DOKill first keeps re-enabling from stacking loops.
 */
using UnityEngine;
using DG.Tweening;

public class LeafAni : MonoBehaviour
{

	public Vector3 rotate;

	void OnEnable()
	{
		transform.DOKill ();
		transform.DOLocalRotate (rotate, 1, RotateMode.LocalAxisAdd).Play ().SetLoops(-1,LoopType.Yoyo);
	}
}
