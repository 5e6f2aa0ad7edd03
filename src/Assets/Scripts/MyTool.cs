/*
 * Static UI helpers. GetCurve returns points along an arc between two positions. ShowNumValue
 * writes an integer's digits into an array of Images and positions them left-aligned,
 * right-aligned, centred, or centred beside an extra image at one end of the array. In the last
 * two modes the digits are laid out as if centred and then shifted together with that extra image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MyTool : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    /// <returns>The curve.</returns>  
    /// <param name="bend">(0 * 1)</param>  
    public static Vector3[] GetCurve(Vector3 startPos, Vector3 endPos, float bend, int smooth, bool isDeasil)
    {
        var centerPos = (startPos + endPos) * 0.5f;
        var direction = endPos - startPos;
        Vector3 offset;
        if (isDeasil)
            offset = new Vector3(direction.y, -direction.x, direction.z) * (1f - bend);
        else
            offset = new Vector3(-direction.y, direction.x, direction.z) * (1f - bend);
        centerPos += offset;
        // Slerp runs between the two endpoints measured from the offset centre, so it sweeps an
        // arc around that centre instead of a straight line.
        var first = startPos - centerPos;
        var last = endPos - centerPos;
        var curve = new Vector3[smooth];
        // The step is i/(smooth-1), so with smooth 3 the samples sit at 0, 0.5 and 1. The first
        // point is startPos and the last is endPos.
        for (int i = 0; i < smooth; i++)
        {
            curve[i] = Vector3.Slerp(first, last, 1f / (smooth - 1) * i) + centerPos;
        }
        return curve;
    }
    public enum ImageStatus
    {
        Mid, Left, Right,LeftImage,RightImage
    }

    /// <summary>
    /// （0、1，1/9，2/9，，，，，，，，9/9）
    /// </summary>
    /// <param name="image">数字组成的Image数组</param>
    /// <param name="sprite">0~9Sprite数组</param>
    /// <param name="numImageWidth">数字图片宽度</param>
    /// <param name="imageWidth">图片宽度</param>
    /// <param name="value">数字值</param>
    public static void ShowNumValue(ImageStatus imageStatus, Image[] image, Sprite[] sprite, float numImageWidth, float imageWidth, int value)
    {
        Image[] images;//除去图片Image[0]的数字数组
        // LeftImage leaves out image[0] and RightImage leaves out the last entry, since those
        // slots are reserved for the accompanying picture. Every other mode uses every Image for
        // digits.
        switch (imageStatus)
        {
            case ImageStatus.LeftImage:
                images = new Image[image.Length - 1];
                for (int i = 0; i < images.Length; i++)
                {
                    images[i] = image[i + 1];
                }
                break;
            case ImageStatus.RightImage:
                images = new Image[image.Length - 1];
                for (int i = 0; i < images.Length; i++)
                {
                    images[i] = image[i];
                }
                break;
            default:
                images = new Image[image.Length];
                for (int i = 0; i < images.Length; i++)
                {
                    images[i] = image[i];
                }
                break;
        }
        switch (imageStatus)
        {
            case ImageStatus.Left:
                for (int i = 0; i < value.ToString().Length; i++)
                {
                    // Takes the i-th digit from the left. For 352 with i=1, 352 % 100 = 52, and 52
                    // / 10 = 5.2, which truncates to 5.
                    images[i].sprite = sprite[(int)(value % Mathf.Pow(10, value.ToString().Length - i) / Mathf.Pow(10, value.ToString().Length - 1 - i))];
                    // The first digit keeps its current x, and each following digit steps one
                    // numImageWidth to the right.
                    images[i].transform.localPosition = new Vector3(images[0].transform.localPosition.x + i * (numImageWidth), 0, 0);
                }
                break;
            case ImageStatus.Right:
                for (int i = 0; i < value.ToString().Length; i++)
                {
                    images[i].sprite = sprite[(int)(value % Mathf.Pow(10, value.ToString().Length - i) / Mathf.Pow(10, value.ToString().Length - 1 - i))];
                    // The digits are anchored so the last one sits at the last digit Image's
                    // current x.
                    images[i].transform.localPosition = new Vector3(images[images.Length - 1].transform.localPosition.x - (value.ToString().Length - 1 - i) * (numImageWidth), 0, 0);
                }
                break;
            default:
                for (int i = 0; i < value.ToString().Length; i++)
                {
                    images[i].sprite = sprite[(int)(value % Mathf.Pow(10, value.ToString().Length - i) / Mathf.Pow(10, value.ToString().Length - 1 - i))];
                    // Centres the digits on x=0. With 3 digits, i=0..2 gives -w, 0 and w.
                    images[i].transform.localPosition = new Vector3((i - value.ToString().Length / 2.0f + 0.5f) * (numImageWidth), 0, 0);
                }
                break;
        }
        switch (imageStatus)//位置偏移
        {
            case ImageStatus.LeftImage:
                // Puts the picture's centre at -(digit count × numImageWidth)/2. The digits,
                // already centred, move right by half the picture's width, so the picture and
                // digits form one centred group.
                image[0].transform.localPosition = new Vector3(imageWidth / 2.0f - (imageWidth + (value.ToString().Length) * numImageWidth) / 2.0f, 0, 0);
                for (int i = 0; i < value.ToString().Length; i++)
                {
                    images[i].transform.localPosition += new Vector3(imageWidth / 2.0f, 0, 0);
                }
                break;
            case ImageStatus.RightImage:
                image[image.Length - 1].transform.localPosition = new Vector3(-imageWidth / 2.0f + (imageWidth + (value.ToString().Length) * numImageWidth) / 2.0f, 0, 0);
                for (int i = 0; i < value.ToString().Length; i++)
                {
                    images[i].transform.localPosition -= new Vector3(imageWidth / 2.0f, 0, 0);
                }
                break;
            default:
                break;
        }
        // Shows only as many digit Images as the number has characters and hides the rest.
        for (int i = 0; i < images.Length; i++)//激活数字
        {
            if (i < value.ToString().Length)
                images[i].gameObject.SetActive(true);
            else
                images[i].gameObject.SetActive(false);
        }
    }

}
