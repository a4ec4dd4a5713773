/*
 * Stacks 499 random trap prefabs above the first trap in Traps: one 3 units above it, then each
 * next one 4 units above the one before.
 */
using System.Collections.Generic;
using UnityEngine;

public class trapsSpawnMix : MonoBehaviour
{
    public GameObject TrapParent;
    public GameObject[] trapPrefabs;
    public List<GameObject> Traps;
    bool left;
    void Start()
    {
            GameObject trap = Instantiate(trapPrefabs[Random.Range(0, trapPrefabs.Length)], new Vector2(0, Traps[Traps.Count - 1].transform.position.y + 3), Quaternion.identity, TrapParent.transform);
            Traps.Add(trap);
        // Traps[i - 1] is the newest trap only when Traps began with exactly one entry.
        for (int i = 2; i < 500; i++)
        {
            trap = Instantiate(trapPrefabs[Random.Range(0, trapPrefabs.Length)], new Vector2(0, Traps[i - 1].transform.position.y + 4), Quaternion.identity, TrapParent.transform);
            Traps.Add(trap);
        }
    }
}
