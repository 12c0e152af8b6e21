/*
 * Show activates the banner object and fills in its sprite and title; OnAnimEnd deactivates it, so
 * the banner stays hidden until the next Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchieveBanner : MonoBehaviour
{
    [SerializeField] private Image _achievementImage;
    [SerializeField] private Text _achievementText;

    public void Show(Sprite achievementImage, string achieveTitle)
    {
        gameObject.SetActive(true);
        _achievementImage.sprite = achievementImage;
        _achievementText.text = achieveTitle;
    }

    //animation end
    public void OnAnimEnd()
    {
        gameObject.SetActive(false);
    }
}
