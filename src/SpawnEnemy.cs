/*
 * Spawns enemies in timed waves and shows wave progress. Awake scales the base wave count by the
 * saved NumberOfLayer value and derives the level's total enemy count, which ScoreManager reads.
 * Every frame while waves remain, the timer counts down from waveDelay and the slider shows the
 * fraction left. When the timer reaches zero, a coroutine spawns amountEnemiesInWave enemies at
 * random spawn points, one every spawnRate seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SpawnEnemy : MonoBehaviour
{
    public Transform[] enemySpawnPointsArray;
    public GameObject[] enemyArray;

    public GameObject[] enemyArrayLeft;

    public float spawnRate = 1.0f;
    public int amountEnemiesInWave = 6;
    public float waveDelay = 10.0f;
    public int waveCount = 1;

    private float nextSpawn;

    public bool waveFull;
    public bool enemySpawned;

    public int amountEnemiesInLevel;   
    private int enemyCount;

    public Text enemyCountText;

    public static SpawnEnemy Instance;

    public Slider waveBar;
    public float waveBarTime;
    private float waveTimer;
    private int currentWave;

    public Text waveCountText;
    private int waveRemains;
    private int waveMulitiply;

    
    private void Awake()
    {
        Instance = this;
        
        if (PlayerPrefs.HasKey("NumberOfLayer"))
        {
            waveMulitiply = PlayerPrefs.GetInt("NumberOfLayer");
        }

        waveCount = waveCount * waveMulitiply;
        waveTimer = waveDelay;
        // Example: 6 enemies per wave, a base waveCount of 1 and a multiplier of 3 give 3 waves
        // and 18 enemies.
        amountEnemiesInLevel = amountEnemiesInWave * waveCount;
        waveRemains = waveCount;
    }

    void Start()
    {
        
    }

    private void Update()
    {
        NextWave();
    }

    public void Spawn(Transform spawnPoint)
    {
        int random = Random.Range(0, enemyArray.Length);
        int randomLeft = Random.Range(0, enemyArrayLeft.Length);

        // Points tagged LeftPointTag draw from enemyArrayLeft and take only the point's position;
        // other points draw from enemyArray and take its rotation as well.
        if (spawnPoint.tag == "LeftPointTag")
        {
            GameObject monster = Instantiate(enemyArrayLeft[randomLeft]);
            monster.transform.position = spawnPoint.position;
        }
        else
        {
            Instantiate(enemyArray[random], spawnPoint.position, spawnPoint.rotation);
        }
        
        // This counts spawned enemies, not kills; kills are tracked in ScoreManager.
        enemyCount++;
        enemyCountText.text = enemyCount.ToString();
    }

    IEnumerator Wave()
    {
        for (int i = 0; i < amountEnemiesInWave; i++)
        {
            int randomSpawnPoint = Random.Range(0, enemySpawnPointsArray.Length);
            Spawn(enemySpawnPointsArray[randomSpawnPoint]);
            yield return new WaitForSeconds(spawnRate);
        }
    }

    void NextWave()
    {
        if (waveRemains >= 1)
        {
            waveTimer = waveTimer - Time.deltaTime;
            // The bar runs from 1 down to 0 as the timer elapses; with 4 s left of 10, it shows
            // 0.4.
            Damage(waveTimer / waveDelay);

            if (waveTimer <= 0)
            {
                // The timer resets at once, so if amountEnemiesInWave times spawnRate exceeds
                // waveDelay, the next wave begins before the previous one finishes spawning.
                StartCoroutine(Wave());
                waveTimer = waveDelay;
                waveRemains--;
                currentWave++;
            }
        }

        // The text is refreshed every frame, including after the last wave has started.
        waveCountText.text = "Wave " + currentWave + " / " + waveCount.ToString(); 
    }

    public void Damage(float value)
    {
        waveBarTime = waveBarTime - value;
        waveBar.value = value;
    }
}
