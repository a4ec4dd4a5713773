/*
 * Holds the static score loaded from PlayerPrefs and the per-scene progress count, which is reset
 * to 0. The score is shown every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public static int score;
    public static int progressScore;

    public Text scoreText;

    void Start()
    {
        progressScore = 0;// this is level progress
        score = PlayerPrefs.GetInt("Score");
    }

    void Update()
    {
        scoreText.text = score.ToString();
    }
}
