/*
 * Stacks Level + 2 random road segments 12.77 units apart, starting at y 12.77. Every other
 * segment is flipped vertically along with its first two children.
 */
using System.Collections.Generic;
using UnityEngine;

public class roadSpawn : MonoBehaviour
{
    public GameObject RoadParent;
    public GameObject[] roadPrefabs;
    public List<GameObject> Roads;
    int roadsCount;
    void Start()
    {
        // Level 1 gives 4, so after the first segment at 12.77 the loop adds segments for i = 2
        // and 3, at 25.54 and 38.31.
        roadsCount = 3 + LevelSystem.Level;
        GameObject road = Instantiate(roadPrefabs[Random.Range(0, roadPrefabs.Length)],
                                     new Vector2(0, 12.77f),
                                     Quaternion.identity, RoadParent.transform);
        road.GetComponent<SpriteRenderer>().flipY = true;
        road.transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
        road.transform.GetChild(1).GetComponent<SpriteRenderer>().flipY = true;
        Roads.Add(road);

        // At i = 2, Roads[i - 1] reads index 1, so the list must already hold an entry before the
        // segment added above.
        for (int i = 2; i < roadsCount; i++)
        {
            road = Instantiate(roadPrefabs[Random.Range(0, roadPrefabs.Length)],
                               new Vector2(0, Roads[i - 1].transform.position.y + 12.77f),
                               Quaternion.identity, RoadParent.transform);
            // The first segment and every odd i are flipped, so flipped and plain segments
            // alternate.
            if (i % 2 != 0)
            {
                road.GetComponent<SpriteRenderer>().flipY = true;
                road.transform.GetChild(0).GetComponent<SpriteRenderer>().flipY = true;
                road.transform.GetChild(1).GetComponent<SpriteRenderer>().flipY = true;
            }
            Roads.Add(road);
        }
    }
}
