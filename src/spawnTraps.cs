/*
 * Builds a level as a vertical column of traps. Starting from the trap already in Traps, it stacks
 * randomly chosen trap prefabs 5 units apart and adds coins and side objects whose odds grow with
 * LevelSystem.Level. It then places a finish above the last trap and hands it to the camera and
 * the player's CarMove as their target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class spawnTraps : MonoBehaviour
{
    public GameObject[] additionalObjects;
    public Sprite[] finishChildSprite;
    public GameObject coinPrefab;
    public GameObject[] finishPrefab;
    public GameObject TrapParent;
    public GameObject[] trapPrefabs;
    public List<GameObject> Traps;
    bool left;
    public int trapsCount;
    public CarMove carMove;

    void Start()
    {
        carMove = GameObject.FindGameObjectWithTag("Player").GetComponent<CarMove>();
        // Trap total including the starting one, 3 plus the level, capped at 20; for example,
        // level 2 gives 5, so the loop adds traps at i = 1 to 4.
        trapsCount = Mathf.Clamp(3 + LevelSystem.Level,0, 20);
        for (int i = 1; i < trapsCount; i++)
        {
            // Each trap sits 5 units above the previous one, so Traps must hold one starting trap
            // before Start.
            GameObject trap = Instantiate(trapPrefabs[Random.Range(0, trapPrefabs.Length)], new Vector2(0, Traps[i - 1].transform.position.y + 5), Quaternion.identity, TrapParent.transform);
            Traps.Add(trap);
            // The last trap gets no coin or side objects.
            if (i < trapsCount - 1)
            {
                // The range is 0 to 100 inclusive, so a coin appears for 50 of the 101 values.
                int rnd = Random.Range(0, 101);
                if (rnd > 50)
                {
                    Instantiate(coinPrefab, trap.transform.position + new Vector3(0, 2, 0), Quaternion.identity);
                }
                if (LevelSystem.Level != 1)
                {
                    int randCoins = Random.Range(0, 101);
                    // The side-object chance grows with level: level 2 gives 50, so 51 of 101
                    // values pass, and level 4 and above reaches 100, so it is certain. Level 1
                    // skips this block.
                    float maxCoins = Mathf.Clamp(LevelSystem.Level * 25f, 1f, 100f);
                    if (randCoins <= maxCoins)
                    {
                        // The pair sits 2.7 units above the trap, one 1.3 units to the left and
                        // one 1.3 units to the right.
                        GameObject additionalFirstObj = Instantiate(additionalObjects[Random.Range(0, additionalObjects.Length)], Traps[i].transform.position - new Vector3(1.3f, -2.7f, 0), Quaternion.identity, TrapParent.transform);
                        GameObject additionalSecondObj = Instantiate(additionalObjects[Random.Range(0, additionalObjects.Length)], Traps[i].transform.position + new Vector3(1.3f, +2.7f, 0), Quaternion.identity, TrapParent.transform);
                        // Side objects that are not coins lose their first child.
                        if (additionalFirstObj.tag != "Coin")
                        {
                            Destroy(additionalFirstObj.transform.GetChild(0).gameObject);
                        }
                        if (additionalSecondObj.tag != "Coin")
                        {
                            Destroy(additionalSecondObj.transform.GetChild(0).gameObject);
                        }
                        // On odd steps the left object is lowered by 1.3 if it is a coin; on even
                        // steps the right one is.
                        if (i % 2 != 0)
                        {
                            if (additionalFirstObj.tag == "Coin")
                            {
                                additionalFirstObj.transform.position -= new Vector3(0, 1.3f, 0);
                            }
                        }
                        else
                        {
                            if (additionalSecondObj.tag == "Coin")
                            {
                                additionalSecondObj.transform.position -= new Vector3(0, 1.3f, 0);
                            }
                        }
                    }
                }
            }
        }
        // The finish goes 10 units above the last trap. Its last child takes the sprite for
        // LevelSystem.bgNum and flips opposite to the last trap, and its child 1 becomes the car's
        // park target.
        GameObject finishObj = Instantiate(finishPrefab[Random.Range(0, finishPrefab.Length)], Traps[Traps.Count - 1].transform.position + new Vector3(0, 10, 0), Quaternion.identity);
        Camera.main.GetComponent<CameraMove>().finishPos = finishObj.transform;
        finishObj.transform.GetChild(finishObj.transform.childCount - 1).GetComponent<SpriteRenderer>().sprite = finishChildSprite[LevelSystem.bgNum];
        finishObj.transform.GetChild(finishObj.transform.childCount - 1).GetComponent<SpriteRenderer>().flipY = !Traps[Traps.Count - 1].GetComponent<SpriteRenderer>().flipY;
        carMove.parkTarget = finishObj.transform.GetChild(1);
    }
}
