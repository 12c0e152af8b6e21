/*
 * Persistent singleton that owns the achievement sprites and titles and connects the banner, saved
 * progress and list panel. ShowAchievementBanner displays the banner for one index and marks that
 * achievement reached, saving it through PlayerProfiler and updating the panel row if the panel
 * has been built; ShowAchievePanel rebuilds the whole list.
 */
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
    public static AchievementsManager Instance;

    [SerializeField] private GameObject _achievePrefab;

    [SerializeField] private AchieveBanner _banner;
    [SerializeField] private Sprite[] _achieveImages;
    [SerializeField] private string[] _achieveTexts;
    
    [SerializeField] private AchievePanel _achievePanel;
    public int AchievesCount { get; private set; }

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys its own object, so only
        // the first copy's serialized references are ever used.
        if (!Instance) { Instance = this; DontDestroyOnLoad(this.gameObject); } else if (Instance != this) Destroy(this.gameObject);
    }

    private void Start()
    {
        // The count is taken from the sprite array, so _achieveTexts must be at least as long.
        AchievesCount = _achieveImages.Length;
    }

    public void ShowAchievementBanner(int achieveIndex)
    {
        _banner.Show(_achieveImages[achieveIndex], _achieveTexts[achieveIndex]);

        SetAchieveState(achieveIndex, true);
        
    }

    public void ShowAchievePanel()
    {
        _achievePanel.Initialize(AchievesCount, _achievePrefab, _achieveImages, _achieveTexts);
    }

    private void SetAchieveState(int achieveIndex, bool state)
    {
        PlayerProfiler.SetAchieve(achieveIndex);
        // Updates the row when the panel has been built; otherwise the state is read when it opens.
        _achievePanel.SetAchieveState(achieveIndex, state);
    }
}
