/*
 * Confirmation dialog for leaving the current level; OK discards the cards and ends the level
 * through GameManager's failure routine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PanelQuitLevel : PanelBase
{
    public override void OnEnter()
    {
        SystemPorting.OpenSmall(true);
        base.OnEnter();
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    public void OK()
    {
        GameManager.instance.RecycleAllCard();
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        Exit();
        // Started on GameManager rather than on this panel, so the routine keeps running after
        // Exit closes the dialog.
        GameManager.instance.StartCoroutine(GameManager.instance.Fail());
    }

    private IEnumerator QuitLevel()
    {
        Exit();
        yield return new WaitForSeconds(0.4f);
        SceneManager.instance.LoadScene(SceneType.Play, SceneType.Level);
    }

    public void Cancel()
    {
        Exit();
    }
}
