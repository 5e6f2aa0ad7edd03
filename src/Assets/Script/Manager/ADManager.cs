/*
 * Creates and removes placeholder UI ad banners at three fixed positions under this object.
 * SystemPorting drives them only in test mode. Each Open method builds a new instance from its
 * prefab when open is true, and destroys and clears the held one when false. Awake first sets
 * instance, then closes all three through SystemPorting, which calls back here.
 */
using UnityEngine;

public class ADManager : MonoBehaviour {
	public static ADManager instance;
	public GameObject ADLeftPrefab;
	GameObject ADLeft;
	public GameObject ADMidPrefab;
	GameObject ADMid;
	public GameObject ADSmallPrefab;
	GameObject ADSmall;
	void Awake()
    {
		instance=this;
		SystemPorting.OpenLeft (false);
		SystemPorting.OpenMid (false);
		SystemPorting.OpenSmall (false);
	}
	public void OpenLeft(bool open)
	{
		if (open) {
			ADLeft = Instantiate (ADLeftPrefab);
			ADLeft.transform.SetParent (transform);
			ADLeft.transform.localScale = Vector3.one;
			// As the last sibling, the banner draws above this object's other children. Its
			// position is local to this object.
			ADLeft.transform.SetAsLastSibling ();
			ADLeft.transform.localPosition = new Vector3 (-108, -399.00f, 0);
		} else {
			if (ADLeft!=null) {
				Destroy (ADLeft.gameObject);
				ADLeft = null;
			}
		}

	}
	public void OpenMid(bool open)
	{
		if (open) {
			ADMid = Instantiate (ADMidPrefab);
			ADMid.transform.SetParent (transform);
			ADMid.transform.localScale = Vector3.one;
			ADMid.transform.SetAsLastSibling ();
			ADMid.transform.localPosition = new Vector3 (0, -521, 0);
		} else {
			if (ADMid != null) {
				Destroy (ADMid.gameObject);
				ADMid = null;
			}
		}

	}
	public void OpenSmall(bool open)
	{
		if (open) {
			ADSmall = Instantiate (ADSmallPrefab);
			ADSmall.transform.SetParent (transform);
			ADSmall.transform.localScale = Vector3.one;
			ADSmall.transform.SetAsLastSibling ();
			ADSmall.transform.localPosition = new Vector3 (0, -567, 0);
		} else {
			if (ADSmall != null) {
				Destroy (ADSmall.gameObject);
				ADSmall = null;
			}
		}

	}
}
