/*
 * Checks game rules by driving the game through Play's helpers. Each test starts on a fresh
 * PlayerPrefs file, opens a level through menu clicks, sets hero or score state directly, runs
 * typed commands, then checks UI objects, saved prefs or printed output.
 */
using AppodealAds.Unity.Api;
using Xunit;
using static Play;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void ClearingALevelUnlocksTheNextOnAFreshProfileAndNeverLowersTheUnlock()
    {
        Level(1);
        ClearLevel();
        Assert.Equal(2, Pref("AvailableLevel"));
        Run("click ClosePromo", "click Pause", "click Menu", "wait 0.1", "click Play", "click World1");
        Assert.False(Locked("Level2"));
        Assert.True(Locked("Level3"));
        // Level adds AvailableLevel=20 for levels past 1, so clearing level 3 must leave the saved
        // unlock at 20.
        Level(3);
        ClearLevel();
        Assert.Equal(20, Pref("AvailableLevel"));
    }

    [Fact]
    public void ASwordIsThrownAtExactly25ManaAndNotBelow()
    {
        Level(2);
        PlayerController.Instance.mana = 25;
        Run("click Range");
        Assert.Equal(0, Bar("Mana"));
        Assert.NotNull(Find("ThrownSword"));
        // Waits before the second try so a later ThrownSword can only come from it.
        Run("wait 2.1");
        PlayerController.Instance.mana = 24;
        Run("click Range");
        Assert.Null(Find("ThrownSword"));
    }

    [Fact]
    public void TheStageClearsOnlyWhenTheKillCounterReachesTheLevelsTotal()
    {
        Level(1);
        // Five of the level's six kills; ClearLevel below then places just the one slug still
        // needed.
        for (int i = 0; i < 5; i++) Place("Slug", 1.3f, 0.5f);
        Run("click Melee", "wait 0.5");
        Assert.Equal("5/6", Text("KillCounter"));
        Assert.Null(Find("StageClear"));
        ClearLevel();
        Assert.Equal("6/6", Text("KillCounter"));
        Assert.NotNull(Find("StageClear"));
    }

    [Fact]
    public void WithoutARewardedVideoAnInterstitialShowsAndWithoutEitherNothing()
    {
        Level(2);
        Appodeal.initialize("app-key", 1);
        Die();
        var said = Run("click VideoAd");
        Assert.Contains("ad interstitial", said);
        Assert.DoesNotContain("RewardAdShown", said);
        // Level restarts on a new prefs file, so the second ad case starts clean.
        Level(2);
        Appodeal.initialize("app-key", 0);
        Die();
        said = Run("click VideoAd");
        Assert.Contains("event RequestRewardAd", said);
        Assert.DoesNotContain("ad ", said);
    }

    [Fact]
    public void PromoAskedBeforeItsImageHasLoadedTellsTheRequesterAtOnce()
    {
        Start();
        var said = Run("click Play");
        Assert.Null(Find("PromoPanel"));
        Assert.NotNull(Find("World1"));
        Assert.DoesNotContain("ad interstitial", said);
    }
}
