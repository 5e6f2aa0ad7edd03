/*
 * Button handler that plays the click sound and opens the video panel.
 */
using UnityEngine;

public class VideoIcon : MonoBehaviour {
	public void OpenVideo()
    {
		AudioManager.instance.PlaySound(SoundName.ButtonClick);
		PanelManager.instance.EnterPanel(PanelType.Video);
	}
}
