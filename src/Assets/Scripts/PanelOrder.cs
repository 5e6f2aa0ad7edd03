/*
 * Lists the cook orders of every level that has an entry in DataManager.cookOrder and whose stage
 * status is false. Unfinished orders come first, then finished ones. Each order fills a pooled
 * slot, placed 150 units apart inside a scroll rect that is resized to fit. Slots return to the
 * pool 0.5 seconds after exit or scene load. OnEnter cancels a pending return and recycles at
 * once, so old slots are back in the pool before new ones are taken.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelOrder : PanelBase {
    public GameObject slotPrefab;
    public ScrollRect scrollRect;
    private Stack<GameObject> slotStack = new Stack<GameObject>();

    private GameObject[] slot;
    public override void OnEnter()
    {
        base.OnEnter();
        if (IsInvoking("DesSlot"))
        {
            CancelInvoke("DesSlot");
            DesSlot();
        }
        ShowOrder();
        SystemPorting.OpenMid(true);
    }
    void ShowOrder()
    {
        List<CookMenuType> cookTypeList=new List<CookMenuType>();

        List<CookMenuType> undownList=new List<CookMenuType>();
        List<CookMenuType> doneList=new List<CookMenuType>();


        for (int i = 0; i < LevelButtonManager.levelCount; i++)
        {
        	// Levels without an order, or whose stage status is true, are left out.
        	if(DataManager.cookOrder.ContainsKey(i)&&!DataManager.GetStageStatus(i))
        	{
        		if(DataManager.GetOrderStatus(i))
	        	{
	        		doneList.Add(DataManager.cookOrder[i]);
	        	}
	        	else
	        	{
	        		undownList.Add(DataManager.cookOrder[i]);
	        	}
        		
        	}

        }
        cookTypeList.AddRange(undownList);
        // undownCount marks the split. ShowInfo receives true for every index at or past it, which
        // are the finished orders.
        int undownCount=cookTypeList.Count;
        cookTypeList.AddRange(doneList);
        int totalCount=cookTypeList.Count;


        // A height of 660 fits four rows, and each extra row adds 150. Six orders give a height of
        // 960 and a downward shift of 150, which keeps the top edge in place.
        if(totalCount>4)
        {
                scrollRect.GetComponent<RectTransform>().sizeDelta=new Vector2(600,660+(totalCount-4)*150);
                scrollRect.transform.localPosition=new Vector3(0,-(totalCount-4)*150/2f,0);
           
        }
        else
        {
                scrollRect.GetComponent<RectTransform>().sizeDelta=new Vector2(600,660);
                scrollRect.transform.localPosition=Vector3.zero;
        }
       
        slot = new GameObject[totalCount];
        for (int i = 0; i < slot.Length; i++)
        {
            slot[i] = GetSlot();
            slot[i].transform.SetParent(scrollRect.transform);
            slot[i].transform.localScale = Vector3.one;
            // The first slot centres at height/2 - 75. At height 660 the slots sit at 255, 105,
            // -45 and -195.
            slot[i].transform.localPosition = new Vector3(0, scrollRect.GetComponent<RectTransform>().sizeDelta.y/2-75 - 150 * i, 0);
            slot[i].GetComponent<CookOrderSlot>().ShowInfo(cookTypeList[i],i>=undownCount);
            slot[i].SetActive(true);
        }
    }

    public void Exit()
    {
        PanelManager.instance.ExitPanel();
    }

    public override void OnExit()
    {
        base.OnExit();
        this.Invoke("DesSlot", 0.5f);
    }

    public override void OnLoadScene()
    {
        base.OnLoadScene();
        this.Invoke("DesSlot", 0.5f);
    }
    void DesSlot()
    {
        // Returns every slot from the last ShowOrder to the pool.
        for (int i = 0; i < slot.Length; i++)
        {
            RecyclySlot(slot[i]);
        }
    }




    GameObject GetSlot()
    {
        // The pool grows by one fresh, inactive instance whenever it is empty.
        if (slotStack.Count == 0)
        {
            GameObject go = Instantiate(slotPrefab);
            go.SetActive(false);
            slotStack.Push(go);
        }
        return slotStack.Pop();
    }
    void RecyclySlot(GameObject slotTemp)
    {
        slotTemp.SetActive(false);
        slotStack.Push(slotTemp);
    }

}
