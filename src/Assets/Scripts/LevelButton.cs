/*
 * Map button for one stage: ShowStatus picks sprite, number visibility, stars and clickability
 * from the stage status and the hard-level list. EnterLevel stores the stage in DataManager.stage
 * and opens the hard or normal level panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
	/// <summary>
	/// Must be set before ShowStatus runs.
	/// </summary>
	internal int index;
	public Image buttonImage;
	public Sprite[] buttonSprite;
	public Text numImage;
	public Sprite[] numSprite;
	public Sprite[] numSpriteUnLock;
	public float width;
	public  GameObject[] star;
	bool canClick;
	bool isHardLevel;
	public void ShowStatus ()
	{
		isHardLevel = false;
		// A hard level adds 2 to the sprite index, giving sprites 2 and 3 instead of 0 and 1.
		for (int i = 0; i < DataManager.hardLevel.Length; i++) {
			if (index == DataManager.hardLevel [i]) {
				isHardLevel = true;
				break;
			}
		}
		buttonImage = GetComponent<Image> ();
		// A false status makes the button clickable with sprite 1; a true status blocks clicks
		// with sprite 0 unless test mode overrides it.
		if (!DataManager.GetStageStatus (index)) {
			canClick = true;
			buttonImage.sprite = buttonSprite [1 + (isHardLevel ? 2 : 0)];
			numImage.text = index.ToString ();
			numImage.gameObject.SetActive (true);
		} else {
			buttonImage.sprite = buttonSprite [0 + (isHardLevel ? 2 : 0)];
			canClick = false;
			numImage.text = index.ToString ();
			numImage.gameObject.SetActive (false);
			if (DataManager.isTest) {
				canClick = true;
				buttonImage.sprite = buttonSprite [1 + (isHardLevel ? 2 : 0)];
				numImage.gameObject.SetActive (true);
			}
		}

		for (int i = 0; i < 3; i++) {
			// Shows the first N of three stars; e.g. 2 stars shows stars 0 and 1.
			star [i].SetActive (i < DataManager.GetStageStars (index));
		}

		// Clearing first keeps repeated ShowStatus calls from adding EnterLevel more than once.
		GetComponent<Button> ().onClick.RemoveAllListeners ();
		GetComponent<Button> ().onClick.AddListener (EnterLevel);

	}

	public void EnterLevel()
	{
		if (!canClick) {
			return;
		}
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		DataManager.stage = index;
		if (isHardLevel) {
			PanelManager.instance.EnterPanel(PanelType.HardLevel);
		} else {
			PanelManager.instance.EnterPanel (PanelType.Level);
		}	
	}

	/// <summary>
	/// Bypasses the click check and sound, and always opens the normal panel even for hard levels.
	/// </summary>
	public void EnterLevelWithoutSound()
	{
		DataManager.stage = index;
		PanelManager.instance.EnterPanel (PanelType.Level);
	}

}
