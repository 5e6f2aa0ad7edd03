/*
 * Stretches the x scale by a fixed ratio divided by screen height over width, keeping y at scale.
 */
using UnityEngine;

public class SetGrassScale : MonoBehaviour {

	public float scale;
	// Use this for initialization
	void Start () {
		float x = scale * 1.8285714f / ((float)Screen.height / Screen.width);//1.8285714=480/262.5
		transform.localScale = new Vector3 (x, scale, 1);
	}
}
