/*
 * Grants the video bonus gold once per opening, then flies three coin objects toward the gold
 * counter for the current scene and closes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PanelGiftBonus : PanelBase
{
    public GameObject goldPosLevel;
    public GameObject goldPosPlay; 
    public GameObject goldPos;
    public GameObject goldPrefab;
    /// <summary>
    /// Reset in OnEnter, so repeated taps grant the bonus only once per opening.
    /// </summary>
    private bool isCollect;

    public override void OnEnter()
    {
        isCollect = false;
        SystemPorting.OpenMid(true);
        base.OnEnter();
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    public void Collect()
    {
        if (isCollect)
        {
            return;
        }
        isCollect = true;

        AudioManager.instance.PlaySound(SoundName.ButtonClick);

        // The gold is credited immediately, before any animation plays.
        DataManager.ChangeGoldCount(DataManager.videoBonusGoldValue);

        StartCoroutine(AddGold());
    }

    IEnumerator AddGold()
    {
        StartCoroutine(PlaySound());
        for (int i = 0; i < 3; i++)
        {

            Vector3 goldEndPos = Vector3.zero;
            // The target depends on the scene; any scene other than Level or Play leaves it at the
            // world origin.
            if (SceneManager.instance.nowScene == SceneType.Level)
            {
                goldEndPos = goldPosLevel.transform.position;
            }
            if (SceneManager.instance.nowScene == SceneType.Play)
            {
                goldEndPos = goldPosPlay.transform.position;
            }
            GameObject goldTemp = Instantiate(goldPrefab);

            goldTemp.transform.SetParent(transform);
            goldTemp.transform.position = goldPos.transform.position;
            goldTemp.transform.localScale = Vector3.one * 1.2f;

            // Passes a random value in [0.3, 0.8), the number 10 and a coin-flip bool to
            // MyTool.GetCurve, so each coin takes a different path.
            Vector3[] path = MyTool.GetCurve(goldTemp.transform.position, goldEndPos, Random.Range(0.3f, 0.8f), 10, Random.Range(-1f, 1f) > 0f);
            goldTemp.transform.DOPath(path, 0.8f, PathType.CatmullRom, PathMode.Full3D, 10).Play();
            
            // Destroyed exactly when its 0.8 second path ends.
            Destroy(goldTemp, 0.8f);
            yield return new WaitForSeconds(0.1f);
        }

        // The panel closes 0.9 seconds after the start, after three 0.1 second gaps and this 0.6
        // second wait.
        yield return new WaitForSeconds(0.6f);
        Exit();
        
    }

    IEnumerator PlaySound()
    {
        // The first chime plays at 0.81 s, just after the first coin lands, and each later chime
        // follows 0.1 s apart to match the staggered coins.
        yield return new WaitForSeconds(0.81f);
        for (int i = 0; i < 3; i++)
        {
            AudioManager.instance.PlaySound(SoundName.GoldCollcet);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
