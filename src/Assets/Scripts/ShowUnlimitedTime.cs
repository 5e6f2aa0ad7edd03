/*
 * Every second, shows how much of 24 hours is left since the moment stored under the UnLimitLife
 * keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowUnlimitedTime : MonoBehaviour {

	public Text time;
	void OnEnable()
	{
		InvokeRepeating ("ShowTimer", 0f, 1f);
	}

	void ShowTimer()
	{
		// Whole days from PassedDays plus hour, minute and second differences, which may be
		// negative; for example, 1 day and hour 2 against 23 gives 86400-75600 = 10800.
		int allSecond = DataManager.PassedDays(PlayerPrefs.GetInt ("UnLimitLife_Day"))*24*60*60
			+ (System.DateTime.Now.Hour - PlayerPrefs.GetInt ("UnLimitLife_Hour"))*60*60
				+ (System.DateTime.Now.Minute - PlayerPrefs.GetInt ("UnLimitLife_Minute")) *60
					+ (System.DateTime.Now.Second - PlayerPrefs.GetInt ("UnLimitLife_Second"));
		// Past 86400 seconds, the repeat stops and the object hides.
		if (allSecond > 86400)
		{
			CancelInvoke ("ShowTimer");
			gameObject.SetActive (false);
		}
		allSecond = 86400 - allSecond;
		int hour = allSecond / 3600;
		int minute = (allSecond % 3600) / 60;
		int second = allSecond % 60;
		string hourString = string.Format ("{0:D2}", hour);
		string minuteString = string.Format ("{0:D2}", minute);
		string secondString = string.Format ("{0:D2}", second);
		time.text = hourString + ":" + minuteString + ":" + secondString;
	}
}
