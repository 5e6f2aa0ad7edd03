/*
 * Receives a cook request through the static isCook and foodIndex, set before the scene loads; on
 * enable it consumes the flag once and opens the Cooking panel for that dish. The buttons open the
 * menu and bag panels.
 */
using UnityEngine;
using DG.Tweening;


public class CookScene : MonoBehaviour {
    public static bool isCook;
    public static int foodIndex = 0;
    public GameObject heartPrefab;
    public Transform endPos;
    public Vector3[] fallPos;

    void OnEnable()
    {
        if (isCook)
        {
            isCook = false;
            PanelCooking.foodIndex = foodIndex;
            PanelManager.instance.EnterPanel(PanelType.Cooking);
        }
    }

    public void CookMenu()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.CookMenu);
    }

    public void CookBag()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.CookBag);
    }
}
