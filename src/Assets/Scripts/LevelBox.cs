/*
 * Map box tied to stage index+1, whose status decides the sprite it shows. ShowBox returns true
 * only when that status is false and the PlayerPrefs flag "Box"+index is still 0; in that case it
 * hands its bonus array to the bonus panel and waits for that panel's Exit event. OpenBox then
 * sets the flag, so the box shows sprite 1 from then on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelBox : MonoBehaviour
{
	public int[] bonus;
	public int index;
	public Image image;
	public Sprite[] sprite;

	public bool ShowBox()
	{
		bool can = false;
		if (!DataManager.GetStageStatus (index + 1)) {
			if (PlayerPrefs.GetInt ("Box" + index) == 0) {
				CancelInvoke ("Ani");
				PanelBoxBonusPanel.bonus = bonus;
				image.sprite = sprite [0];
				// Removing before adding keeps repeated ShowBox calls from subscribing OpenBox
				// twice.
				PanelBoxBonus.Exit -= OpenBox;
				PanelBoxBonus.Exit += OpenBox;
				can = true;
			} else {
				image.sprite = sprite [1];
			}
		} else {
			image.sprite = sprite [0];
		}
		image.SetNativeSize ();
		return can;
	}

	private void OpenBox()
	{
		image.sprite = sprite [1];
		PlayerPrefs.SetInt ("Box" + index, 1);
		image.SetNativeSize ();
	}

	void OnDestroy()
	{
		PanelBoxBonus.Exit -= OpenBox;
	}
}
