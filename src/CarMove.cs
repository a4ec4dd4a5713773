/*
 * Moves the player car each physics step, along carDirection (steered by CarCtrlMix) or along its
 * own up axis. Below each trap it sets moveSpeed from the gap left, so the car slows down and the
 * hold prompt appears. Start derives speed and turnSpeed from LevelSystem.Level and measures the
 * first trap. Once the car passes the last trap, it glides to parkTarget, plays a parking
 * animation and calls CarContact.Finish once. ContinueGameButton requests a rewarded video, and
 * ContinueGameForVideo clears the loss and puts the car 5 units below the trap given by
 * Score.progressScore.
 */
using UnityEngine;
using GameAnalyticsSDK;
using AppodealAds.Unity.Api;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarMove : MonoBehaviour
{
    public GameObject fireworkPrefab;
    public CarContact carContact;
    public CarCtrlMix ctrlMix;
    public LevelSystem levelSystem;
    public GameObject tapAndHold;
    public spawnTraps spawnTraps;
    [SerializeField]
    public float moveSpeed;
    [SerializeField]
    public float turnSpeed;
    public Rigidbody2D rbPlayer;
    public Transform carDirection;
    public bool selfMove;
    public Transform[] wheels;
    public Transform[] wheelTrails;
    public GameObject smokeParticle;
    public bool moveToPark;
    public Transform parkTarget;
    float startDistance;
    float trapHeight;
    /// <summary>
    /// Guards the one-time parking effects, while parked guards the single Finish call.
    /// </summary>
    bool oneTime;
    bool parked;
    /// <summary>
    /// Index of the trap that the slowdown measures; Start sets it to 0 and a continue sets it to
    /// Score.progressScore.
    /// </summary>
    public static int trapNum;
    LayerMask trapLayer;

    public CarAudioManager carAudio;

    public float maxMoveSpeed;
    public float maxTurnSpeed;
    public float speed;
    private void Start()
    {
        GameAnalytics.Initialize();

        carAudio = GetComponent<CarAudioManager>();

        maxMoveSpeed = 5f;
        maxTurnSpeed = 300f;

        // Level 1 gives a speed of 4 and a turnSpeed of 240; each further level adds 0.2 and 12,
        // so both reach their caps of 5 and 300 at level 6.
        speed = Mathf.Clamp(maxMoveSpeed * 0.8f + maxMoveSpeed * 0.04f * (LevelSystem.Level - 1), 0, maxMoveSpeed);
        turnSpeed = Mathf.Clamp(maxTurnSpeed * 0.8f + maxTurnSpeed * 0.04f * (LevelSystem.Level - 1), 0, maxTurnSpeed);
        Debug.Log(speed + " " + turnSpeed);

        parked = false;
        trapNum = 0;
        levelSystem = Camera.main.GetComponent<LevelSystem>();
        spawnTraps = Camera.main.GetComponent<spawnTraps>();
        carContact = GetComponent<CarContact>();
        carDirection = GameObject.Find("carDirection").transform;
        rbPlayer = GetComponent<Rigidbody2D>();

        // wheels is filled by child index, so it needs a slot at every child position that holds a
        // wheel; the trail loop in FixedUpdate uses the same indices.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.tag == "wheel")
            {
                wheels[i] = transform.GetChild(i);
            }
        }

        smokeParticle = GameObject.Find("smokeParticle");
        // The starting distance to the trap and the trap's height set the slowdown in FixedUpdate.
        startDistance = spawnTraps.Traps[trapNum].transform.position.y - transform.position.y;
        trapHeight = spawnTraps.Traps[trapNum].transform.position.y;
        trapLayer = LayerMask.GetMask("Cone");
    }
    private void FixedUpdate()
    {
        // The slowdown applies only while the car is less than one unit past the trap, no speed
        // ramp is running and the game is not lost.
        if (transform.position.y < (spawnTraps.Traps[trapNum].transform.position.y + 1) && CarCtrlMix.moveSpeedUp == false && CarContact.lose == false)
        {
            // moveSpeed = startDistance / x = trapHeight - y + 1, so speed falls with the gap left:
            // at 3 units from the trap it is 4, at the trap it is 1.
            float x = startDistance / (trapHeight - transform.position.y + 1);

            // Within one unit of the trap the prompt appears; outside level 1 the text is set here
            // and the prompt's two child hints are hidden.
            if ((spawnTraps.Traps[trapNum].transform.position.y - transform.position.y) <= 1 && tapAndHold.activeSelf == false)
            {
                if (LevelSystem.Level != 1)
                {
                    tapAndHold.GetComponent<Text>().text = "TAP AND HOLD!";
                    tapAndHold.transform.GetChild(0).gameObject.SetActive(false);
                    tapAndHold.transform.GetChild(1).gameObject.SetActive(false);
                }
                tapAndHold.SetActive(true);
            }
            moveSpeed = startDistance / x;
        }

        // Reaching the last trap's height switches the car to parking, and nothing here switches
        // it back.
        if (transform.position.y >= spawnTraps.Traps[spawnTraps.Traps.Count - 1].transform.position.y)
        {
            moveToPark = true;
        }

        if (moveToPark == true)
        {

            // MoveTowards lands exactly on parkTarget, so the equality tests below become true on
            // arrival.
            transform.position = Vector2.MoveTowards(transform.position, parkTarget.position, moveSpeed * Time.fixedDeltaTime);

            if (transform.position.x == parkTarget.position.x)
            {
                if (transform.position.y == parkTarget.position.y && parked == false)
                {
                    carContact.Finish();
                    Instantiate(fireworkPrefab, 
                                new Vector2(0, Camera.main.transform.position.y + 4), 
                                Quaternion.identity);
                    parked = true;
                }
            }
            // Runs on the first parking step only. The animation is chosen by the finish prefab's
            // clone name, and any other name plays carParking3.
            if (oneTime == false)
            {
                carAudio.carSource.clip = carAudio.clips[1];
                carAudio.carSource.Play();
                levelSystem.levelProgress.fillAmount = 1;
                if (parkTarget.transform.parent.name == "Finish(Clone)")
                {
                    GetComponent<Animation>().Play();
                }
                else if(parkTarget.transform.parent.name == "Finish2(Clone)")
                {
                    GetComponent<Animation>().Play("carParking2");
                }
                else
                {
                    GetComponent<Animation>().Play("carParking3");
                }

                for (int i = 0; i < wheelTrails.Length; i++)
                {
                    wheelTrails[i].GetComponent<ParticleSystem>().Play();
                }
                smokeParticle.GetComponent<ParticleSystem>().Play();
                oneTime = true;
            }
        }
        else if (selfMove == true)
        {
            // With selfMove set, the car drives along its own facing instead of carDirection.
            transform.position += transform.up * moveSpeed * Time.fixedDeltaTime;
        }
        else
        {
            transform.position += carDirection.up * moveSpeed * Time.fixedDeltaTime;
        }

        // The trails copy the wheel positions each step so that they stay under the wheels.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.tag == "wheel")
            {
                wheelTrails[i].position = wheels[i].position;
            }
        }

        if (CarContact.lose)
        {
            // Keeps the car stopped on every step after a loss.
            rbPlayer.velocity = Vector2.zero;
            moveSpeed = 0;
        }
    }

    /// <summary>
    /// In a development build R continues without a video; a key press is read in Update, since
    /// a frame may have no FixedUpdate.
    /// </summary>
    private void Update()
    {
        if (CarContact.lose && Debug.isDebugBuild && Input.GetKeyDown(KeyCode.R))
        {
            ContinueGameForVideo();
        }
    }

    public void ContinueGameButton()
    {
        // rewardNum 0 marks the pending reward as a continue; GameUI uses 2 and MenuUI uses 1.
        AdsManager.rewardNum = 0;
        Appodeal.show(Appodeal.REWARDED_VIDEO);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "ContinueGame");
    }

    public void ContinueGameForVideo()
    {
        carAudio.carSource.Stop();
        Destroy(GameObject.Find("Police(Clone)"));
        // Play resumes from the trap that the progress score has reached.
        trapNum = Score.progressScore;
        carContact.LosePanel.SetActive(false);
        CarContact.lose = false;
        ctrlMix.turn = false;
        CarCtrlMix.moveSpeedUp = false;
        carContact.firstContact = false;
        ctrlMix.angle = 0;
        // The car restarts at 2.5, the same floor that startTurn uses.
        moveSpeed = 2.5f;

        // Abs keeps startDistance positive even if the car has already gone past the trap.
        startDistance = Mathf.Abs(spawnTraps.Traps[trapNum].transform.position.y - transform.position.y);
        trapHeight = spawnTraps.Traps[trapNum].transform.position.y;

        // The car keeps its side of the road; for example, on the right with the trap at y 20, it
        // moves to (1.5, 15).
        if (transform.position.x > 0)
        {
            transform.position = new Vector2(1.5f, 
                                             spawnTraps.Traps[trapNum].transform.position.y - 5);
        }
        else
        {
            transform.position = new Vector2(-1.5f,
                                             spawnTraps.Traps[trapNum].transform.position.y - 5);
        }
        transform.rotation = Quaternion.identity;
        carDirection.rotation = Quaternion.identity;
        for (int i = 0; i < carContact.emergLights.Length; i++)
        {
            carContact.emergLights[i].SetActive(false); 
        }
        // Casts 8 units upward on the Cone layer and removes the first cone hit, if there is one.
        RaycastHit2D hitCone = Physics2D.Raycast(transform.position, Vector2.up, 8, trapLayer);
        Debug.DrawRay(transform.position, Vector2.up * 8, Color.red);
        if(hitCone.collider != null)
        {
            Destroy(hitCone.collider.gameObject);
        }
        tapAndHold.transform.GetChild(0).gameObject.SetActive(false);
        tapAndHold.transform.GetChild(1).gameObject.SetActive(false);
        // Restores the score saved in CarContact.tempScore.
        Score.score = CarContact.tempScore;
    }
}
