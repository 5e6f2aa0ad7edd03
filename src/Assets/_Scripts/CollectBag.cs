/*
 * Flies a material icon from a world position into a bag that slides onto its spot, and records
 * the material in GameManager.instance.materialCollect. Each call pushes the bag's close back to
 * 1.2 s after the latest collection.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CollectBag : MonoBehaviour {
    public GameObject bagGo;
    public Transform bagPos;
    public Sprite[] materialSprite;
    public GameObject bagOpen, bagClosed;
    public GameObject materialPrefab;
    public void Collect(Vector3 startPos ,int materialIndex)
    {
        // Index 0 means nothing to collect; indices above 12 become a random 1 to 12, since the
        // int Random.Range excludes 13.
        if (materialIndex == 0)
            return;
        if (materialIndex > 12)
        {
            materialIndex = Random.Range(1, 13);
        }
        // A pending BagClose means the bag is already open, so only the first of a burst of
        // collections replays the opening slide.
        if(!IsInvoking("BagClose"))
            BagOpen();
        CancelInvoke("BagClose");
        Invoke("BagClose", 1.2f);
        GameObject temp = Instantiate(materialPrefab);
        // Material indices are 1-based, so 1 shows materialSprite[0]; the collect list stores the
        // 0-based value.
        temp.GetComponent<Image>().sprite = materialSprite[materialIndex-1];
        temp.GetComponent<Image>().SetNativeSize();
        temp.transform.SetParent(transform);
        temp.transform.localScale = Vector3.one;
        temp.transform.position = startPos;
        temp.transform.DOJump(bagPos.position + new Vector3(0, 1,0), temp.transform.position.y + 10, 1,1).Play();
        temp.transform.DOScale(Vector3.one * 0.25f, 0.5f).Play().SetDelay(0.5f).OnComplete(() => Destroy(temp));
        GameManager.instance.materialCollect.Add(materialIndex-1);
    }

    void BagOpen()
    {
        bagOpen.SetActive(true);
        bagClosed.SetActive(false);
        bagGo.transform.DOKill();
        bagGo.transform.DOMove(bagPos.position, 0.5f).Play().SetEase(Ease.Linear);
    }

    void BagClose()
    {
        bagOpen.SetActive(false);
        bagClosed.SetActive(true);
        bagGo.transform.DOMove(bagPos.position + new Vector3(-15, 0,0), 0.5f).Play().SetDelay(0.5f);
    }

}
