/*
 * Shows the farm's animal count over its capacity and keeps it current through
 * DataManager.OnChangeAnimal. Add opens the capacity panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class Capacity : MonoBehaviour
{
    //容量文本
    public Text capacityText;
    private bool ani;
    //Awake
    private void Awake()
    {
        //订阅事件
        DataManager.OnChangeAnimal += ShowCapacity;
    }
    //退订事件
    private void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into a destroyed object.
        DataManager.OnChangeAnimal -= ShowCapacity;
    }
    //Start
    private void Start()
    {
        // Fills the text once so it is right before any change event arrives.
        ShowCapacity();
    }
    //show容量
    private void ShowCapacity()
    {
        capacityText.text = DataManager.GetAnimalAllCount() + "/" + DataManager.GetFarmCapacity();
    }
    //增加容量
    public void Add()
    {
        AudioManager.instance.PlaySound(SoundName.ButtonClick);
        PanelManager.instance.EnterPanel(PanelType.FarmCapacity);
    }
}
