/*
 * Keeps a label equal to the gold count, refreshed by DataManager's gold-change event that is
 * subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gold : MonoBehaviour
{
	public Text goldText;
	private bool ani;
	void Awake()
	{
		DataManager.OnGoldChange += ShowGold;
	}

	void OnDestroy()
	{
		DataManager.OnGoldChange -= ShowGold;
	}

	void Start()
	{
		ShowGold ();
	}

	private void ShowGold()
	{
		goldText.text = DataManager.GetGoldCount ().ToString ();
	}

	public void ButtonAdd()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		PanelManager.instance.EnterPanel (PanelType.GoldShop);
	}
}
