/*
 * Lays out a vertically scrolling level map made of three recycled slice objects and decides which
 * panel opens when the level screen appears. Awake finds the stage to show, moves the container
 * and slices to that stage's block of 61 buttons, and then a coroutine scrolls to the stage's
 * button. OnMove keeps the slices ordered top, middle and bottom, moving one slice a block height
 * past the others when the view drifts far enough. Next works through a fixed priority of panels
 * and then clears the one-shot static flags.
 */
using UnityEngine;
using System.Collections;

public class LevelButtonManager : MonoBehaviour
{

    public static int levelCount = 500;
    LevelButton[]   levelButton;        //所有按鈕
    int     nowLevel;                   //現在關卡
    public  GameObject[]  mapSliced;    //關卡區塊 
    GameObject  downMap;            //執行中下方地圖
    GameObject  midMap;             //執行中中間地圖    
    GameObject  topMap;             //執行中上方地圖
    Vector3[]   mapPos = new Vector3[3]
    {
        new Vector3(0, -112108, 0),
        new Vector3(0, -110092, 0),          
        new Vector3(0, -107608, 0)
    };    //每個地圖座標
    float height = 6850;            //關卡區塊高度
    float   topPos = 112524.2f;
    float   bottomPos = 57146.81f;
    int buttonCount = 61;
    float   distance;               //目前紀錄距離
    float   posY;                   //位置參考方便計算地圖
    bool    isMove;                 //是否正在移動
    int     index;                  //地圖方位
    public  static  bool  isEnterNext;             //進入下一關
    public  static  bool  isRetry;                  //進入重玩 
    public  static  bool  isSale;                   //進入特價
    public  static  bool    isRate;                //進到Ｒａｔｅ
    /// <summary>
    /// Static, so it keeps counting across every enable of any instance, and Next tests it for
    /// every sixth entry.
    /// </summary>
    public static int enterLevelSceneCount;        //計算進來LevelScene的次數


    public GameObject eventSystem;                     //控制能夠能移動的範圍

    LevelBox[]  levelBox;       //所有可能出現的寶箱

    void Awake() {
        levelButton = GetComponentsInChildren<LevelButton>(true);
        GetNowLevel();
        ShowMap(nowLevel);    
    }

    /// <summary>
    /// Runs on every activation, so the count is already raised when SceneManager later calls Next;
    /// on first activation it follows Awake, so the stage scan runs twice.
    /// </summary>
    void    OnEnable()
    {
        enterLevelSceneCount++;
        GetNowLevel();
    }

    //取得現在關卡
    void    GetNowLevel()
    {
        // Scans downward from levelCount and stops at the first stage whose status is false, the
        // highest such stage; if none is false, nowLevel keeps its previous value, 0 on a fresh
        // object.
        for (int i = levelCount; i > 0 ; i--)
        {
            if(DataManager.GetStageStatus(i) == false)  //還沒解鎖
            {
                nowLevel = i;
                // A multiple of 61 would give remainder 0 and make SetPosY read levelButton[-1],
                // so such a stage moves one on, e.g. 122 becomes 123.
                if (nowLevel % buttonCount == 0)
                    nowLevel += 1;
                break;
            }
        }
    }
 
    //顯示區塊地圖
    void ShowMap(int nowLevel)
    {
        // Integer division gives the block number, e.g. stage 70 gives 70 / 61 = 1, so the
        // container moves down 6850 while each slice moves up by the same amount from its base
        // position.
        transform.localPosition -= new Vector3(0, height * (nowLevel / buttonCount), 0);
        for (int i = 0; i < mapSliced.Length; i++)
        {
            mapSliced[i].transform.localPosition = mapPos[i] + new Vector3(0, height * (nowLevel / buttonCount), 0);
            mapSliced[i].GetComponent<MapSliced>().index = (nowLevel / buttonCount);
            mapSliced[i].GetComponent<MapSliced>().SetLevelButton();
        }
        topMap = mapSliced[2];
        midMap = mapSliced[1];
        downMap = mapSliced[0];


        if (nowLevel <= 0)
            nowLevel = 1;

        // The remainder gives the place inside a block. From 1 to 21 the top slice moves one
        // height below and becomes the bottom, from 22 to 44 only the container shifts, and from
        // 45 to 60 the bottom slice moves up and becomes the top. Stage 70 gives 9, the first
        // branch.
        if (nowLevel % buttonCount >= 1 && nowLevel % buttonCount <= 21)
        {
            topMap.transform.localPosition -= new Vector3(0, height, 0);
            topMap.GetComponent<MapSliced>().ChangeButton(-1);

            GameObject tempMap = topMap;
            topMap = midMap;
            midMap = downMap;
            downMap = tempMap;
        }
        else if(nowLevel % buttonCount >= 22 && nowLevel % buttonCount <= 44)
        {
            transform.localPosition += new Vector3(0, -(mapPos[1].y - mapPos[0].y), 0);
        }
        else
        {
            downMap.transform.localPosition += new Vector3(0, height, 0);
            transform.localPosition += new Vector3(0, -(mapPos[2].y - mapPos[0].y), 0);
            downMap.GetComponent<MapSliced>().ChangeButton(1);

            GameObject   tempMap = downMap;
            downMap = midMap;
            midMap = topMap;
            topMap = tempMap;
        }

        topMap.transform.SetAsFirstSibling();
        downMap.transform.SetAsLastSibling();
        StartCoroutine(SetPosY());
    }

    IEnumerator SetPosY()
    {
        // Deferred to the end of the frame, so the size and button positions are read after Awake
        // and ShowMap have returned.
        yield return new WaitForEndOfFrame();
        posY = transform.localPosition.y - ((midMap.GetComponent<RectTransform>().sizeDelta.y - 1280)/2);

        int     startIndex = 0;
        int     offset = 0;
        if (nowLevel % buttonCount >= 1 && nowLevel % buttonCount <= 21)
        {
            startIndex = 1;
            offset = 450;
        }
        else if (nowLevel % buttonCount >= 22 && nowLevel % buttonCount <= 44)
        {
            startIndex = 22;
            offset = 650;
        }
        else
        {
            startIndex = 45;
            offset = 850;
        }

        if (nowLevel <= 0)
            nowLevel = 1;

        // For stage 70, with remainder 9, this is the y of button index 8 minus that of index 0;
        // the container then moves by the reverse of that plus 450.
        distance = levelButton[nowLevel % buttonCount  - 1].transform.localPosition.y - levelButton[startIndex - 1].transform.localPosition.y;
        transform.localPosition += new Vector3(0, -distance + offset, 0);
        OnMove();
    }

    //移動方式
    public void OnMove()
    {
        if(isMove == false)
        {
            float   sizeY = midMap.GetComponent<RectTransform>().sizeDelta.y;
            // The threshold is 52% of the middle slice height, e.g. 1040 for a 2000-high slice;
            // posY then shifts by one slice gap so the next check is measured from the new middle.
            if(transform.localPosition.y - posY > sizeY * 0.52f)     //移動下方區塊
            {
                posY = posY + (midMap.transform.localPosition.y - downMap.transform.localPosition.y);
                index = 1;
                isMove = true;
            }
            else if(transform.localPosition.y - posY < -sizeY * 0.52f)       //移動上方區塊
            {
                posY = posY - (topMap.transform.localPosition.y - midMap.transform.localPosition.y);
                index = -1;
                isMove = true;
            }
        }
        
        // isMove is cleared in the same call that set it, so at most one slice is recycled per
        // call: -1 lifts the bottom slice to the top, 1 drops the top slice to the bottom.
        if(isMove)
        {
            isMove = false;
            if(index == -1)
            {
                downMap.transform.localPosition += new Vector3(0, height, 0);
                downMap.GetComponent<MapSliced>().ChangeButton(1);

                GameObject   tempMap = downMap;
                downMap = midMap;
                midMap = topMap;
                topMap = tempMap;

                topMap.transform.SetAsFirstSibling();
                downMap.transform.SetAsLastSibling();
            }
            else
            {
                topMap.transform.localPosition -= new Vector3(0, height, 0);
                topMap.GetComponent<MapSliced>().ChangeButton(-1);

                GameObject   tempMap = topMap;
                topMap = midMap;
                midMap = downMap;
                downMap = tempMap;

                topMap.transform.SetAsFirstSibling();
                downMap.transform.SetAsLastSibling();
            }
            index = 0;
        }

        if(transform.localPosition.y > topPos)
        {
            transform.localPosition = new Vector3(transform.localPosition.x,topPos,transform.localPosition.z);
        }

        if(transform.localPosition.y < bottomPos)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, bottomPos, transform.localPosition.z);
        }
    }

    //下一關
    public void Next()
    {
        // Only the first matching branch opens a panel, in this order: box bonus, rate, download,
        // sale, next stage, then retry.
        if (IsOpenBox())
        {
            PanelManager.instance.EnterPanel(PanelType.BoxBonus);
        }

        else if (isRate)
        {
            isRate = false;
            PanelManager.instance.EnterPanel(PanelType.Rate);
        }
        else if (enterLevelSceneCount % 6 == 0 && PanelDownload.isLoaded && DataManager.stage > 10)
        {
            PanelManager.instance.EnterPanel(PanelType.Download);
        }
        else if (isSale)
        {
            PanelManager.instance.EnterPanel(PanelType.SaleOff);
        }
        else if (isEnterNext)   //自己進入的
        {
            if (DataManager.stage < LevelButtonManager.levelCount)
            {
                DataManager.stage++;

                // Nudges the container down 80 and runs OnMove so the slices and clamp update
                // before the delayed panel opens.
                transform.localPosition -= new   Vector3(0,80,0);
                OnMove();
                StartCoroutine(NextLevel());
            }
        }
        else if (LevelButtonManager.isRetry)    //到上一關從重玩來的
        {
            bool    isHardLevel = false;
            for (int i = 0; i < DataManager.hardLevel.Length; i++)   
            {
                if (DataManager.stage == DataManager.hardLevel[i])
                {
                    isHardLevel = true;
                    break;
                }
            }

            if (isHardLevel)
            {
                PanelManager.instance.EnterPanel(PanelType.HardLevel);
            }
            else
            {
                PanelManager.instance.EnterPanel(PanelType.Level);         
            }
        }

        // These three flags are cleared whichever branch ran, while isRate is cleared only in its
        // own branch.
        LevelButtonManager.isRetry = false;
        LevelButtonManager.isEnterNext = false;
        LevelButtonManager.isSale = false;
    }

    //下一關後關卡面板
    IEnumerator NextLevel()
    {
        // Input stays blocked through both waits, 0.6 s before the sound and 1.2 s after, and
        // comes back once the panel has been requested.
        eventSystem.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);

        AudioManager.instance.PlaySound(SoundName.LevelNext);
        yield return new WaitForSeconds(1.2f);

        bool    isHardLevel = false;
        for (int i = 0; i < DataManager.hardLevel.Length; i++)    //進入難關
        {
            if (DataManager.stage == DataManager.hardLevel[i])
            {
                isHardLevel = true;
                break;
            }
        }

        if (isHardLevel)     //進入難關
        {
            PanelManager.instance.EnterPanel(PanelType.HardLevel);
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.Level);         
        }

        eventSystem.gameObject.SetActive(true);

    }

    //是否打開寶箱
    bool    IsOpenBox()
    {
        // Finds only active LevelBox objects, and ShowBox is called on every one of them rather
        // than stopping at the first that returns true.
        levelBox = GetComponentsInChildren<LevelBox>();
        bool    isInBox = false;
        for (int i = 0; i < levelBox.Length; i++)
        {
            if (levelBox[i].ShowBox())
            {
                isInBox = true;
            }
        }

        return isInBox;
    }
}
