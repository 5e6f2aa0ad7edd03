/*
 * Shows an ad dialog whose cancel and exit controls and vertical offset depend on whether the
 * current scene is Main, and reports the open event for Main or Level. Closing the panel starts
 * LoadUrl on the panel manager. LoadUrl fetches a '*'-separated list, advances a rotation counter
 * kept in PlayerPrefs, and loads the chosen image from a local PNG cache or downloads and caches
 * it. It then points every ad button at the chosen entry's link. The static isLoaded flag is
 * cleared when each fetch starts and set only after a new sprite is assigned.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelDownload : PanelBase
{
    /// <summary>
    /// Cleared at the start of LoadUrl and set to true only after adImage receives a new sprite, so
    /// it stays false whenever a fetch or image load fails.
    /// </summary>
    public static bool isLoaded=false;

    public GameObject cancel;
    public GameObject exit;

    public Image adImage;
    public Button[] adbutton;

    private string urlString = "http://ads.example/newgame/bigad.php?id=0&lang=zh";

    public override void OnEnter()
    {
        base.OnEnter();

        // Cancel and exit are shown only in the Main scene; in any other scene both are hidden.
        cancel.SetActive(SceneManager.instance.nowScene == SceneType.Main);
        exit.SetActive(SceneManager.instance.nowScene == SceneType.Main);

        panel.transform.localPosition = new Vector3(0, SceneManager.instance.nowScene == SceneType.Main ? 30 : 0, 0);

        switch (SceneManager.instance.nowScene)
        {
            case SceneType.Main:
                SystemPorting.SendStatisticsToAndroid("exit_ad_dialog_open");
                break;
            case SceneType.Level:
                SystemPorting.SendStatisticsToAndroid("level_ad_dialog_open");
                break;
        }
    }
    
    public IEnumerator LoadUrl()
    {
        isLoaded=false;
        WWW www = new WWW(urlString);
        yield return www;
        
        // Pieces pair up: even index count*2-2 holds a string whose text after '=' names the entry
        // and its cache file, and odd index count*2-1 holds the image URL.
        string[] adSplit = www.text.Split('*');
        www.Dispose();
        
        
        // Needs at least three pieces; the counter then runs from 1 to Length/2. For example, 5
        // pieces give 2 pairs, so a stored count of 2 becomes 3 and wraps to 1.
        if (adSplit.Length>2)
        {
            
            int count=PlayerPrefs.GetInt("AdCount");
            count++;
            if (count>adSplit.Length/2)
            {
                count=1;
            }
            
            // An entry with this identifier is skipped by moving one step further, and the counter
            // is wrapped again afterwards.
            if (adSplit[count*2-2].Split('=')[1]=="rising.solitaire.dessert.cooking")
            {
                count++;
            }
            if (count>adSplit.Length/2)
            {
                count=1;
            }
            PlayerPrefs.SetInt("AdCount",count);
            
            // Placeholder texture, replaced whenever either load succeeds.
            Texture2D texture = new Texture2D(480, 853);
            
            WWW loadLoaclTextrue = new WWW("file:///" + Application.persistentDataPath + "/" + adSplit[count*2-2].Split('=')[1]+".png");
            yield return loadLoaclTextrue;

            bool isLoadTextrue=true;
            
            if (loadLoaclTextrue.error == null)
            {
                texture = loadLoaclTextrue.texture;
            }
            else
            {
                // AdCount was just saved as count, so this reads the URL of the same pair.
                WWW textruePath = new WWW(adSplit[PlayerPrefs.GetInt("AdCount") * 2 - 1]);
                yield return textruePath;
                
                if (textruePath.error == null)
                {
                    texture = textruePath.texture;
                    
                    // Writes the downloaded image to the cache path, so the next rotation to this
                    // entry loads it from disk.
                    string savePath = Application.persistentDataPath + "/" + adSplit[count*2-2].Split('=')[1] +".png";
                    byte[] bytes = texture.EncodeToPNG();
                    System.IO.File.WriteAllBytes(savePath, bytes);
                }
                else
                {
                    // On failure the image and the button listeners stay as they were, and
                    // isLoaded stays false.
                    isLoadTextrue=false;

                }
                textruePath.Dispose();

            }
            loadLoaclTextrue.Dispose();
            
            if (isLoadTextrue)
            {
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                
                for (int i = 0; i < adbutton.Length; i++)
                {
                    adbutton[i].onClick.RemoveAllListeners();
                    adbutton[i].onClick.AddListener(delegate ()
                    {
                        
                        switch (SceneManager.instance.nowScene)
                        {
                            case SceneType.Main:
                                SystemPorting.SendStatisticsToAndroid("exit_ad_download_taped");
                                break;
                            case SceneType.Level:
                                SystemPorting.SendStatisticsToAndroid("level_ad_download_taped");
                                break;
                        }
                        // Reads AdCount when the button is clicked, not when the listener is
                        // added, and opens the trimmed even-index piece.
                        Application.OpenURL(adSplit[PlayerPrefs.GetInt("AdCount") * 2 - 2].Trim());
                        
                    });
                }
                
                yield return new WaitForSeconds(0.3f);
                adImage.sprite = sprite;
                isLoaded = true;
            }

        }

    }


    public override void OnExit()
    {
        base.OnExit();

        // Runs on the panel manager, so the coroutine keeps going after this panel's GameObject is
        // deactivated.
        PanelManager.instance.StartCoroutine(LoadUrl());

    }

    /// <summary>
    /// Exit and Cancel both just close the top panel, and ExitButton quits the application.
    /// </summary>
    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    public void Cancel()
    {
        PanelManager.instance.ExitPanel();
    }

    public void ExitButton()
    {
        Application.Quit();
    }
}
