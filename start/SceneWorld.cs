// The world part of the scene: camera, player, the four levels (pools of tower pieces, enemies,
// coins and powerups, backdrops, tutorials and lost notes), the camp and the story overworld.
// Pieces hang down from their origin: a piece of length L spans y 0 to -L, between walls at
// x -0.85 and 0.85 (inner faces at -0.6 and 0.6).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// Builds the scene's world in code: a camera rig that starts at the menu position, the player
    /// with its collision rays, effects and bomb, and the four levels with their piece pools,
    /// backdrops, tutorials and story sections. BuildWorld drives the level side. It makes the
    /// shared pieces, ten notes and the enemy and collectable prefabs once, then gives each level a
    /// pool of all shared pieces followed by that level's own notes. It registers each level with
    /// the spawn manager before building the camp and the overworld. sceneCamera is set only in
    /// BuildCamera and is read by Backdrop, so the camera must be built before BuildWorld for the
    /// near parallax layers to get a camera.
    /// </summary>
    static readonly Vector2 MenuPosition = new Vector2(0, 12);
    static Camera sceneCamera;
    static GameObject deathEffect;

    // Indexes of the shared pieces in every level's pool; a level's notes follow them.
    const int StartPiece = 0, Straight = 1, Ledge = 2, IceWalls = 3, GooWalls = 4, Spikes = 5, Win = 6,
        TutorialStory = 7, TutorialHint = 8, TutorialEnd = 9, LeverPiece = 10, IceRampPiece = 11,
        TentaclePiece = 12, BulletPiece = 13, RiserPiece = 14, BossPiece = 15;

    /// <summary>
    /// The camera is a child of a rig placed at the menu position, and the rig holds the follow
    /// script. The camera sits 10 units back on z so the sprites on the z = 0 plane are in front of
    /// it.
    /// </summary>
    static CameraFollow BuildCamera()
    {
        GameObject rig = Obj("CameraRig", null, MenuPosition.x, MenuPosition.y);
        CameraFollow follow = Add<CameraFollow>(rig);
        follow.menuPos = MenuPosition;
        follow.cameraOffset = new Vector2(0, -0.6f);
        GameObject cam = Obj("Main Camera", rig.transform);
        cam.transform.localPosition = new Vector3(0, 0, -10);
        // Unity's Camera.main looks for this tag.
        cam.tag = "MainCamera";
        // Kept in sceneCamera so that Backdrop can hand it to each near parallax layer.
        follow.cam = sceneCamera = Add<Camera>(cam);
        follow.camShake = Add<cameraShake>(cam);
        Add<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>(cam);
        Add<CameraMadness>(cam).madness = 0.3f;
        Add<SimpleBlit>(cam);
        return follow;
    }

    static Player BuildPlayer(CameraFollow camera)
    {
        GameObject g = Obj("Player", null, -0.5f, 0);
        g.tag = "Player";
        g.layer = PlayerLayer;
        // Physics gravity is switched off on the player's body.
        Add<Rigidbody2D>(g).gravityScale = 0;
        BlockRayCast rays = Add<BlockRayCast>(g);
        rays.collider = Box(g, 0.2f, 0.2f, false);
        // The masks are bit sets of layer numbers: layer n sets bit n, so ground and walls are
        // tested separately.
        rays.collisionMaskGround = 1 << GroundLayer;
        rays.collisionMaskWall = 1 << WallLayer;
        Player p = Add<Player>(g);
        p.collisionDetector = rays;
        p.playerAnimator = Add<Animator>(g);
        p.playerSprite = SpriteObj("PlayerSprite", g.transform, 0, 0, "player");
        p.attackSprite = new Sprite("player attack");
        p.intensity = 150;
        p.fallSpeed = 1.5f;
        p.maxFallSpeed = 5;
        p.deathBG = SpriteObj("DeathBackground", g.transform, 0, 0);
        p.flashBG = Add<FlashingBg>(SpriteObj("LightningFlash", g.transform, 0, 0).gameObject);
        p.slideSmoke = Particles("SlideSmoke", g.transform);
        p.wallEnterSparkles = Particles("WallSparkles", g.transform);
        p.wallEnterSmoke = Particles("WallSmoke", g.transform);
        p.bloodBurst = Particles("BloodBurst", g.transform);
        p.bloodSmall = Particles("BloodDrops", g.transform);
        // Only the two smoke systems are listed as pausable; the sparkles and blood systems are
        // not.
        p.pausableParticles = new[] { p.slideSmoke, p.wallEnterSmoke };
        p.camShake = camera.camShake;
        p.powerupObjectInvincible = Obj("InvincibleEffect", g.transform);
        p.powerupObjectDoubleScore = Obj("DoubleScoreEffect", g.transform);
        p.powerupObjectDoubleCoins = Obj("DoubleCoinsEffect", g.transform);
        p.powerupObjectAutoAttack = Obj("AutoAttackEffect", g.transform);
        p.powerupObjectElectrifying = Obj("LightningEffect", g.transform);
        // The three spark sprites made next are children of this object, so they circle its centre
        // at 0.15 units.
        Add<RotateChildrenAroundCenter>(p.powerupObjectElectrifying).distance = 0.15f;
        for (int i = 0; i < 3; i++) SpriteObj("Spark" + i, p.powerupObjectElectrifying.transform, 0, 0, "spark");
        // Every powerup effect starts hidden.
        foreach (GameObject effect in new[] { p.powerupObjectInvincible, p.powerupObjectDoubleScore, p.powerupObjectDoubleCoins, p.powerupObjectAutoAttack, p.powerupObjectElectrifying })
            effect.SetActive(false);

        GameObject bomb = Prefab("Bomb");
        // The bomb's body is kinematic, so physics does not move it, and its 0.6 radius circle is
        // a trigger rather than a solid collider.
        Add<Rigidbody2D>(bomb).isKinematic = true;
        Bomb b = Add<Bomb>(bomb);
        b.trigger = Add<CircleCollider2D>(bomb);
        b.trigger.radius = 0.6f;
        b.trigger.isTrigger = true;
        b.bombSprite = Add<SpriteRenderer>(bomb);
        b.bombSprite.sprite = new Sprite("bomb");
        b.explosionEffect = Particles("Explosion", bomb.transform).gameObject;
        SpriteRenderer blast = SpriteObj("Blast", bomb.transform, 0, 0, "blast");
        expandingSprite grow = Add<expandingSprite>(blast.gameObject);
        grow.expandSpeed = 6;
        grow.expandSize = 1.2f;
        b.explosionSprite = blast.gameObject;
        p.bomb = b;

        // The bounds have no parent. Their boxes sit at x -1.3 and 1.3, beyond the walls at -0.85
        // and 0.85.
        GameObject bounds = Obj("PlayerSideBounds", null, 0, 0);
        Add<ExtraCollidersFollowPlayer>(bounds);
        Box(Obj("LeftBound", bounds.transform, -1.3f, 0), 0.2f, 2, true);
        Box(Obj("RightBound", bounds.transform, 1.3f, 0), 0.2f, 2, true);
        return p;
    }

    static ParticleSystem Particles(string name, Transform parent) => Add<ParticleSystem>(Obj(name, parent));

    // ---------------------------------------------------------------- levels

    static OverworldManager BuildWorld(SpawnManager spawn, MainManager main)
    {
        // Static fields outlive one build of the scene, so the value from an earlier build is
        // cleared first.
        deathEffect = null;
        List<Section> pieces = BuildPieces();
        // Notes are numbered 0 to 9, and levelNotes below picks them by these numbers.
        List<Section> notes = Enumerable.Range(0, 10).Select(NotePiece).ToList();
        // These prefab arrays are shared by all four pools; only the pools themselves are made per
        // level.
        spawnableObject[] flyers = { Flyer(), Bullet() };
        spawnableObject[] crawlers = { Crawler("WallCrawler", false), Crawler("Riser", true) };
        // The coin is at index 0 and the six powerups follow at 1 to 6.
        spawnableObject[] collectables = new[] { Coin() }.Concat(new[]
        {
            PowerupPrefab(Powerup.powerUpType.heart, true), PowerupPrefab(Powerup.powerUpType.invincible, false),
            PowerupPrefab(Powerup.powerUpType.doubleScore, false), PowerupPrefab(Powerup.powerUpType.doubleCoins, true),
            PowerupPrefab(Powerup.powerUpType.autoAttack, false), PowerupPrefab(Powerup.powerUpType.electrifying, false),
        }).ToArray();

        string[] names = { "Tower Top", "Ice Halls", "Goo Pits", "The Abyss" };
        string[] descriptions = { "Where the fall begins.", "Walls of ice, fast and cold.", "Sticky walls and hungry mouths.", "The bottom nobody has seen." };
        // Each of the ten notes belongs to exactly one level (2 + 3 + 3 + 2 = 10). That level's
        // row sets its collectables, the extra pieces in its pool and its story parts.
        int[][] levelNotes = { new[] { 0, 1 }, new[] { 2, 3, 4 }, new[] { 5, 6, 7 }, new[] { 8, 9 } };
        Color[] colours = { new Color(0.2f, 0.6f, 1f), new Color(0.6f, 0.9f, 1f), new Color(0.4f, 0.9f, 0.3f), new Color(0.8f, 0.2f, 0.3f) };
        GameObject levelsRoot = Obj("LevelContainers");
        for (int i = 0; i < 4; i++)
        {
            LevelContainer level = Add<LevelContainer>(Obj("Level" + (i + 1), levelsRoot.transform));
            level.id = i;
            level.Name = names[i];
            level.Description = descriptions[i];
            level.lvlSprite = new Sprite("level " + (i + 1));
            level.lvleBGSprite = Blank;
            level.highlightColor = colours[i];
            // The background is the highlight colour at 30% with alpha 1. For example, level 1's
            // (0.2, 0.6, 1) gives (0.06, 0.18, 0.3).
            level.BackgroundColor = new Color(colours[i].r * 0.3f, colours[i].g * 0.3f, colours[i].b * 0.3f);
            level.associatedCollectables = levelNotes[i];
            level.Backdrop = Backdrop("Backdrop" + (i + 1));
            // The shared pieces come first and in the same order in every pool, so the constants
            // above hold in each level. For example, Level 2's pool is the shared pieces followed
            // by notes 2, 3 and 4.
            level.spawnPool = Pool("Pool" + (i + 1), pieces.Concat(levelNotes[i].Select(n => notes[n])), flyers, crawlers, collectables);
            // The tutorial runs story, hint, a straight piece and the end piece, all with Piece's
            // defaults, so it has no coins and no enemies.
            level.StartTutorial = SectionLevel("Tutorial" + (i + 1), level.transform,
                new[] { "Level " + (i + 1) + ": " + names[i] + ".", descriptions[i], "Tap to leap across and attack." },
                Piece(TutorialStory), Piece(TutorialHint), Piece(Straight), Piece(TutorialEnd));
            // k is the note's place within its level, so the progress needed rises by 40 per note.
            // For example, Level 2's notes 2, 3 and 4 need 60, 100 and 140.
            level.StoryParts = levelNotes[i].Select((note, k) =>
            {
                // No pieces are passed here, so each story part's section list starts empty.
                OverworldSectionLevel part = SectionLevel("Note" + note, level.transform,
                    new[] { "Lost note " + (note + 1) + ".", "Someone fell here before you.", "They left this behind." });
                part.spawnablePieceForStory = note;
                part.progressRequirement = 60 + 40 * k;
                return part;
            }).ToArray();
            // Levels are added in id order, so an entry's place in spawn.levels equals its id.
            spawn.levels.Add(level);
        }
        main.camp = BuildCamp();
        return BuildOverworld(spawn);
    }

    /// <summary>
    /// A negative flyer or crawler index means that enemy kind is not spawned, and the stored index
    /// is then 0. For example, Piece(Straight, flyer: 1) spawns flyer index 1 and no wall enemy.
    /// </summary>
    static OverworldSectionLevel.extendedLevelSection Piece(int id, bool currency = false, int flyer = -1, int crawler = -1) =>
        new OverworldSectionLevel.extendedLevelSection
        {
            id = id, currencySpawn = currency,
            flyingEnemySpawn = flyer >= 0, flyingEnemySpawnIndex = flyer < 0 ? 0 : flyer,
            wallEnemySpawn = crawler >= 0, wallEnemySpawnIndex = crawler < 0 ? 0 : crawler,
        };

    /// <summary>An OverworldSectionLevel with the OverworldSection it takes its pieces from.</summary>
    static OverworldSectionLevel SectionLevel(string name, Transform parent, string[] texts, params OverworldSectionLevel.extendedLevelSection[] pieces)
    {
        // The section and the level are components on one GameObject, and the level takes its
        // piece list from the section.
        GameObject g = Obj(name, parent);
        OverworldSection section = Add<OverworldSection>(g);
        section.extendedLevelSectionList = pieces.ToList();
        OverworldSectionLevel level = Add<OverworldSectionLevel>(g);
        level.entryText = texts.ToList();
        level.extendedLevelSectionList = section.extendedLevelSectionList;
        return level;
    }

    static Pool Pool(string name, IEnumerable<Section> pieces, spawnableObject[] flyers, spawnableObject[] crawlers, spawnableObject[] collectables)
    {
        Pool pool = Add<Pool>(Obj(name));
        pool.gosToSpawn = pieces.ToList();
        pool.instantiatedGos = new List<Section>();
        // The list of made sections starts empty.
        pool.eachTowerAmount = 1;
        // The object pools are named after the level pool and parented to it, so each level gets
        // its own 4 flyers, 4 wall enemies and 8 collectables.
        pool.flyingEnemyPool = ObjectPool(name + "Flyers", pool.transform, flyers, 4);
        pool.wallEnemyPool = ObjectPool(name + "WallEnemies", pool.transform, crawlers, 4);
        pool.currencyPool = ObjectPool(name + "Collectables", pool.transform, collectables, 8);
        return pool;
    }

    static spawnPoolForObjects ObjectPool(string name, Transform parent, spawnableObject[] prefabsOf, int amount)
    {
        spawnPoolForObjects p = Add<spawnPoolForObjects>(Obj(name, parent));
        p.gosToSpawn = prefabsOf.ToList();
        p.poolAmount = amount;
        return p;
    }

    static GameObject Backdrop(string name)
    {
        GameObject g = Obj(name);
        // The far layer scrolls vertically at 0.5. Its two rock sprites are stacked one unit apart
        // (y 0 and -1) and stretched three times wide.
        GameObject far = Obj(name + "Far", g.transform);
        Add<ParallaxVertical>(far).parallaxSpeed = 0.5f;
        for (int i = 0; i < 2; i++) SpriteObj("Rocks" + i, far.transform, 0, -i).transform.localScale = new Vector3(3, 1, 1);
        GameObject near = Obj(name + "Near", g.transform);
        // The near layer needs sceneCamera, which is set by BuildCamera, and it scrolls at 0.2.
        // Its pillars are stretched twice as wide.
        Parallax parallax = Add<Parallax>(near);
        parallax.cam = sceneCamera;
        parallax.parallaxSpeed = 0.2f;
        SpriteObj("Pillars", near.transform, 0, 0).transform.localScale = new Vector3(2, 1, 1);
        // The sky sits 5 units above the backdrop's origin.
        Add<StuckToCameraX>(SpriteObj("Sky", g.transform, 0, 5).gameObject);
        // Every backdrop is built inactive.
        g.SetActive(false);
        return g;
    }
}
