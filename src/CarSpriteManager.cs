/*
 * Shows the car sprite chosen in the shop, then adds a PolygonCollider2D in Start so that its
 * outline fits that sprite.
 */
using UnityEngine;

public class CarSpriteManager : MonoBehaviour
{
    public Sprite[] carSprites;
    private void Awake()
    {
        GetComponent<SpriteRenderer>().sprite = carSprites[ShopManager.CarNum];
    }

    private void Start()
    {
        gameObject.AddComponent<PolygonCollider2D>();
    }
}
