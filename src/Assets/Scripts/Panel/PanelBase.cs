/*
 * Base behaviour for popup panels. Entry pops the first child through a chain of scale tweens
 * while each listed button widens in turn, and exit shrinks the panel before deactivating it.
 * GetData caches the first child and sizes the sequence array to the button list. OnEnter calls
 * GetData lazily, so overrides must call the base GetData before using panel or sequence. OnPause
 * and OnResume only toggle activity, with no animation.
 */
using UnityEngine;
using DG.Tweening;

public class PanelBase : MonoBehaviour
{

    protected CanvasGroup canvas;//for block ui choose
    protected Transform panel;//ui panel
    protected bool isGetData = false;//status of getdata

    protected Sequence[] sequence;//animation of show button

    public GameObject[] button;//button need to move
    public GameObject[] particle;

    public virtual void GetData()
    {
        isGetData = true;
        // The animated panel must be this object's first child.
        panel = transform.GetChild(0);//panel is used for do some animation
        sequence = new Sequence[button.Length];
    }

    public virtual void OnEnter()
    {
        if (!isGetData)
        {
            GetData();
        }
        if (canvas == null)
        {
            canvas = GetComponent<CanvasGroup>();
        }
        //panel display with animation
        panel.DOComplete();
        // After any running tweens are completed, scale restarts from zero and goes 0 to 1.1 to
        // 0.95 to 1.03 to 1 in about 0.92 s. A last 0.08 s tween holds it at 1.
        panel.transform.localScale = Vector3.zero;
        panel.DOScale(Vector3.one * 1.1f, 0.3f).SetEase(Ease.InOutCubic).Play().OnComplete(delegate
        {
            panel.DOScale(Vector3.one * 0.95f, 0.28f).SetEase(Ease.InOutCubic).Play().OnComplete(delegate
            {
                panel.DOScale(Vector3.one * 1.03f, 0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(delegate
                {
                    panel.DOScale(Vector3.one, 0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(delegate
                    {
                        panel.DOScale(Vector3.one, 0.08f).SetEase(Ease.InOutCubic).Play().OnComplete(delegate
                        {

                        });
                    });
                });
            });
        });

        gameObject.SetActive(true);//SHOW UI
        //button display with animation
        for (int i = 0; i < button.Length; i++)
        {
            // Buttons start at zero width. Button i waits 0.25 + 0.2*i seconds (0.65 s for the
            // third), widens over 0.25 s, then punches horizontally.
            button[i].transform.localScale = new Vector3(0, 1, 1);
            var s1 = button[i].transform.DOScale(new Vector3(1, 1, 1), 0.25f).SetEase(Ease.InQuad);
            var s2 = button[i].transform.DOPunchScale(new Vector3(0.1f, 0, 0), 0.5f, 10, 1);
            // A per-iteration local gives each closure its own button rather than the shared loop
            // variable.
            GameObject temp = button[i];
            System.Action callBack = delegate ()
            {
                temp.transform.localScale = Vector3.one;
            };
            sequence[i] = DOTween.Sequence();
            sequence[i].AppendInterval(0.25f + 0.2f * i);
            sequence[i].Append(s1);
            sequence[i].Append(s2);
            sequence[i].OnComplete(delegate ()
            {
                // Forcing the scale back to exactly one removes any residue left by the punch.
                callBack();
            });
            sequence[i].Play();
        }
    }

    public virtual void OnExit()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        // Killing without completing stops the entry pop where it is, so the shrink starts from
        // the current scale.
        panel.DOKill(false);
        //EXIT UI_SCALE
        panel.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).Play().OnComplete(delegate
        {
            panel.transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        });
        //STOP BUTTON ANIM
        for (int i = 0; i < sequence.Length; i++)
        {
            // Completing each button sequence jumps it to its end and runs its callback, leaving
            // every button at full scale.
            sequence[i].Complete();
        }
    }

    public virtual void OnPause()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnResume()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnLoadScene()
    {
        // Scene loading resets the panel instantly with no exit tween. The SystemPorting openers
        // get false, scale returns to one, the object hides and button sequences are completed.
        SystemPorting.OpenLeft(false);
        SystemPorting.OpenMid(false);
        SystemPorting.OpenSmall(false);
        panel.transform.localScale = Vector3.one;
        gameObject.SetActive(false);
        for (int i = 0; i < sequence.Length; i++)
        {
            sequence[i].Complete();
        }
    }
}
