/*
 * Drives the order icon badge. It counts stages that have a cook order and are false for both
 * GetStageStatus and GetOrderStatus, then shows that count, or a pulsing "!" when IsReady finds
 * any such order fully stocked.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class OrderIcon : MonoBehaviour {

	public GameObject slot;
	public Text countText;

	void OnEnable()
	{
		ShowCount ();
	}

	public void EnterOrder()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		PanelManager.instance.EnterPanel (PanelType.Order);
	}

	public void ShowCount()
	{
		// Stops any running pulse and resets the scale, so repeated calls never stack loops or
		// leave the icon enlarged.
		transform.DOKill ();
		transform.localScale = Vector3.one;
		int count = 0;
		bool canCook = false;
		for (int i = 0; i < LevelButtonManager.levelCount; i++) 
		{
			if (DataManager.cookOrder.ContainsKey (i) && !DataManager.GetStageStatus (i) && !DataManager.GetOrderStatus (i)) 
			{
				count++;
				if (IsReady (DataManager.cookOrder [i]))
					canCook = true;
			}
		}
		if (!canCook) 
		{
			slot.SetActive (count != 0);
			countText.text = count.ToString ();
		} else 
		{
			slot.SetActive (true);
			countText.text = "!";
			transform.DOScale (Vector3.one * 1.1f, 0.5f).Play ().SetEase (Ease.Linear).SetLoops (-1, LoopType.Yoyo);
		}
	}

	/// <summary>
	/// Tallies each material the recipe lists, so [A, A, B] gives A:2 and B:1. It fails if
	/// GetMaterialCount is below any tally, and checks only the first six distinct materials.
	/// </summary>
	public bool IsReady(CookMenuType mCookMenuType)
	{
		bool result = true;
		List<CookMaterial> tempMaterial = DataManager.cookFood [mCookMenuType];
		List<CookMaterial> cookMaterialList = new List<CookMaterial> ();
		List<int> cookMaterialCount = new List<int> ();
		for (int i = 0; i < tempMaterial.Count; i++) 
		{
			if (cookMaterialList.Contains (tempMaterial [i])) 
			{
				for (int j = 0; j < cookMaterialList.Count; j++) 
				{
					if(cookMaterialList[j] == tempMaterial [i])
						cookMaterialCount [j]++;
				}
			} 
			else 
			{
				cookMaterialList.Add (tempMaterial [i]);
				cookMaterialCount.Add (1);
			}
		}
		for (int i = 0; i < 6; i++) 
		{
			if (i < cookMaterialCount.Count && DataManager.GetMaterialCount ((int)cookMaterialList [i]) < cookMaterialCount [i])
				result = false;
		}
		return result;
	}
}
