/*
 * Menu scene logic. It creates one persistent AdsManager and keeps the click volume in step with
 * the sound setting. It greys out the get-coins image while no rewarded video is loaded, and it
 * handles the start, shop and coins buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour
{
    public GameObject AdsManagerPrefab;
    public GameObject shopPanel;
    public AudioSource menuSource;
    public Image getCoinsImg;

    private void Start()
    {
        GameAnalytics.Initialize();

        // The clone-name lookup keeps a single AdsManager across returns to the menu, and
        // DontDestroyOnLoad keeps it alive through scene loads.
        if (GameObject.Find("AdsManager(Clone)") == null)
        {
            GameObject ads = Instantiate(AdsManagerPrefab, Vector2.zero, Quaternion.identity);
            DontDestroyOnLoad(ads);
        }

        menuSource = GetComponent<AudioSource>();
        Time.timeScale = 1;
    }
    private void Update()
    {
        // soundVolume is 0 or 1, so the click is either muted or at full volume.
        menuSource.volume = SettingsSound.soundVolume;


        if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
        {
            getCoinsImg.color = new Color32(255, 255, 255, 255);

        }
        else
        {
            getCoinsImg.color = new Color32(200, 200, 200, 255);
        }
        
    }

    public void StartGame(int level)
    {
        SceneManager.LoadScene(level);
        menuSource.Play();
    }
    public void ShopActive()
    {
        shopPanel.SetActive(!shopPanel.activeSelf);
        menuSource.Play();
    }

    public void GetCoinsInShop()
    {
        // rewardNum 1 marks the pending reward as shop coins.
        AdsManager.rewardNum = 1;
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
    }
}
