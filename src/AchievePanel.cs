/*
 * Builds the achievement list when it is opened and lets single rows be updated afterwards.
 * Initialize destroys the rows left from an earlier opening, shows the panel, and creates one
 * prefab row per achievement under the base panel, reading each row's reached state from
 * PlayerProfiler. The back button only hides the panel, so its rows remain until the next
 * Initialize replaces them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievePanel : MonoBehaviour
{
    [SerializeField] private Button _backButton;
    [SerializeField] private Transform _basePanel;

    private List<AchieveItem> _achieves = new List<AchieveItem>();

    private void Start()
    {
        _backButton.onClick.AddListener(OnBack);
    }

    private void OnBack()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(int achievesCount, GameObject achievePrefab, Sprite[] images, string[] texts)
    {
        ClearItems();

        gameObject.SetActive(true);

        for (int i = 0; i < achievesCount; i++)
        {
            var newAchieveObject = Instantiate(achievePrefab);
            var newAchieveTransform = newAchieveObject.transform;
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent instead of preserving its world placement.
            newAchieveTransform.SetParent(_basePanel, false);
            var achieveItem = newAchieveObject.GetComponent<AchieveItem>();
            // images and texts must each hold at least achievesCount entries, or indexing throws
            // partway through the build.
            achieveItem.Initialize(images[i], texts[i], PlayerProfiler.GetAchieve(i));
            _achieves.Add(achieveItem);
        }
    }

    /// <summary>
    /// Index matches the achievement index; before Initialize has run there are no rows, and the
    /// list reads the state from PlayerProfiler when it opens.
    /// </summary>
    public void SetAchieveState(int index, bool state)
    {
        if (index < _achieves.Count)
            _achieves[index].SetState(state);
    }

    private void ClearItems()
    {
        foreach (var achieve in _achieves)
        {
            Destroy(achieve.gameObject);
        }
        
        _achieves.Clear();
    }
}
