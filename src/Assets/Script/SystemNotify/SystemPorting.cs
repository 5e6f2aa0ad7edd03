/*
 * Static bridge that sends game events to an Android Java class: integer codes go through
 * saveParam, and statistics strings go through sendStatistics. Fixed codes cover share, rating,
 * exit, ads and the more-apps page. Stage events add the stage number to 20000, 30000 or 40000,
 * and purchases add the item index to 50. Full-screen and banner opens are skipped when "NoAds" is
 * nonzero, while banner closes are always sent.
 */
using UnityEngine;
using System;

public class SystemPorting {
	static string androidPkg = "rising.solitaire.dessert.cooking.Game";


	// Android Porting Start
	//show application more
	public static Action onOpenMore;
	public static void OpenMore ()
	{
		// Listeners run only after the message call returns.
		SendMesseageToAndroid(7);
		if (onOpenMore != null)
		{
			onOpenMore();
		}
	}
        
	//share
	public static void OpenShare ()
	{
		SendMesseageToAndroid (1);
	}
	//score
	public static void OpenGood ()
	{
		SendMesseageToAndroid (0);
	}
	//show app exit dialog
	public static void OpenExitDialog ()
	{
		SendMesseageToAndroid (2);
	}
    //show video ad
    public static void OpenVideoAd()
    {
        SendMesseageToAndroid(8);

    }
    //show full screen ad
    public static void OpenFullScreenAd()
    {
        if (PlayerPrefs.GetInt("NoAds") == 0)
        {
            SendMesseageToAndroid(3);
        }
    }
    //app rate dialog
    public static void OpenRateDialog()
	{
		SendMesseageToAndroid(6);
	}
	
	public static void EnterStage(int stage)
	{
		try{
			// Stage 12 sends 20012 on enter, 30012 on a win and 40012 on a loss. Exceptions from
			// the call are swallowed.
			SendMesseageToAndroid(20000 + stage);
		}catch{}
	}
	public static void WinStage (int stage)
	{
		try{
			SendMesseageToAndroid(30000 + stage);
		}catch{}
	}
	public static void LoseStage (int stage)
	{
		try{
			SendMesseageToAndroid(40000 + stage);
		}catch{}
	}
	public static void OpenLeft(bool open)
    {
        // In test mode the placeholder banner is toggled as well, and the Android message is still
        // attempted afterward.
        if (DataManager.isTest)
        {
            if (PlayerPrefs.GetInt("NoAds") == 0)
            {
                ADManager.instance.OpenLeft(open);
            }
        }
        if (open)
		{
			if (PlayerPrefs.GetInt("NoAds") == 0)
			{
				try{
					SendMesseageToAndroid(22);
				}catch{}
			}
		}
		else
		{
			try{
				SendMesseageToAndroid(23);
            }catch{}
		}
    }
	public static void OpenMid(bool open)
	{
        if (DataManager.isTest)
        {
            if (PlayerPrefs.GetInt("NoAds") == 0)
            {
                ADManager.instance.OpenMid(open);
            }
        }
        if (open)
		{
			if (PlayerPrefs.GetInt("NoAds") == 0)
			{
				try{
					SendMesseageToAndroid(20);
				}catch{}
			}
		}
		else
		{
			try{
				SendMesseageToAndroid(21);
			}catch{}
		}
	}
	public static void OpenSmall(bool open)
    {
        if (DataManager.isTest)
        {
            if (PlayerPrefs.GetInt("NoAds") == 0)
            {
                ADManager.instance.OpenSmall(open);
            }
        }
        if (open)
		{
			if (PlayerPrefs.GetInt("NoAds") == 0)
			{
				try{
					SendMesseageToAndroid(24);
				}catch{}
			}
		}
		else
		{
			try{
				SendMesseageToAndroid(25);
			}catch{}
		}
	}
    public static void Open5Star()
    {
        SendMesseageToAndroid(30);
    }

	public static void BuyItem(int itemIndex)
	{
		// Item 3 sends code 53.
		SendMesseageToAndroid(50 + itemIndex);
	}

	public static void SendMesseageToAndroid(int msg)
	{
		// A new AndroidJavaClass is created and disposed for each message. Exceptions reach the
		// caller unless the caller catches them.
		using (AndroidJavaClass jc = new AndroidJavaClass(androidPkg))
		{
			jc.CallStatic("saveParam", new object[]{msg});
		}
	}
	public static void SendStatisticsToAndroid(string msg)
	{
        // In test mode the text is also logged. Send failures are ignored.
        if (DataManager.isTest)
        {
            Debug.Log(msg);
        } 
        try
		     {
            using (AndroidJavaClass jc = new AndroidJavaClass(androidPkg))
            {
                jc.CallStatic("sendStatistics", new object[]{msg});
            }
        }
        catch{
		
        }
	}
}
