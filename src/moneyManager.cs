/*
 * Loads the static coin count from PlayerPrefs (0 if never saved) and shows it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class moneyManager : MonoBehaviour
{
    public Text coinsText;

    public static int Coins;
    private void Awake()
    {
        Coins = PlayerPrefs.GetInt("Coins");
    }
    private void Update()
    {
        coinsText.text = Coins.ToString();
    }
}
