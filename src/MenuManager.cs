/*
 * Switches the main menu between its first, world and level panels and shows the saved high score.
 * It starts a level by storing its number in NumberOfLayer and loading the Game or Level2 scene.
 * The second world's button becomes interactable once the stored level reaches 10 or Y is pressed,
 * and Delete clears every saved preference. When a promo is pending, StartGame hands control to
 * PromoManager, and OnPromoClosed finishes the panel switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour, IShowPromo
{

    public GameObject playBtn;
    
    public GameObject chooseWorldPanel;

    public GameObject chooseLevelPanel;
    public GameObject chooseLevelPanel2;

    public GameObject firstPanel;

    public Text highScore;
    public GameObject twoWorldImageClose;
    public Sprite twoWorldSprite;
    public GameObject worldTwoPanel;

    private int numberOfLevel;
    public GameObject backBtn;

    // Use this for initialization
    void Start()
    {

        chooseLevelPanel.SetActive(false);
        chooseWorldPanel.SetActive(false);
        chooseLevelPanel2.SetActive(false);
        backBtn.SetActive(false);
        playBtn.SetActive(true);
        firstPanel.SetActive(true);
        highScore.text = PlayerPrefs.GetInt("ScorePrefs").ToString();
        // numberOfLevel is set only here and in Chit, so later changes to the saved value are not
        // seen until the menu starts again.
        numberOfLevel = PlayerPrefs.GetInt("NumberOfLayer");
        OpenNewWorld();
    }

    void Update()
    {
        ClearPrefs();
        OpenNewWorld();
    }

    public void Back()
    {
        firstPanel.SetActive(true);
        chooseWorldPanel.SetActive(false);
        chooseLevelPanel.SetActive(false);
        chooseLevelPanel2.SetActive(false);
        backBtn.SetActive(false);
    }

    public void StartGame()
    {

        if (PromoManager.Instance && !PromoManager.PromoShown)
        {
            PromoManager.Instance.ShowPromo(this);
            // Returning leaves the panels unchanged; OnPromoClosed does the switch once the promo
            // ends, without the interstitial.
            return;
        }

		firstPanel.SetActive(false);
		chooseWorldPanel.SetActive(true);
		backBtn.SetActive(true);
        AdsManager.Instance.ShowInterstitial();
    }

    public void OnPromoClosed()
	{
		firstPanel.SetActive(false);
		chooseWorldPanel.SetActive(true);
		backBtn.SetActive(true);
    }

    public void FirstWorld()
    {
        chooseWorldPanel.SetActive(false);
        chooseLevelPanel.SetActive(true); 
    }

    public void SecondWorld()
    {
        chooseWorldPanel.SetActive(false);
        chooseLevelPanel2.SetActive(true); 
    }

    public void PlayLevel(int level)
    {
        Application.LoadLevel("Game");
        // The game scene's GameManager reads NumberOfLayer in Awake for its level label.
        PlayerPrefs.SetInt("NumberOfLayer", level);
        PlayerPrefs.Save();
        AnalyticManager.Instance.LevelLoaded(level);
    }

    public void PlayWorld2(int level)
    {
        Application.LoadLevel("Level2");
        PlayerPrefs.SetInt("NumberOfLayer", level);
        PlayerPrefs.Save();
        AnalyticManager.Instance.LevelLoaded(level);

    }

    private void ClearPrefs()
    {
        if(Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void OpenNewWorld()
    {
        if(numberOfLevel >= 10 || Input.GetKeyDown(KeyCode.Y))
        {
            Debug.Log("CHANgE");
            worldTwoPanel.GetComponent<Button>().interactable = true;
        }
    }

    public void Chit()
    {
        // Any value of 10 or more unlocks the second world on the next Update through
        // OpenNewWorld.
        numberOfLevel = 11;
    }
}
