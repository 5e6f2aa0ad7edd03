using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using System;

public class PanelManager : MonoBehaviour {
	public static PanelManager instance;

	internal Stack<PanelBase> panelStack;

	internal Dictionary<PanelType,PanelBase> panelList;

	private void Awake()
	{
		instance = this;
		panelList = new Dictionary<PanelType, PanelBase> ();
		panelStack = new Stack<PanelBase> ();
		GameObject temp = transform.Find ("/Manager/DataManager").gameObject;
		temp.transform.localScale = Vector3.zero;
	}

	//load the more games list and the big ad once at start
	void Start()
	{
		StartCoroutine (transform.FindChild (PanelType.MoreGame.ToString ()).GetComponent<PanelMoreGame> ().LoadText ());
		StartCoroutine (transform.FindChild (PanelType.Download.ToString ()).GetComponent<PanelDownload> ().LoadUrl ());
	}

	public bool  canEnterPanel = true;
	public void EnterPanel(PanelType panelType)
	{
		if (!canEnterPanel) {
			return;
		}
		canEnterPanel=false;
		this.Invoke ("SetCanEnter", 0.5f);



		SystemPorting.OpenLeft (false);
		SystemPorting.OpenMid (false);
		SystemPorting.OpenSmall (false);
			
		PanelBase panelTemp;

		if (panelList.ContainsKey (panelType)) {
			panelTemp = panelList [panelType];
		} else {
			Transform panel=transform.FindChild(panelType.ToString());
			panel.SetParent (transform);
			panel.localScale = Vector3.one;
			panelTemp=panel.GetComponent<PanelBase>();
		}
		if (!panelList.ContainsKey (panelType)) {
			panelList.Add (panelType, panelTemp);
		}
		panelTemp.transform.SetAsLastSibling ();
		if (panelStack.Count > 0) {
			panelStack.Peek ().OnPause ();
		}
		panelTemp.OnEnter ();
		panelStack.Push (panelTemp);
		if(SceneManager.instance.nowScene==SceneType.Play)
		{
			GameManager.instance.canTouch=false;
		}
	}

	public void EnterPanel(string panelTypeString)
	{
		PanelType panelType=GetPanelType(panelTypeString);
		EnterPanel (panelType);	
	}
	void SetCanEnter()
	{
		canEnterPanel = true;
	}
	PanelType GetPanelType(string panelTypeString)
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);

		switch (panelTypeString) {
         case "Pause":
              return PanelType.Pause;
		case "ToolUnLock":
			return PanelType.ToolUnLock;
		case "ToolShop":
			return PanelType.ToolShop;
		case "Gift":
			          return PanelType.Gift;
		case "GiftBonus":
				  return PanelType.GiftBonus;
		case "LivesShop":
			return PanelType.LivesShop;
		case "Help":
		          return PanelType.Help;
		case "Level":
		          return PanelType.Level;
		case "Rate":
			return PanelType.Rate;
		case "Fail":
		          return PanelType.Fail;
		case "Skin":
		         return PanelType.Skin;
		case "Pass":
		        return PanelType.Pass;		
		case "QuitLevel":
			return PanelType.QuitLevel;
		case "GoldShop":
			return PanelType.GoldShop;
		case "GoldGet":
			return PanelType.GoldGet;
		case "SaleOff":
			return PanelType.SaleOff;
		case "ToolUseTip":
			return PanelType.ToolUseTip;
		case "Language":
			return PanelType.Language;
		case "BonusGet":
			return PanelType.BonusGet;
		case "Food":
			return PanelType.Food;
		case "Fish":
			return PanelType.Fish;
		case "PoolCapacity":
			return PanelType.FarmCapacity;
		case "DailyTask":
			return PanelType.DailyTask;
		case "Achievement":
			return PanelType.Achievement;
		default:
			return PanelType.Pass;
		}
	}

	public void ExitPanel()
	{
		if (!canExitPanel) {
			return;
		}
		SystemPorting.OpenLeft (false);
		SystemPorting.OpenMid (false);
		SystemPorting.OpenSmall (false);

		if (panelStack.Count <= 0) {
			return;
		}
		panelStack.Pop ().OnExit ();
		if (panelStack.Count > 0) {
			panelStack.Peek ().OnResume ();		
		}
		else{
			if(SceneManager.instance.nowScene==SceneType.Play)
			{
				GameManager.instance.canTouch=true;
			}
		}
	}
	bool canExit=true;
	public static bool canExitPanel=true;
	public void OnLoadScene()
	{

		SystemPorting.OpenLeft (false);
		SystemPorting.OpenMid (false);
		SystemPorting.OpenSmall (false);

			while(panelStack.Count>0)
		{
			panelStack.Pop().OnLoadScene();
		}
	}

	void CanExit()
	{
		canExit = true;
	
	}

	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape) && canExit)
        {
        	canExit = false;
        	this.Invoke("CanExit",0.5f);
            if (panelStack.Count > 0)
            {
            	if(panelStack.Peek().GetComponent<PanelRate>()==null)
                {
                	ExitPanel();
                }
            }
            else if(SceneManager.instance.nowScene == SceneType.Main)
			{
				AudioManager.instance.PlaySound(SoundName.ButtonClick);
				EnterPanel(PanelType.Pause);
			}
			else  if(SceneManager.instance.nowScene == SceneType.Level)
			{
				AudioManager.instance.PlaySound(SoundName.ButtonClick);
              	EnterPanel(PanelType.Pause);
			}
			else  if(SceneManager.instance.nowScene == SceneType.Play&&!GameManager.instance.isGameOver)
			{
				AudioManager.instance.PlaySound(SoundName.ButtonClick);
              	EnterPanel(PanelType.Pause);
			}
        }
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
        	EnterPanel(PanelType.BoxBonus);
        }
#endif
	}
}
