/*
 * Downloads a star-separated list, then every 45 seconds shows the next entry's icon and points
 * this button at its link. Entries are read in groups of five, offset 1 being the image address
 * and offset 2 the link, chosen by the LoadIconIndex counter in PlayerPrefs. Icons found under
 * Resources as Icon plus the counter go straight to the first image; otherwise the image is
 * downloaded, shown, and written as PNG. Tool objects spread out when no icon shows and shift left
 * when one does. A second coroutine pulses the slot on a fifteen-second cycle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class LoadIcon : MonoBehaviour
{
	string urlString = "http://games.example/ad/get_games_from_cocos2d.php?id=0&lang=zh";
	private string text;

	string[] texts;
	private Button button;
	public Image[] image;
	public static int index = 0;
	private float timer;

	public GameObject[] tool;
	public GameObject tip;
	public GameObject slot;

	void OnEnable()
	{
		for (int i = 0; i < image.Length; i++) {
			image [i].enabled = false;
		}
		if (tool.Length > 0) {
			tool [0].transform.localPosition = new Vector3 (-160, 45, 0);
			tool [1].transform.localPosition = new Vector3 (0, 45, 0);
			tool [2].transform.localPosition = new Vector3 (160, 45, 0);
		}

		StartCoroutine (LoadUrl ());
		StartCoroutine (Ani ());
	}

	IEnumerator LoadUrl()
	{		
		WWW www = new WWW (urlString);
		yield return www;
		text = www.text;

		// Each element moves left by one, so the text before the first star is dropped and the
		// last element appears twice.
		texts = text.Split ('*');

		for (int i = 0; i < texts.Length - 1; i++) {
			texts [i] = texts [i + 1];
		}

		button = GetComponent<Button> ();

		timer = 0;
		// A failure in the first SetIcon is swallowed; texts is already set, so Update still
		// retries every 45 seconds.
		try {
			SetIcon ();
		} catch {
		}
	}

	void Update()
	{
		if (texts == null) {
			return;
		}

		timer = timer + Time.deltaTime;
		if (timer > 45f) {
			timer = 0;
			PlayerPrefs.SetInt ("LoadIconIndex", PlayerPrefs.GetInt ("LoadIconIndex") + 1);
			SetIcon ();
		}
	}

	private void SetIcon()
	{
		// Wraps the counter once its group start reaches texts.Length-6; e.g. with 17 entries,
		// counter 2 gives 10 and is kept, counter 3 gives 15 and resets to 0.
		if (PlayerPrefs.GetInt ("LoadIconIndex") * 5 
			>= texts.Length - 6) {
			PlayerPrefs.SetInt ("LoadIconIndex", 0);
		}

		string p = "Icon" + PlayerPrefs.GetInt ("LoadIconIndex");
		if (Resources.Load<Texture2D>(p) == null) {
			if (PlayerPrefs.GetInt ("LoadIconIndex") * 5 +1 >= 0 
				&& PlayerPrefs.GetInt ("LoadIconIndex") * 5 + 1 < texts.Length) {
				StartCoroutine (LoadTexture (image, texts [PlayerPrefs.GetInt ("LoadIconIndex") * 5 + 1]));
			}		
		} else {
			Texture2D texture = new Texture2D (100, 100);
			texture=Resources.Load<Texture2D>(p); 
			Sprite sprite = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), Vector2.zero );
			image [0].sprite = sprite;
		}

		if (PlayerPrefs.GetInt ("LoadIconIndex") * 5 + 2 >= 0 
			&& PlayerPrefs.GetInt ("LoadIconIndex") * 5 + 2 < texts.Length) {
			string url = texts [PlayerPrefs.GetInt ("LoadIconIndex") * 5 + 2];
			// The tip marker stays until that link is tapped, tracked by a PlayerPrefs flag keyed
			// by the link string.
			tip.SetActive(PlayerPrefs.GetInt(url) == 0);
			// Cleared so each tap goes only to the current link.
			button.onClick.RemoveAllListeners ();
			button.onClick.AddListener (() => {
				Button (url);
			});
		}
	}

	IEnumerator LoadTexture(Image[] image,string url)
	{	
		for (int i = 0; i < image.Length; i++) {
			image [i].enabled = false;
		}
		WWW www = new WWW (url);
		yield return www;
		try {
			// Only RGB24 or ARGB32 textures are used; other formats and any exception just log.
			if (www.texture.format == TextureFormat.RGB24 || www.texture.format == TextureFormat.ARGB32) {
				Texture2D texture = new Texture2D (120, 120);
				texture = www.texture;
				Sprite sprite = Sprite.Create (texture, new Rect (0, 0, 
					texture.width, texture.height), Vector2.zero);
				image [0].sprite = sprite;
				for (int i = 0; i < image.Length; i++) {
					image [i].enabled = true;
				}
				if (tool.Length > 0) {
					tool [0].transform.localPosition = new Vector3 (-180, 45, 0);
					tool [1].transform.localPosition = new Vector3 (-60, 45, 0);
					tool [2].transform.localPosition = new Vector3 (60, 45, 0);
				}
				// Named after the current counter, the same name SetIcon looks up under Resources.
				string savePath = Application.dataPath + "/Resources/Icon" + PlayerPrefs.GetInt ("LoadIconIndex") + ".png";
				byte[] bytes = texture.EncodeToPNG ();
				System.IO.File.WriteAllBytes (savePath, bytes);

			} else {
				Debug.Log ("E");
			}
		} catch {
			Debug.Log ("E");
		}
	}

	private void Button(string url)
	{
		SystemPorting.SendStatisticsToAndroid ("mew_game_taped");
		PlayerPrefs.SetInt (url, 1);
		// The tap is recorded and the icon refreshed either way; only absolute http or https links
		// are opened.
		if (IsWebUrl (url)) {
			Application.OpenURL (url);
		}
		SetIcon ();
	}

	private static bool IsWebUrl(string url)
	{
		Uri uri;
		return Uri.TryCreate (url, UriKind.Absolute, out uri)
			&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}

	IEnumerator Ani()
	{
		// Three seconds idle, six half-second yoyo steps, then twelve more seconds: fifteen
		// seconds per cycle.
		yield return new WaitForSeconds (3f);
		slot.transform.DOScale (Vector3.one * 1.1f, 0.5f).SetEase (Ease.Linear)
			.SetLoops (6, LoopType.Yoyo).Play ();
		yield return new WaitForSeconds (12f);
		StartCoroutine (Ani ());	
	}
}
