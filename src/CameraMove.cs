/*
 * Keeps the camera 3 units above the Player-tagged car on y, but never past 1.7 below finishPos.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public Transform Car;
    public Transform finishPos;
    void Start()
    {
        Car = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x, Car.position.y + 3, transform.position.z);
        if(transform.position.y > finishPos.position.y - 1.7f)
        {
            // The clamp also takes x from finishPos, and z from finishPos minus 10.
            transform.position = finishPos.position - new Vector3(0, 1.7f, 10);
        }
    }
}
