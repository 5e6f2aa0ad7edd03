/*
 * Runs the fish-tank screen by keeping one list of spawned animal objects for each of seven types,
 * rebuilding those lists on Start from DataManager's saved counts, and handling buying, selling,
 * feeding and collecting. Prices and unlock thresholds sit in parallel seven-entry arrays indexed
 * by type. Unlocks are measured by how many stages from 1 up to levelCount-1 have a false
 * GetStageStatus, a count each menu and purchase method recomputes. Pending reward animals in the
 * static bonus list become real animals in OnEnable when capacity allows. A repeating one-second
 * SetCollet call keeps the collect button in step with animal status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FeedController : MonoBehaviour
{
	public static FeedController instance;
	/// <summary>
	/// Stage counts needed to unlock each food type; BuyFood uses the same index for the food and
	/// the animal list it feeds.
	/// </summary>
	private int[] unlockFoodLevelValue = { 0, 20, 30, 40, 60, 80, 100 };
	public static  int[] animalProducing = { 100, 175, 300, 550, 850, 1250, 1800 };
	/// <summary>
	/// One-based animal type numbers waiting to be spawned; AddAnimalBonus subtracts 1 from each
	/// before using it as an index.
	/// </summary>
	public static List<int> bonus = new List<int>();
	/// <summary>
	/// Gold cost per type; SellAnimal refunds a third with integer division, so type 0 (5 gold)
	/// returns 1.
	/// </summary>
	public static int[] animalPriceValue = { 5, 12, 25, 50, 100, 200, 400 };
	public static int[] unlockAnimalLevelValue = { 0, 20, 30, 40, 60, 80, 100 };
	/// <summary>
	/// Food cost per type, checked against gold times 1000 plus silver but deducted through
	/// ChangeSliverCount.
	/// </summary>
	public static int[] foodPriceValue = { 50, 75, 150, 350, 600, 950, 1450 };
	public Text[] buttonText;
	public GameObject[] button;
	public GameObject[] menuSlot;

	public Image[] animalImage;
	public Sprite[] animalSprite;
	public Text[] animalPrice;
	public GameObject[] animalPriceGo;
	public GameObject[] animalLock;

	public Image[] foodImage;
	public Sprite[] foodSprite;
	public Text[] foodPrice;
	public GameObject[] foodPriceGo;
	public GameObject[] foodLock;

	public GameObject[] animalPrefab;
	/// <summary>
	/// One list per type, created lazily in AddAnimal; types never spawned stay null, so every loop
	/// over it checks for null.
	/// </summary>
	private List<GameObject>[] animalList = new List<GameObject>[7];
	public GameObject collectButton;
	void Awake()
	{
		instance = this;
		// Test mode zeroes all thresholds, so every animal and food slot shows as unlocked; the
		// animal array is static, so the change outlives this instance.
		if (DataManager.isTest)
		{
			unlockAnimalLevelValue = new int[7];
			unlockFoodLevelValue = new int[7];
		}
	}

	void Start()
	{
		// Buttons 0 and 3 belong to the animal tab and 1 and 2 to the food tab; the food tab opens
		// first.
		button [0].SetActive (false);
		button [1].SetActive (true);
		button [2].SetActive (true);
		button [3].SetActive (false);

		ShowFoodMenu ();

		// Adds only the animals beyond those already listed, with 1-based indexes; e.g. list holds
		// 2 and the saved count is 4, so indexes 3 and 4 are spawned.
		for (int i = 0; i < 7; i++) {
			for (int c = animalList [i] == null ? 0 : animalList [i].Count; c < DataManager.GetAniCount (i); c++) {
				AddAnimal (i, c + 1);
			}
		}
		InvokeRepeating ("SetCollet", 0, 1);
	}

	void OnEnable()
	{
		SystemPorting.SendStatisticsToAndroid ("fish_tank_open");
		// Coroutines started by this component end when its object is disabled, so each animal's
		// movement is restarted here and its feed marker hidden.
		for (int i = 0; i < animalList.Length; i++) {
			if (animalList [i] != null) {
				for (int c = 0; c < animalList[i].Count; c++) {
					animalList [i] [c].GetComponent<Animal> ().feedGo.SetActive (false);
					StartCoroutine (animalList [i] [c].GetComponent<Animal> ().MoveAni ());
				}
			}
		}
		AddAnimalBonus ();
	}

	public void AddAnimalBonus()
	{
		// All or nothing: with 9 animals, 2 bonuses and capacity 10, none are added, the list is
		// kept and the capacity panel opens.
		if (DataManager.GetAnimalAllCount () + bonus.Count <= DataManager.GetFarmCapacity ()) {
			for (int i = 0; i < bonus.Count; i++) {
				DataManager.ChangeAniCount (bonus [i] - 1, 1);
				// The count is raised first so the new animal receives the updated count as its
				// 1-based index.
				AddAnimal (bonus [i] - 1, DataManager.GetAniCount (bonus [i] - 1));
			}
			bonus.Clear ();
		} else {
			PanelManager.instance.EnterPanel (PanelType.FarmCapacity);
		}
	}

	public void AnimalButton()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		button [0].SetActive (true);
		button [1].SetActive (false);
		button [2].SetActive (false);
		button [3].SetActive (true);

		ShowAnimalMenu ();
	}

	public void FoodButton()
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		button [0].SetActive (false);
		button [1].SetActive (true);
		button [2].SetActive (true);
		button [3].SetActive (false);

		ShowFoodMenu ();
	}
	public void ShowAnimalMenu()
	{
		menuSlot [0].SetActive (true);
		menuSlot [1].SetActive (false);
		// s counts stages with a false status; a slot unlocks once s reaches its threshold.
		int s = 0;
		for (int i = 1; i < LevelButtonManager.levelCount; i++) {
			if (!DataManager.GetStageStatus(i)) {
				s++;
			}
		}

		for (int i = 0; i < animalImage.Length; i++) {
			animalPrice [i].text = animalPriceValue [i].ToString ();
			// Two sprites per type: the even index when unlocked, the odd one when locked; e.g.
			// locked type 2 uses sprite 5.
			animalImage [i].sprite = animalSprite [i * 2 + (s >= unlockAnimalLevelValue [i] ? 0 : 1)];
			animalLock [i].SetActive (s < unlockAnimalLevelValue [i]);
			animalPriceGo [i].SetActive (s >= unlockAnimalLevelValue [i]);
		}
	}

	public void ShowFoodMenu()
	{
		menuSlot [0].SetActive (false);
		menuSlot [1].SetActive (true);
		int s = 0;
		for (int i = 1; i < LevelButtonManager.levelCount; i++) {
			if (!DataManager.GetStageStatus (i)) {
				s++;
			}
		}

		for (int i = 0; i < foodImage.Length; i++) {
			foodPrice [i].text = foodPriceValue [i].ToString ();
			foodImage [i].sprite = foodSprite [i * 2 + (s >= unlockFoodLevelValue [i] ? 0 : 1)];
			foodLock [i].SetActive (s < unlockFoodLevelValue [i]);
			foodPriceGo [i].SetActive (s >= unlockFoodLevelValue [i]);
		}
	}

	public void BuyAnimal(int animalType)
	{
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		// Gold is checked before capacity, so a player short of both sees the gold shop.
		if (DataManager.GetGoldCount () >= animalPriceValue [animalType]) {
			if (DataManager.GetAnimalAllCount () < DataManager.GetFarmCapacity()) {
				SystemPorting.SendStatisticsToAndroid ("fish_tank_fish" + (animalType + 1) + "_buy_taped");
				DataManager.ChangeGoldCount (-animalPriceValue [animalType]);
				DataManager.ChangeAniCount (animalType, 1);
				AddAnimal (animalType, DataManager.GetAniCount (animalType));
				// The first animal of type 0 gets slot 1 marked not hungry with collectInterval as
				// its timer, before the reset below runs for every purchase.
				if (animalType == 0 && DataManager.GetAniCount (animalType) == 1) {
					DataManager.SetAnimalHungry (0, 1, false);
					DataManager.SetAnimalTime (0, 1, DataManager.collectInterval);
				}
				DataManager.ResetAnimalTime (animalType, DataManager.GetAnimalTime (animalType , DataManager.GetAniCount (animalType)));
			} else {
				PanelManager.instance.EnterPanel (PanelType.FarmCapacity);
			}
		} else {
			PanelManager.instance.EnterPanel (PanelType.GoldShop);
		}
	}

	public void AddAnimal(int animalType,int animalIndex)
	{
		GameObject animal = Instantiate (animalPrefab [animalType]);
		animal.transform.SetParent(this.transform.FindChild("Farm"));
		animal.transform.localScale = Vector3.one;
		animal.transform.localPosition = new Vector3 (Random.Range (-180, 260), Random.Range (-260, 160), 0);
		animal.GetComponent<Animal> ().SetAnimal (animalType, animalIndex);
		if (animalList[animalType] == null) {
			animalList[animalType] = new List<GameObject> ();
		}
		animalList[animalType].Add (animal);
		animal.SetActive (true);
	}

	public void SellAnimal(int animalType)
	{
		AudioManager.instance.PlaySound (SoundName.GoldCollcet);
		DataManager.ChangeGoldCount (animalPriceValue [animalType] / 3);
		DataManager.ChangeAniCount (animalType, -1);
		// Marks the last slot (1-based index equal to the count before removal) hungry, then
		// destroys the most recently spawned object; a null or empty list for this type would
		// throw.
		DataManager.SetAnimalHungry (animalType, animalList [animalType].Count,true);
		GameObject go = animalList [animalType] [animalList [animalType].Count - 1];
		animalList[animalType].Remove (go);
		Destroy (go);
	}

	public void BuyFood(int foodType)
	{
		int levelCount = 0;
		for (int i = 1; i < LevelButtonManager.levelCount; i++) {
			if (!DataManager.GetStageStatus(i)) {
				levelCount++;
			}
		}
		bool can = false;
		Animal animalTarget = null;
		// If several animals are hungry, the last one in the list is fed, because the loop keeps
		// overwriting animalTarget.
		if (animalList [foodType] != null) {
			for (int i = 0; i < animalList [foodType].Count; i++) {
				if (animalList [foodType] [i].GetComponent<Animal> ().GetAnimalStatus () == AnimalStatus.Hungry) {
					can = true;
					animalTarget = animalList [foodType] [i].GetComponent<Animal> ();
				}
			}
		}

		// A locked food or no hungry animal of that type does nothing, not even the click sound.
		if (levelCount >= unlockFoodLevelValue [foodType] &&  can) {
			AudioManager.instance.PlaySound (SoundName.ButtonClick);
			if (DataManager.GetGoldCount () * 1000 + DataManager.GetSliverCount () >= foodPriceValue [foodType]) {
				SystemPorting.SendStatisticsToAndroid ("fish_tank_food" + (foodType + 1) + "_taped");
				DataManager.ChangeSliverCount (-foodPriceValue [foodType]);
				animalTarget.Feed ();
				// Running total of feedings kept in PlayerPrefs.
				PlayerPrefs.SetInt ("FeedFish", PlayerPrefs.GetInt ("FeedFish") + 1);
			} else {
				PanelManager.instance.EnterPanel (PanelType.GoldShop);
			}
		}
	}

	public void SetCollet()
	{
		bool can = false;
		for (int i = 0; i < animalList.Length; i++) {
			if (animalList [i] != null) {
				for (int c = 0; c < animalList[i].Count; c++) {
					if (animalList [i] [c].GetComponent<Animal> ().GetAnimalStatus ()
					    == AnimalStatus.Collect) {
						can = true;
						// Leaves only the inner loop; the outer loop continues but can only keep
						// the result true.
						break;
					}
				}
			}
		}
		collectButton.SetActive (can);
	}

	public void Collect()
	{
		SystemPorting.SendStatisticsToAndroid ("fish_tank_collect_taped");
		AudioManager.instance.PlaySound (SoundName.ButtonClick);
		for (int i = 0; i < animalList.Length; i++) {
			if (animalList [i] != null) {
				for (int c = 0; c < animalList[i].Count; c++) {
					if (animalList [i] [c].GetComponent<Animal> ().GetAnimalStatus () == AnimalStatus.Collect) {
						animalList [i] [c].GetComponent<Animal> ().Collect ();
					}
				}
			}
		}
	}

	public void ShowAnimalPanel(int type)
	{
		int levelCount = 0;
		for (int i = 1; i < LevelButtonManager.levelCount; i++) {
			if (!DataManager.GetStageStatus(i)) {
				levelCount++;
			}
		}
		// Locked types are ignored; unlocked ones hand the type to PanelAnimal through its static
		// field before the panel opens.
		if (levelCount >= unlockAnimalLevelValue [type]) {
			AudioManager.instance.PlaySound (SoundName.ButtonClick);
			PanelAnimal.animalType = type;
			PanelManager.instance.EnterPanel (PanelType.Animal);
		}
	}
}
