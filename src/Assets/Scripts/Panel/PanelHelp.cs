/*
 * Shows a paged help screen. One index picks the sprite and the active text object, and the Next
 * and Last buttons step that index while staying inside the text array.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelHelp : PanelBase
{
	//--------------------- Public Parameter -------------------------------

	public Image tipImage;
	public Sprite [] tipSprite;
	public GameObject [] text;

	public GameObject lastButton;
	public GameObject nextButton;

	//--------------------- Private Parameter -------------------------------

	static int tipIndex = 0;

	public override void OnEnter ()
	{
		SystemPorting.OpenMid(true);
		ShowTip();
		base.OnEnter ();
	}

	public void Exit()
	{
		PanelManager.instance.ExitPanel();
	}

	void ShowTip()
	{
		tipImage.sprite = tipSprite[tipIndex];
		tipImage.SetNativeSize();
		for(int i=0;i<text.Length;i++)
		{
			text[i].SetActive(i==tipIndex);
		}
		// The next button is hidden on the last page and the previous button on the first page.
		nextButton.SetActive(tipIndex!=text.Length-1);
		lastButton.SetActive(tipIndex!=0);
	}

	public void Next()
	{
		AudioManager.instance.PlaySound(SoundName.ButtonClick);
		tipIndex++;
		// The index stops at the last page. With 4 text objects, pressing Next on page 3 keeps it
		// at 3.
		if(tipIndex>=text.Length-1)
		{
			tipIndex = text.Length-1;
		}
		ShowTip();
	}

	public void Last()
	{
		AudioManager.instance.PlaySound(SoundName.ButtonClick);
		tipIndex--;
		if(tipIndex<=0)
		{
			tipIndex = 0;
		}
		ShowTip();
	}
}
