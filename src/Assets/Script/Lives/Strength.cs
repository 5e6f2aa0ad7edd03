/*
 * Shows the strength count and the countdown to the next point, and credits points for time spent
 * away. The Timer coroutine compares the clock with the time saved under the "Strength*" keys and
 * grants one point per strengthRecover minutes. It stores the remaining countdown as minute and
 * second keys, stamps the current time, and restarts itself each second. ShowStrength also runs
 * whenever DataManager raises OnStrengthChange. It shows the unlimited-life icon while less than a
 * day has passed since the "UnLimitLife_*" stamp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Strength : MonoBehaviour {
	public static Strength instance;
	public Text strengthText;
	public GameObject[] icon;
	public Text timerText;
	public GameObject fullText;

	/// <summary>
	/// Receives the same text that timerText shows on each tick, or "Full".
	/// </summary>
	public Action<string> OnTimer;
	void Awake()
	{
		instance = this;
		DataManager.OnStrengthChange += ShowStrength;
	}
	void OnDestroy()
	{
		DataManager.OnStrengthChange -= ShowStrength;
	}
	void OnEnable()
	{
		ShowStrength();
		StartCoroutine(Timer());
	}
	void ShowStrength()
	{
		// Elapsed seconds are whole days from PassedDays plus the hour, minute and second
		// differences. These differences may be negative and offset one another. icon[1] is shown
		// while the total is under 86400.
		int passed = DataManager.PassedDays(PlayerPrefs.GetInt("UnLimitLife_Day")) * 24 * 60 * 60 + (System.DateTime.Now.Hour - PlayerPrefs.GetInt("UnLimitLife_Hour")) * 60 * 60 + (System.DateTime.Now.Minute - PlayerPrefs.GetInt("UnLimitLife_Minute")) * 60 + (System.DateTime.Now.Second - PlayerPrefs.GetInt("UnLimitLife_Second"));
		icon[1].SetActive(passed < 24 * 60 * 60);
		strengthText.text = DataManager.GetStrengthCount().ToString();
	}
	IEnumerator Timer()
	{
		int passedSecond = DataManager.PassedDays(PlayerPrefs.GetInt("StrengthDay")) * 24 * 60 * 60 + (System.DateTime.Now.Hour - PlayerPrefs.GetInt("StrengthHour")) * 60 * 60 + (System.DateTime.Now.Minute - PlayerPrefs.GetInt("StrengthMinute")) * 60 + (System.DateTime.Now.Second - PlayerPrefs.GetInt("StrengthSecond"));

        // With strengthRecover at 30, an absence of 4000 seconds credits 2 points (4000 / 1800)
        // and leaves 400 seconds over.
        DataManager.ChangeStrengthCount(passedSecond / (DataManager.strengthRecover * 60));
        passedSecond %= DataManager.strengthRecover * 60;
		int nowSecond = PlayerPrefs.GetInt("StrengthTimerMinute") * 60 + PlayerPrefs.GetInt("StrengthTimerSecond");
		// If the leftover covers the stored countdown, one more point is granted and the next
		// countdown is a full period minus the overshoot. For example, a leftover of 400 against a
		// countdown of 300 grants a point and sets 1800 − 100 = 1700. Otherwise the countdown just
		// shrinks by the leftover.
		if (passedSecond - nowSecond >= 0) {
            DataManager.ChangeStrengthCount(1);
			passedSecond -= nowSecond;
			nowSecond = DataManager.strengthRecover * 60 - passedSecond;
		} else {
			nowSecond -= passedSecond;
		}
		// Stamping the current time makes the next tick measure only the time since this one.
		PlayerPrefs.SetInt("StrengthDay", System.DateTime.Now.DayOfYear);
		PlayerPrefs.SetInt("StrengthHour", System.DateTime.Now.Hour);
		PlayerPrefs.SetInt("StrengthMinute", System.DateTime.Now.Minute);
		PlayerPrefs.SetInt("StrengthSecond", System.DateTime.Now.Second);

		if (DataManager.GetStrengthCount() < DataManager.GetSteengthMax())
		{
			PlayerPrefs.SetInt("StrengthTimerMinute", nowSecond / 60);
			PlayerPrefs.SetInt("StrengthTimerSecond", nowSecond % 60);
			// Single digits get a leading zero, giving an mm:ss display.
			string minuteString = PlayerPrefs.GetInt("StrengthTimerMinute").ToString().Length == 1 ? "0" + PlayerPrefs.GetInt("StrengthTimerMinute").ToString() : PlayerPrefs.GetInt("StrengthTimerMinute").ToString();
			string secondString = PlayerPrefs.GetInt("StrengthTimerSecond").ToString().Length == 1 ? "0" + PlayerPrefs.GetInt("StrengthTimerSecond").ToString() : PlayerPrefs.GetInt("StrengthTimerSecond").ToString();
			timerText.text = minuteString + ":" + secondString;
			timerText.gameObject.SetActive(true);
			fullText.gameObject.SetActive(false);
			if (OnTimer != null)
			{
				OnTimer(timerText.text);
			}
			yield return new WaitForSeconds(1);
			StartCoroutine(Timer());
		}
		else
		{
			// At maximum, the countdown is stored as (strengthRecover − 1) minutes plus 60
			// seconds, which the next tick reads as one full period.
			PlayerPrefs.SetInt("StrengthTimerMinute", DataManager.strengthRecover - 1);
			PlayerPrefs.SetInt("StrengthTimerSecond", 60);
			ShowStrength();
			timerText.text = "Full";
			timerText.gameObject.SetActive(false);
			// The full label stays hidden while the unlimited-life icon is showing.
			fullText.gameObject.SetActive(true && !icon[1].activeSelf);
			if (OnTimer != null)
				OnTimer("Full");
			yield return new WaitForSeconds(1);
			StartCoroutine(Timer());
		}
	}
	public void ButtonAdd()
	{
		AudioManager.instance.PlaySound(SoundName.ButtonClick);
		PanelManager.instance.EnterPanel(PanelType.LivesShop);
	}
}
