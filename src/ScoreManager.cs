/*
 * Scene-level score and kill display. Start reads the level's enemy total from SpawnEnemy and the
 * saved score from PlayerPrefs. ScoreUpdate adds scorePerSlug, displays the new score and saves
 * it; KillCount refreshes the counter and calls StageClear when killCounter equals the total.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public Text killCounterText;

    public static ScoreManager Instance;

    private int score;

    public Text scoreText;

    public int amountInLevel;

    public int killCounter = 0;

    public int scorePerSlug = 100;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // SpawnEnemy sets amountEnemiesInLevel in its Awake, so the value is ready by this Start.
        amountInLevel = SpawnEnemy.Instance.amountEnemiesInLevel;

        killCounterText.text = killCounter + "/" + amountInLevel.ToString();

        score = PlayerPrefs.GetInt("ScorePrefs");

        scoreText.text = PlayerPrefs.GetInt("ScorePrefs").ToString();
    }


    void Update()
    {
    }

    public void KillCount()
    {
        // KillCount does not increment killCounter; callers raise it first, and StageClear fires
        // only on an exact match.
        killCounterText.text = killCounter + "/" + amountInLevel.ToString();

        if (killCounter == amountInLevel)
        {
            GameManager.Instance.StageClear();
        }
    }

    public void ScoreUpdate()
    {
        score += scorePerSlug;

        scoreText.text = score.ToString();

        PlayerPrefs.SetInt("ScorePrefs", score);
        
        PlayerPrefs.Save();
    }
}
