/*
 * Handles the player car's contacts during a run. A cone hit outside parking starts the Lose
 * coroutine: crash sound, sparks, flashing lights, a police car, a score reset, sometimes an
 * interstitial, and then the lose panel. Coin triggers add to the run and the saved total. Leaving
 * a score trigger raises the score and spawns a praise word. Finish fills the win texts and shows
 * the win panel after a delay. Update shows the rewarded-video buttons only while a video is
 * loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using AppodealAds.Unity.Api;

public class CarContact : MonoBehaviour {

    public GameObject collectX2Button;
    public GameObject continueBut;
    public CarAudioManager carAudio;
    /// <summary>
    /// Static. Set true on the first cone crash and false again in Start. The emergency-light loop
    /// runs only while it is true.
    /// </summary>
    public static bool lose;
    public CarMove carMove;
    public GameObject PolicePrefab;
    public GameObject LosePanel;
    public GameObject winPanel;
    public GameObject[] emergLights;
    public GameObject sparkParticle;
    string[] textsWin = new string[] { "PERFECT", "NICE", "SUPER", "EXCELLENT", "GREAT", "GOOD", "AWESOME", "SWEET", "BEAUTIFUL", "COOL", "FINE", "FANTASTIC" };
    float speedUpd;
    public Text speedUpdText;
    public Slider slider;
    public bool firstContact;
    public int coinInOneGame;
    public Text coinsInOneGameTextLose;
    public Text coinsInOneGameTextWin;

    public Text scoreLose;
    public Text scoreWin;



    public static float tempTimeScale;
    /// <summary>
    /// Holds the run's score from just before Lose zeroes Score.score.
    /// </summary>
    public static int tempScore;
    public TextMesh winText;
    /// <summary>
    /// These counters are static, so they carry over scene reloads and pace interstitials across
    /// runs.
    /// </summary>
    static int winCount;
    static int loseCount;
    int crashCount;

    // Start is called before the first frame update
    void Start() {
        GameAnalytics.Initialize();

        // crashCount counts crashes in this scene; the continue button is offered only while it is
        // exactly 1, so a run can be continued once.
        crashCount = 0;
        carAudio = GetComponent<CarAudioManager>();
        coinInOneGame = 0;

        firstContact = false;
        speedUpdText.text = slider.minValue.ToString();

        // Time.timeScale is static, so a value left by an earlier scene would carry into this one.
        Time.timeScale = 1;

        lose = false;

        speedUpd = slider.value;
    }
    private void Update()
    {      
        // The x2 button needs a loaded video and at least one coin this run. Once shown, Update
        // does not hide it until no video is loaded.
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
            if (coinInOneGame > 0)
            {
                collectX2Button.SetActive(true);
            }
            if(crashCount == 1)
            {
                continueBut.SetActive(true);
            }
            else
            {
                continueBut.SetActive(false);
            }
        }
        else
        {
            collectX2Button.SetActive(false);
            continueBut.SetActive(false);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Cone")
        {
            // Cones hit while moveToPark is true are ignored.
            if (!carMove.moveToPark)
            {
                lose = true;
                if (SettingsSound.vibrate == 1)
                {
                    Handheld.Vibrate();
                }
                carAudio.carSource.clip = carAudio.clips[0];
                carAudio.carSource.Play();

                Vector2 pos = collision.contacts[0].point;
                Instantiate(sparkParticle, pos, Quaternion.identity);
                // firstContact keeps repeated cone hits from counting, from showing the score that
                // Lose has zeroed, or from starting Lose again after the first crash.
                if (!firstContact)
                {                    
                    coinsInOneGameTextLose.text = coinInOneGame.ToString();
                    scoreLose.text = Score.score.ToString();
                    crashCount++;
                    StartCoroutine(Lose());
                }
            }
        }

    }
    public void Finish()
    {
        coinsInOneGameTextWin.text = coinInOneGame.ToString();
        scoreWin.text = Score.score.ToString();
        StartCoroutine(winPanelActive());
        // The score and coin texts are filled now, and the win panel appears 1.5 seconds later.
        carMove.smokeParticle.GetComponent<ParticleSystem>().Stop();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Coin")
        {
            // Each coin counts for this run and is also saved to the persistent total at once.
            coinInOneGame++;
            moneyManager.Coins += 1;
            PlayerPrefs.SetInt("Coins", moneyManager.Coins);
            Destroy(collision.gameObject);

        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "scoreTrigger")
        {
            // Raises the saved score and progressScore, then shows a praise word above the car.
            Score.score++;
            PlayerPrefs.SetInt("Score", Score.score);
            Score.progressScore++;
            winTextSpawn();
        }
    }
    void winTextSpawn()
    {
        // The word sits 1.2 units above the car at sorting order 105 and is destroyed after 0.7
        // seconds.
        TextMesh _winText = Instantiate(winText, transform.position + new Vector3(0, 1.2f, 0), Quaternion.identity);
        _winText.GetComponent<MeshRenderer>().sortingOrder = 105;
        // Integer Random.Range excludes its maximum, so the index runs from 0 to 11 and any of the
        // 12 words can be chosen.
        _winText.text = textsWin[Random.Range(0, textsWin.Length)];
        Destroy(_winText.gameObject, 0.7f);
    }
    IEnumerator winPanelActive()
    {
        yield return new WaitForSeconds(1.5f);

        // From level 3 on, every third win shows an interstitial: winCount goes 1, 2, then 3,
        // which shows the ad and resets it to 0.
        if(LevelSystem.Level >= 3)
        {
            winCount++;
            if(winCount >= 3)
            {
                winCount = 0;
                Appodeal.show(Appodeal.INTERSTITIAL);
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "INTERSTITIAL");
            }

        }
       


        winPanel.SetActive(true);
    }
    IEnumerator emergencyLights()
    {
        // Both lights flip every 0.25 seconds until lose becomes false, and then the coroutine
        // ends.
        while (lose)
        {
            emergLights[0].SetActive(!emergLights[0].activeSelf);
            emergLights[1].SetActive(!emergLights[1].activeSelf);
            yield return new WaitForSeconds(0.25f);
        }

    }
    public IEnumerator Lose()
    {
        // WaitForSeconds uses scaled time, so timeScale 1 makes the 1.7-second wait take real
        // seconds.
        Time.timeScale = 1;
        firstContact = true;
        StartCoroutine(emergencyLights());
        CarCtrlMix.moveSpeedUp = false;
        carMove.moveSpeed = 0;
        // The police car spawns at the car's x, 6.5 units above the camera, turned 180 degrees
        // about z.
        Instantiate(PolicePrefab, new Vector2(transform.position.x, Camera.main.transform.position.y + 6.5f), Quaternion.Euler(0, 0, 180));

        // The score is copied before it is zeroed and saved, so the run's score is still available
        // afterwards.
        tempScore = Score.score;
        Score.score = 0;
        PlayerPrefs.SetInt("Score", Score.score);

        yield return new WaitForSeconds(1.7f);


        carAudio.carSource.Stop();
        // From level 3 on, every fourth loss shows an interstitial.
        if(LevelSystem.Level >= 3)
        {
            loseCount++;
            if (loseCount >= 4)
            {
                loseCount = 0;
                Appodeal.show(Appodeal.INTERSTITIAL);
                GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "INTERSTITIAL");
            }
        }
        
        LosePanel.SetActive(true);


    }

    /// <summary>
    /// Copies the slider value into speedUpd and its label. Start seeds the label from minValue
    /// instead.
    /// </summary>
    public void Slider()
    {
        speedUpd = slider.value;
        speedUpdText.text = slider.value.ToString();
    }
}
