/*
 * Turns screen presses into steering for the player car. A press accepted near the current trap
 * starts two delayed coroutines: one begins the turn after waitTime, the other sets the resting
 * angle after turnTime. While the press lasts, Update rotates the carDirection transform and the
 * car body each frame. Releasing stops both coroutines, and the body swings back to carDirection,
 * which eases toward angle. On level 1 a two-trap tutorial freezes Time.timeScale, fills
 * tutorCircle over a 0.75 s hold and swaps the prompt text, and CarMove pauses its slowdown while
 * the static moveSpeedUp is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CarCtrlMix : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public spawnTraps spawnTraps;
    public Image tutorCircle;
    public CarAudioManager carAudio;
    [SerializeField]
    public float speedMove;
    public GameObject Car;
    public CarMove carMove;
    public Transform carTarget;
    public bool turn;
    /// <summary>
    /// Set on each accepted press from the car's side of the road: true when x &lt;= 0, which
    /// steers carDirection toward -40 degrees.
    /// </summary>
    public static bool turnLeft;
    /// <summary>
    /// Raised by startTurn when the car is slower than carMove.speed; Update then ramps the speed
    /// up and clears the flag once the speed arrives.
    /// </summary>
    public static bool moveSpeedUp;
    public float angle;
    /// <summary>
    /// Handles kept so that OnPointerUp can cancel coroutines that have not fired yet.
    /// </summary>
    Coroutine turnCoroutine;
    Coroutine turnStart;
    /// <summary>
    /// Delay before a press starts turning: 0.3 s at first, then 0.082 s once startTurn runs
    /// outside level 1 or the tutorial ends.
    /// </summary>
    float waitTime;
    /// <summary>
    /// Delay before the resting angle is set; it is reset to 0.3 s outside level 1 and after the
    /// tutorial.
    /// </summary>
    float turnTime;
    bool tutor;
    bool tutTimer;
    bool oneTime;
    float timer;
    /// <summary>
    /// Number of completed tutorial releases; the tutorial branches run only while it is below 2.
    /// </summary>
    int tutorCount = 0;
    /// <summary>
    /// Index into spawnTraps.Traps of the trap that presses and the tutorial wait for; it is
    /// separate from the static CarMove.trapNum.
    /// </summary>
    int trapNum = 0;
    private void Start()
    {
        trapNum = 0;
        tutorCount = 0;
        spawnTraps = Camera.main.GetComponent<spawnTraps>();
        // Only level 1 runs the tutorial.
        if (LevelSystem.Level == 1)
        {
            tutor = true;
        }
        else
        {
            tutor = false;
        }
        timer = 0;
        waitTime = 0.3f;
        turnTime = waitTime;
        turn = false;
        moveSpeedUp = false;
        turnLeft = true;
        carTarget = GameObject.Find("carTarget").transform;
        Car = GameObject.FindGameObjectWithTag("Player");
        carAudio = Car.GetComponent<CarAudioManager>();
        carMove = Car.GetComponent<CarMove>();
    }
    private void Update()
    {
        if (!CarContact.lose)
        {
            // Tutorial hold: the fill reaches 1 after 0.75 s (for example, 0.375 s gives 0.5);
            // time then freezes and the player is told to release.
            if (tutTimer == true && tutor == true)
            {
                timer += Time.deltaTime;
                waitTime -= timer;
                turnTime = waitTime;
                tutorCircle.fillAmount = timer / 0.75f;
                if (timer >= 0.75f)
                {
                    tutTimer = false;
                    tutor = false;
                    timer = 0;
                    Time.timeScale = 0;
                    carMove.tapAndHold.GetComponent<Text>().text = "RELEASE NOW!";
                }
            }

            // After the first tutorial release, time freezes once more when the car reaches the
            // next trap's height; oneTime limits this to a single freeze.
            if (tutorCount == 1)
            {
                if (Car.transform.position.y >= spawnTraps.Traps[trapNum].transform.position.y && oneTime == false)
                {
                    Time.timeScale = 0;
                    carMove.tapAndHold.GetComponent<Text>().text = "TAP AND HOLD!";
                    carMove.tapAndHold.SetActive(true);
                    oneTime = true;
                }
            }

            // While the car parks, CarMove moves it and steering is skipped.
            if (carMove.moveToPark == true)
            {
                return;
            }

            if (turn == true)
            {

                if (turnLeft == true)
                {

                    // carDirection turns toward -40 degrees at speedMove degrees per second. The
                    // body aims 10 degrees past its own angle, so it keeps spinning at up to
                    // carMove.turnSpeed degrees per second for as long as the press lasts.
                    carMove.carDirection.transform.rotation = Quaternion.RotateTowards(carMove.carDirection.transform.rotation, Quaternion.Euler(0f, 0f, -40), speedMove * Time.deltaTime);
                    Car.transform.rotation = Quaternion.RotateTowards(Car.transform.rotation, Quaternion.Euler(0f, 0f, Car.transform.eulerAngles.z - 10f), carMove.turnSpeed * Time.deltaTime);
                }
                else
                {

                    // Mirror of the branch above for a car on the right: carDirection turns toward
                    // +40 and the body spins the other way.
                    carMove.carDirection.transform.rotation = Quaternion.RotateTowards(carMove.carDirection.transform.rotation, Quaternion.Euler(0f, 0f, 40f), speedMove * Time.deltaTime);
                    Car.transform.rotation = Quaternion.RotateTowards(Car.transform.rotation, Quaternion.Euler(0f, 0f, Car.transform.eulerAngles.z + 10f), carMove.turnSpeed * Time.deltaTime);
                }
            }
            else

            {
                // After release the body turns back to carDirection's angle, while carDirection
                // eases toward angle, which the coroutines set to ±30 and a continue resets to 0.
                Car.transform.rotation = Quaternion.RotateTowards(Car.transform.rotation, Quaternion.Euler(0f, 0f, carMove.carDirection.transform.eulerAngles.z), carMove.turnSpeed * Time.deltaTime);
                carMove.carDirection.transform.rotation = Quaternion.RotateTowards(carMove.carDirection.transform.rotation, Quaternion.Euler(0, 0, angle), speedMove * Time.deltaTime);
            }
            if (moveSpeedUp == true && carMove.moveSpeed != carMove.speed)
            {
                // The speed ramps at 1.25 units per second per second; on level 1, going from 2.5
                // to 4 takes 1.2 s. MoveTowards lands exactly on the target, so the equality test
                // below clears the flag.
                carMove.moveSpeed = Mathf.MoveTowards(carMove.moveSpeed, carMove.speed, 1.25f * Time.deltaTime);

                if (carMove.moveSpeed == carMove.speed)
                {
                    moveSpeedUp = false;
                }
            }
        }
    }

    /// <summary>
    /// Runs after turnTime; the -30 it stores is where carDirection settles after release. Outside
    /// level 1 it also restores turnTime to 0.3 s.
    /// </summary>
    IEnumerator AngleRight()
    {
        yield return new WaitForSeconds(turnTime);
        if (LevelSystem.Level != 1 && turnTime != 0.3f)
        {
            turnTime = 0.3f;
        }
        angle = -30;
    }
    /// <summary>
    /// Same as AngleRight but with +30; it is used when the car is on the right half.
    /// </summary>
    IEnumerator AngleLeft()
    {
        yield return new WaitForSeconds(turnTime);
        if (LevelSystem.Level != 1 && turnTime != 0.3f)
        {
            turnTime = 0.3f;
        }
        angle = 30;
    }
    /// <summary>
    /// The turn starts only after waitTime, so a short tap that OnPointerUp cancels never turns the
    /// car.
    /// </summary>
    IEnumerator startTurn()
    {
        yield return new WaitForSeconds(waitTime);
        if (LevelSystem.Level != 1 && waitTime != 0.082f)
        {
            waitTime = 0.082f;
        }
        if (carMove.tapAndHold.activeSelf == true && LevelSystem.Level != 1)
        {
            carMove.tapAndHold.SetActive(false);
        }
        // A car below the target speed is lifted to at least 2.5, and Update then ramps it the
        // rest of the way.
        if (carMove.moveSpeed != carMove.speed)
        {
            if(carMove.moveSpeed < 2.5f)
            {
                carMove.moveSpeed = 2.5f;
            }
            
            moveSpeedUp = true;
        }

        // Turning, the wheel trails and the smoke all begin together.
        turn = true;
        for (int i = 0; i < carMove.wheelTrails.Length; i++)
        {
            carMove.wheelTrails[i].GetComponent<ParticleSystem>().Play();
        }
        carMove.smokeParticle.GetComponent<ParticleSystem>().Play();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!CarContact.lose)
        {
            // A press counts only once the car is within 0.8 units below the current trap's
            // height.
            if (Car.transform.position.y >= (spawnTraps.Traps[trapNum].transform.position.y - 0.8f))
            {
                // A tutorial press unfreezes time and starts the hold timer.
                if (tutorCount < 2 && tutor == true)
                {
                    Time.timeScale = 1;
                    tutTimer = true;
                    carMove.tapAndHold.GetComponent<Text>().text = string.Empty;
                }
                turnStart = StartCoroutine(startTurn());

                // x > 0 takes the +40 branch and AngleLeft (+30); any other x takes -40 and
                // AngleRight (-30).
                if (Car.transform.position.x > 0)
                {
                    turnLeft = false;
                    turnCoroutine = StartCoroutine(AngleLeft());
                }
                else
                {
                    turnLeft = true;
                    turnCoroutine = StartCoroutine(AngleRight());
                }
            }
        }
        else
        {
            // After a loss, a tap resumes a game that was frozen at time scale 0.
            if(Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }           
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Effects stop on release except during parking, which plays them itself.
        if(carMove.moveToPark == false)
        {
            for (int i = 0; i < carMove.wheelTrails.Length; i++)
            {
                carMove.wheelTrails[i].GetComponent<ParticleSystem>().Stop();
            }
            carMove.smokeParticle.GetComponent<ParticleSystem>().Stop();
        }
        if(!CarContact.lose)
        {
            turn = false;
            // OnPointerDown starts both coroutines together, so checking turnStart covers
            // turnCoroutine as well.
            if (turnStart != null)
            {
                StopCoroutine(turnStart);
                StopCoroutine(turnCoroutine);
            }
        }
        if(tutorCount < 2)
        {
            if(tutor == true)
            {
                // Releasing before the 0.75 s hold ends, once past the trap line, freezes time and
                // asks the player to keep holding.
                if (Car.transform.position.y >= spawnTraps.Traps[trapNum].transform.position.y - 0.8f)
                {
                    tutTimer = false;
                    carMove.tapAndHold.GetComponent<Text>().text = "KEEP HOLDING";
                    Time.timeScale = 0;
                }
            }
            else if(carMove.tapAndHold.GetComponent<Text>().text == "RELEASE NOW!")
            {
                // Reached only when the prompt reads RELEASE NOW!; play resumes, the timer resets
                // and the tutorial moves on to the next trap.
                Time.timeScale = 1;
                tutorCircle.fillAmount = 0;
                carMove.tapAndHold.SetActive(false);
                tutor = true;
                tutTimer = false;
                timer = 0;
                tutorCount++;
                trapNum++;
                // After two traps the tutorial ends: the normal delays of 0.082 s and 0.3 s apply
                // and trapNum returns to 0.
                if(trapNum >= 2)
                {
                    if(waitTime != 0.082f)
                    {
                        waitTime = 0.082f;
                    }
                    if(turnTime != 0.3f)
                    {
                        turnTime = 0.3f;
                    }
                    trapNum = 0;
                }
            }
        }
    }
}
