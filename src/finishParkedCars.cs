/*
 * Gives each child tagged parkedCar a random sprite from cars at start. Random.Range with int
 * bounds excludes the upper bound, so every index from 0 to cars.Length - 1 can occur.
 */
using System.Collections.Generic;
using UnityEngine;

public class finishParkedCars : MonoBehaviour
{
    public Sprite[] cars;
    public List<GameObject> childCars;
    private void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if(transform.GetChild(i).tag == "parkedCar")
            {
                childCars.Add(transform.GetChild(i).gameObject);
            }
        }

        for (int i = 0; i < childCars.Count; i++)
        {
            childCars[i].GetComponent<SpriteRenderer>().sprite = cars[Random.Range(0, cars.Length)];
        }
    }
}
