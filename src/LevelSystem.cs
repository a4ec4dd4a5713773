/*
 * Loads the level number and background index from PlayerPrefs at scene start and shows the
 * current and next level. The progress bar fills from Score.progressScore out of
 * spawnTraps.trapsCount. nextLevel saves the incremented level and background before loading the
 * next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GameAnalyticsSDK;
public class LevelSystem : MonoBehaviour
{
    public CarMove carMove;
    public spawnTraps spawnTraps;
    public static int Level;
    public static int bgNum;
    public Text levelText;
    public Text nextLvlText;
    public Image levelProgress;

    private void Awake()
    {
        GameAnalytics.Initialize();

        carMove = GameObject.FindGameObjectWithTag("Player").GetComponent<CarMove>();
        spawnTraps = Camera.main.GetComponent<spawnTraps>(); 
        if (PlayerPrefs.HasKey("Level"))
        {
            Level = PlayerPrefs.GetInt("Level", Level);
        }
        else
        {
            // A first run starts at level 1.
            Level = 1;
        }

        // bgNum defaults to 0 when it has never been saved.
        bgNum = PlayerPrefs.GetInt("bgNum");

        levelText.text = Level.ToString();
        nextLvlText.text = (Level + 1).ToString();
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level" + Level.ToString());
    }
    private void Update()
    {
        // For example, 3 traps passed out of 6 gives a fill of 0.5. Once parking begins, CarMove
        // sets the fill to 1 and this line stops overwriting it.
        if (Score.score!=0 && carMove.moveToPark == false)
        {
            levelProgress.fillAmount = (float)Score.progressScore / (float)spawnTraps.trapsCount;
        }
    }
    public void nextLevel(int sceneNum)
    {
        Level++;
        PlayerPrefs.SetInt("Level", Level);

        bgNum++;
        // bgNum cycles through 0 to 4: from 4 it advances to 5, which wraps to 0.
        if(bgNum > 4)
        {
            bgNum = 0;
        }
        PlayerPrefs.SetInt("bgNum", bgNum);

        SceneManager.LoadScene(sceneNum);
    }
}
