/*
 * Runs a car shop screen. It loads which of twelve car slots are owned from PlayerPrefs and lets a
 * click on a named car either buy it with moneyManager coins or equip it. It can also sell a
 * random unowned car for a fixed price. Ownership lives in the bought array (1 = owned) and the
 * equipped slot lives in the static CarNum; each change is written to PlayerPrefs at once. After a
 * purchase, PriceActive refreshes labels and reports analytics, Equiped marks and animates the
 * chosen car, CheckUnlockedCarsCount recounts, and fireworkSpawn scrolls snapScrolling to the car
 * and celebrates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class ShopManager : MonoBehaviour, IPointerClickHandler
{

    /// <summary>
    /// Scroller whose selectedPanID and canSearch fireworkSpawn overrides to bring a newly unlocked
    /// car's panel into view.
    /// </summary>
    public snapScrolling snapScrolling;
    /// <summary>
    /// Car entries indexed like bought. Each needs child 1, which is hidden once owned, and child 2
    /// with a Text label, which is shown once owned. Each also needs an Animation component, since
    /// PriceActive, Equiped and EquipedCarAnim use them.
    /// </summary>
    public List<GameObject> CarsInShop;
    /// <summary>
    /// Only its length is used here: it sets the size of bought, and boughtCheck needs that length
    /// to be at least 12.
    /// </summary>
    public Sprite[] carImgs;

    /// <summary>
    /// Index of the equipped car, static so every instance shares it; saved under the "CarNum" key
    /// whenever it changes.
    /// </summary>
    public static int CarNum;
    /// <summary>
    /// Ownership flag per car index, 1 for owned and 0 for not; index 0 is always owned.
    /// </summary>
    public int[] bought;
    /// <summary>
    /// Number of 1s in bought, as counted by CheckUnlockedCarsCount; UnlockRandom reads it to
    /// decide whether to roll again.
    /// </summary>
    int unlockedCars;
    /// <summary>
    /// Prefab for the short-lived message spawned when a purchase cannot be paid for.
    /// </summary>
    public TextMesh moreCoinsText;
    public GameObject firework;
    public MenuUI menuUI;
    /// <summary>
    /// Scroll panel index (0 to 2) holding the car that fireworkSpawn is showing.
    /// </summary>
    int panNum;
    /// <summary>
    /// Shows a firework on the car at CarNum, first scrolling to its panel when needed. The panel
    /// index comes from the name of the car's parent: "Panel" gives 0, "Panel2" gives 1 and
    /// "Panel3" gives 2. Any other parent name leaves panNum as it was.
    /// </summary>
    private void fireworkSpawn()
    {

        if (CarsInShop[CarNum].transform.parent.name == "Panel")
        {
            panNum = 0;
        }
        else if (CarsInShop[CarNum].transform.parent.name == "Panel2")
        {
            panNum = 1;
        }
        else if (CarsInShop[CarNum].transform.parent.name == "Panel3")
        {
            panNum = 2;
        }
        // If the panel is already selected, the firework spawns at once. Otherwise nearest-panel
        // search is paused and the scroller is pointed at the car's panel so it glides there. The
        // firework then spawns one second later, when the coroutine also turns search back on.
        if (panNum == snapScrolling.selectedPanID)
        {
            Instantiate(firework, CarsInShop[CarNum].transform.position, Quaternion.identity);
        }
        else
        {
            snapScrolling.canSearch = false;
            snapScrolling.selectedPanID = panNum;
            StartCoroutine(delayedFireworkSpawn());
        }
    }

    /// <summary>
    /// Rebuilds bought from PlayerPrefs. PlayerPrefs.GetInt returns 0 for a missing key, so a car
    /// with no saved entry counts as not owned.
    /// </summary>
    public void boughtCheck()
    {
        bought = new int[carImgs.Length];
        // The first car has no key: it is owned from the start.
        bought[0] = 1;
        bought[1] = PlayerPrefs.GetInt("bought1");
        bought[2] = PlayerPrefs.GetInt("bought2");
        bought[3] = PlayerPrefs.GetInt("bought3");
        bought[4] = PlayerPrefs.GetInt("bought4");
        bought[5] = PlayerPrefs.GetInt("bought5");
        bought[6] = PlayerPrefs.GetInt("bought6");
        bought[7] = PlayerPrefs.GetInt("bought7");
        bought[8] = PlayerPrefs.GetInt("bought8");
        bought[9] = PlayerPrefs.GetInt("bought9");
        bought[10] = PlayerPrefs.GetInt("bought10");
        bought[11] = PlayerPrefs.GetInt("bought11");
    }
    /// <summary>
    /// For every owned car except index 0, hides child 1 and shows child 2, the label Equiped
    /// writes to. On every call it also sends a GameAnalytics progression Complete event named
    /// "UnlockedCar" plus CarNum, including the call in Start for the car already equipped.
    /// </summary>
    void PriceActive()
    {
        // Starts at 1, so the first car's children stay as set in the scene.
        for (int i = 1; i < bought.Length; i++)
        {
            if (bought[i] == 1)
            {
                CarsInShop[i].transform.GetChild(1).gameObject.SetActive(false);
                CarsInShop[i].transform.GetChild(2).gameObject.SetActive(true);
            }
        }
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "UnlockedCar" + CarNum.ToString());
    }
    /// <summary>
    /// Runs after fireworkSpawn has pointed the scroller at another panel; the one-second wait
    /// gives the content time to slide there. CarNum is read after the wait.
    /// </summary>
    IEnumerator delayedFireworkSpawn()
    {
        yield return new WaitForSeconds(1f);
        Instantiate(firework, CarsInShop[CarNum].transform.position, Quaternion.identity);
        snapScrolling.canSearch = true;
    }
    /// <summary>
    /// Plays the menu sound and sets the label of every owned car to "EQUIP". It then overwrites
    /// the label at CarNum with "EQUIPED" and starts that car's animation. Needs menuUI, which
    /// Start fetches from the main camera.
    /// </summary>
    void Equiped()
    {
        menuUI.menuSource.Play();
        // Unowned cars keep whatever text their child 2 already had.
        for (int i = 0; i < bought.Length; i++)
        {
            if (bought[i] == 1)
            {
                CarsInShop[i].transform.GetChild(2).GetComponent<Text>().text = "EQUIP";
            }
        }
        CarsInShop[CarNum].transform.GetChild(2).GetComponent<Text>().text = "EQUIPED";
        EquipedCarAnim();
    }

    /// <summary>
    /// Recounts owned cars from scratch; for example, bought starting {1,1,0,1} with the rest 0
    /// gives 3.
    /// </summary>
    void CheckUnlockedCarsCount()
    {
        unlockedCars = 0;
        for (int i = 0; i < bought.Length; i++)
        {
            if (bought[i] == 1)
            {
                unlockedCars += 1;
            }
        }
    }

    /// <summary>
    /// Stops every car's animation and resets its scale to 1, so a car stopped mid-animation does
    /// not keep a changed size. It then plays the animation only on the equipped car.
    /// </summary>
    void EquipedCarAnim()
    {
        for (int i = 0; i < CarsInShop.Count; i++)
        {
            CarsInShop[i].GetComponent<Animation>().Stop();
            CarsInShop[i].transform.localScale = new Vector3(1f, 1f, 1f);
        }
        CarsInShop[CarNum].GetComponent<Animation>().Play();
    }
    /// <summary>
    /// R clears all saved data and E adds 1000 coins; both only in a development build.
    /// </summary>
    private void Update()
    {
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
        }
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.E))
        {
            // Only the in-memory coin count changes here; purchase paths save coins under "Coins".
            moneyManager.Coins += 1000;
        }
    }

    /// <summary>
    /// Awake runs before Start, so bought is filled before Start calls PriceActive and Equiped.
    /// </summary>
    private void Awake()
    {
        boughtCheck();
    }
    /// <summary>
    /// GameAnalytics is initialised before PriceActive sends its event, and menuUI is fetched
    /// before Equiped plays its sound. CarNum comes back as 0, the free car, when nothing has been
    /// saved.
    /// </summary>
    void Start()
    {
        GameAnalytics.Initialize();
        menuUI = Camera.main.GetComponent<MenuUI>();
        CarNum = PlayerPrefs.GetInt("CarNum");
        
        PriceActive();
        Equiped();
        CheckUnlockedCarsCount();
    }

    /// <summary>
    /// Picks a car by the name of the object under the pointer; an unlisted name does nothing.
    /// Every branch follows one pattern with its own index and price: indices 1 to 3 cost 50 coins,
    /// 4 to 7 cost 150, and 8 to 11 cost 250. An owned car is just equipped. An unowned car is
    /// bought when coins suffice; otherwise a message appears at the pointer.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        // The first car is free and always owned, so a click only equips it.
        if (eventData.pointerCurrentRaycast.gameObject.name == "RedCar")
        {
            CarNum = 0;
            PlayerPrefs.SetInt("CarNum", CarNum);
            Equiped();
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "GrayCar")
        {
            if (bought[1] == 0)
            {
                // For example, with 60 coins this car is bought, 10 coins remain, and that balance
                // is saved under "Coins".
                if (moneyManager.Coins >= 50)
                {
                    // Coins, CarNum and the ownership flag are all updated and saved before the
                    // refresh chain runs, because PriceActive and Equiped read bought and CarNum.
                    moneyManager.Coins -= 50;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 1;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[1] = 1;
                    PlayerPrefs.SetInt("bought1", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    // eventData.position has no depth, so ScreenToWorldPoint returns a point at
                    // the camera's depth. The next line sets z to 0 to put the text on the scene
                    // plane, and the copy is destroyed after one second.
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);

                }
            }
            else
            {
                // Already owned: only the equipped car changes.
                CarNum = 1;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }


        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "BlueCar")
        {
            if (bought[2] == 0)
            {
                if (moneyManager.Coins >= 50)
                {
                    moneyManager.Coins -= 50;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 2;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[2] = 1;
                    PlayerPrefs.SetInt("bought2", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 2;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "PinkCar")
        {
            if (bought[3] == 0)
            {
                if (moneyManager.Coins >= 50)
                {
                    moneyManager.Coins -= 50;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 3;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[3] = 1;
                    PlayerPrefs.SetInt("bought3", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 3;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "PurpleCar")
        {
            if (bought[4] == 0)
            {
                // Cars at indices 4 to 7 cost 150 coins.
                if (moneyManager.Coins >= 150)
                {
                    moneyManager.Coins -= 150;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 4;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[4] = 1;
                    PlayerPrefs.SetInt("bought4", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 4;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "BlackCar")
        {
            if (bought[5] == 0)
            {
                if (moneyManager.Coins >= 150)
                {
                    moneyManager.Coins -= 150;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 5;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[5] = 1;
                    PlayerPrefs.SetInt("bought5", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 5;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "YellowCar")
        {
            if (bought[6] == 0)
            {
                if (moneyManager.Coins >= 150)
                {
                    moneyManager.Coins -= 150;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 6;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[6] = 1;
                    PlayerPrefs.SetInt("bought6", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 6;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "WhiteCar")
        {
            if (bought[7] == 0)
            {
                if (moneyManager.Coins >= 150)
                {
                    moneyManager.Coins -= 150;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 7;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[7] = 1;
                    PlayerPrefs.SetInt("bought7", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 7;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "RedCar2")
        {
            if (bought[8] == 0)
            {
                // Cars at indices 8 to 11 cost 250 coins.
                if (moneyManager.Coins >= 250)
                {
                    moneyManager.Coins -= 250;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 8;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[8] = 1;
                    PlayerPrefs.SetInt("bought8", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 8;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "GrayCar2")
        {
            if (bought[9] == 0)
            {
                if (moneyManager.Coins >= 250)
                {
                    moneyManager.Coins -= 250;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 9;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[9] = 1;
                    PlayerPrefs.SetInt("bought9", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);
                }
            }
            else
            {
                CarNum = 9;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "RedCar3")
        {
            if (bought[10] == 0)
            {
                if (moneyManager.Coins >= 250)
                {
                    moneyManager.Coins -= 250;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 10;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[10] = 1;
                    PlayerPrefs.SetInt("bought10", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);

                }
            }
            else
            {
                CarNum = 10;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
        else if (eventData.pointerCurrentRaycast.gameObject.name == "OrangeCar")
        {
            if (bought[11] == 0)
            {
                if (moneyManager.Coins >= 250)
                {
                    moneyManager.Coins -= 250;
                    PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                    CarNum = 11;
                    PlayerPrefs.SetInt("CarNum", CarNum);
                    bought[11] = 1;
                    PlayerPrefs.SetInt("bought11", 1);
                    PriceActive();
                    Equiped();
                    CheckUnlockedCarsCount();
                    fireworkSpawn();
                }
                else
                {
                    TextMesh more = Instantiate(moreCoinsText, Camera.main.ScreenToWorldPoint(eventData.position), Quaternion.identity);
                    more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
                    Destroy(more.gameObject, 1);

                }
            }
            else
            {
                CarNum = 11;
                PlayerPrefs.SetInt("CarNum", CarNum);
                Equiped();
            }
        }
    }

    /// <summary>
    /// Sells a random car for 25 coins. Random.Range with int arguments excludes the upper bound,
    /// so the roll covers indices 1 to CarsInShop.Count - 1 and never the free first car; with 12
    /// cars that is 1 to 11.
    /// </summary>
    public void UnlockRandom()
    {
        int newPrice = 25;
        if (moneyManager.Coins >= newPrice)
        {
            int Rnd = Random.Range(1, CarsInShop.Count);
            // An unowned roll is bought like a clicked car, with its PlayerPrefs key picked by
            // index. If the roll hits an owned car while unlockedCars is below CarsInShop.Count,
            // the method calls itself to roll again and checks coins once more. Nothing is charged
            // for the miss.
            if (bought[Rnd] == 0)
            {
                moneyManager.Coins -= newPrice;
                PlayerPrefs.SetInt("Coins", moneyManager.Coins);
                CarNum = Rnd;
                PlayerPrefs.SetInt("CarNum", CarNum);
                bought[Rnd] = 1;
                if (Rnd == 1)
                {
                    PlayerPrefs.SetInt("bought1", 1);
                }
                else if (Rnd == 2)
                {
                    PlayerPrefs.SetInt("bought2", 1);
                }
                else if (Rnd == 3)
                {
                    PlayerPrefs.SetInt("bought3", 1);
                }
                else if (Rnd == 4)
                {
                    PlayerPrefs.SetInt("bought4", 1);
                }
                else if (Rnd == 5)
                {
                    PlayerPrefs.SetInt("bought5", 1);
                }
                else if (Rnd == 6)
                {
                    PlayerPrefs.SetInt("bought6", 1);
                }
                else if (Rnd == 7)
                {
                    PlayerPrefs.SetInt("bought7", 1);
                }
                else if (Rnd == 8)
                {
                    PlayerPrefs.SetInt("bought8", 1);
                }
                else if (Rnd == 9)
                {
                    PlayerPrefs.SetInt("bought9", 1);
                }
                else if(Rnd == 10)
                {
                    PlayerPrefs.SetInt("bought10", 1);
                }
                else if (Rnd == 11)
                {
                    PlayerPrefs.SetInt("bought11", 1);
                }
                // Here the count is updated before PriceActive runs, unlike the click path;
                // neither PriceActive nor Equiped reads unlockedCars.
                CheckUnlockedCarsCount();
                PriceActive();
                Equiped();
                fireworkSpawn();
            }
            else if (unlockedCars < CarsInShop.Count)
            {
                UnlockRandom();
            }
        }
        else
        {
            // Not enough coins: the message appears at the prefab's own position rather than at
            // the pointer, and is removed after one second.
            TextMesh more = Instantiate(moreCoinsText, moreCoinsText.transform.position, Quaternion.identity);
            more.transform.position = new Vector3(more.transform.position.x, more.transform.position.y, 0);
            Destroy(more.gameObject, 1);
        }
    }
}
