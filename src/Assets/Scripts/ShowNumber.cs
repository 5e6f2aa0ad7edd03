/*
 * Draws a non-negative integer with one image per digit. SetValue picks and natively sizes the
 * digit sprites, and then SetPos lays them out in a row with interval gaps, aligned by
 * numAlignmnet.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowNumber : MonoBehaviour
{
	public Image[] numImage;
	public Sprite[] numSprite;
	public float interval;
	public NumAlignmnet numAlignmnet;
	
	public void ShowNumberValue(int value)
	{
		SetValue (value);
		SetPos (value);
	}
	
	void SetValue(int value)
	{
		int length = value.ToString().Length;
		for (int i = 0; i < numImage.Length; i++) 
		{
			numImage[i].gameObject.SetActive(i<length);
			if(i < length)
			{
				// Takes digit i from the left: for 482, length 3 and i=1, 482 % 100 = 82, divided
				// by 10 gives 8.2, cast to 8.
				numImage[i].sprite = numSprite[(int)(value%(Mathf.Pow(10,length-i))/Mathf.Pow(10,length-i-1))];
				numImage[i].SetNativeSize();
			}
		}
	}
	
	void SetPos(int value)
	{
		int length = value.ToString().Length;
		float width = 0;
		// The row width is the gaps between digits plus each digit's width, which SetValue must
		// already have set.
		width += interval * (length-1);
		for (int i = 0; i < length; i++) 
		{
			width += numImage[i].GetComponent<RectTransform>().sizeDelta.x;
		}
		float offset;
		switch (numAlignmnet) 
		{
		case NumAlignmnet.Mid:
			offset = -width / 2f + numImage [0].GetComponent<RectTransform> ().sizeDelta.x / 2f;
			break;
		case NumAlignmnet.Left:
			offset = numImage [0].GetComponent<RectTransform> ().sizeDelta.x / 2f;
			break;
		case NumAlignmnet.Right:
			offset = -width + numImage [0].GetComponent<RectTransform> ().sizeDelta.x / 2f;
			break;
		default:
			offset = -width / 2f + numImage [0].GetComponent<RectTransform> ().sizeDelta.x / 2f;
			break;
		}
		for (int i = 0; i < length; i++) 
		{
			// Each step moves by the gap plus half of both neighbours' widths, so the digit edges
			// sit exactly interval apart.
			offset += i>0 ? interval+(numImage[i-1].GetComponent<RectTransform>().sizeDelta.x + numImage[i].GetComponent<RectTransform>().sizeDelta.x) /2f:0;
			numImage[i].transform.localPosition = new Vector3(offset,0,0);
		}
	}
}
