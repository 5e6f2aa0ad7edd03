/*
 * Shows the more-games badge only while PanelPause.moreGameCount is above zero, refreshing on
 * start and on each onOpenMore event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButton : MonoBehaviour {

	public GameObject count;
	public Text countValue;
	// Use this for initialization
	void Start () {
		ShowCount ();
		SystemPorting.onOpenMore += ShowCount;
	}
	void OnDestroy()
	{
		SystemPorting.onOpenMore -= ShowCount;
	}
	void ShowCount()
	{
		count.SetActive (PanelPause.moreGameCount > 0);
		countValue.text = PanelPause.moreGameCount.ToString ();
	}
}
