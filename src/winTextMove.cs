/*
 * Floats text upward each physics step. The clone named moreCoinsText moves at 3 units per second
 * and draws at sorting order 5; any other object moves at 7 units per second.
 */
using UnityEngine;

public class winTextMove : MonoBehaviour
{
    private void Start()
    {
        if(gameObject.name == "moreCoinsText(Clone)")
        {
            GetComponent<MeshRenderer>().sortingOrder = 5;
        }
    }
    private void FixedUpdate()
    {
        if (gameObject.name == "moreCoinsText(Clone)")
        {
            transform.position += Vector3.up * 3 * Time.fixedDeltaTime;
        }
        else
        {
            transform.position += Vector3.up * 7 * Time.fixedDeltaTime;
        }
    }
}
