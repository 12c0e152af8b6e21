/*
 * Runs the game scene's flow: pausing through Time.timeScale, the death menu and retry respawn,
 * stage-clear progress saved in PlayerPrefs, and loading the next level. NumberOfLayer holds the
 * current level number, read at Awake for the label and raised by NextLevel. AvailableLevel holds
 * the highest unlocked level, which the level menu reads. Retry destroys the player, spawns a new
 * one and raises OnPlayerInstantiate so listeners can find it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour, IShowPromo {

	public delegate void Container();
	public event Container OnPlayerInstantiate;
	public GameObject pausePanel;
	private AudioSource gameMusic;
	public bool pauseActive;

	public static GameManager Instance;
	public GameObject dieMenu;
	public Animator dieMenuAnim;
	public GameObject pauseBtn;

	public GameObject player;
	public Transform playerSpawnPoint;
	private PlayerController playerController;
	public GameObject stageClearPanel;
	public Text levelText;

	private int levelCount;
	private int nextNumberOfLayer;
	private int numberOfLevel;
	private int availableLevel;
	public bool openNewWorld;

	public GameObject colliderOfAppearance;

	public bool retry;

	void Awake()
	{
		Instance = this;

		if (PlayerPrefs.HasKey ("NumberOfLayer")) {
			levelCount = PlayerPrefs.GetInt ("NumberOfLayer");
		}
	}
	
	void Start () {
		gameMusic = GetComponent<AudioSource> ();
		playerController = PlayerController.Instance;
		levelText.text = "Level " + levelCount.ToString (); 
		retry = false;
	}

	void Update(){

		OpenAllLevels ();
	}

	public void Pause()
	{
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowInterstitial ();
		}
		pausePanel.SetActive (true);
		// A timeScale of 0 halts physics and scaled-time updates until UnPause sets it back to 1.
		Time.timeScale = 0;
		gameMusic.Pause ();
		pauseActive = true;
		pauseBtn.SetActive (false);
	}

	public void Back()
	{
		UnPause ();
		pausePanel.SetActive (false);
	}

	public void Restart()
	{
		// Time.timeScale survives scene loads, so UnPause must still reset it after the reload
		// request.
		Application.LoadLevel (Application.loadedLevel);
		UnPause ();
	}

	public void Menu()
	{
		Application.LoadLevel ("Menu");
		Time.timeScale = 1;
		pauseActive = false;
		UnPause ();
	}

	private void UnPause()
	{
		pauseActive = false;
		Time.timeScale = 1;
		gameMusic.UnPause ();
		pauseBtn.SetActive (true);
	}

	public void DieMenuAppear()
	{
		dieMenu.SetActive (true);
		pauseBtn.SetActive (false);
	}

	public void RetryAferDie()
	{
		AdsManager.Instance.ShowRewardedVideo();
		// Setting retry makes PlayerController.Die restart the scene on the next death instead of
		// showing this menu again.
		retry = true;
		playerController = PlayerController.Instance;
		Destroy (playerController.gameObject);
		dieMenuAnim.SetTrigger ("Retry");
		pauseBtn.SetActive (true);
		Instantiate(player, playerSpawnPoint.position, Quaternion.identity);
		Instantiate(colliderOfAppearance, playerSpawnPoint.position, Quaternion.identity);
		// The new player's Awake has already run inside Instantiate, so Instance now points at the
		// spawned copy; Initialize is called directly because its Start has not run yet.
		playerController = PlayerController.Instance;
		if (OnPlayerInstantiate != null) {
			OnPlayerInstantiate ();
		}
		playerController.Initialize ();
		playerController.health = 100;
		playerController.healthBar.size = 100;
		playerController.mana = 100;
		playerController.manaBar.size = 100;
	}

	public void StageClear(){
		if (PromoManager.Instance && !PromoManager.PromoShown) {
			PromoManager.Instance.ShowPromo (this);
			PromoManager.PromoShown = true;
		}
		stageClearPanel.SetActive (true);

		if (PlayerPrefs.HasKey ("NumberOfLayer")) {
			availableLevel = PlayerPrefs.GetInt ("NumberOfLayer");
		}
		// Example: NumberOfLayer 3 gives availableLevel 4, which is saved only if the stored
		// AvailableLevel is 4 or less; with no stored value, the default equals availableLevel, so
		// it is saved.
		availableLevel++;
		
		if (availableLevel >= PlayerPrefs.GetInt("AvailableLevel", availableLevel)) {
			PlayerPrefs.SetInt ("AvailableLevel", availableLevel);
			PlayerPrefs.Save ();
		}
		Debug.Log (availableLevel);
	}

	public void NextLevel()
	{
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowInterstitial();
		}
		if (PlayerPrefs.HasKey ("NumberOfLayer")) {
			nextNumberOfLayer = PlayerPrefs.GetInt ("NumberOfLayer");
		}
		nextNumberOfLayer ++;
		PlayerPrefs.SetInt ("NumberOfLayer", nextNumberOfLayer);
		PlayerPrefs.Save ();
		AnalyticManager.Instance.LevelLoaded (nextNumberOfLayer);
		Application.LoadLevel (Application.loadedLevel);
		stageClearPanel.SetActive (false);
		if (nextNumberOfLayer >= 11) {
			Application.LoadLevel ("Level2");
			openNewWorld = true;
		}
	}

	public void OpenAllLevels()
	{
		if(Input.GetKeyDown(KeyCode.O))
		{
			PlayerPrefs.SetInt ("NumberOfLayer", 20);
			Debug.Log ("OPEN");
		}
	}

	public void OnPromoClosed()
	{

	}
}
