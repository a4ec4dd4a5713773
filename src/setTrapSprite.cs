/*
 * Matches the trap sprite to LevelSystem.bgNum, then adds a PolygonCollider2D so that the collider
 * follows that sprite.
 */
using UnityEngine;

public class setTrapSprite : MonoBehaviour
{
    public Sprite[] sprites;
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = sprites[LevelSystem.bgNum];
        gameObject.AddComponent<PolygonCollider2D>();

    }
}
