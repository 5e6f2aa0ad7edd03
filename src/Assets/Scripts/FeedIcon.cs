/*
 * Shows the feed-scene entry icon only while stage 8's status is false, and places the cook and
 * video buttons to suit: at the origin when the icon shows, raised to y 152 and 170 when hidden.
 * Test mode forces the icon visible with the buttons at the origin. ShowAni and HideAni start and
 * stop an endless pulse on a highlight icon and its mask.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FeedIcon : MonoBehaviour
{
	public GameObject cookButton;
	public GameObject videoButton;
	private Image image;
	private Button button;
	public GameObject text;
	public GameObject icon;
	public GameObject mask;
	void Awake()
	{
		if (DataManager.GetStageStatus (8) && !DataManager.isTest) {
			cookButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 152);
			videoButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 170);	
		}
	}

	void OnEnable()
	{
		image = GetComponent<Image> ();
		button = GetComponent<Button> ();
		image.enabled = !DataManager.GetStageStatus (8);
		button.enabled = !DataManager.GetStageStatus (8);
		text.SetActive (!DataManager.GetStageStatus (8));
		// Reads image.enabled, so it must follow the assignment above.
		cookButton.GetComponent<RectTransform> ().anchoredPosition = image.enabled ? new Vector2 (0, 0) : new Vector2 (0, 152);
		videoButton.GetComponent<RectTransform> ().anchoredPosition = image.enabled ? new Vector2 (0, 0) : new Vector2 (0, 170);
		if (DataManager.isTest) {
			text.SetActive (true);
			image.enabled = true;
			button.enabled = true;
			cookButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
			videoButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		}
	}

	public void EnterFeedScene()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		SceneManager.instance.LoadScene (SceneType.Level, SceneType.Feed);
		HideAni ();
	}

	public void ShowAni()
	{
		icon.SetActive (true);
		mask.SetActive (true);
		// Yoyo loops with -1 run between the current scale and 0.9 until HideAni kills them.
		icon.transform.DOScale (Vector3.one * 0.9f, 0.5f).Play ().SetLoops(-1,LoopType.Yoyo);
		cookButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		videoButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
	}

	public void HideAni()
	{
		icon.SetActive (false);
		mask.SetActive (false);
		// The endless loop is killed first; otherwise it would fight the return tween to 0.8.
		icon.transform.DOKill ();
		icon.transform.DOScale (Vector3.one * 0.8f, 0.5f).Play ();
	}
}
