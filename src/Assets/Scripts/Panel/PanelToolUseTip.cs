/*
 * Briefly shows the tool just used: OnEnter plays the use sound, sets the sprite for the static
 * toolIndex and closes itself after one second.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelToolUseTip : PanelBase
{
    public GameObject toolLight;

    public Image toolImage;
    public Sprite[] toolSprite;

    public static int toolIndex = 0;

    public override void GetData()
    {
        base.GetData();

        toolLight.transform.DOLocalRotate(new Vector3(0, 0, -360), 4, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).Play();

    }

    public override void OnEnter()
    {


        AudioManager.instance.PlaySound(SoundName.UseTool);

        toolImage.sprite = toolSprite[toolIndex];
        toolImage.SetNativeSize();

        base.OnEnter();
        // Invoke finds Exit by name, so renaming it silently stops the automatic close.
        Invoke("Exit", 1);
    }

    private void Exit()
    {
        PanelManager.instance.ExitPanel();
    }


    public override void OnExit()
    {
        // Replaces the base exit: the panel shrinks to zero over half a second, then gets its
        // scale back and is hidden.
        panel.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).Play().OnComplete(() =>
            {
                panel.transform.localScale = Vector3.one;
                this.gameObject.SetActive(false);
            });



        for (int i = 0; i < sequence.Length; i++)
        {
            sequence[i].Complete();
        }
    }

}
