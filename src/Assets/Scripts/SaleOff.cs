/*
 * Runs a sale countdown stored in PlayerPrefs as hour, minute and second keys, so the remaining
 * time survives restarts; SaleOff 0 means running and 1 means ended. OnEnable shows the sale and
 * starts a once-per-second Timer while it runs. Once the stored time reaches zero, it can restart
 * a two-hour sale once before stage 30 is cleared and once before stage 50, unless HaveBoughtGold
 * is set. Timer decrements the stored time, writes it to texts and digit images, and hides
 * everything when the time or the flag runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaleOff : MonoBehaviour {

	public Text[] timer;
	public Image[] timerImage1, timerImage2;
	public Sprite[] timer1Sprite, timer2Sprite;
	public Image[] image;
	public Text[] text;
	public GameObject[] effect;

	void OnEnable () 
	{
		// Cancels any earlier repeat so that re-enabling never runs two timers at once.
		CancelInvoke ("Timer");
		if (PlayerPrefs.GetInt ("SaleOff") == 0) 
		{
			InvokeRepeating ("Timer", 0f, 1f);
			Show (true);
		} 
		else 
		{
			Show (false);
		}

		// Total seconds left; for example, 1 h 2 m 3 s gives 3600+120+3 = 3723.
		int allSecond = PlayerPrefs.GetInt("SaleTimerHour")*3600+PlayerPrefs.GetInt("SaleTimerMinute")*60+PlayerPrefs.GetInt("SaleTimerSecond");

		if(allSecond<=0)
		{
			// The stage 30 branch wins when both offers apply, and each reset flag is saved first,
			// so every offer restarts the sale at most once.
			if (!DataManager.GetStageStatus (30) && PlayerPrefs.GetInt("ResetSaleOffInLevel30")==0 && PlayerPrefs.GetInt("HaveBoughtGold")==0)
			{
				PlayerPrefs.SetInt("ResetSaleOffInLevel30",1);
				
				PlayerPrefs.SetInt("SaleTimerHour",2);
				PlayerPrefs.SetInt("SaleTimerMinute",0);
				PlayerPrefs.SetInt("SaleTimerSecond",0);
				
				PlayerPrefs.SetInt ("SaleOff", 0);
				Show (true);
				CancelInvoke ("Timer");
				InvokeRepeating ("Timer", 0f, 1f);
			}
			else if(!DataManager.GetStageStatus (50) &&PlayerPrefs.GetInt("ResetSaleOffInLevel50")==0 && PlayerPrefs.GetInt("HaveBoughtGold")==0)
			{
				PlayerPrefs.SetInt("ResetSaleOffInLevel50",1);
				
				PlayerPrefs.SetInt("SaleTimerHour",2);
				PlayerPrefs.SetInt("SaleTimerMinute",0);
				PlayerPrefs.SetInt("SaleTimerSecond",0);
				
				PlayerPrefs.SetInt ("SaleOff", 0);
				Show (true);
				CancelInvoke ("Timer");
				InvokeRepeating ("Timer", 0f, 1f);
			}
		}
	}

	public void Show(bool show)
	{
		for (int i = 0; i < image.Length; i++) 
		{
			image[i].enabled = show;
		}
		for (int i = 0; i < text.Length; i++) 
		{
			text[i].enabled = show;
		}
		for (int i = 0; i < effect.Length; i++) 
		{
			effect[i].SetActive(show);
		}
	}

	void Timer()
	{
		// Decrements, then splits back into parts: 3723 becomes 3722, stored as 1 h, 2 m and 2 s.
		int allSecond = PlayerPrefs.GetInt("SaleTimerHour")*3600+PlayerPrefs.GetInt("SaleTimerMinute")*60+PlayerPrefs.GetInt("SaleTimerSecond");
		if(allSecond <= 0)
		{
            Show (false);
            PlayerPrefs.SetInt("SaleOff",1);
			CancelInvoke ("Timer");
		}
		else if(PlayerPrefs.GetInt ("SaleOff") == 0)
		{
			allSecond--;
			PlayerPrefs.SetInt("SaleTimerHour",allSecond/3600);
			PlayerPrefs.SetInt("SaleTimerMinute",(allSecond%3600)/60);
			PlayerPrefs.SetInt("SaleTimerSecond",allSecond%60);
			for (int i = 0; i < timer.Length; i++) 
			{
				// Pads each part to two digits, so 1:2:2 shows as 01:02:02.
				timer[i].text = (PlayerPrefs.GetInt("SaleTimerHour").ToString().Length==1?"0"+PlayerPrefs.GetInt("SaleTimerHour").ToString():PlayerPrefs.GetInt("SaleTimerHour").ToString())
					+":"+(PlayerPrefs.GetInt("SaleTimerMinute").ToString().Length==1?"0"+PlayerPrefs.GetInt("SaleTimerMinute").ToString():PlayerPrefs.GetInt("SaleTimerMinute").ToString())
						+":"+(PlayerPrefs.GetInt("SaleTimerSecond").ToString().Length==1?"0"+PlayerPrefs.GetInt("SaleTimerSecond").ToString():PlayerPrefs.GetInt("SaleTimerSecond").ToString());

			}
			// Tens and ones digits index the sprite arrays, so each array needs ten sprites and
			// each image array needs six images.
			timerImage1 [0].sprite = timer1Sprite [PlayerPrefs.GetInt ("SaleTimerHour") / 10];
			timerImage1 [1].sprite = timer1Sprite [PlayerPrefs.GetInt ("SaleTimerHour") % 10];
			timerImage1 [2].sprite = timer1Sprite [PlayerPrefs.GetInt ("SaleTimerMinute") / 10];
			timerImage1 [3].sprite = timer1Sprite [PlayerPrefs.GetInt ("SaleTimerMinute") % 10];
			timerImage1 [4].sprite = timer1Sprite [PlayerPrefs.GetInt ("SaleTimerSecond") / 10];
			timerImage1 [5].sprite = timer1Sprite [PlayerPrefs.GetInt ("SaleTimerSecond") % 10];

			timerImage2 [0].sprite = timer2Sprite [PlayerPrefs.GetInt ("SaleTimerHour") / 10];
			timerImage2 [1].sprite = timer2Sprite [PlayerPrefs.GetInt ("SaleTimerHour") % 10];
			timerImage2 [2].sprite = timer2Sprite [PlayerPrefs.GetInt ("SaleTimerMinute") / 10];
			timerImage2 [3].sprite = timer2Sprite [PlayerPrefs.GetInt ("SaleTimerMinute") % 10];
			timerImage2 [4].sprite = timer2Sprite [PlayerPrefs.GetInt ("SaleTimerSecond") / 10];
			timerImage2 [5].sprite = timer2Sprite [PlayerPrefs.GetInt ("SaleTimerSecond") % 10];
		}
		else
		{
			Show (false);
			PlayerPrefs.SetInt ("SaleOff", 1);
			CancelInvoke ("Timer");
		}
	}
}
