/*
 * Announces a newly unlocked tool chosen through the static toolIndex. Entering already sets the
 * tool status and grants one tool; Cliam only plays the unlock animation in the level screen or
 * the play screen and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PanelToolUnLock : PanelBase
{
    public PanelLevel panelLevel;
    public Image toolImage;

    public GameObject[] textGo;
    public Sprite[] toolSprite;

    public static int toolIndex = 0;

    public override void GetData()
    {
        base.GetData();

        toolImage.gameObject.SetActive(true);
    }

    public override void OnEnter()
    {
        SystemPorting.OpenMid(true);

        ShowUnLock();

        base.OnEnter();

        toolImage.gameObject.SetActive(true);
    }


    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }


    public void Cliam()
    {

        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        // 改变解锁状态
        DataManager.SetToolStatus(toolIndex, false);


        if (SceneManager.instance.nowScene == SceneType.Level)
        {
            // Uses the serialized panelLevel field, which has to be assigned in the level scene.
            PanelManager.instance.StartCoroutine(panelLevel.ShowUnLockAni(toolIndex));

            toolImage.gameObject.SetActive(false);
        }
        else
        {
            GameUIManager.instance.toolInPlay.StartCoroutine(GameUIManager.instance.toolInPlay.ShowUnLockAni(toolIndex));

            toolImage.gameObject.SetActive(false);
        }

        Exit();
    }


    private void ShowUnLock()
    {
        // Runs on every OnEnter, so each opening grants another tool whether or not Cliam is
        // pressed.
        DataManager.SetToolStatus(toolIndex, false);
        DataManager.ChangeToolCount(toolIndex, 1);

        toolImage.sprite = toolSprite[toolIndex];
        toolImage.SetNativeSize();


        for (int i = 0; i < textGo.Length; i++)
        {
            textGo[i].SetActive(i == toolIndex);
        }
    }

}
