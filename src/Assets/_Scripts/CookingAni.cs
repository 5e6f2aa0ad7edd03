/*
 * Runs one cooking timer whose state lives in PlayerPrefs: CookIndex for the dish,
 * CookDay/Hour/Minute/Second for the start time and CookSecondNeed for its length, with zero
 * meaning idle. ShowPrice starts it, CookingTimer recomputes the remaining seconds from the clock
 * every second, and OnEnterScene resumes it after a scene load. CookDone or a paid FaskCook ends
 * it and opens the food bonus panel, but a finish outside the Cook scene is held in getBonus until
 * the next OnEnterScene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class CookingAni : MonoBehaviour
{
    public GameObject openGo, closeGo;
    public Image foodImage;
    public Sprite[] foodSprite;
    int needTime;
    int timer;
    public Text tiemrText, priceText;
    public Image slider;
    /// <summary>
    /// Set when cooking ends outside the Cook scene so the bonus panel opens on the next
    /// OnEnterScene instead.
    /// </summary>
    bool getBonus = false;
    /// <summary>
    /// Static, so shared by all instances; keeps OnEnterScene from restarting a timer that is
    /// already running.
    /// </summary>
    public static bool isCooking = false;
    public void OnEnterScene()
    {
        if (getBonus)
        {
            getBonus = false;
            PanelBonusGet.toolIndex = PlayerPrefs.GetInt("CookIndex");
            PanelBonusGet.bonusType = BonusType.Food;
            PanelManager.instance.EnterPanel(PanelType.BonusGet);
        }
        else if (PlayerPrefs.GetInt("CookSecondNeed") > 0 && !isCooking)
        {
            // Reached when CookSecondNeed is positive, meaning a cook started earlier has not
            // finished.
            gameObject.SetActive(true);
            isCooking = true;
            gameObject.SetActive(true);
            foodImage.gameObject.SetActive(true);
            foodImage.sprite = foodSprite[PlayerPrefs.GetInt("CookIndex")];
            foodImage.SetNativeSize();
            openGo.gameObject.SetActive(false);
            closeGo.gameObject.SetActive(true);
            slider.DOKill();
            // Remaining equals duration minus elapsed, where elapsed sums day, hour, minute and
            // second differences and negative parts balance out. Example: start 23:59:50, now
            // 00:00:10 next day with PassedDays giving 1: 86400 - 82800 - 3540 - 40 = 20 seconds
            // elapsed.
            timer = PlayerPrefs.GetInt("CookSecondNeed") - (DataManager.PassedDays(PlayerPrefs.GetInt("CookDay")) * 3600 * 24 + (DateTime.Now.Hour - PlayerPrefs.GetInt("CookHour")) * 3600 + (DateTime.Now.Minute - PlayerPrefs.GetInt("CookMinute")) * 60 + (DateTime.Now.Second - PlayerPrefs.GetInt("CookSecond")));
            // Fill is the remaining fraction and drains linearly over the remaining seconds,
            // reaching zero when the cook ends.
            slider.fillAmount = timer * 1.0f / PlayerPrefs.GetInt("CookSecondNeed");
            slider.DOFillAmount(0, timer).SetEase(Ease.Linear).Play();
            // HH:MM:SS, e.g. 3725 seconds shows 01:02:05.
            tiemrText.text = (timer / 3600).ToString("D2") + ":" + (timer % 3600 / 60).ToString("D2") + ":" + (timer % 3600 % 60).ToString("D2");
            priceText.text = DataManager.foodFastPrice[PlayerPrefs.GetInt("CookIndex")].ToString();
            // Zero delay ticks at once, so a cook that expired while away finishes immediately on
            // resume.
            InvokeRepeating("CookingTimer", 0, 1);
        }
    }
    public void CookStart()
    {
        gameObject.SetActive(true);
        foodImage.gameObject.SetActive(false);
        openGo.gameObject.SetActive(true);
        closeGo.gameObject.SetActive(false);
        slider.fillAmount = 1;
    }

    /// <summary>
    /// Only stores the dish and shows the closed state; the countdown itself starts in ShowPrice.
    /// </summary>
    public void Cooking(int index)
    {
        PlayerPrefs.SetInt("CookIndex", index);
        isCooking = true;
        gameObject.SetActive(true);
        foodImage.gameObject.SetActive(true);
        foodImage.sprite = foodSprite[PlayerPrefs.GetInt("CookIndex")];
        foodImage.SetNativeSize();
        openGo.gameObject.SetActive(false);
        closeGo.gameObject.SetActive(true);
    }
    
    public void ShowPrice(int index)
    {
        PlayerPrefs.SetInt("CookIndex", index);
        // Start time and duration go to PlayerPrefs so the countdown survives scene changes and
        // app restarts.
        needTime = DataManager.foodTime[PlayerPrefs.GetInt("CookIndex")];
        timer = DataManager.foodTime[PlayerPrefs.GetInt("CookIndex")];
        PlayerPrefs.SetInt("CookDay", DateTime.Now.DayOfYear);
        PlayerPrefs.SetInt("CookHour", DateTime.Now.Hour);
        PlayerPrefs.SetInt("CookMinute", DateTime.Now.Minute);
        PlayerPrefs.SetInt("CookSecond", DateTime.Now.Second);
        PlayerPrefs.SetInt("CookSecondNeed", needTime);
        slider.DOKill();
        slider.fillAmount = 1;
        slider.DOFillAmount(0, timer).SetEase(Ease.Linear).Play();
        tiemrText.text = (timer / 3600).ToString("D2") + ":" + (timer % 3600 / 60).ToString("D2") + ":" + (timer % 3600 % 60).ToString("D2");
        priceText.text = DataManager.foodFastPrice[PlayerPrefs.GetInt("CookIndex")].ToString();
        InvokeRepeating("CookingTimer", 1, 1);
    }

    void CookingTimer()
    {
        timer = PlayerPrefs.GetInt("CookSecondNeed") - (DataManager.PassedDays(PlayerPrefs.GetInt("CookDay")) * 3600 * 24 + (DateTime.Now.Hour - PlayerPrefs.GetInt("CookHour")) * 3600 + (DateTime.Now.Minute - PlayerPrefs.GetInt("CookMinute")) * 60 + (DateTime.Now.Second - PlayerPrefs.GetInt("CookSecond")));
        // At zero or below the cook ends, and CookDone cancels this repeating call.
        if (timer > 0)
            tiemrText.text = (timer / 3600).ToString("D2") + ":" + (timer % 3600 / 60).ToString("D2") + ":" + (timer % 3600 % 60).ToString("D2");
        else
            CookDone();
    }

    public void CookDone()
    {
        CancelInvoke("CookingTimer");
        // Zeroing CookSecondNeed marks the timer idle so OnEnterScene will not resume it.
        PlayerPrefs.SetInt("CookSecondNeed", 0);
        isCooking = false;
        gameObject.SetActive(false);
        if (SceneManager.instance.nowScene != SceneType.Cook)
            getBonus = true;
        else
        {
            PanelBonusGet.toolIndex = PlayerPrefs.GetInt("CookIndex");
            PanelBonusGet.bonusType = BonusType.Food;
            PanelManager.instance.EnterPanel(PanelType.BonusGet);
        }
    }

    public void FaskCook()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        // The skip price comes from foodFastPrice for the current dish; without enough gold the
        // gold shop opens and the timer keeps running.
        if (DataManager.GetGoldCount() >= DataManager.foodFastPrice[PlayerPrefs.GetInt("CookIndex")])
        {
            CancelInvoke("CookingTimer");
            slider.DOKill();
            slider.fillAmount = 1;
            DataManager.ChangeGoldCount(-DataManager.foodFastPrice[PlayerPrefs.GetInt("CookIndex")]);
            PlayerPrefs.SetInt("CookSecondNeed", 0);
            isCooking = false;
            gameObject.SetActive(false);
            PanelBonusGet.toolIndex = PlayerPrefs.GetInt("CookIndex");
            PanelBonusGet.bonusType = BonusType.Food;
            PanelManager.instance.EnterPanel(PanelType.BonusGet);
        }
        else
        {
            PanelManager.instance.EnterPanel(PanelType.GoldShop);
        }
    }
}
