// Builds the game's scene in code: managers, camera, player, levels, overworld and the UI, each
// object with the fields the inspector would set. Nothing runs while it is built; Engine.Play then
// gives every active component its Awake and OnEnable in creation order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scene
{
    const int GroundLayer = 8, WallLayer = 9, PlayerLayer = 10;
    /// <summary>
    /// One shared sprite for every renderer, image or background that is given no picture.
    /// </summary>
    static readonly Sprite Blank = new Sprite();
    /// <summary>
    /// Root that every Prefab object is made under.
    /// </summary>
    static Transform prefabs;

    /// <summary>Builds the whole scene on a fresh engine whose saved values live under dataPath, and starts it.</summary>
    public static void Build(string dataPath)
    {
        Engine.Reset(dataPath);
        prefabs = Obj("Prefabs").transform;
        // Inactive, so the templates beneath it are inactive in the hierarchy and none of their
        // components get Awake or OnEnable; only active copies of them run.
        prefabs.gameObject.SetActive(false);

        // Creation order is also the order of Awake and OnEnable in Engine.Play, so providers come
        // before users: the unlocks are built here, before the UI, so any screen whose Awake reads
        // UnlockManager.unlocks, as the upgrades screen's does, finds them filled.
        Add<EventSystem>(Obj("EventSystem"));
        AudioManager audio = BuildAudio();
        Add<TimeManager>(Obj("TimeManager"));
        PauseManager pause = Add<PauseManager>(Obj("PauseManager"));
        UnlockManager unlocks = BuildUnlocks();
        SpawnManager spawn = Add<SpawnManager>(Obj("SpawnManager"));
        DailyChallengeManager challenges = Add<DailyChallengeManager>(Obj("DailyChallengeManager"));
        MainManager main = Add<MainManager>(Obj("MainManager"));
        HighscoreManager highscores = Add<HighscoreManager>(Obj("HighscoreManager"));
        // One ID per level in level order: submitHighscoreResults reports getHighscore(i) to the
        // i-th ID and activateHighscore(level) opens leaderboardIDs[level].
        highscores.leaderboardIDs = new List<string> { "leaderboard.level1", "leaderboard.level2", "leaderboard.level3", "leaderboard.level4" };
        // A goal is the value that reports 100 percent: reportProgress sends min(100,
        // value*100/goal), so 12 kills give 48 percent of 25, and the upgrades goal of 12 matches
        // the twelve unlocks built in BuildUnlocks.
        highscores.achievements = new List<HighscoreManager.Achievement>
        {
            Achievement("achievement.score", HighscoreManager.achievementType.score, 1000),
            Achievement("achievement.kills", HighscoreManager.achievementType.kills, 25),
            Achievement("achievement.combo", HighscoreManager.achievementType.combo, 6),
            Achievement("achievement.distance", HighscoreManager.achievementType.distance, 100),
            Achievement("achievement.notes", HighscoreManager.achievementType.notes, 10),
            Achievement("achievement.levels", HighscoreManager.achievementType.levels, 4),
            Achievement("achievement.upgrades", HighscoreManager.achievementType.upgrades, 12),
        };
        Add<AdManager>(Obj("AdManager"));
        IAPManager iap = Add<IAPManager>(Obj("IAPManager"));
        // Registered as consumables when the IAP manager initialises; a completed coins.small
        // purchase adds 1000 coins through ProcessPurchase.
        iap.consumables = new List<PurchasableObject>
        {
            new PurchasableObject { currencyAmount = 1000, purchasingID = "coins.small" },
            new PurchasableObject { currencyAmount = 5000, purchasingID = "coins.large" },
        };

        // The camera comes first since BuildPlayer takes it; followTarget can only be set once the
        // player exists.
        CameraFollow camera = BuildCamera();
        Player player = BuildPlayer(camera);
        camera.followTarget = player.transform;
        OverworldManager overworld = BuildWorld(spawn, main);
        UIManager ui = BuildUi(camera);
        // Set after BuildUi, since the raycaster lives on the UI object it returns.
        player.GR = ui.GetComponent<GraphicRaycaster>();

        // Made last and handed every manager directly, so its Awake and OnEnable run after all the
        // others'.
        GamePlayManager game = Add<GamePlayManager>(Obj("GamePlayManager"));
        game.player = player;
        game.spawnManager = spawn;
        game.uiManager = ui;
        game.mainManager = main;
        game.overworldManager = overworld;
        game.pauseManager = pause;
        game.unlockManager = unlocks;
        game.dailyChallengeManager = challenges;
        game.mainCamera = camera;

        Engine.Play();
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent, or world
        // coordinates when there is none.
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    static SpriteRenderer SpriteObj(string name, Transform parent, float x, float y, string sprite = null)
    {
        SpriteRenderer r = Add<SpriteRenderer>(Obj(name, parent, x, y));
        // No sprite name gives the shared Blank; a name gives a new Sprite of its own.
        r.sprite = sprite == null ? Blank : new Sprite(sprite);
        return r;
    }

    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger, string tag = null)
    {
        BoxCollider2D box = Add<BoxCollider2D>(g);
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        // The tag is only set when given, leaving the object's tag as it was otherwise.
        if (tag != null) g.tag = tag;
        return box;
    }

    /// <summary>
    /// Made under the inactive root, so a prefab never runs by itself.
    /// </summary>
    static GameObject Prefab(string name) => Obj(name, prefabs);

    static void On<T>(Button b, T target, Action<T> call) where T : UnityEngine.Object => b.onClick.AddPersistentListener(target, call);

    static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0, float w = 200, float h = 100)
    {
        GameObject g = new GameObject(name);
        RectTransform r = Add<RectTransform>(g);
        // Same order as Obj: parent first, then a local position and a size of w by h, 200 by 100
        // unless given.
        if (parent != null) r.parent = parent;
        r.localPosition = new Vector3(x, y, 0);
        r.sizeDelta = new Vector2(w, h);
        return r;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        Text t = Add<Text>(Ui(name, parent, x, y, 600, 60).gameObject);
        t.text = text;
        t.fontSize = 40;
        return t;
    }

    static Image Picture(string name, Transform parent, float x = 0, float y = 0, string sprite = null, float w = 100, float h = 100)
    {
        Image i = Add<Image>(Ui(name, parent, x, y, w, h).gameObject);
        i.sprite = sprite == null ? Blank : new Sprite(sprite);
        return i;
    }

    /// <summary>A button with a picture and a caption; its animation component is T.</summary>
    static Button Btn<T>(string name, Transform parent, float x, float y, string caption, out T anim) where T : Component
    {
        // The picture, the Button and the animation component T share one 300 by 100 object, so
        // clicks and animation act on the same image; the caption is a child label.
        Image i = Picture(name, parent, x, y, null, 300, 100);
        Button b = Add<Button>(i.gameObject);
        anim = Add<T>(i.gameObject);
        if (caption != null) Label(name + "Caption", i.transform, caption);
        return b;
    }

    /// <summary>
    /// Plain buttons take ButtonAnimations and discard it.
    /// </summary>
    static Button Btn(string name, Transform parent, float x, float y, string caption = null) =>
        Btn<ButtonAnimations>(name, parent, x, y, caption, out _);

    static ButtonAnimationsWithDelay DelayedBtn(string name, Transform parent, float x, float y, string caption, out Button button)
    {
        // Gives back both the delayed animation and the Button.
        button = Btn(name, parent, x, y, caption, out ButtonAnimationsWithDelay anim);
        return anim;
    }

    static UiTextCountToValue Counter(string name, Transform parent, float x, float y)
    {
        UiTextCountToValue c = Add<UiTextCountToValue>(Ui(name, parent, x, y, 400, 60).gameObject);
        c.text = c.GetComponent<Text>();
        return c;
    }

    static HighscoreManager.Achievement Achievement(string id, HighscoreManager.achievementType type, int goal) =>
        new HighscoreManager.Achievement { id = id, type = type, goal = goal };

    // ---------------------------------------------------------------- managers

    static AudioManager BuildAudio()
    {
        AudioManager audio = Add<AudioManager>(Obj("AudioManager"));
        // Sound, UI and music containers, each holding a child object per name with an AudioSource
        // and an empty clip.
        audio.SoundAudioContainer = Sources("Sounds", audio.transform, "Fall", "Slide", "Attack", "Land", "Damage", "Death", "Bomb",
            "NotePickup", "Collectable", "Powerup", "Hit", "MenuAmbience", "Lever", "Door", "Lightning", "LevelAmbience", "Appear", "Bullet");
        audio.UiAudioContainer = Sources("UiSounds", audio.transform, "Click", "StorySound", "RewardSound", "Swoosh", "Select", "Pop", "Counting", "CountDone");
        audio.MusicAudioContainer = Sources("MusicSources", audio.transform, "MenuMusic", "LevelMusic");
        return audio;
    }

    static Transform Sources(string name, Transform parent, params string[] names)
    {
        Transform container = Obj(name, parent).transform;
        // Each name becomes a child object in the given order, holding one AudioSource with a new
        // clip.
        foreach (string n in names) Add<AudioSource>(Obj(n, container)).clip = new AudioClip();
        return container;
    }

    static UnlockManager BuildUnlocks()
    {
        UnlockManager manager = Add<UnlockManager>(Obj("UnlockManager"));
        (string title, string description, int cost, int requires, int powerup)[] all =
        {
            ("Extra Heart", "One more heart in every run.", 100, -1, -1),
            ("Second Extra Heart", "Another heart in every run.", 300, 0, -1),
            ("Third Extra Heart", "A third extra heart.", 600, 1, -1),
            ("Jump Boost", "Leap 20% harder.", 200, -1, -1),
            ("Heart Restore", "A combo of 12 gives a heart back.", 400, -1, -1),
            ("Bombs", "Attacking while sliding drops a bomb.", 500, -1, -1),
            ("Time Slow-down", "Time slows down on every kill.", 300, -1, -1),
            ("Extra Combo", "Every combo counts one more.", 250, -1, -1),
            ("Invincibility", "The invincibility powerup can appear.", 150, -1, (int)Powerup.powerUpType.invincible),
            ("Double Score", "The double score powerup can appear.", 200, -1, (int)Powerup.powerUpType.doubleScore),
            ("Auto Attack", "The auto attack powerup can appear.", 250, -1, (int)Powerup.powerUpType.autoAttack),
            ("Lightning", "The lightning powerup can appear.", 300, -1, (int)Powerup.powerUpType.electrifying),
        };
        for (int i = 0; i < all.Length; i++)
        {
            Unlock u = Add<Unlock>(Obj("Unlock " + all[i].title, manager.transform));
            // id must equal the position in manager.unlocks: the upgrades screen looks up
            // unlocks[id] and checks isUnlocked(i) by list index.
            u.id = i;
            u.title = all[i].title;
            u.description = all[i].description;
            u.cost = all[i].cost;
            // -1 becomes requiresPreviousUpgrade false with ID 0; UiScrUnlocks reads the ID only
            // when the flag is set, so that 0 is never used as a requirement there.
            u.requiresPreviousUpgrade = all[i].requires >= 0;
            u.requiresPreviousID = Math.Max(0, all[i].requires);
            // spawnPoolForObjects lets a powerup that is not standard appear only if an owned
            // unlock has isPowerup and this powerupID equal to its type, so owning Lightning lets
            // the electrifying powerup spawn.
            u.isPowerup = all[i].powerup >= 0;
            u.powerupID = Math.Max(0, all[i].powerup);
            // Icons are named after the title; the powerup background uses the shared Blank.
            u.icon = new Sprite(all[i].title + " icon");
            u.powerupBgSprite = Blank;
            manager.unlocks.Add(u);
        }
        return manager;
    }
}
