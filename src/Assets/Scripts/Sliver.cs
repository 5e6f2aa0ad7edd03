/*
 * Keeps a text in step with GetSliverCount through OnSliverChange, exposes the latest awakened
 * instance, and opens the gold shop from its add button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sliver : MonoBehaviour {

	public static Sliver instance;
	public Text sliverText;
	bool ani;

	void Awake()
	{
		instance = this;
		DataManager.OnSliverChange += ShowSliver;
	}

	void OnDestroy()
	{
		DataManager.OnSliverChange -= ShowSliver;
	}
	// Use this for initialization
	void Start () {
		ShowSliver ();
	}

	void ShowSliver()
	{
		sliverText.text = DataManager.GetSliverCount ().ToString ();
	}

	public void ButtonAdd()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		PanelManager.instance.EnterPanel (PanelType.GoldShop);
	}
}
