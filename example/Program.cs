// The game's start. It does the engine's part and no more: it builds the scenes in code, with the
// objects, prefabs and fields that the scene files would hold, runs the frames, takes typed
// commands from standard input and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code and drives the engine from typed commands; each scene builder wires
/// components together by direct field assignment, by reflection through Set, or by listeners added
/// through Btn.
/// </summary>
public static class Game
{
    /// <summary>
    /// Layer numbers for the built objects; masks are made from them by shifting, so the ground
    /// mask 1 &lt;&lt; 8 is 256.
    /// </summary>
    private const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;
    /// <summary>
    /// Maps a pad's object name to the horizontal input it gives while held: "down Left" sends -1,
    /// "down Right" sends 1, and "up" on either sends 0.
    /// </summary>
    private static readonly Dictionary<string, float> Pads = new Dictionary<string, float> { ["Left"] = -1, ["Right"] = 1 };
    /// <summary>
    /// Shared by Btn, which adds this sound's Click to every button it makes, so each scene builder
    /// that creates buttons must set it through Clicks() before its first Btn call.
    /// </summary>
    private static ClickSound clickSound;

    /// <summary>
    /// Runs commands until standard input ends, then writes the preferences file so that progress
    /// kept in PlayerPrefs lasts to the next run.
    /// </summary>
    public static void Main()
    {
        // With the invariant culture, float.TryParse accepts "0.5" and ToString("0.00") prints a
        // dot whatever the machine's locale is, so commands and output read the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        for (string line; (line = Console.ReadLine()) != null;) Do(line);
        PlayerPrefs.Save();
    }

    /// <summary>Registers the scenes in build order, loads "Menu" and runs its first frame.</summary>
    public static void Start()
    {
        // Build order gives the scene indices: Menu 0, Game 1, Level2 2, Keyboard 3; Engine.Start
        // loads index 0, and Application.LoadLevel finds the others by these names.
        Engine.Start(("Menu", Menu), ("Game", () => Level(false)), ("Level2", () => Level(true)), ("Keyboard", Keyboard));
        // Loading wakes the menu's objects (Awake, OnEnable); this first frame then gives them
        // Start and Update before any command is read.
        Engine.Frame();
    }

    /// <summary>Runs one typed command: click, down, up, key, hold, wait, load or show.</summary>
    public static void Do(string line)
    {
        // An empty or all-space line gives no words, so FirstOrDefault returns null and the null
        // case returns without running a frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing second word becomes "", so the name lookup and the guards below still run and
        // simply fail to match.
        var arg = words.ElementAtOrDefault(1) ?? "";
        var target = GameObject.Find(arg);
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            // The guard only passes when the named object exists and has a Button; otherwise no
            // case below matches "click" and the default reports the line. A locked button prints
            // a notice but still reaches the frame at the end.
            case "click" when target?.GetComponent<Button>() is Button button:
                if (button.interactable) button.onClick.Invoke();
                else Console.WriteLine(arg + " is locked");
                break;
            // The when guard covers both words; a name other than Left or Right, or a scene
            // without the pads such as Menu, falls through to the default.
            case "down" or "up" when Pads.ContainsKey(arg) && target != null:
                target.GetComponent<DynamicButtonControl>().ForButtons(words[0] == "down" ? Pads[arg] : 0);
                break;
            // Enum.TryParse is case-sensitive and also accepts a numeric string, so "key 3" parses
            // even though no key name was given. Input.GetKeyDown sees the pressed key only during
            // the single frame run below, because each frame clears the pressed keys at its end.
            case "key" when Enum.TryParse(arg, out KeyCode key):
                Engine.Press(key);
                break;
            // The axis name is the second word and the value the third; a held value stays in
            // place across frames until another hold command changes it.
            case "hold" when float.TryParse(words.ElementAtOrDefault(2), out var value):
                Engine.Hold(arg, value);
                break;
            // Runs round(seconds × 60) frames, so "wait 0.5" runs 30 frames and "wait 0.01" runs
            // 1. Time.time moves by timeScale/60 per frame, so with timeScale 0, "wait 1" runs 60
            // frames while game time stands still. It returns early so no extra frame is added.
            case "wait" when float.TryParse(arg, out var seconds):
                for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
                return;
            // The engine only notes the scene here and swaps it near the end of the frame run at
            // the bottom of this method. An unknown name prints the engine's not-in-the-build
            // message instead.
            case "load":
                Application.LoadLevel(arg);
                break;
            // Prints a snapshot of active scene objects without running a frame, so it can be
            // repeated freely. Prefabs are taken out of the engine's object list and never appear;
            // objects for which Describe returns null are skipped.
            case "show":
                foreach (var g in Engine.Objects.Where(g => g.activeInHierarchy).ToList())
                    if (Describe(g) is string shown) Console.WriteLine(g.name + shown);
                return;
            // Reached by unknown commands and by known commands whose guard failed, such as a
            // missing name or an unparsable number.
            default:
                Console.WriteLine("no such command or name: " + line);
                return;
        }
        // Every command that gets here advances exactly one frame, so a click's effects, including
        // Start on newly shown objects, appear before the next command.
        Engine.Frame();
    }

    /// <summary>
    /// Returns the suffix that show prints after the name, choosing by the first matching component
    /// in this order, so an object with both Text and Button reads as text. Objects with none of
    /// these components give null and are left out.
    /// </summary>
    private static string Describe(GameObject g)
    {
        if (g.GetComponent<Text>() is Text text) return ": \"" + text.text + "\"";
        if (g.GetComponent<Scrollbar>() is Scrollbar bar) return ": bar " + bar.size.ToString("0.00");
        if (g.GetComponent<Slider>() is Slider slider) return ": slider " + slider.value.ToString("0.00");
        if (g.GetComponent<Button>() is Button button) return button.interactable ? ": button" : ": button, locked";
        if (g.GetComponent<DynamicButtonControl>() != null) return ": pad";
        if (g.GetComponent<Image>() is Image image && image.sprite != null)
            return $": image {image.sprite.rect.width}x{image.sprite.rect.height}" + (image.color.a < 1 ? ", faded" : "");
        var t = g.transform;
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
            return " at " + (Vector2)t.position + (t.right.x * t.localScale.x < 0 ? ", turned" : "") + (sprite.enabled ? "" : ", hidden");
        if (g.GetComponent<Renderer>() is Renderer renderer) return ": drawn on layer " + renderer.sortingLayerName;
        return null;
    }

    /// <summary>
    /// Builds the menu scene. Clicks must come first, since every Btn below adds the click sound.
    /// </summary>
    private static void Menu()
    {
        clickSound = Clicks();
        Obj("AdsManager").AddComponent<AdsManager>().AppKey = "app-key";
        Obj("AnalyticManager").AddComponent<AnalyticManager>();

        var promo = Obj("PromoManager");
        // The promo panel and its buttons start inactive, so they are not woken or shown until
        // something activates them.
        var promoPanel = Panel("PromoPanel", promo, false);
        var promoManager = promo.AddComponent<PromoManager>();
        Set(promoManager, "_promoPanel", promoPanel);
        Set(promoManager, "_promoImage", Obj("PromoImage", promoPanel).AddComponent<Image>());
        // The lambda reads PromoManager.Instance when the button is clicked, not when the scene is
        // built.
        Btn("Promo", promoPanel, () => PromoManager.Instance.OnClickPromo());
        Btn("ClosePromo", promoPanel, () => PromoManager.Instance.ClosePromo());

        var achievements = Obj("AchievementsManager");
        var banner = Panel("Banner", achievements, false);
        banner.AddComponent<Animator>().clips = new[] { new AnimationClip { length = 2, message = "OnAnimEnd" } };
        var achieveBanner = banner.AddComponent<AchieveBanner>();
        Set(achieveBanner, "_achievementImage", Obj("BannerImage", banner).AddComponent<Image>());
        Set(achieveBanner, "_achievementText", Obj("BannerText", banner).AddComponent<Text>());
        var list = Panel("AchievementsList", achievements, false);
        var achievePanel = list.AddComponent<AchievePanel>();
        Set(achievePanel, "_backButton", Btn("AchievementsBack", list, null).GetComponent<Button>());
        Set(achievePanel, "_basePanel", Obj("Rows", list).transform);
        // The row is built in the scene and then turned into a prefab at the _achievePrefab line.
        // Engine.Prefab drops it and its Icon and Title children from the scene, so Load never
        // wakes them and show never lists them.
        var row = Obj("Achievement");
        var rowItem = row.AddComponent<AchieveItem>();
        Set(rowItem, "_image", Obj("Icon", row).AddComponent<Image>());
        Set(rowItem, "_text", Obj("Title", row).AddComponent<Text>());
        var manager = achievements.AddComponent<AchievementsManager>();
        Set(manager, "_achievePrefab", Engine.Prefab(row));
        Set(manager, "_banner", achieveBanner);
        // Images and texts pair up by index: index 0 is "First kill" with the kill art, and so on
        // for all three.
        Set(manager, "_achieveImages", new[] { Art("kill"), Art("level"), Art("world") });
        Set(manager, "_achieveTexts", new[] { "First kill", "Level cleared", "World two" });
        Set(manager, "_achievePanel", achievePanel);

        var canvas = Obj("Canvas");
        var menu = canvas.AddComponent<MenuManager>();
        canvas.AddComponent<OpenAll>();
        menu.firstPanel = Obj("FirstPanel", canvas);
        menu.playBtn = Btn("Play", menu.firstPanel, menu.StartGame);
        Btn("Achievements", menu.firstPanel, () => AchievementsManager.Instance.ShowAchievePanel());
        Btn("Chit", menu.firstPanel, menu.Chit);
        menu.highScore = Obj("HighScore", menu.firstPanel).AddComponent<Text>();
        menu.chooseWorldPanel = Obj("Worlds", canvas);
        Btn("World1", menu.chooseWorldPanel, menu.FirstWorld);
        menu.worldTwoPanel = Btn("World2", menu.chooseWorldPanel, menu.SecondWorld);
        // World 2 starts locked, so "click World2" prints "World2 is locked" until its button is
        // made interactable.
        menu.worldTwoPanel.GetComponent<Button>().interactable = false;
        menu.chooseLevelPanel = Obj("Levels", canvas);
        menu.chooseLevelPanel2 = Obj("Levels2", canvas);
        var levels = canvas.AddComponent<LevelButtonManager>();
        // Makes Level1 to Level20, and levelButton[n-1] is button n. Buttons 1–10 go on Levels and
        // call PlayLevel(n); buttons 11–20 go on Levels2 and call PlayWorld2(n). Each lambda
        // captures its own n from Select. A "click Level2" command targets this button, while
        // "load Level2" names the scene.
        levels.levelButton = Enumerable.Range(1, 20).Select(n => Btn("Level" + n, n <= 10 ? menu.chooseLevelPanel : menu.chooseLevelPanel2,
            n <= 10 ? () => menu.PlayLevel(n) : () => menu.PlayWorld2(n)).GetComponent<Button>()).ToArray();
        menu.backBtn = Btn("Back", canvas, menu.Back);
    }

    /// <summary>
    /// Builds both play scenes; worldTwo only adds the promo banner at the end.
    /// </summary>
    private static void Level(bool worldTwo)
    {
        clickSound = Clicks();
        // Both bottle prefabs are handed to every enemy prefab below as its drop list.
        var drops = new[] { Bottle("HealthBottle"), Bottle("ManaBottle") };
        var appear = Obj("AppearCollider");
        Box(appear, 3, 3, true);
        appear.AddComponent<ColliderAppear>();

        // Ground is 40 wide with its centre at y -0.5, so its top is y 0 and it spans x -20 to 20.
        // The walls at ±20.5, 1 wide, have inner faces at ±20 and reach from y -0.5 to 9.5.
        foreach (var (name, x, y, width, height) in new[] { ("Ground", 0, -0.5f, 40, 1), ("WallLeft", -20.5f, 4.5f, 1, 10), ("WallRight", 20.5f, 4.5f, 1, 10) })
        {
            var solid = Obj(name, null, x, y);
            Box(solid, width, height, false);
            solid.layer = GroundLayer;
        }
        // A 60-wide trigger at y -10 lies well below the ground, catching anything that falls off.
        var deathZone = Obj("DeathZone", null, 0, -10);
        Box(deathZone, 60, 2, true);
        deathZone.AddComponent<DeathCollider>();
        var particles = Obj("Particles");
        particles.AddComponent<ParticleSystem>();
        particles.AddComponent<Renderer>();
        particles.AddComponent<ParticlesSortLayer>();

        var sounds = Obj("SoundManager");
        var soundManager = sounds.AddComponent<SoundManagerMine>();
        soundManager.meleeSwing = Sound(sounds, "swing");
        soundManager.healthPickUp = Sound(sounds, "health");
        soundManager.manaPickUp = Sound(sounds, "mana");
        soundManager.damage = Sound(sounds, "damage");
        soundManager.die = Sound(sounds, "die");
        soundManager.jump = Sound(sounds, "jump");

        var ui = Obj("Canvas");
        Obj("Health", ui).AddComponent<Scrollbar>();
        Obj("Mana", ui).AddComponent<Scrollbar>();
        // The spawn point is at y 0.5, so the hero's 1×1 box sits with its bottom on the ground's
        // top at y 0.
        var spawnPoint = Obj("PlayerSpawnPoint", null, 0, 0.5f).transform;
        var hero = Hero();
        // Places a scene copy of the hero prefab; GameManager.player below is given the prefab
        // itself, not this copy.
        UnityEngine.Object.Instantiate(hero, spawnPoint.position, Quaternion.identity);

        var manager = Obj("GameManager");
        Sound(manager, "music");
        var game = manager.AddComponent<GameManager>();
        game.player = hero;
        game.playerSpawnPoint = spawnPoint;
        // AppearCollider was built as a scene object, and turning it into a prefab here, before
        // Load wakes the scene, means its ColliderAppear never runs as a scene object.
        game.colliderOfAppearance = Engine.Prefab(appear);
        game.levelText = Obj("LevelText", ui).AddComponent<Text>();
        game.pauseBtn = Btn("Pause", ui, game.Pause);
        game.pausePanel = Panel("PausePanel", ui, false);
        Btn("Back", game.pausePanel, game.Back);
        Btn("Restart", game.pausePanel, game.Restart);
        Btn("Menu", game.pausePanel, game.Menu);
        game.stageClearPanel = Panel("StageClear", ui, false);
        Btn("Next", game.stageClearPanel, game.NextLevel);

        var score = Obj("ScoreManager").AddComponent<ScoreManager>();
        score.killCounterText = Obj("KillCounter", ui).AddComponent<Text>();
        score.scoreText = Obj("Score", ui).AddComponent<Text>();

        var spawner = Obj("SpawnEnemy").AddComponent<SpawnEnemy>();
        // Four spawn points are placed at x -12, -6, 6 and 12, at y 0.5. Only the two whose names
        // start with "SpawnLeft", the negative-x ones, get LeftPointTag.
        spawner.enemySpawnPointsArray = new[] { ("SpawnLeft", -12f), ("SpawnLeft2", -6f), ("SpawnRight", 6f), ("SpawnRight2", 12f) }
            .Select(p => Obj(p.Item1, null, p.Item2, 0.5f)).Select(g => { if (g.name.StartsWith("SpawnLeft")) g.tag = "LeftPointTag"; return g.transform; }).ToArray();
        spawner.enemyArray = new[] { Slug("Slug", 0, drops), Fly("Fly", drops) };
        // The left-side set uses slugs rotated 180° about y, which show lists as turned.
        spawner.enemyArrayLeft = new[] { Slug("SlugLeft", 180, drops), Fly("FlyLeft", drops) };
        spawner.enemyCountText = Obj("EnemyCount", ui).AddComponent<Text>();
        spawner.waveBar = Obj("WaveBar", ui).AddComponent<Slider>();
        spawner.waveCountText = Obj("WaveText", ui).AddComponent<Text>();

        var dieMenu = game.dieMenu = Panel("DieMenu", ui, false);
        dieMenu.AddComponent<PanelDisappear>().decisonBar = Obj("DecisionBar", dieMenu).AddComponent<Scrollbar>();
        game.dieMenuAnim = dieMenu.AddComponent<Animator>();
        // The die menu's animator has one clip triggered by "Retry" that lasts 0.5 seconds and
        // ends with the message "Disappear".
        game.dieMenuAnim.clips = new[] { new AnimationClip { trigger = "Retry", length = 0.5f, message = "Disappear" } };
        var continueMenu = dieMenu.AddComponent<ContinueMenu>();
        continueMenu.FirstPanel = Obj("FirstPanel", dieMenu);
        // These buttons are passed a null action, so Btn gives them only the click sound listener.
        continueMenu.VideoAdButton = Btn("VideoAd", continueMenu.FirstPanel, null).GetComponent<Button>();
        continueMenu.CancelButton = Btn("Cancel", continueMenu.FirstPanel, null).GetComponent<Button>();
        continueMenu.SecondPanel = Obj("SecondPanel", dieMenu);
        continueMenu.ContinueButton = Btn("Continue", continueMenu.SecondPanel, null).GetComponent<Button>();
        var gameMenu = Obj("GameMenu").AddComponent<GameMenu>();
        gameMenu.lostMenu = Panel("LostMenu", ui, false);
        Btn("Restart", gameMenu.lostMenu, game.Restart);
        Btn("Menu", gameMenu.lostMenu, game.Menu);

        var controls = Obj("Controls", ui);
        // Adds one child per ControlType name in declaration order. The GetChild((int)Platformer)
        // call on the next line picks the matching child only while the enum values run 0, 1, 2…
        // in that same order.
        foreach (var layout in Enum.GetNames(typeof(ControlsManager.ControlType))) Obj(layout, controls);
        var pads = controls.transform.GetChild((int)ControlsManager.ControlType.Platformer).gameObject;
        // Only the pad objects named Left and Right match the Pads keys, so only they answer
        // "down" and "up". Jump, Melee and Range call methods on Left's DynamicButtonControl.
        var padControl = Obj("Left", pads).AddComponent<DynamicButtonControl>();
        Obj("Right", pads).AddComponent<DynamicButtonControl>();
        Btn("Jump", pads, padControl.Jump);
        Btn("Melee", pads, padControl.Melee);
        Btn("Range", pads, padControl.Range);
        var controlsManager = controls.AddComponent<ControlsManager>();
        Set(controlsManager, "_rootPanel", controls);
        Set(controlsManager, "_controlType", ControlsManager.ControlType.Platformer);

        // Game, the first world, ends here; only Level2 gets the promo banner.
        if (!worldTwo) return;
        var promo = Obj("PromoBanner", ui).AddComponent<PromoManagerScript>();
        promo.PromoPanel = Panel("BannerPanel", promo.gameObject, false);
        promo.PromoImage = Obj("PromoBannerImage", promo.PromoPanel).AddComponent<Image>();
        Btn("BannerPromo", promo.PromoPanel, promo.OnClickPromo);
        Btn("BannerClose", promo.PromoPanel, promo.ClosePromo);
    }

    /// <summary>
    /// Builds a movement test scene with no buttons, so it needs no click sound.
    /// </summary>
    private static void Keyboard()
    {
        // Ground spans x -10 to 20 with its top at y 0. The wall covers x -4.5 to -3.5 from y 0 to
        // 4. The ceiling covers x -3 to 1 at y 3 to 4.
        var ground = Obj("Ground", null, 5, -0.5f);
        Box(ground, 30, 1, false);
        var wall = Obj("Wall", null, -4, 2);
        Box(wall, 1, 4, false);
        var ceiling = Obj("Ceiling", null, -1, 3.5f);
        Box(ceiling, 4, 1, false);
        var slope = Obj("Slope", null, 4, 0);
        // This right triangle has a base of 5 and a height of 5 × tan 30° ≈ 2.89, which makes a
        // 30° ramp rising from x 4 to x 9.
        slope.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(5, 0), new Vector2(5, 5 * Mathf.Tan(30 * Mathf.Deg2Rad)) };
        foreach (var g in new[] { ground, wall, ceiling, slope }) g.layer = GroundLayer;
        var box = Obj("Box", null, 0, 0.5f);
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<Player>();
        // The mask 1 << 8 = 256 limits the box's collision checks to the ground layer.
        box.GetComponent<Controller2D>().collisionMask = 1 << GroundLayer;
    }

    /// <summary>
    /// Builds the hero template and returns it as a prefab; Engine.Prefab also takes the Sword, Gun
    /// and GroundCheck children out of the scene.
    /// </summary>
    private static GameObject Hero()
    {
        var hero = new GameObject("Hero") { tag = "Player", layer = PlayerLayer };
        hero.AddComponent<Rigidbody2D>();
        Box(hero, 1, 1, true);
        hero.AddComponent<CircleCollider2D>();
        hero.AddComponent<SpriteRenderer>();
        var animator = hero.AddComponent<Animator>();
        animator.parameters = new[] { "Speed", "IsGrounded", "VSpeed", "MeleeAttack", "RangeAttack" }
            .Select(n => new AnimatorControllerParameter { name = n }).ToArray();
        // The melee clip shows the Sword child for 0.3 seconds; the sword starts inactive, so its
        // hit box exists only while that clip runs.
        animator.clips = new[] { new AnimationClip { trigger = "MeleeAttack", length = 0.3f, show = "Sword" } };
        var sword = Obj("Sword", hero, 1, 0);
        Box(sword, 1.5f, 1, true);
        sword.AddComponent<MeleeAttackScript>();
        sword.SetActive(false);
        // The thrown sword is built at the scene root and turned into a prefab for
        // PlayerController.bullet, which takes it out of the scene.
        var thrown = Obj("ThrownSword");
        thrown.AddComponent<Rigidbody2D>();
        thrown.AddComponent<CircleCollider2D>().isTrigger = true;
        thrown.AddComponent<SpriteRenderer>();
        thrown.AddComponent<Bullet>();
        thrown.AddComponent<SwordThrow>();
        var player = hero.AddComponent<PlayerController>();
        player.playerMask = 1 << GroundLayer;
        player.bullet = Engine.Prefab(thrown);
        player.gun = Obj("Gun", hero, 0.7f, 0).transform;
        // Placed at y -0.5, the bottom edge of the hero's 1×1 box.
        player.tagGround = Obj("GroundCheck", hero, 0, -0.5f).transform;
        hero.AddComponent<AnimatorController>();
        hero.AddComponent<BottleCollector>();
        return Engine.Prefab(hero);
    }

    /// <summary>
    /// turn is the y rotation in degrees: 0 for the right-side set, 180 for the left-side set.
    /// </summary>
    private static GameObject Slug(string name, float turn, GameObject[] drops)
    {
        var slug = new GameObject(name) { tag = "Enemy", layer = EnemyLayer };
        slug.transform.rotation = Quaternion.Euler(0, turn, 0);
        slug.AddComponent<Rigidbody2D>();
        slug.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        slug.AddComponent<AudioSource>();
        slug.AddComponent<Animator>();
        slug.AddComponent<SpriteRenderer>();
        var enemy = slug.AddComponent<Enemy>();
        enemy.checkGround = Obj("GroundCheck", slug, 0, -0.5f).transform;
        // The wall check sits at x -0.7, 0.2 beyond the side of the 1-wide body.
        enemy.wallCheckTform = Obj("WallCheck", slug, -0.7f, 0).transform;
        enemy.enemyLayerMask = 1 << GroundLayer;
        enemy.enemySpeed = 2;
        enemy.dropItems = drops;
        enemy.blowClip = new AudioClip("blow");
        return Engine.Prefab(slug);
    }

    private static GameObject Fly(string name, GameObject[] drops)
    {
        var fly = new GameObject(name) { tag = "FlyEnemy", layer = EnemyLayer };
        fly.AddComponent<CircleCollider2D>().isTrigger = true;
        fly.AddComponent<AudioSource>();
        fly.AddComponent<Animator>();
        fly.AddComponent<SpriteRenderer>();
        var enemy = fly.AddComponent<FlyEnemy>();
        enemy.dropItems = drops;
        enemy.blowClip = new AudioClip("blow");
        return Engine.Prefab(fly);
    }

    /// <summary>
    /// Each bottle's tag equals its name, "HealthBottle" or "ManaBottle", and it has a 0.5 × 0.5
    /// trigger box.
    /// </summary>
    private static GameObject Bottle(string name)
    {
        var bottle = new GameObject(name) { tag = name };
        Box(bottle, 0.5f, 0.5f, true);
        bottle.AddComponent<SpriteRenderer>();
        return Engine.Prefab(bottle);
    }

    /// <summary>
    /// Makes a fresh click-sound object in the scene being built; the caller stores it in
    /// clickSound, replacing the previous scene's sound.
    /// </summary>
    private static ClickSound Clicks()
    {
        var clicks = Obj("ClickSound");
        Sound(clicks, "click");
        return clicks.AddComponent<ClickSound>();
    }

    private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        // Passing false keeps the local values, and the position is set after parenting, so x and
        // y are relative to the parent. For example, the sword at (1, 0) sits one unit right of
        // the hero.
        g.transform.SetParent(parent?.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    private static GameObject Panel(string name, GameObject parent, bool active)
    {
        var panel = Obj(name, parent);
        panel.SetActive(active);
        return panel;
    }

    private static GameObject Btn(string name, GameObject parent, UnityAction click)
    {
        var g = Obj(name, parent);
        var button = g.AddComponent<Button>();
        // The button's own action runs first and the click sound second; the sound line needs
        // clickSound to have been set for the current scene.
        if (click != null) button.onClick.AddListener(click);
        button.onClick.AddListener(clickSound.Click);
        return g;
    }

    private static void Box(GameObject g, float width, float height, bool trigger)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    private static AudioSource Sound(GameObject g, string clip)
    {
        var source = g.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip);
        return source;
    }

    /// <summary>
    /// Each sprite covers the whole 32×32 texture with its pivot at the centre.
    /// </summary>
    private static Sprite Art(string name) =>
        Sprite.Create(new Texture2D(32, 32, TextureFormat.RGBA32, false) { name = name }, new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f));

    // Sets a private [SerializeField] field, as the inspector does.
    private static void Set(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
}
