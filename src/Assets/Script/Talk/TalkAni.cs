/*
 * Plays a two-line intro dialogue only while the "IsTalk" preference is 0, then loads the play
 * scene. Each step slides a speech slot to x = 0, then types its line with a DOTween typewriter at
 * 0.025 seconds per character. Update drives it: a click during an animation completes the current
 * tween, and a click after a step ends advances. The first line chains straight into the second.
 * After the second, a click hides this object and loads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TalkAni : MonoBehaviour {
	string[] context;
	public GameObject mask;
	public GameObject[] slot;
	public Text[] text;
	public Font[] font;
	Tweener tween;
	bool isAniEnd = false;
	int index = 0;
	void Start () {
		GetContext();
        if (PlayerPrefs.GetInt("IsTalk") == 0)
        {
            // The flag is saved before playing, so the dialogue does not start again later.
            PlayerPrefs.SetInt("IsTalk", 1);
            PlayTalkAni();
        }
    }
    void GetContext()
	{
		context = new string[]{"Chef,we have a very important customer. He wants bread now.",
			"The flour is empty now. I'm going to have some ingredients to cook.",};
		for(int i=0;i<text.Length;i++)
		{
			text[i].font=font[0];
		}
	}
    void PlayTalkAni()
    {
        isAniEnd = false;
        if (index == 0)
        {
            mask.SetActive(true);
            tween = slot[0].transform.DOLocalMoveX(0, 1).SetEase(Ease.OutQuad).Play().OnComplete(delegate
            {
                text[0].transform.localScale = Vector3.zero;
                text[0].gameObject.SetActive(true);
                // A 60-character line types over 1.5 seconds. The text stays at zero scale until
                // the tween starts, so none of it shows before typing begins.
                tween = text[0].DOText(context[0], context[0].Length * 0.025f, true, ScrambleMode.None, null).Play().OnStart(delegate
                {
                    text[0].transform.localScale = Vector3.one;
                }).OnComplete(delegate
                {
                    isAniEnd = true;
                    index++;
                    PlayTalkAni();
                });
            });
        }
        else if (index == 1)
        {
            tween = slot[1].transform.DOLocalMoveX(0, 1).SetEase(Ease.OutQuad).Play().OnComplete(delegate
            {
                text[1].transform.localScale = Vector3.zero;
                text[1].gameObject.SetActive(true);
                tween = text[1].DOText(context[1], context[1].Length * 0.025f, true, ScrambleMode.None, null).Play().OnStart(delegate
                {
                    text[1].transform.localScale = Vector3.one;
                }).OnComplete(delegate
                {
                    isAniEnd = true;
                    index++;
                });
            });
        }
        else
        {
            gameObject.SetActive(false);
            SceneManager.instance.LoadScene(SceneType.Level, SceneType.Play);
        }
    }
	void Update () {
		if (Input.GetMouseButtonDown(0))
		{
			// isAniEnd is true only between steps, so a click either advances or finishes the
			// running tween, never both.
			if (isAniEnd)
			{
				PlayTalkAni();
			}
			else if (tween != null)
			{
				tween.Complete();
			}
		}
	}
}
