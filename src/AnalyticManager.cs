/*
 * Persistent singleton that forwards named game events to the AppMetrica analytics client. Each
 * method reports one fixed event name; LevelLoaded, ScoreSpent and OnFinish also attach a single
 * numeric parameter under the keys Level, Count and Place.
 */
using System.Collections;
using UnityEngine;

public class AnalyticManager : MonoBehaviour {

    public static AnalyticManager Instance;

    void Awake()
    {
        // Same pattern as the other managers: the first instance survives scene loads and later
        // copies destroy their own objects.
        if (!Instance) { Instance = this; DontDestroyOnLoad(this.gameObject); } else if (Instance != this) Destroy(this.gameObject);
    }

	public void RequestRewardAd()
    {
        AppMetrica.Instance.ReportEvent("RequestRewardAd");
    }


	public void RewardAdShown()
    {
        AppMetrica.Instance.ReportEvent("RewardAdShown");
    }


	public void PromoClick()
    {
        AppMetrica.Instance.ReportEvent("PromoClick");
    }


	public void PromoClose()
    {
        AppMetrica.Instance.ReportEvent("PromoClose");
    }


    public void LevelLoaded(int level)
    {
        // A new Hashtable is built on every call to carry the one parameter; for example,
        // LevelLoaded(3) sends the event "Level loaded" with Level set to 3.
        Hashtable hash = new Hashtable();
        hash.Add("Level", level);
        // Reports group events by their exact name, including case and the space in "Level
        // loaded", so editing any event string here starts a separate event in the reports.
        AppMetrica.Instance.ReportEvent("Level loaded", hash);
    }


    public void VkClick()
    {
        AppMetrica.Instance.ReportEvent("VkClick");
    }


    public void SettingsClick()
    {
        AppMetrica.Instance.ReportEvent("SettingsClick");
    }


    public void ScoreSpent(int score)
    {
        Hashtable hash = new Hashtable();
        hash.Add("Count", score);
        AppMetrica.Instance.ReportEvent("ScoreSpent", hash);
    }

    public void OnStart()
    {
        AppMetrica.Instance.ReportEvent("Start");
    }
    public void OnFinish(int place)
    {
        Hashtable hash = new Hashtable();
        hash.Add("Place", place);
        // Whatever place value the caller passes is sent unchanged; no range is enforced here.
        AppMetrica.Instance.ReportEvent("Finish", hash);
    }
    public void OnRescueClick()
    {
        AppMetrica.Instance.ReportEvent("RescueClick");
    }


    public void CamChanged()
    {
        AppMetrica.Instance.ReportEvent("CamChanged");
    }

    public void Pause() => AppMetrica.Instance.ReportEvent("Pause");
}
