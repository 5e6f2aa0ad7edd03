/*
 * On start, puts every Renderer in this object and its active children on the chosen sorting layer
 * and order.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour
{
	public string layerName;
	public int sortingOrder;
	
	void Start() 
	{
		SetLayerIndex ();
	}
	
	public void SetLayerIndex()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++) 
		{
			renderers [i].sortingLayerName = layerName;
			renderers [i].sortingOrder = sortingOrder;
		}
	}
}
