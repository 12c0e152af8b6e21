using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>One short test a job of the plan, in the plan's order.</summary>
public class JobTests
{
    [Fact]
    public void MainMenuOpensWorldsAndLevelsAndShowsTheHighScore()
    {
        Start("ScorePrefs=300", "PromoShown=1");
        Assert.Equal("300", Text("HighScore"));
        Assert.Contains("ad interstitial", Run("click Play"));
        Assert.Null(Find("Play"));
        Run("click World1");
        Assert.NotNull(Find("Level1"));
        Run("click Back");
        Assert.NotNull(Find("Play"));
        Assert.Null(Find("Level1"));
    }

    [Fact]
    public void LevelsPastTheAvailableOneAreLocked()
    {
        Start("AvailableLevel=3");
        Run("click Play", "click World1");
        Assert.False(Locked("Level3"));
        Assert.True(Locked("Level4"));
        Assert.Contains("Level4 is locked", Run("click Level4"));
    }

    [Fact]
    public void WorldTwoOpensFromLevelTenOrWithTheYKeyOrChit()
    {
        Start("NumberOfLayer=9");
        Run("click Play");
        Assert.True(Locked("World2"));
        Run("key Y");
        Assert.False(Locked("World2"));
        Start("NumberOfLayer=10");
        Run("click Play");
        Assert.False(Locked("World2"));
        Start("PromoShown=1");
        Run("click Chit", "wait 0.1", "click Play");
        Assert.False(Locked("World2"));
    }

    [Fact]
    public void PlayingALevelSavesItAndPlansItsWaves()
    {
        var said = Level(3);
        Assert.Equal(3, Pref("NumberOfLayer"));
        Assert.Contains("event Level loaded Level=3", said);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("Level 3", Text("LevelText"));
        // Level 3 plans three waves, as level 1 plans one.
        Assert.Equal("Wave 0 / 3", Text("WaveText"));
        // The goal is six kills for each level number: 18 for level 3, 12 for level 2 and 30 for
        // level 5 in the tests below.
        Assert.Equal("0/18", Text("KillCounter"));
    }

    [Fact]
    public void WavesComeAfterTheirDelayFromTheSpawnPoints()
    {
        Level(1);
        Run("wait 4.9");
        // 4.9 s of a wave delay of about 10 s fills the bar to about half; the margin allows for
        // frame steps.
        Assert.InRange(Find("WaveBar").GetComponent<Slider>().value, 0.49f, 0.51f);
        // No enemy of any kind may appear before the first wave's delay ends.
        Assert.Null(Find("Slug") ?? Find("Fly") ?? Find("SlugLeft") ?? Find("FlyLeft"));
        Run("wait 5.1");
        Assert.Equal("Wave 1 / 1", Text("WaveText"));
        Assert.Equal("1", Text("EnemyCount"));
        Run("wait 5");
        // One enemy is out at 10 s and six at 15 s, so the wave spawns about one each second.
        Assert.Equal("6", Text("EnemyCount"));
    }

    [Fact]
    public void HeroRunsOnThePadsTurnsAndDoubleJumps()
    {
        Level(1);
        Run("down Right", "wait 0.5", "up Right");
        // The hero starts at x 0, so half a second of running to about 5 is a speed of about 10
        // units a second.
        Assert.InRange(Pos("Hero").x, 4.5f, 5.5f);
        Run("down Left", "wait 0.1", "up Left");
        // The hero turns by rotation, so a negative right.x means it now faces left.
        Assert.True(Find("Hero").transform.right.x < 0);
        var said = Run("click Jump", "wait 0.3", "click Jump", "wait 0.3");
        // Split on the phrase gives one more part than it has matches; two sounds mean the second
        // jump, made in the air, also counted.
        Assert.Equal(2, said.Split("sound jump").Length - 1);
        Assert.True(Pos("Hero").y > 4);
    }

    [Fact]
    public void MeleeSwingKillsTheEnemyItReaches()
    {
        Level(2);
        var slug = Place("Slug", 1.3f, 0.5f);
        var said = Run("click Melee", "wait 0.1");
        Assert.Contains("sound swing", said);
        Assert.Contains("sound blow", said);
        Assert.Equal("1/12", Text("KillCounter"));
        Run("wait 0.5");
        Assert.False(slug);
    }

    [Fact]
    public void ThrownSwordCostsManaAndKillsWhatItPasses()
    {
        Level(2);
        Place("Slug", 4, 0.5f);
        Place("Slug", 6, 0.5f);
        Run("click Range");
        // One throw takes a quarter of the mana bar.
        Assert.Equal(0.75f, Bar("Mana"));
        Assert.True(Pos("ThrownSword").x > 0.5f);
        Run("wait 1");
        // Both slugs, 2 units apart, die to the one thrown sword.
        Assert.Equal("2/12", Text("KillCounter"));
    }

    [Fact]
    public void SlugTurnsAtWallsAndFlyerHomesOnTheHero()
    {
        Level(2);
        var slug = Place("SlugLeft", 19.4f, 0.5f);
        var walker = Place("Slug", 10, 0.5f);
        var fly = Place("Fly", -5, 3);
        Run("wait 1");
        // The slug placed near the right wall must have turned and moved back left of where it
        // started.
        Assert.True(slug.transform.right.x > 0 && slug.transform.position.x < 19.4f);
        // The walker goes from 10 to about 8 in one second, 2 units a second leftwards; precision
        // 1 compares to one decimal.
        Assert.Equal(8, walker.transform.position.x, 1);
        Assert.InRange(((Vector2)(fly.transform.position - Pos("Hero"))).magnitude, 3.4f, 3.8f);
        // The flyer faces by a negative x scale rather than by rotation.
        Assert.Equal(-1, fly.transform.localScale.x);
    }

    [Fact]
    public void KilledEnemiesScoreCountAndSometimesDropABottle()
    {
        Level(5, "ScorePrefs=50");
        for (int i = 0; i < 20; i++) Place("Slug", 1.3f, 0.5f);
        var said = Run("click Melee", "wait 0.1");
        // Every one of the 20 stacked slugs is hit by the one swing.
        Assert.Equal(20, said.Split("sound blow").Length - 1);
        Assert.Equal("20/30", Text("KillCounter"));
        // 50 saved points plus 20 kills give 2050, so each kill scores 100.
        Assert.Equal(2050, Pref("ScorePrefs"));
        Assert.NotNull(Find("HealthBottle") ?? Find("ManaBottle"));
    }

    [Fact]
    public void TouchingEnemyHurtsThenTheHeroIsSafeForAWhileAndDiesAtZero()
    {
        Level(2);
        Place("Slug", 0.8f, 0.5f);
        Assert.Contains("sound damage", Run("wait 0.05"));
        Assert.False(Find("Hero").GetComponent<SpriteRenderer>().enabled);
        // One touch takes a tenth of the health; precision 3 absorbs float error.
        Assert.Equal(0.9f, Bar("Health"), 3);
        Run("wait 1");
        // Health is still 0.9 a second later though the slug stays in touch, so the hero is safe
        // for at least that long.
        Assert.Equal(0.9f, Bar("Health"), 3);
        Run("key F");
        Place("Slug", 0.8f, 0.5f);
        Assert.Contains("sound die", Run("wait 1"));
        Assert.NotNull(Find("DieMenu"));
    }

    [Fact]
    public void DieMenuRestartsTheLevelAtTheEndOfItsBar()
    {
        Level(2);
        Die();
        Run("wait 5");
        // The decision bar is near half after 5 s and the level restarts after 10 s, when health
        // is full again.
        Assert.InRange(Bar("DecisionBar"), 0.4f, 0.6f);
        Run("wait 5");
        Assert.Null(Find("DieMenu"));
        Assert.Equal(1f, Bar("Health"));
    }

    [Fact]
    public void CancelShowsTheLostMenu()
    {
        Level(2);
        Die();
        Run("click Cancel");
        Assert.Null(Find("DieMenu"));
        Assert.NotNull(Find("LostMenu"));
        Run("click Menu");
        Assert.NotNull(Find("Play"));
    }

    [Fact]
    public void ContinueAfterTheVideoBringsANewHeroAndASecondDeathRestarts()
    {
        Level(2);
        Die();
        var fly = Place("Fly", -5, 3);
        Run("click VideoAd");
        Assert.Contains("sound blow", Run("click Continue", "wait 0.1"));
        Assert.Equal("1/12", Text("KillCounter"));
        // Continue puts the new hero back at the start with full mana.
        Assert.Equal(0, Pos("Hero").x);
        Assert.Equal(1f, Bar("Mana"));
        // At least 0.9, since the flyer nearby may land one touch.
        Assert.True(Bar("Health") >= 0.9f);
        Run("wait 2");
        Assert.Null(Find("DieMenu"));
        Assert.InRange(((Vector2)(fly.transform.position - Pos("Hero"))).magnitude, 0, 3.6f);
        Die();
        Run("wait 2.8");
        // After the second death there is no die menu: health is still 0 at 2.8 s and full at 3 s,
        // a restart about 3 s after.
        Assert.Equal(0, Bar("Health"));
        Run("wait 0.2");
        Assert.Equal(1f, Bar("Health"));
    }

    [Fact]
    public void BottlesRefillHealthAndMana()
    {
        Level(2);
        Run("click Range", "wait 0.5");
        Place("ManaBottle", 0, 0.5f);
        Assert.Contains("sound mana", Run("wait 0.1"));
        // The throw before left the mana at 0.75; the bottle fills it to 1.
        Assert.Equal(1f, Bar("Mana"));
        Place("Slug", 0.8f, 0.5f);
        Run("wait 0.1");
        Place("HealthBottle", 0, 0.5f);
        Assert.Contains("sound health", Run("wait 0.1"));
        // The slug's touch left health at 0.9; the bottle fills it and is used up.
        Assert.Equal(1f, Bar("Health"));
        Assert.Null(Find("HealthBottle"));
    }

    [Fact]
    public void ClearingTheLevelShowsThePanelThePromoAndUnlocksTheNext()
    {
        Level(1);
        ClearLevel();
        Assert.NotNull(Find("StageClear"));
        Assert.NotNull(Find("PromoPanel"));
        Assert.Equal(1, Pref("PromoShown"));
        // Clearing level 1 makes level 2 the available one.
        Assert.Equal(2, Pref("AvailableLevel"));
    }

    [Fact]
    public void NextLevelSavesReportsAndReloadsAndPastTenOpensWorldTwo()
    {
        Level(4, "PromoShown=1");
        ClearLevel();
        var said = Run("click Next", "wait 0.1");
        Assert.Contains("event Level loaded Level=5", said);
        Assert.Equal(5, Pref("NumberOfLayer"));
        Assert.Equal("Level 5", Text("LevelText"));
        Level(10, "PromoShown=1");
        ClearLevel();
        Run("click Next", "wait 0.1");
        // Levels up to 10 load scene 1; level 11 is the first one on scene 2.
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal("Level 11", Text("LevelText"));
        Level(1, "PromoShown=1");
        Run("key O", "click Pause", "click Menu", "wait 0.1", "click Play");
        Assert.False(Locked("World2"));
        Start("PromoShown=1");
        Run("key O", "load Menu", "wait 0.1", "click Play");
        Assert.False(Locked("World2"));
    }

    [Fact]
    public void PauseStopsTimeAndMusicUntilBack()
    {
        Level(2);
        Run("down Right");
        var said = Run("click Pause", "wait 1");
        Assert.Contains("ad interstitial", said);
        Assert.Contains("sound paused music", said);
        Assert.NotNull(Find("PausePanel"));
        Assert.InRange(Pos("Hero").x, 0, 0.2f);
        Assert.Contains("sound resumed music", Run("click Back", "wait 0.5"));
        Assert.InRange(Pos("Hero").x, 4, 6);
        Run("click Pause", "click Restart", "wait 0.1");
        Assert.Equal(0, Pos("Hero").x);
    }

    [Fact]
    public void KeyboardBoxStopsAtTheWallAndCeilingAndClimbsTheSlope()
    {
        Start();
        Run("load Keyboard", "wait 0.2", "hold Horizontal -1", "wait 1");
        // Holding left for a second stops the box at the wall, x -3 to two decimals.
        Assert.Equal(-3, Pos("Box").x, 2);
        Run("hold Horizontal 0", "key Space", "wait 0.15");
        // The jump stops at the ceiling, y about 2.5.
        Assert.Equal(2.5f, Pos("Box").y, 1);
        Run("wait 1", "hold Horizontal 1", "wait 0.8");
        // On the 30 degree slope from (3.5, 0.5) the height grows by tan 30, about 0.577, for each
        // unit to the right: at x 5.5 y is about 1.65.
        Assert.Equal(Pos("Box").x - 3.5f, (Pos("Box").y - 0.5f) / Mathf.Tan(30 * Mathf.Deg2Rad), 1);
    }

    [Fact]
    public void AchievementUnlockShowsTheBannerAndIsKeptForTheList()
    {
        Start("Achieve1=1");
        AchievementsManager.Instance.ShowAchievementBanner(0);
        Run("wait 1.9");
        // The banner still shows at 1.9 s and is gone by 2.1 s, so it lasts about 2 s.
        Assert.Equal("First kill", Text("BannerText"));
        Run("wait 0.2");
        Assert.Null(Find("Banner"));
        Assert.Equal(1, Pref("Achieve0"));
        Run("click Achievements");
        var rows = Engine.Objects.Where(g => g.name == "Icon").Select(g => g.GetComponent<Image>().color.a);
        // Achieve1 was saved at the start and Achieve0 by the banner, so those two icons are full
        // and the third, still locked, is at half alpha.
        Assert.Equal(new[] { 1, 1, 0.5f }, rows);
    }

    [Fact]
    public void PromoShowsWhenLoadedAndItsClickOpensTheStore()
    {
        Start();
        Run("wait 0.1", "click Play");
        // The sprite's width is read from the downloaded image's header, so 64 shows the download
        // ended and was used.
        Assert.Equal(64, Find("PromoImage").GetComponent<Image>().sprite.rect.width);
        var said = Run("click Promo");
        Assert.Contains("open https://store.example/promo-game", said);
        Assert.Contains("event PromoClick", said);
        Assert.Equal(1, Pref("PromoShown"));
        Assert.NotNull(Find("World1"));
        Start();
        // Closing the promo instead of clicking it still reaches the worlds.
        Assert.Contains("event PromoClose", Run("wait 0.1", "click Play", "click ClosePromo"));
        Assert.NotNull(Find("World1"));
    }

    [Fact]
    public void WorldTwoShowsTheSimplePromoBanner()
    {
        Level(12);
        Assert.Contains("event PromoClose", Run("click BannerClose"));
        Assert.Null(Find("BannerPanel"));
        Find("PromoBanner").GetComponent<PromoManagerScript>().ShowPromo();
        Assert.Contains("open https://store.example/promo-game", Run("click BannerPromo"));
    }

    [Fact]
    public void RewardedVideoIsShownAndReported()
    {
        Level(2);
        Die();
        var said = Run("click VideoAd");
        Assert.Contains("event RequestRewardAd", said);
        Assert.Contains("ad rewarded video", said);
        Assert.Contains("event RewardAdShown", said);
        // After the rewarded video the continue button is offered.
        Assert.NotNull(Find("Continue"));
    }

    [Fact]
    public void AnalyticsEventsCarryTheirParameters()
    {
        Assert.Contains("event Level loaded Level=12", Level(12));
    }

    [Fact]
    public void ButtonsPlayTheClickSound()
    {
        Start();
        Assert.Contains("sound click", Run("click Play"));
    }

    [Fact]
    public void OnlyTheChosenControlLayoutIsShown()
    {
        Level(2);
        Assert.NotNull(Find("Platformer"));
        Assert.Null(Find("Joystick"));
    }

    [Fact]
    public void WhatFallsIntoTheDeathZoneIsDestroyed()
    {
        Level(2);
        var slug = Place("Slug", 0, -8.45f);
        Run("wait 1");
        Assert.False(slug);
    }

    [Fact]
    public void ParticlesAreDrawnOnTheEnemyLayer()
    {
        Level(2);
        Assert.Contains("Particles: drawn on layer Enemy", Run("show"));
    }
}
