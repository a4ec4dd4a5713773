/*
 * Pause, resume, restart and reward-video buttons for the game scene. Pausing keeps the pause
 * panel's animations at normal speed by slowing time 100000-fold and speeding the three clips up
 * by the same factor. Resuming undoes both and restores the saved time scale.
 */
using UnityEngine;
using GameAnalyticsSDK;
using UnityEngine.SceneManagement;

public class GameUI : MonoBehaviour
{
    public GameObject pausePanel;
    public Animation[] pauseAnims;
    public CarContact carContact;
    private void Start()
    {
        GameAnalytics.Initialize();
    }
    public void PauseGame()
    {
        CarContact.tempTimeScale = Time.timeScale;
        pausePanel.SetActive(true);
        // A time scale of 1 becomes 0.00001 and a clip speed of 1 becomes 100000. The clips
        // therefore still play at an effective speed of 1 while the game barely moves.
        Time.timeScale = Time.timeScale / 100000;
        pauseAnims[0]["gameOverAnim"].speed = pauseAnims[0]["gameOverAnim"].speed * 100000;
        pauseAnims[1]["panCoinsAnim"].speed = pauseAnims[1]["panCoinsAnim"].speed * 100000;
        pauseAnims[2]["scorePanAnim"].speed = pauseAnims[2]["scorePanAnim"].speed * 100000;

    }
    public void ContinueGame()
    {
        pausePanel.SetActive(false);
        // Restores the value saved in PauseGame, so a game that was frozen at 0 stays frozen.
        Time.timeScale = CarContact.tempTimeScale;
        pauseAnims[0]["gameOverAnim"].speed = pauseAnims[0]["gameOverAnim"].speed / 100000;
        pauseAnims[1]["panCoinsAnim"].speed = pauseAnims[1]["panCoinsAnim"].speed / 100000;
        pauseAnims[2]["scorePanAnim"].speed = pauseAnims[2]["scorePanAnim"].speed / 100000;
    }
    public void Restart(int level)
    {
        SceneManager.LoadScene(level);
    }

    public void CollectX2CoinsForVideoButton()
    {
        // rewardNum 2 marks the pending reward as coin doubling.
        AdsManager.rewardNum = 2;
        AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "CollectX2");
    }

    public void CollectX2CoinsForVideo()
    {
        // Adds the coins earned this game once more and saves the new total.
        moneyManager.Coins += carContact.coinInOneGame;
        PlayerPrefs.SetInt("Coins", moneyManager.Coins);
    }
}
