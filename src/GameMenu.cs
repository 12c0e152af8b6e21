using UnityEngine;

/// <summary>
/// The game scene's menu that the continue menu answers to: cancel shows the lost menu, continue
/// brings the hero back.
/// </summary>
public class GameMenu : MonoBehaviour
{
    public static GameMenu Instance;

    public GameObject lostMenu;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowLostMenu()
    {
        GameManager.Instance.dieMenu.SetActive(false);
        lostMenu.SetActive(true);
    }

    public void OnContinue()
    {
        GameManager.Instance.RetryAferDie();
    }
}
