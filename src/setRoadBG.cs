/*
 * Sets the first child's sprite to the background that LevelSystem.bgNum selects (0 to 4).
 */
using UnityEngine;

public class setRoadBG : MonoBehaviour
{
    public Sprite[] sprites;
    void Start()
    {
        transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sprites[LevelSystem.bgNum];
    }
}
