/*
 * Switches between five screens by turning groups of objects on and off, and exposes the current
 * screen through a static instance. Awake works out the starting screen from which group's first
 * object is active. LoadScene records the target, then a coroutine turns on the target group,
 * turns off the source group, sorts the canvases and finally asks the level map which panel to
 * open.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour {

    public  static  SceneManager    instance;

    public  GameObject[]    mainGo;     //主場景相關物件
    public  GameObject[]    levelGo;    //關卡場景相關物件
    public  GameObject[]    playGo;     //遊戲場景相關物件
    public  GameObject[]    feedGo;     //解鎖場景相關物件
    public  GameObject[]    cookGo;     //料理場景相關物件
    public  CookingAni  cookingAni;     //NPC登場
    internal SceneType  nowScene;       //現在場景

    void Awake()
    {
        instance = this;
        SetSecneType();
    }

    //設置場景類型
    void    SetSecneType()
    {
        // These checks are not exclusive: if several first objects are active, the last matching
        // check, down to Cook, sets nowScene.
        if(mainGo[0].activeSelf)
        {
            nowScene = SceneType.Main;
        }

        if (levelGo[0].activeSelf)
        {
            nowScene = SceneType.Level;
            // Called from Awake, so the level screen picks its panel at startup just as it does
            // after LoadScene.
            levelGo[1].GetComponent<LevelButtonManager>().Next();      
        }

        if (playGo[0].activeSelf)
        {
            nowScene = SceneType.Play;
        }

        if (feedGo[0].activeSelf)
        {
            nowScene = SceneType.Feed;
        }

        if (cookGo[0].activeSelf)
        {
            nowScene = SceneType.Cook;
            cookingAni.OnEnterScene();
        }

    }

    //切換場景
    public void LoadScene(SceneType fromScene, SceneType toScene)
    {
        // nowScene changes before the coroutine starts, so it already reports the target while the
        // switch is still in progress.
        nowScene = toScene;
        StartCoroutine(OnLoadScene(fromScene, toScene));
    }

    //切換場景實作功能
    IEnumerator OnLoadScene(SceneType fromScene, SceneType toScene)
    {
        // The target group is turned on before the source group is turned off, so both are briefly
        // active; for Level the coroutine also waits until the end of the frame in between.
        PanelManager.instance.OnLoadScene();

        switch(toScene)
        {
            case SceneType.Main:

                for (int i = 0; i < mainGo.Length; i++)
                {
                    mainGo[i].SetActive(true);
                }
                break;

            case SceneType.Level:

                for (int i = 0; i < levelGo.Length; i++)
                {
                    levelGo[i].SetActive(true);
                }

                yield return new WaitForEndOfFrame();
                break;

            case SceneType.Play:

                for (int i = 0; i < playGo.Length; i++)
                {
                    playGo[i].SetActive(true);
                }

                // Runs right after the play objects become active; leaving Play calls ResetData in
                // the second switch.
                GameManager.instance.Initialize();
                break;

            case SceneType.Feed:

                for(int i = 0; i < feedGo.Length; i++)
                {
                    feedGo[i].SetActive(true);
                }

                break;

            case SceneType.Cook:
                for (int i = 0; i < cookGo.Length; i++)
                {
                    cookGo[i].SetActive(true);
                }

                cookingAni.OnEnterScene();
                break;
        }

        switch(fromScene)
        {
            case SceneType.Main:

                for (int i = 0; i < mainGo.Length; i++)
                {
                    mainGo[i].SetActive(false);
                }
                break;

            case SceneType.Level:

                for (int i = 0; i < levelGo.Length; i++)
                {
                    levelGo[i].SetActive(false);
                }
                break;

            case SceneType.Play:

                for (int i = 0; i < playGo.Length; i++)
                {
                    playGo[i].SetActive(false);
                }

                GameManager.instance.ResetData();
                break;

            case SceneType.Feed:

                for (int i = 0; i < feedGo.Length; i++)
                {
                    feedGo[i].SetActive(false);
                }
                break;

            case SceneType.Cook:

                for(int i = 0; i < cookGo.Length; i++)
                {
                    cookGo[i].SetActive(false);
                }
                break;
        }

        //設置Canves層級
        mainGo[0].GetComponent<Canvas>().sortingOrder = (toScene == SceneType.Main) ? 1 : -3;
        // Each group's first object holds the Canvas; the target gets order 1 and every other
        // screen gets -3, so the target draws above them.
        levelGo[0].GetComponent<Canvas>().sortingOrder = (toScene == SceneType.Level) ? 1 : -3;
        playGo[0].GetComponent<Canvas>().sortingOrder = (toScene == SceneType.Play) ? 1 : -3;
        feedGo[0].GetComponent<Canvas>().sortingOrder = (toScene == SceneType.Feed) ? 1 : -3;
        cookGo[0].GetComponent<Canvas>().sortingOrder = (toScene == SceneType.Cook) ? 1 : -3;

        switch(toScene)
        {
            case SceneType.Main:
                break;

            case SceneType.Level:
	            // Turning on the level group above enabled this LevelButtonManager, whose OnEnable
	            // has already raised the entry count and rescanned the stage before Next picks a
	            // panel.
	            levelGo[1].GetComponent<LevelButtonManager>().Next();      
                break;

            case SceneType.Play:
                break;
        }


        // PlayerPrefs.GetInt returns 0 for a missing key, so the rate panel opens only on the
        // first return from Feed to Level, after whatever panel Next opened.
        if (fromScene == SceneType.Feed && toScene == SceneType.Level && PlayerPrefs.GetInt("BackFromFeedRate") == 0)
        {
            PlayerPrefs.SetInt("BackFromFeedRate", 1);
            PanelManager.instance.EnterPanel(PanelType.Rate);
        }



    }
}
