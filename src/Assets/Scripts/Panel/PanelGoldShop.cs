/*
 * Runs the coin shop popup. OnEnter plays a bounce-in scale animation, hides the panel particles
 * and shows them again a second later, starts a looping squash animation on each highlighted
 * button, and fills in the coin amounts, prices and the current gift offer. The gift tier comes
 * from the "IsBigGiftBought" PlayerPrefs value. ShowGoods runs again on every
 * SystemNotify.OnBought event, so the gift row updates after a purchase. OnMove clamps the scroll
 * view between posY and -185, and ShowGoods sets posY.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class PanelGoldShop : PanelBase
{
	//--------------------- Public Parameter -------------------------------

	public GameObject[] buttonAni;
	public GameObject goodsSlot;
	public GameObject gift;
	public Text[] giftToolCountText;
	public Text giftPriceText;
	public Text giftGoldText;
	public ScrollRect scroll;
	public Button giftButton;

	//--------------------- Private Parameter -------------------------------

	float posY=0;
	public Text [] goldValue;
	public Text [] goldPrice;

	public override void GetData()
	{
		base.GetData();

		// ShowGoods is subscribed here and removed in OnDestroy, so it refreshes the gift offer
		// after each purchase notification.
		SystemNotify.OnBought += ShowGoods;
	}

	void OnDestroy()
	{
		SystemNotify.OnBought -= ShowGoods;
	}

	public override void OnEnter()
	{
		SystemPorting.SendStatisticsToAndroid("coins_store_dialog_open");
		SystemPorting.OpenSmall(true);

		if(!isGetData)
		{
			GetData();
		}

		if(canvas == null)
		{
			canvas = GetComponent<CanvasGroup>();
		}

		// Finishing any running tween first lets a reopened panel restart the bounce from a known
		// state.
		panel.DOComplete();

		panel.transform.localScale = Vector3.zero;

		// The bounce grows from 0 to 1.1 in 0.3 s, drops to 0.95, rises to 1.03 and settles at 1,
		// then holds at 1 for a final 0.08 s.
		panel.transform.DOScale(Vector3.one*1.1f,0.3f).SetEase(Ease.InOutCubic).Play().OnComplete(()=>
			{
				panel.transform.DOScale(Vector3.one*0.95f,0.28f).SetEase(Ease.InOutCubic).Play().OnComplete(()=>
					{
						panel.transform.DOScale(Vector3.one*1.03f,0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(()=>
							{
								panel.transform.DOScale(Vector3.one,0.17f).SetEase(Ease.InOutCubic).Play().OnComplete(()=>
									{
										panel.transform.DOScale(Vector3.one,0.08f).SetEase(Ease.InOutCubic).Play().OnComplete(()=>
											{
												return;
											});
									});
							});
					});
			});


		gameObject.SetActive(true);
		// Both coroutines start in the same frame: the first hides the particles at once, and the
		// second shows them after 1 second.
		StartCoroutine(ShowParticle(false,0));
		StartCoroutine(ShowParticle(true,1));

		for(int i=0;i<buttonAni.Length;i++)
		{
			StartCoroutine(ButtonAni(buttonAni[i]));
		}

		ShowGoldValue();
		ShowGoods();
	}

	public void ShowGoods()
	{
		// Clearing the listeners first keeps repeated ShowGoods calls from stacking several Buy
		// handlers on the gift button.
		giftButton.onClick.RemoveAllListeners();

		// Values 0 to 5 pick the current gift tier in the DataManager gift arrays. Any value of 6
		// or more hides the gift row and moves the goods up to fill the space.
		if(PlayerPrefs.GetInt("IsBigGiftBought")<6)
		{
			for(int i=0;i<giftToolCountText.Length;i++)
			{
				giftToolCountText[i].text = "x"+DataManager.giftToolValue[PlayerPrefs.GetInt("IsBigGiftBought")];
			}
			giftGoldText.text = "x"+DataManager.giftGoldValue[PlayerPrefs.GetInt("IsBigGiftBought")];
			giftPriceText.text = "$"+DataManager.giftPrice[PlayerPrefs.GetInt("IsBigGiftBought")];

			scroll.enabled = true;
			gift.SetActive(true);
			goodsSlot.transform.localPosition=new Vector3(0,-130,0);

			// The tier is read again when the button is clicked, and the purchase index is 8 plus
			// that tier. For example, tier 2 buys item 10.
			giftButton.onClick.AddListener(delegate{Buy(8+PlayerPrefs.GetInt("IsBigGiftBought"));});
			posY = 240;
		}
		else
		{
			posY = -70;
			gift.SetActive(false);
			goodsSlot.transform.localPosition=new Vector3(0,140,0);
			scroll.transform.localPosition=new Vector3(0,-185,0);
		}
	}

	/// <summary>
	/// Keeps the scroll view's local y within -185 to posY. With the gift shown, a y of 300 is set
	/// back to 240.
	/// </summary>
	public void OnMove()
	{
		if(scroll.transform.localPosition.y>posY)
		{
			scroll.transform.localPosition=new Vector3(scroll.transform.localPosition.x,posY,scroll.transform.localPosition.z);
		}
		if(scroll.transform.localPosition.y<-185)
		{
			scroll.transform.localPosition=new Vector3(scroll.transform.localPosition.x,-185,scroll.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Label i shows entry i of the matching DataManager array, so each array must hold at least as
	/// many entries as its label array.
	/// </summary>
	public void ShowGoldValue()
	{
		for(int i=0;i<goldValue.Length;i++)
		{
			goldValue[i].text = ""+DataManager.goldShopValue[i];
		}
		for(int i=0;i<goldPrice.Length;i++)
		{
			goldPrice[i].text = "$"+DataManager.goldShopPrice[i];
		}
	}

	IEnumerator ShowParticle(bool show ,float time)
	{
		yield return new WaitForSeconds(time);
		for(int i=0;i<particle.Length;i++)
		{
			particle[i].SetActive(show);
		}
	}

	public void Exit()
	{
		StartCoroutine(ShowParticle(false,0));
		PanelManager.instance.ExitPanel();
	}

	public void Buy(int index)
	{
		AudioManager.instance.PlaySound(SoundName.ButtonClick);
		// In test mode the bought notification is sent directly, so ShowGoods refreshes through
		// OnBought. BuyItem is still called afterwards.
		if(DataManager.isTest)
		{
			GameObject.Find("SystemNotify").GetComponent<SystemNotify>().notifyItemBought(""+index);
		}

		SystemPorting.BuyItem(index); 
		SystemPorting.SendStatisticsToAndroid("coins_store_buy"+index+"_taped");
	}

	/// <summary>
	/// After 1 second, the object squashes with scale 0.08: 1.08×0.96, 0.92×1.04, 1.064×0.96,
	/// 0.936×1.04, and then back to 1.
	/// </summary>
	public IEnumerator ButtonAni(GameObject go)
	{
		yield return new WaitForSeconds(1);
		float scale = 0.08f;

		go.transform.DOScale(new Vector3(1+scale,1-scale/2,1),0.2f).Play().OnComplete(()=>
			{
				go.transform.DOScale(new Vector3(1-scale,1+scale/2,1),0.2f).Play().OnComplete(()=>
					{
						go.transform.DOScale(new Vector3(1+scale*0.8f,1-scale/2,1),0.15f).Play().OnComplete(()=>
							{
								go.transform.DOScale(new Vector3(1-scale*0.8f,1+scale/2,1),0.15f).Play().OnComplete(()=>
									{
										go.transform.DOScale(new Vector3(1,1,1),0.15f).Play().OnComplete(()=>
											{
												return;
											});
									});
							});
					});
			});

		// The coroutine restarts itself 2 seconds after the tweens begin, so the wobble repeats
		// about every 3 seconds.
		yield return new WaitForSeconds(2);
		StartCoroutine(ButtonAni(go));
	}
}
