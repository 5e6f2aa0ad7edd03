/*
 * Shows the save slot on Initialize and hides it on ResetData.
 */
using UnityEngine;

public class UI_SaveArea : MonoBehaviour
{
    public GameObject saveSlot;

    public void Initialize()
    {
        saveSlot.SetActive(true);
    }

    public void ResetData()
    {
        saveSlot.SetActive(false);
    }
}
