/*
 * Builds a list of up to five promoted links with icons. LoadText fetches a '*'-separated list of
 * image-URL and link pairs, then starts LoadTexture. LoadTexture downloads each icon and sorts the
 * links into not yet opened and already opened, using a nonzero PlayerPrefs value keyed by the
 * link as the opened flag. It fills five slots, putting unopened links first. The static showMark
 * and PanelPause.moreGameCount track which slots carry a "new" badge. ShowIcon draws from the
 * lists LoadTexture filled. DownLoad opens a link, flags it as opened, and notifies listeners.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class PanelMoreGame : PanelBase {
    private string path = "http://www.moregames.example/ad/new_more/new_more.php";
  
     public static bool[] showMark=new bool[5]{true,true,true,true,true};
    public Image[] iconImage;
    public GameObject[] mark;
    public Text count;
	public static Action OndownLoad;
    public override void OnEnter()
    {
        base.OnEnter();
        ShowIcon();
        
    }

    private string[] pathText;
    public IEnumerator LoadText()
    {
        WWW text = new WWW(path);
        yield return text;
        // Even entries are image URLs and odd entries are links. For example, "a.jpg*L1*b.jpg*L2"
        // yields two pairs.
        pathText = text.text.Trim().Split('*');
        text.Dispose();
        
         // The coroutine is started on PanelManager, so it runs on that object.
         PanelManager.instance.StartCoroutine(LoadTexture());
    }
    private List<Texture2D> texture;
    private List<Sprite> iconSprite;
    private List<string> downloadPath;
    private List<Sprite> iconSpriteUsed;
    private List<string> downloadPathUsed;

     private List<Sprite> iconAllSpriteUsed;
    private List<string> downloadAllPathUsed;
    public static bool isLoaded = false;
    IEnumerator LoadTexture()
    {
        isLoaded = false;
        texture = new List<Texture2D>();
        iconSprite = new List<Sprite>();
        downloadPath = new List<string>();
        iconSpriteUsed = new List<Sprite>();
        downloadPathUsed = new List<string>();
        iconAllSpriteUsed = new List<Sprite>();
        downloadAllPathUsed = new List<string>();
        bool isGetBig=false;

        // Integer halving drops a trailing entry that has no pair.
        for (int i = 0; i < pathText.Length / 2; i++)
        {
            // Links whose text after the first '=' matches this one fixed id are skipped entirely.
            if(pathText[i*2+1].Split('=')[1]=="rising.solitaire.dessert.cooking")
            {
                continue;
            }
            // Only the first occurrence of a link is downloaded. A repeated link goes to the else
            // branch.
            if (!downloadPath.Contains(pathText[i * 2 + 1]) && !downloadPathUsed.Contains(pathText[i * 2 + 1]))
            {
            	// Only the first image whose URL ends in "b.jpg" is loaded. Later ones are
            	// skipped.
            	if (pathText[i * 2].EndsWith("b.jpg"))
                {
                	if(isGetBig)
                    {
                    	continue;
                    }
                    isGetBig=true;
                }
                WWW textruePath = new WWW(pathText[i * 2]);
                yield return textruePath;
                // A failed download drops that pair without adding anything.
                if (textruePath.error == null)
                {
                    texture.Add(textruePath.texture);
                    // GetInt returns 0 for a missing key, so links never opened land in the
                    // primary lists. A "b.jpg" entry always lands there, whatever its flag says.
                    if ( PlayerPrefs.GetInt(pathText[i * 2 + 1]) == 0 || pathText[i * 2].EndsWith("b.jpg"))
                    {
                        iconSprite.Add(Sprite.Create(texture[texture.Count - 1], new Rect(0, 0, texture[texture.Count - 1].width, texture[texture.Count - 1].height), Vector2.zero));
                        downloadPath.Add(pathText[i * 2 + 1]);

                    }
                    else
                    {
                        iconSpriteUsed.Add(Sprite.Create(texture[texture.Count - 1], new Rect(0, 0, texture[texture.Count - 1].width, texture[texture.Count - 1].height), Vector2.zero));
                        downloadPathUsed.Add(pathText[i * 2 + 1]);
                    }


                }
                textruePath.Dispose();


            }
            else
            {
                // A repeated link that is flagged as opened reuses the sprite already created for
                // it, as a last-resort filler.
                if ( PlayerPrefs.GetInt(pathText[i * 2 + 1]) != 0 && !pathText[i * 2].EndsWith("b.jpg"))
                {
                    iconAllSpriteUsed.Add(downloadPath.Contains(pathText[i * 2 + 1]) ? iconSprite[downloadPath.IndexOf(pathText[i * 2 + 1])] : iconSpriteUsed[downloadPathUsed.IndexOf(pathText[i * 2 + 1])]);
                    downloadAllPathUsed.Add(pathText[i * 2 + 1]);
                }


            }


        }
        // Tops up iconSprite first from opened links and then from the repeated fillers, in order.
        // The body runs once before the count is checked, and the loop stops at five or more
        // entries or when both sources are empty.
        do
        {
            if (iconSpriteUsed.Count > 0)
            {
                iconSprite.Add(iconSpriteUsed[0]);
                iconSpriteUsed.Remove(iconSpriteUsed[0]);
                downloadPath.Add(downloadPathUsed[0]);
                downloadPathUsed.Remove(downloadPathUsed[0]);
            }
            else if (iconAllSpriteUsed.Count > 0)
            {
                iconSprite.Add(iconAllSpriteUsed[0]);
                iconAllSpriteUsed.Remove(iconAllSpriteUsed[0]);
                downloadPath.Add(downloadAllPathUsed[0]);
                downloadAllPathUsed.Remove(downloadAllPathUsed[0]);
            }
            else
            {
                break;
            }
        } while (iconSprite.Count < 5);
        PanelPause.moreGameCount = 0;
        // Loading counts as successful only when at least five icons exist.
        isLoaded = iconSprite.Count >= 5;
        if (isLoaded)
        {

            // Each of the first five slots gets a badge, and adds to the count, only if its link
            // has never been opened.
            for (int i = 0; i < 5; i++)
            {
                showMark[i] = false;
                if (PlayerPrefs.GetInt(downloadPath[i]) == 0)
                {
                    PanelPause.moreGameCount++;
                    showMark[i] = true;
                }
            }
        }




        PanelPause.moreGameCount = isLoaded ? PanelPause.moreGameCount : 0;
		// Listeners are notified after every load, whether it succeeded or failed.
		if(SystemPorting.onOpenMore!=null)
			{
				SystemPorting.onOpenMore.Invoke();
			}
		if(isLoaded)
		{

        Debug.Log("更多游戏图标加载成功");
		}
		else
		{
			   Debug.Log("更多游戏图标加载失败");
		}
    }
    public void ShowIcon()
    {

        // Badge visibility comes from the static showMark, so it matches the last load and any
        // later taps.
        for (int i = 0; i < mark.Length; i++)
        {
            mark[i].SetActive(showMark[i]);
        }


       
        // Each icon image takes the sprite at its own index, so this relies on LoadTexture having
        // produced at least iconImage.Length sprites.
        for (int i = 0; i < iconImage.Length; i++)
        {
            iconImage[i].sprite = iconSprite[i];

        }
        count.text = PanelPause.moreGameCount.ToString();

        // The counter's parent object is hidden when no unopened links remain.
        count.transform.parent.gameObject.SetActive(PanelPause.moreGameCount > 0);
    }
    public void DownLoad(int index)
    {
        // The event name uses a 1-based slot number. Index 0 sends "more_game_download1_taped".
        SystemPorting.SendStatisticsToAndroid ("more_game_download"+(index+1).ToString()+"_taped");
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        // The badge and the count drop only on the first tap of a marked slot.
        if (showMark[index])
        {
            showMark[index]= false;
            PanelPause.moreGameCount--;
        }
        ShowIcon();
        Application.OpenURL(downloadPath[index]);
        // Flagging the link makes the next LoadTexture treat it as already opened.
        PlayerPrefs.SetInt(downloadPath[index],1);
		if(OndownLoad!=null)
		{
			OndownLoad.Invoke();
		}
		if(SystemPorting.onOpenMore!=null)
			{
				SystemPorting.onOpenMore.Invoke();
			}
    }
   
	
    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }
}
