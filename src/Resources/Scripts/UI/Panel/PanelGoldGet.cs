/*
 * Shows the static goldValue that the caller sets before opening, and closes the panel by itself
 * after two seconds. OnExit replaces the base exit with a 0.5 second InBack shrink, then resets
 * the scale and deactivates the panel. It also completes every entry in sequence right away.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PanelGoldGet : PanelBase
{
    public Text goldValueText;

    //static value
    public static int goldValue;

    public override void OnEnter()
    {
        AudioManager.instance.PlaySound(SoundName.BonusGet);

        ShowGoldValue();

        base.OnEnter();

        StartCoroutine(AutoExit());
    }

    public void ShowGoldValue()
    {
        goldValueText.text = goldValue.ToString();
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    public override void OnExit()
    {
        // Scale is restored only after the shrink finishes, so the next OnEnter starts from full
        // size.
        panel.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).Play().OnComplete(delegate()
        {
            panel.transform.localScale = Vector3.one;
            gameObject.SetActive(false);
           
        });

        for (int i = 0; i < sequence.Length; i++)
        {
            sequence[i].Complete();
        }
    }

    public IEnumerator AutoExit()
    {
        yield return new WaitForSeconds(2f);

        // Skipped if the panel was already closed by hand during the wait.
        if (gameObject.activeSelf)
        {
            Exit();
        }
    }
}
