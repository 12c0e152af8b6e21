using UnityEngine;

/// <summary>
/// Keeps each achievement's reached state in PlayerPrefs, one key per index, saved at once.
/// </summary>
public static class PlayerProfiler
{
    public static bool GetAchieve(int index)
    {
        return PlayerPrefs.GetInt("Achieve" + index, 0) == 1;
    }

    public static void SetAchieve(int index)
    {
        PlayerPrefs.SetInt("Achieve" + index, 1);
        PlayerPrefs.Save();
    }
}
