/*
 * Police car that first lines up with the player's x position. It then drives at 5 units per
 * second to a point 2 units above where the player was at spawn, while flashing its first two
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceCtrl : MonoBehaviour
{
    public Vector2 targetPos;
    public Transform PlayerCar;
    public GameObject[] lights;
    private void Start()
    {
        // One slot per child; the flashing needs at least two children.
        lights = new GameObject[transform.childCount];

        PlayerCar = GameObject.FindGameObjectWithTag("Player").transform;
        // The target is fixed at spawn, and later player movement does not change it.
        targetPos = PlayerCar.position;
        targetPos.y += 2;
        transform.position = new Vector2(targetPos.x, transform.position.y);
        for (int i = 0; i < transform.childCount; i++)
        {
            lights[i] = transform.GetChild(i).gameObject;
        }
        StartCoroutine(lightsActive());
    }
    private void Update()
    {
        transform.position = Vector2.MoveTowards(transform.position, targetPos, 5 * Time.deltaTime);
    }

    IEnumerator lightsActive()
    {
        // The two lights toggle in turn every 0.1 s for as long as the object lives.
        while (true)
        {
            lights[0].SetActive(!lights[0].activeSelf);
            yield return new WaitForSeconds(0.1f);
            lights[1].SetActive(!lights[1].activeSelf);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
