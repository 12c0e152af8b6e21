/*
 * Two-step continue offer. Each time the menu is enabled it resets to the first panel; choosing
 * the video ad requests a rewarded video and switches to the second panel, while cancel and
 * continue go to GameMenu's lost-menu and continue handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueMenu : MonoBehaviour
{
    public Button VideoAdButton;
    public Button CancelButton;
    public Button ContinueButton;
    public GameObject FirstPanel;
    public GameObject SecondPanel;
    
    void OnEnable()
    {
        FirstPanel.SetActive(true);
        SecondPanel.SetActive(false);
    }

    private void Start()
    {
        VideoAdButton.onClick.AddListener(OnVideoAd);
        // GameMenu.Instance must already exist when this Start runs, because its methods are bound
        // here only once.
        CancelButton.onClick.AddListener(GameMenu.Instance.ShowLostMenu);
        ContinueButton.onClick.AddListener(GameMenu.Instance.OnContinue);
    }

    private void OnVideoAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowRewardedVideo();
        }

        // The panels switch even when no ads manager is present.
        FirstPanel.SetActive(false);
        SecondPanel.SetActive(true);
	}
}
