/*
 * Shows three boxes for the player to pick one. OnEnter places boxes and lights at x = -180, 0 and
 * 180 and restores their scale and visibility. OpenBonus hides the other two boxes, moves the
 * chosen one to the centre at double size, then swaps to the box reward panel. A static Exit
 * callback, if set, runs once when the panel exits.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PanelBoxBonus : PanelBase {
    /// <summary>
    /// 3 box panel
    /// </summary>
    public GameObject[] light;
    public Image[] box;
    public Sprite[] boxSprite;

    public static System.Action Exit;

    public override void OnEnter()
    {
        base.OnEnter();
        // The reset is needed on every entry because OpenBonus moves, scales and hides these
        // objects.
        light[0].transform.localPosition = new Vector3(-180,0,0);
        light[1].transform.localPosition = new Vector3(0, 0, 0);
        light[2].transform.localPosition = new Vector3(180, 0, 0);
        box[0].transform.localPosition = new Vector3(-180, 0, 0);
        box[1].transform.localPosition = new Vector3(0, 0, 0);
        box[2].transform.localPosition = new Vector3(180, 0, 0);
        light[0].transform.localScale = Vector3.one * 0.6f;
        light[1].transform.localScale = Vector3.one * 0.6f;
        light[2].transform.localScale = Vector3.one * 0.6f;
        box[0].transform.localScale = Vector3.one;
        box[1].transform.localScale = Vector3.one;
        box[2].transform.localScale = Vector3.one;
        box[0].gameObject.SetActive(true);
        box[1].gameObject.SetActive(true);
        box[2].gameObject.SetActive(true);
        light[0].gameObject.SetActive(true);
        light[1].gameObject.SetActive(true);
        light[2].gameObject.SetActive(true);
    }
	
    public override void OnExit()
    {
        base.OnExit();
        //传参数
        if (Exit != null)
        {
            Exit();
            // Clearing the callback after it runs means a callback set for one opening fires only
            // once.
            Exit = null;
        }
    }

    public void OpenBonus(int index)
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        for (int i = 0; i < 3; i++)
        {
            if (i == index)
            {
                light[index].gameObject.SetActive(false);
                box[index].transform.DOLocalMove(Vector3.zero, 0.5f).Play();
                box[index].transform.DOScale(Vector3.one * 2, 0.5f).Play().OnComplete(delegate()
                {
                    // After the 0.5 s move and scale, this panel exits and the reward panel
                    // enters.
                    PanelManager.instance.ExitPanel();
                    PanelManager.instance.EnterPanel(PanelType.BoxBonusPanel);
                });
            }
            else
            {
                box[i].gameObject.SetActive(false);
                light[i].gameObject.SetActive(false);
            }
        }
    }
}
