// The level content of the scene: the tower pieces every level's pool shares, the lost notes'
// pieces, the enemies, coins and powerups of the object pools, the camp and the story overworld.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// NewPiece turns a named prefab into a tower section of the given length, pool copy count and
    /// type. It then gives it a left wall at x -0.85 and a right wall at x +0.85 and an empty
    /// "spawns" child. Each wall sits at half the piece's depth and has a box as tall as the piece,
    /// so for a 1.2-long piece the walls are centred at y -0.6 with boxes 1.2 high.
    /// </summary>
    static Section NewPiece(string name, float length, Section.sectionType type, int copies = 1, string leftTag = null, string rightTag = null)
    {
        GameObject g = Prefab(name);
        Section s = Add<Section>(g);
        s.length = length;
        s.type = type;
        s.poolAmount = copies;
        // A null tag falls back to "wall" for SpriteObj, while Box receives the tag as given, null
        // included. Only the left tag is ever passed by the callers below, so IcePiece and
        // GooPiece change their left wall only and keep a plain right wall.
        foreach ((string wall, float x, string tag) in new[] { ("LeftWall", -0.85f, leftTag), ("RightWall", 0.85f, rightTag) })
        {
            GameObject w = SpriteObj(wall, g.transform, x, -length / 2, tag == null ? "wall" : tag).gameObject;
            // Every wall goes on WallLayer. This is a different layer from the ledges and door
            // leaves that Ground puts on GroundLayer.
            w.layer = WallLayer;
            Box(w, 0.5f, length, false, tag);
        }
        // Point parents its markers under s.spawns, so this child has to exist before any Point
        // call on the piece.
        s.spawns = Obj("spawns", g.transform);
        return s;
    }

    /// <summary>
    /// Each marker is a child of the piece's spawns object at (x, y), and its tag is set to the
    /// same string as its name, such as "CoinSpawnPoint" or "EnemyWallSpawn".
    /// </summary>
    static void Point(Section s, string tag, float x, float y) => Obj(tag, s.spawns.transform, x, y).tag = tag;

    /// <summary>
    /// Zone adds a child with a box of the given size, passing true to Box where walls and ground
    /// pass false. Each trigger, goal or hazard area of a piece is built this way.
    /// </summary>
    static GameObject Zone(Section s, string name, float x, float y, float w, float h, string tag = null)
    {
        GameObject g = Obj(name, s.transform, x, y);
        Box(g, w, h, true, tag);
        return g;
    }

    /// <summary>
    /// Ground makes a "ledge" sprite on GroundLayer with a w-wide, 0.1-high box tagged
    /// "StandingGround". The free ledge, the door leaves and the platform leaf are all built with
    /// it.
    /// </summary>
    static GameObject Ground(Transform parent, string name, float x, float y, float w)
    {
        GameObject g = SpriteObj(name, parent, x, y, "ledge").gameObject;
        g.layer = GroundLayer;
        Box(g, w, 0.1f, false, "StandingGround");
        return g;
    }

    /// <summary>
    /// The spawnable pieces get several pool copies, a balance, a spawn curve value and spawn
    /// chances. The story pieces keep the default single copy and carry fixed content instead. The
    /// sixteen pieces are returned in one list.
    /// </summary>
    static List<Section> BuildPieces()
    {
        const Section.sectionType spawnable = Section.sectionType.spawnable, story = Section.sectionType.story;
        Section start = NewPiece("StartPiece", 1.5f, story);

        // StraightPiece has the most copies (10). It is the only piece that sets all three spawn
        // chances: coin 0.8, flying enemy 0.4 and wall enemy 0.25. Its markers match these
        // chances: two coin points, one enemy point and one wall-enemy point near the left wall.
        Section straight = NewPiece("StraightPiece", 1, spawnable, 10);
        straight.flippable = true;
        straight.spawnCoinChance = 0.8f;
        straight.spawnFlyingEnemyChance = 0.4f;
        straight.spawnWallEnemyChance = 0.25f;
        straight.enemySpawnProgressRec = 2;
        Point(straight, "CoinSpawnPoint", 0, -0.3f);
        Point(straight, "CoinSpawnPoint", 0, -0.6f);
        Point(straight, "EnemySpawnPoint", 0.1f, -0.5f);
        Point(straight, "EnemyWallSpawn", -0.5f, -0.8f);

        Section ledge = NewPiece("LedgePiece", 1, spawnable, 6);
        // LedgePiece has a negative balance, like GooPiece, while IcePiece and SpikePiece are
        // positive. Its ledge sits left of centre and its coin point sits to the right, at x 0.3.
        ledge.balance = -0.5f;
        ledge.flippable = true;
        ledge.spawnCurveValue = 0.01f;
        ledge.spawnCoinChance = 0.6f;
        Ground(ledge.transform, "Ledge", -0.35f, -0.7f, 0.5f);
        Point(ledge, "CoinSpawnPoint", 0.3f, -0.4f);

        // "IceWall" is passed as the left tag only, so only the left wall becomes ice.
        Section ice = NewPiece("IcePiece", 1.2f, spawnable, 4, "IceWall");
        ice.balance = 0.5f;
        ice.flippable = true;
        ice.spawnCurveValue = 0.05f;
        ice.spawnCoinChance = 0.5f;
        Point(ice, "CoinSpawnPoint", 0, -0.6f);

        // GooPiece sets only a wall-enemy chance, 0.5. Its single wall-enemy marker sits near the
        // goo wall on the left.
        Section goo = NewPiece("GooPiece", 1.2f, spawnable, 4, "GooWall");
        goo.balance = -0.2f;
        goo.flippable = true;
        goo.spawnCurveValue = 0.1f;
        goo.spawnWallEnemyChance = 0.5f;
        Point(goo, "EnemyWallSpawn", -0.5f, -0.9f);

        Section spikes = NewPiece("SpikePiece", 1, spawnable, 4);
        spikes.balance = 0.3f;
        spikes.flippable = true;
        spikes.spawnCurveValue = 0.2f;
        // SpikePiece is the only spawnable piece with a progressRec, set to 30. It holds a kill
        // zone against the left wall and a damage zone against the right, with tags spelled as
        // written here.
        spikes.progressRec = 30;
        Zone(spikes, "Spikes", -0.55f, -0.5f, 0.1f, 0.3f, "EnviromentKill");
        Zone(spikes, "Thorns", 0.55f, -0.3f, 0.1f, 0.2f, "EnviromentDamage");

        // The win piece and the three tutorial pieces share one pattern: a single story piece
        // holding one 1.2-wide zone that carries its trigger component.
        Section win = NewPiece("WinPiece", 1, story);
        Add<winLevelTrigger>(Zone(win, "Goal", 0, -0.5f, 1.2f, 0.2f));
        Section tutorialStory = NewPiece("TutorialStoryPiece", 1, story);
        Add<StoryTrigger>(Zone(tutorialStory, "StoryZone", 0, -0.3f, 1.2f, 0.2f));
        Section tutorialHint = NewPiece("TutorialHintPiece", 1, story);
        Add<HintTrigger>(Zone(tutorialHint, "HintZone", 0, -0.3f, 1.2f, 0.2f));
        Section tutorialEnd = NewPiece("TutorialEndPiece", 1, story);
        Add<TutorialCompleteTrigger>(Zone(tutorialEnd, "TutorialEndZone", 0, -0.5f, 1.2f, 0.2f));

        // In this 2.4-long piece, Gate at y -0.8 needs one lever and SlidingGate at y -1.5 needs
        // two. The first lever toggles both gates and the platform, and the second toggles only
        // the sliding gate. The two levers wired to SlidingGate match its count of 2.
        Section leverPiece = NewPiece("LeverPiece", 2.4f, story);
        Door gate = NewDoor(leverPiece, "Gate", -0.8f, false, 1);
        Door slidingGate = NewDoor(leverPiece, "SlidingGate", -1.5f, true, 2);
        // SlidingDoor is added alongside the Door that NewDoor already built with isSlidingDoor
        // set to true.
        Add<SlidingDoor>(slidingGate.gameObject);
        MovablePlatform platform = Add<MovablePlatform>(Obj("Platform", leverPiece.transform, 0.3f, -2.1f));
        // The platform's leaf is built with Ground, so it is standing ground on GroundLayer and
        // moves with its platform parent.
        platform.door = Ground(platform.transform, "PlatformLeaf", 0, 0, 0.4f).transform;
        platform.particles = Particles("PlatformDust", platform.transform);
        Lever first = NewLever(leverPiece, "Lever", -0.5f, -0.3f, gate, slidingGate, platform);
        NewLever(leverPiece, "SecondLever", 0.5f, -1.1f, slidingGate);
        // The rope hangs from the first lever. UpPoint sits at the piece's top (y 0) above the
        // lever's x of -0.5, and DownPoint sits at the lever's own origin.
        VerticalRope rope = Add<VerticalRope>(SpriteObj("LeverRope", first.transform, 0, 0.2f, "rope").gameObject);
        rope.UpPoint = Obj("RopeTop", leverPiece.transform, -0.5f, 0).transform;
        rope.DownPoint = Obj("RopeBottom", first.transform, 0, 0).transform;

        Section rampPiece = NewPiece("IceRampPiece", 1, story);
        Zone(rampPiece, "IceRamp", -0.45f, -0.5f, 0.2f, 0.2f, "IceRamp");

        Section tentaclePiece = NewPiece("TentaclePiece", 1.2f, story);
        Tentacle tentacle = Add<Tentacle>(SpriteObj("Tentacle", tentaclePiece.transform, 0.45f, -0.7f, "tentacle").gameObject);
        tentacle.anim = Add<Animator>(tentacle.gameObject);
        tentacle.appearSmoke = Particles("TentacleSmoke", tentacle.transform);
        // Torch and glow share the point (-0.5, -0.3). The torch cycles two sprites and the glow
        // fades no lower than 0.2 opacity.
        tentacle.minMaxTime = new Vector2(0.1f, 0.3f);
        Add<SpriteAnimator>(SpriteObj("Torch", tentaclePiece.transform, -0.5f, -0.3f, "torch").gameObject).sprites = new[] { new Sprite("torch"), new Sprite("torch lit") };
        Add<FadeWave>(SpriteObj("TorchGlow", tentaclePiece.transform, -0.5f, -0.3f, "glow").gameObject).lowestOpacity = 0.2f;

        Section bulletPiece = NewPiece("BulletPiece", 1.5f, story);
        Point(bulletPiece, "EnemySpawnPoint", 0, -0.9f);
        Ground(bulletPiece.transform, "BulletLedge", -0.35f, -1.3f, 0.5f);
        Section riserPiece = NewPiece("RiserPiece", 1.5f, story);
        Point(riserPiece, "EnemyWallSpawn", 0.5f, -1.3f);
        Section bossPiece = NewPiece("BossPiece", 2, story);
        Boss boss = Add<Boss>(Obj("Boss", bossPiece.transform, 0, -1));
        // The boss is marked active, but its monster child starts inactive.
        boss.isActive = true;
        boss.bossMonster = SpriteObj("BossMonster", boss.transform, 0.9f, 0, "boss").gameObject;
        boss.bossMonster.SetActive(false);

        return new List<Section> { start, straight, ledge, ice, goo, spikes, win, tutorialStory, tutorialHint, tutorialEnd,
            leverPiece, rampPiece, tentaclePiece, bulletPiece, riserPiece, bossPiece };
    }

    /// <summary>A door across the tower: a solid leaf that the lever, or a step on it, opens.</summary>
    static Door NewDoor(Section piece, string name, float y, bool sliding, int levers)
    {
        // NewDoor places the door at the piece's centre line at height y. Its leaf is a 1.2-wide
        // Ground, so the leaf is standing ground across the tower.
        Door door = Add<Door>(Obj(name, piece.transform, 0, y));
        GameObject leaf = Ground(door.transform, name + "Leaf", 0, 0, 1.2f);
        door.door = leaf.transform;
        // col is taken from the BoxCollider2D already on the leaf.
        door.col = leaf.GetComponent<BoxCollider2D>();
        door.isSlidingDoor = sliding;
        // The door moves 1.2, the same as the leaf's width.
        door.distanceToMove = 1.2f;
        door.numberOfButtonsToOpen = levers;
        door.particles = Particles(name + "Dust", door.transform);
        // The step is a trigger box 0.1 above the door. The collider Box returns is kept as
        // deathTrigger, and the step's DoorDeathTrigger links back to the door.
        GameObject step = Obj(name + "Step", door.transform, 0, 0.1f);
        door.deathTrigger = Box(step, 1.2f, 0.1f, true);
        Add<DoorDeathTrigger>(step).door = door;
        return door;
    }

    /// <summary>
    /// NewLever gives the lever a 0.15 by 0.2 trigger box, a SpriteRenderer, its up and down
    /// sprites and a sparks child. Every object in toggles, here doors and the platform, is handed
    /// to the lever.
    /// </summary>
    static Lever NewLever(Section piece, string name, float x, float y, params ToggleObject[] toggles)
    {
        Lever lever = Add<Lever>(Obj(name, piece.transform, x, y));
        Box(lever.gameObject, 0.15f, 0.2f, true);
        lever.sprite = Add<SpriteRenderer>(lever.gameObject);
        lever.leverUp = new Sprite("lever up");
        lever.leverDown = new Sprite("lever down");
        lever.effects = Obj(name + "Sparks", lever.transform);
        lever.toggles = toggles;
        return lever;
    }

    static Section NotePiece(int id)
    {
        // The piece name counts from one while unlocker.ID keeps the zero-based id: id 0 gives
        // "NotePiece1" with ID 0.
        Section piece = NewPiece("NotePiece" + (id + 1), 1.2f, Section.sectionType.story);
        // The note is taken anywhere across the tower.
        GameObject note = SpriteObj("Note", piece.transform, 0, -0.6f, "note").gameObject;
        Box(note, 1.2f, 0.2f, true);
        CollectableLevelUnlocker unlocker = Add<CollectableLevelUnlocker>(note);
        unlocker.ID = id;
        unlocker.pickupSprite = SpriteObj("NotePaper", note.transform, 0, 0, "paper").gameObject;
        // The float is added on the paper child, not on the note's trigger object.
        Add<floatingGameobject>(unlocker.pickupSprite);
        unlocker.effects = Particles("NoteSparkle", note.transform).gameObject;
        unlocker.enviroEffect = SpriteObj("NoteLight", note.transform, 0, 0, "light").gameObject;
        return piece;
    }

    // ---------------------------------------------------------------- pooled objects

    static GameObject DeathEffect()
    {
        // The effect is built only on the first call and cached in deathEffect, so every enemy
        // made through NewEnemy shares this one prefab.
        if (deathEffect != null) return deathEffect;
        deathEffect = Prefab("EnemyDeath");
        Add<SpriteRenderer>(deathEffect);
        Add<AnimateOnce>(deathEffect).sprites = new[] { new Sprite("puff"), new Sprite("puff 2"), new Sprite("puff 3") };
        Particles("DeathParticles", deathEffect.transform);
        return deathEffect;
    }

    /// <summary>
    /// NewEnemy gives each enemy its kill value, an Animator and the shared death effect. Flyer and
    /// Bullet pass 1, and both crawlers pass 2.
    /// </summary>
    static Enemy NewEnemy(GameObject g, int value)
    {
        Enemy e = Add<Enemy>(g);
        e.killValueLevel = value;
        e.anim = Add<Animator>(g);
        e.deathEffect = DeathEffect();
        return e;
    }

    static spawnableObject Flyer()
    {
        GameObject g = Prefab("Flyer");
        // The Flyer has two boxes: a 0.16 box tagged "EnemyMelee" on the root and a wider 0.3
        // child tagged "EnemyTrigger".
        Box(g, 0.16f, 0.16f, true, "EnemyMelee");
        Add<SpriteRenderer>(g).sprite = new Sprite("flyer");
        NewEnemy(g, 1);
        EnemyFollow follow = Add<EnemyFollow>(g);
        follow.speed = 0.008f;
        follow.followDistance = 0.9f;
        Box(Obj("FlyerBite", g.transform), 0.3f, 0.3f, true, "EnemyTrigger");
        return Add<spawnableObject>(g);
    }

    static spawnableObject Bullet()
    {
        GameObject g = Prefab("Bullet");
        // The spawnableObject is added first so that the child's EnemyBullet can point back to it
        // through spawnParent.
        spawnableObject parent = Add<spawnableObject>(g);
        // progressReq 100000 is also used for the rising crawler.
        parent.progressReq = 100000;
        NewEnemy(g, 1);
        GameObject body = Obj("BulletBody", g.transform);
        EnemyBullet bullet = Add<EnemyBullet>(body);
        bullet.sprite = Add<SpriteRenderer>(body);
        bullet.sprite.sprite = new Sprite("bullet");
        bullet.trigger = Box(body, 0.1f, 0.1f, true, "EnemyTrigger");
        bullet.hitEffects = SpriteObj("BulletHit", body.transform, 0, 0, "hit");
        bullet.followingEffects = Obj("BulletTrail", body.transform);
        bullet.spawnParent = parent;
        return parent;
    }

    static spawnableObject Crawler(string name, bool rising)
    {
        GameObject g = Prefab(name);
        Box(g, 0.12f, 0.25f, true, "EnemyMelee");
        // The sprite is chosen by the exact name "Riser", independently of the rising flag.
        Add<SpriteRenderer>(g).sprite = new Sprite(name == "Riser" ? "riser" : "crawler");
        NewEnemy(g, 2);
        Box(Obj(name + "Bite", g.transform), 0.2f, 0.35f, true, "EnemyTrigger");
        spawnableObject o = Add<spawnableObject>(g);
        // Only a rising crawler gets EnemyMoveUp and the 100000 progressReq.
        if (rising)
        {
            Add<EnemyMoveUp>(g);
            o.progressReq = 100000;
        }
        return o;
    }

    /// <summary>
    /// Collectable sets the tag and adds a circular trigger of the given radius, a sprite, and a
    /// CollectableCurrency with pickup particles and a pickup sprite named after the object. It
    /// returns the CollectableCurrency so that PowerupPrefab can link its Powerup to it.
    /// </summary>
    static CollectableCurrency Collectable(GameObject g, string sprite, string tag, float radius)
    {
        g.tag = tag;
        CircleCollider2D c = Add<CircleCollider2D>(g);
        c.radius = radius;
        c.isTrigger = true;
        Add<SpriteRenderer>(g).sprite = new Sprite(sprite);
        CollectableCurrency cc = Add<CollectableCurrency>(g);
        cc.pickupParticles = Particles(g.name + "Sparkle", g.transform);
        cc.pickupSprite = SpriteObj(g.name + "Pickup", g.transform, 0, 0, "sparkle").gameObject;
        return cc;
    }

    static spawnableObject Coin()
    {
        GameObject g = Prefab("Coin");
        Collectable(g, "coin", "Coin", 0.08f);
        return Add<spawnableObject>(g);
    }

    static spawnableObject PowerupPrefab(Powerup.powerUpType type, bool standard)
    {
        // The prefab name and sprite key both come from the enum value's name, giving "XPowerup"
        // and "X powerup" for a type X.
        GameObject g = Prefab(type + "Powerup");
        CollectableCurrency cc = Collectable(g, type + " powerup", "Powerup", 0.1f);
        Powerup p = Add<Powerup>(g);
        p.cc = cc;
        p.type = type;
        p.isUnlockedAsStandard = standard;
        spawnableObject o = Add<spawnableObject>(g);
        // Every powerup prefab gets progressReq 20.
        o.progressReq = 20;
        return o;
    }

    // ---------------------------------------------------------------- camp and overworld

    static CampProgressEnabler BuildCamp()
    {
        // The camp sits one unit below MenuPosition. Gate1 (level 0) hangs on the camp itself,
        // while Gates 2 to 4 (levels 1 to 3) are children of the three stage sprites, so hiding a
        // stage object hides its gate with it.
        GameObject camp = Obj("Camp", null, MenuPosition.x, MenuPosition.y - 1);
        CampProgressEnabler c = Add<CampProgressEnabler>(camp);
        Gate(camp.transform, "Gate1", -0.6f, 0);
        c.firstLvl = SpriteObj("CampStage2", camp.transform, -0.2f, 0.3f, "tents").gameObject;
        Gate(c.firstLvl.transform, "Gate2", 0, 1);
        c.secondLvl = SpriteObj("CampStage3", camp.transform, 0.2f, 0.3f, "fire").gameObject;
        Gate(c.secondLvl.transform, "Gate3", 0, 2);
        c.thirdLvl = SpriteObj("CampStage4", camp.transform, 0.6f, 0.3f, "tower").gameObject;
        Gate(c.thirdLvl.transform, "Gate4", 0, 3);
        GameObject sign = SpriteObj("CampSign", camp.transform, 0.9f, 0, "sign").gameObject;
        Box(sign, 0.3f, 0.3f, true);
        // The sign's trigger box carries levelInfo.
        Add<levelInfo>(sign);
        return c;
    }

    /// <summary>
    /// Gate places a gate at x along its parent, at the parent's height, with a 0.3 by 0.5 trigger.
    /// The gate stores the level it starts.
    /// </summary>
    static void Gate(Transform parent, string name, float x, int level)
    {
        GameObject g = SpriteObj(name, parent, x, 0, "gate").gameObject;
        Box(g, 0.3f, 0.5f, true);
        Add<levelStartGate>(g).level = level;
    }

    static OverworldManager BuildOverworld(SpawnManager spawn)
    {
        // The overworld root and the overworld player both start at MenuPosition one unit down,
        // the same spot as the camp.
        GameObject root = Obj("Overworld", null, MenuPosition.x, MenuPosition.y - 1);
        OverworldManager manager = Add<OverworldManager>(root);
        // sectionStep sets the spacing of the signposts along x.
        manager.sectionStep = 2;
        manager.overworldPlayer = Add<OverworldPlayer>(SpriteObj("OverworldPlayer", null, MenuPosition.x, MenuPosition.y - 1, "traveller").gameObject);
        Add<Animator>(manager.overworldPlayer.gameObject);
        (OverworldSection.sectionType type, int level, string[] text, OverworldSectionLevel.extendedLevelSection[] pieces)[] sections =
        {
            (OverworldSection.sectionType.empty, 0, new[] { "The camp at the top." }, null),
            (OverworldSection.sectionType.levelSection, 0, new[] { "Chapter one: the first descent.", "Levers open the gates below." },
                new[] { Piece(StartPiece), Piece(Straight, true), Piece(LeverPiece), Piece(Straight, true, 0), Piece(Win) }),
            (OverworldSection.sectionType.empty, 0, new[] { "A quiet ledge." }, null),
            (OverworldSection.sectionType.levelSection, 0, new[] { "Ice and teeth.", "Something waits in the walls." },
                new[] { Piece(StartPiece), Piece(IceRampPiece), Piece(Straight, true), Piece(TentaclePiece), Piece(Win) }),
            (OverworldSection.sectionType.empty, 1, new[] { "Cold air from below." }, null),
            (OverworldSection.sectionType.levelSection, 1, new[] { "The halls shoot back." },
                new[] { Piece(StartPiece), Piece(BulletPiece, false, 1), Piece(Straight, true), Piece(RiserPiece, false, -1, 1), Piece(Win) }),
            (OverworldSection.sectionType.empty, 2, new[] { "Slime on every stone." }, null),
            (OverworldSection.sectionType.levelSection, 2, new[] { "Something big follows you down." },
                new[] { Piece(StartPiece), Piece(BossPiece), Piece(Straight, true), Piece(Win) }),
            (OverworldSection.sectionType.levelSection, 3, new[] { "The last fall." },
                new[] { Piece(StartPiece), Piece(IceWalls), Piece(Straight), Piece(GooWalls), Piece(Ledge), Piece(Win) }),
            (OverworldSection.sectionType.storySection, 3, new[] { "The bottom of the tower." }, null),
        };
        // The signposts start one step in and each adds another step, so with a step of 2, section
        // i sits at x 2·(i+1): the ten sections run from 2 to 20.
        float x = manager.sectionStep;
        for (int i = 0; i < sections.Length; i++)
        {
            GameObject g = SpriteObj("Section" + (i + 1), root.transform, x, 0, "signpost").gameObject;
            OverworldSection section = Add<OverworldSection>(g);
            section.ID = i;
            section.type = sections[i].type;
            section.associatedLevel = sections[i].level;
            section.entryText = sections[i].text.ToList();
            // Sections with null pieces, the empty and story ones, get no OverworldSectionLevel
            // and are not added to storyLevels.
            if (sections[i].pieces != null)
            {
                section.extendedLevelSectionList = sections[i].pieces.ToList();
                section.level = Add<OverworldSectionLevel>(g);
                // The level's ID is the count of storyLevels before the add, so the ID counts
                // level sections only. The five level sections, at indices 1, 3, 5, 7 and 8, get
                // IDs 0 to 4. Section 8 therefore keeps ID 8 while its level gets ID 4.
                section.level.ID = spawn.storyLevels.Count;
                section.level.associatedLevel = sections[i].level;
                // The level is given the same list instance the section holds, not another copy.
                section.level.extendedLevelSectionList = section.extendedLevelSectionList;
                spawn.storyLevels.Add(section.level);
            }
            manager.sections.Add(section);
            x += manager.sectionStep;
        }
        return manager;
    }
}
