// The gameplay prefabs (Logics with its managers and UI parts, Pac-Man, the four ghosts, every interactive object) as the project's prefab files hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the gameplay prefabs in code. Only Logics, Pac-Man, the text prefabs and the UI prefabs
/// are stored on the objects that use them. The ghosts and interactive objects are kept only by the
/// registration in Prefab.
/// </summary>
public static class GameplayPrefabs
{
    // Builds and registers every gameplay prefab; returns the Logics prefab (LogicsManager.m_pLogicsPrefab).
    public static GameObject BuildLogics()
    {
        // Everything added below up to the GameplayUI child sits on this one root, so a single
        // Logics instance carries the data manager, pool, input, level, maze, ghosts and
        // interactive managers together.
        GameObject go = Prefab("Logics");
        Logics logics = go.AddComponent<Logics>();
        // A plain object, not a component, filled from data assets looked up by name. It relies on
        // Data.Load having created and filled those assets, which the Game constructor does before
        // Scene.Build.
        logics.m_pGameplayDataManager = new GameplayDataManager
        {
            m_pTilesAssociationsData = Data.Get<GlobalTilesAssociationsData>("GlobalTilesAssociationsData"),
            m_pFruitsData = Data.Get<FruitsData>("FruitsData")
        };
        go.AddComponent<ObjectPoolManager>();
        go.AddComponent<GameplayInput>();
        LevelManager level = go.AddComponent<LevelManager>();
        // LevelManager holds references to the two text prefabs built and registered here, not to
        // children of Logics.
        level.PrefabTextReady = TextReady();
        level.PrefabTextGameOver = TextGameOver();
        StageMaze maze = go.AddComponent<StageMaze>();
        // The maze material is looked up by name in Engine's registered assets rather than built
        // here.
        maze.materialMap = Engine.Asset<Material>("maze_tiles");
        go.AddComponent<GhostsManager>();
        go.AddComponent<InteractiveManager>();

        // PacMan() makes its own registered prefab, and Logics keeps its component as the
        // reference.
        logics.pPacman = PacMan();
        // GameplayUI is a plain child made with new GameObject, not through Prefab. It is part of
        // the Logics prefab itself, with its Canvas on the same object and handed to
        // GameplayUI.pCanvas.
        GameObject ui = new GameObject("GameplayUI");
        ui.transform.SetParent(go.transform, false);
        GameplayUI gameplayUI = ui.AddComponent<GameplayUI>();
        gameplayUI.pCanvas = ui.AddComponent<Canvas>();
        logics.pGameplayUI = gameplayUI;
        // Lives, fruits and background are separate registered prefabs, and Logics stores only
        // their root objects.
        logics.PrefabUILifes = UILifes();
        logics.PrefabUIFruiys = UIFruits();
        logics.PrefabUIBackground = UIBackground();

        // Each color tints both the ghost's stroke and its Zeus glitch outline. For example,
        // Pinky's (1, 0.72, 1) is used for both.
        Ghost<GhostBlinky>("GhostBlinky", "blinky", new Color(1f, 0f, 0f));
        Ghost<GhostPinky>("GhostPinky", "pinky", new Color(1f, 0.72f, 1f));
        Ghost<GhostInky>("GhostInky", "inky", new Color(0f, 1f, 1f));
        Ghost<GhostClyde>("GhostClyde", "clyde", new Color(1f, 0.72f, 0.32f));
        // The interactive objects are built last and return nothing; each is reachable only
        // through its registered prefab name.
        InteractiveObjects();
        return go;
    }

    // ---- helpers ----

    static GameObject Prefab(string name)
    {
        // The object is handed to Engine.MakePrefab and then registered with the same
        // Engine.RegisterAsset call that Data.Load uses for data assets. Each call makes and
        // registers a new object.
        GameObject go = new GameObject(name);
        Engine.MakePrefab(go);
        Engine.RegisterAsset(go);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the child keeps its local zero position under the parent
        // instead of being offset to keep its world position.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static SpriteRenderer Sprite(GameObject parent, string name, string sprite)
    {
        // The sprite is looked up by name through Ui.Sprite and put on a new child named name, so
        // each picture is its own child object.
        SpriteRenderer r = Child(parent, name).AddComponent<SpriteRenderer>();
        r.sprite = Ui.Sprite(sprite);
        return r;
    }

    static List<Sprite> Sprites(params string[] names)
    {
        // The list keeps the order of the names given. Callers rely on that order because the
        // frames are read by index.
        List<Sprite> list = new List<Sprite>();
        foreach (string n in names)
        {
            list.Add(Ui.Sprite(n));
        }
        return list;
    }

    // A world-space canvas child (inactive until its script shows it) with one Text.
    static Canvas TextCanvas(GameObject parent, string name, string text, out Text label, bool active = false)
    {
        GameObject go = Child(parent, name);
        Canvas canvas = go.AddComponent<Canvas>();
        // The Text is built before SetActive so that the label exists, and can be returned through
        // out, even when the canvas starts hidden.
        label = Ui.Text(go, "Text", text);
        // The default false keeps the canvas hidden until its script shows it. TextReady and
        // TextGameOver pass true.
        go.SetActive(active);
        return canvas;
    }

    // ---- texts over the maze ----

    static GameObject TextReady()
    {
        GameObject go = Prefab("TextReady");
        Ui.Animator(go, "TextReady");
        TextReady t = go.AddComponent<TextReady>();
        t.pCanvas = TextCanvas(go, "Canvas", "READY!", out Text label, true);
        // TextPlayerOne is its own registered prefab referenced by TextReady, not a child of it.
        // Its out label overwrites the unused READY! label variable.
        GameObject one = Prefab("TextPlayerOne");
        one.AddComponent<TextPlayerOne>().canvas = TextCanvas(one, "Canvas", "PLAYER ONE", out label, true);
        t.PrefabTextPlayerOne = one;
        return go;
    }

    static GameObject TextGameOver()
    {
        GameObject go = Prefab("TextGameOver");
        Ui.Animator(go, "TextGameOver");
        go.AddComponent<TextGameOver>().pCanvas = TextCanvas(go, "Canvas", "GAME OVER", out Text label, true);
        return go;
    }

    // ---- the UI drawn outside the maze: spare lives, the stage fruits, the bottom background ----

    static GameObject UILifes()
    {
        GameObject go = Prefab("UILifes");
        UILifes u = go.AddComponent<UILifes>();
        u.spriteRenderer = Sprite(go, "Life", "pacman_life");
        // Caps the spare-life icons shown at five.
        u.maxNumLifesToShow = 5;
        return go;
    }

    static GameObject UIFruits()
    {
        GameObject go = Prefab("UIFruits");
        go.AddComponent<UIFruits>().fruitSpriteRenderer = Sprite(go, "Fruit", "fruit_cherry");
        return go;
    }

    static GameObject UIBackground()
    {
        GameObject go = Prefab("UIBackground");
        go.AddComponent<UIBackground>().m_pBottomBackgroundSpriteRenderer = Sprite(go, "Background", "gameplay_bottom_bg");
        return go;
    }

    // ---- Pac-Man: body, sick effect, hat, magician charge; frames as PacManAnimManager.EPacManAnimFrames ----

    static PacMan PacMan()
    {
        GameObject go = Prefab("PacMan");
        // global:: is needed because inside this class the simple name PacMan in an expression
        // resolves to the PacMan() method, not the type.
        go.tag = global::PacMan.PACMAN_TAG;
        PacMan p = go.AddComponent<PacMan>();
        p.m_pPacManSpriteRenderer = Sprite(go, "Sprite", "pacman_idle");
        p.m_pSickEffectSpriteRenderer = Sprite(go, "SickEffect", "pacman_sick_1");
        GameObject sick = Child(go, "SickEffectAnim");
        p.m_pSickEffectAnimObject = sick;
        // The sprite is set directly instead of through the Sprite helper, because the same object
        // must also be kept as m_pSickEffectAnimObject and carry the looping Animator.
        p.m_pSickEffectAnimSpriteRenderer = sick.AddComponent<SpriteRenderer>();
        p.m_pSickEffectAnimSpriteRenderer.sprite = Ui.Sprite("pacman_sick_anim");
        Ui.Animator(sick, "GameplayLoop");
        // Deactivated only after the renderer and Animator are in place, so the effect starts
        // hidden.
        sick.SetActive(false);
        p.m_pHatSpriteRenderer = Sprite(go, "Hat", "hat_none");
        p.m_pMagicianChargeSpriteRenderer = Sprite(go, "MagicianCharge", "magician_charge_1");

        // Fifteen frames: one idle, four move and ten death frames. Their order must match
        // EPacManAnimFrames, since frames are read by position.
        p.m_arrAnimSprites = Sprites("pacman_idle", "pacman_move_1", "pacman_move_2", "pacman_move_3", "pacman_move_4",
            "pacman_death_1", "pacman_death_2", "pacman_death_3", "pacman_death_4", "pacman_death_5",
            "pacman_death_6", "pacman_death_7", "pacman_death_8", "pacman_death_9", "pacman_death_10");
        p.m_arrSickEffectAnimFrames = Sprites("pacman_sick_1", "pacman_sick_2");
        p.m_arrHatsAnimSprites = new List<PacMan.HatAnimSprites>();
        // Five hats, each with its own idle and four move frames that follow the same naming as
        // Pac-Man's first five frames.
        foreach (EHatType hat in new[] { EHatType.HAT_PIRATE, EHatType.HAT_ZEUS, EHatType.HAT_MAGICIAN, EHatType.HAT_ALIEN, EHatType.HAT_FEDORA })
        {
            // Substring(4) drops the "HAT_" prefix before lowercasing. For example, HAT_PIRATE
            // becomes "pirate", giving "pacman_hat_pirate_idle" through
            // "pacman_hat_pirate_move_4".
            string n = "pacman_hat_" + hat.ToString().Substring(4).ToLowerInvariant();
            p.m_arrHatsAnimSprites.Add(new PacMan.HatAnimSprites
            {
                m_eHatType = hat,
                m_arrHatsAnimSprites = Sprites(n + "_idle", n + "_move_1", n + "_move_2", n + "_move_3", n + "_move_4")
            });
        }
        p.m_arrMagicianChargeAnimFrames = Sprites("magician_charge_1", "magician_charge_2");
        return p;
    }

    // ---- ghosts: body, stroke, eyes, goal mark, the Zeus stun effect; frames as Ghost.EGhostAnimFrames ----

    static void Ghost<T>(string prefab, string name, Color color) where T : Ghost
    {
        GameObject go = Prefab(prefab);
        T g = go.AddComponent<T>();
        // The body starts on the ghost's first frame. For example,
        // Ghost<GhostBlinky>("GhostBlinky", "blinky", …) gives prefab GhostBlinky with body sprite
        // "ghost_blinky_1".
        g.m_pSpriteRenderer = Sprite(go, "Body", "ghost_" + name + "_1");
        g.m_pStrokeSpriteRenderer = Sprite(go, "Stroke", "ghost_stroke_1");
        g.m_pEyeSpriteRenderer = Sprite(go, "Eye", "ghost_eye_left");
        g.m_pGoalSpriteRenderer = Sprite(go, "Goal", "ghost_goal_eat_me");
        // The Zeus child gets its Animator before its outline and mask children, and it is
        // deactivated only after both are attached.
        GameObject zeus = Child(go, "ZeusStunEffect");
        Ui.Animator(zeus, "GameplayLoop");
        g.m_pZeusStunEffectObj = zeus;
        g.m_pZeusGlitchOutlineSpriteRenderer = Sprite(zeus, "ZeusOutline", "ghost_zeus_outline");
        g.m_pZeusGlitchMaskSpriteRenderer = Sprite(zeus, "ZeusMask", "ghost_zeus_mask");
        zeus.SetActive(false);
        g.m_pStrokeColor = color;
        g.m_pZeusGlitchOutlineColor = color;
        // Twenty-one frames in the order of Ghost.EGhostAnimFrames: two body, four frightened, two
        // stroke, four eye directions, two frightened eyes, four dead eyes, one Zeus glitch and
        // two goal marks. Only the first two names depend on the ghost.
        g.m_arrAnimFrames = Sprites("ghost_" + name + "_1", "ghost_" + name + "_2",
            "ghost_frightened_blue_1", "ghost_frightened_blue_2", "ghost_frightened_white_1", "ghost_frightened_white_2",
            "ghost_stroke_1", "ghost_stroke_2",
            "ghost_eye_down", "ghost_eye_left", "ghost_eye_right", "ghost_eye_up",
            "ghost_eye_frightened_blue", "ghost_eye_frightened_white",
            "ghost_eye_dead_down", "ghost_eye_dead_left", "ghost_eye_dead_right", "ghost_eye_dead_up",
            "ghost_eye_zeus_glitch", "ghost_goal_eat_me", "ghost_goal_don_t_eat_me");
    }

    // ---- interactive objects, each prefab named after its EInteractiveObjectType ----

    static CollideSettings Collide(bool canCollide, bool dynamic) => new CollideSettings { m_bCanCollide = canCollide, m_bHasDynamicCollision = dynamic };

    /// <summary>
    /// Reads as "no collision". Object replaces it with Collide(false, false), building a new
    /// settings object each time, so no two prefabs share one instance.
    /// </summary>
    static readonly CollideSettings None = null;

    // The prefab root with its script and the collide settings its prefab holds (pacman/ghosts: {can collide, dynamic}).
    static T Object<T>(EInteractiveObjectType type, CollideSettings pacman, CollideSettings ghosts, string controller = null) where T : InteractiveObject
    {
        // The prefab takes the enum name as it stands. For example,
        // EInteractiveObjectType.POWER_PELLET gives the prefab "POWER_PELLET".
        GameObject go = Prefab(type.ToString());
        // An Animator is added only when a controller name is passed. Pellets, portals, the timer
        // and the like get none.
        if (controller != null)
        {
            Ui.Animator(go, controller);
        }
        T o = go.AddComponent<T>();
        // Every interactive prefab gets a box size of 1. The collide settings passed decide
        // whether that box is used against Pac-Man or the ghosts.
        o.m_pInteractiveObjectRMSData = new InteractiveObjectRMSData
        {
            m_pCollideWithPacman = pacman ?? Collide(false, false),
            m_pCollideWithGhosts = ghosts ?? Collide(false, false),
            dynamicBoxColliderSize = 1f
        };
        return o;
    }

    static void InteractiveObjects()
    {
        // pellets and the hats found in a maze: eaten on Pac-Man's tile
        Pellet pellet = Object<Pellet>(EInteractiveObjectType.PELLET, Collide(true, false), None);
        pellet.spriteRenderer = Sprite(pellet.gameObject, "Sprite", "pellet");
        PowerPellet power = Object<PowerPellet>(EInteractiveObjectType.POWER_PELLET, Collide(true, false), None);
        power.spriteRenderer = Sprite(power.gameObject, "Sprite", "power_pellet");
        FatPellet fat = Object<FatPellet>(EInteractiveObjectType.FAT_PELLET, Collide(true, false), None);
        fat.spriteRenderer = Sprite(fat.gameObject, "Sprite", "fat_pellet");
        FastPellet fast = Object<FastPellet>(EInteractiveObjectType.FAST_PELLET, Collide(true, false), None);
        fast.spriteRenderer = Sprite(fast.gameObject, "Sprite", "fast_pellet");
        BonusFruitPellet bonus = Object<BonusFruitPellet>(EInteractiveObjectType.BONUS_FRUIT_PELLET, Collide(true, false), None);
        bonus.spriteRenderer = Sprite(bonus.gameObject, "Sprite", "fruit_cherry");
        foreach (EInteractiveObjectType t in new[] { EInteractiveObjectType.UNLOCK_HAT_PIRATE, EInteractiveObjectType.UNLOCK_HAT_ZEUS,
            EInteractiveObjectType.UNLOCK_HAT_MAGICIAN, EInteractiveObjectType.UNLOCK_HAT_ALIEN })
        {
            // Unlock triggers collide with Pac-Man on its tile only.
            UnlockHatTrigger u = Object<UnlockHatTrigger>(t, Collide(true, false), None);
            string n = t.ToString().ToLowerInvariant();
            // The sprite names come from the lowercased enum. For example, UNLOCK_HAT_PIRATE uses
            // "unlock_hat_pirate" and "unlock_hat_pirate_highlight".
            u.spriteRenderer = Sprite(u.gameObject, "Sprite", n);
            u.spriteHighlightRenderer = Sprite(u.gameObject, "Highlight", n + "_highlight");
        }

        // fruits appear off the tiles: a box around them meets Pac-Man
        foreach (EInteractiveObjectType t in new[] { EInteractiveObjectType.FRUIT, EInteractiveObjectType.MOVING_FRUIT, EInteractiveObjectType.MOVING_BAD_FRUIT })
        {
            // All three fruit kinds collide dynamically with Pac-Man and not with ghosts. Each
            // starts on the cherry sprite with a looping Animator.
            Fruit f = Object<Fruit>(t, Collide(true, true), None, "GameplayLoop");
            f.fruitSpriteRenderer = Sprite(f.gameObject, "Sprite", "fruit_cherry");
            f.fruitTutorialHighLightSpriteRenderer = Sprite(f.gameObject, "TutorialHighlight", "fruit_highlight");
        }

        // the maze's fixtures
        NestDoor door = Object<NestDoor>(EInteractiveObjectType.NEST_DOOR, None, None);
        door.spriteRenderer = Sprite(door.gameObject, "Sprite", "nest_door");
        InteractiveTimer timer = Object<InteractiveTimer>(EInteractiveObjectType.TIMER, None, None);
        timer.spriteBackground = Sprite(timer.gameObject, "Background", "timer_bg");
        // The timer's canvas starts hidden with empty text. The out argument writes the Text
        // straight into timer.pText.
        timer.pCanvas = TextCanvas(timer.gameObject, "Canvas", "", out timer.pText);
        foreach (EInteractiveObjectType t in new[] { EInteractiveObjectType.PORTAL_1, EInteractiveObjectType.PORTAL_2, EInteractiveObjectType.PORTAL_3 })
        {
            Portal p = Object<Portal>(t, None, None);
            // For example, PORTAL_2 uses the sprite "portal_2".
            p.spriteRenderer = Sprite(p.gameObject, "Sprite", t.ToString().ToLowerInvariant());
        }
        Vortex vortex = Object<Vortex>(EInteractiveObjectType.VORTEX, None, None);
        vortex.spriteRenderer = Sprite(vortex.gameObject, "Sprite", "vortex");
        SpeedBump bump = Object<SpeedBump>(EInteractiveObjectType.SPEED_BUMP, None, None);
        bump.spriteRenderer = Sprite(bump.gameObject, "Sprite", "speed_bump");
        SpeedHigh high = Object<SpeedHigh>(EInteractiveObjectType.SPEED_HIGH, None, None);
        high.spriteRenderer = Sprite(high.gameObject, "Sprite", "speed_high");
        HidingPlace hiding = Object<HidingPlace>(EInteractiveObjectType.HIDING_PLACE, None, None);
        hiding.m_pBackgroundSpriteRenderer = Sprite(hiding.gameObject, "Background", "hiding_place_bg");
        hiding.m_pForegroundSpriteRenderer = Sprite(hiding.gameObject, "Foreground", "hiding_place_fg");

        // fires: on their tile for Pac-Man and ghosts; the moving one by its box
        foreach (EInteractiveObjectType t in new[] { EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS, EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF,
            EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF, EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS })
        {
            // Only the moving fire gets dynamic collision, for both Pac-Man and ghosts. The static
            // fires collide on their tile.
            bool moving = t == EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS;
            Fire f = Object<Fire>(t, Collide(true, moving), Collide(true, moving), "Fire");
            // For example, FIRE__STATIC_BLUE_GHOSTS uses the sprite "fire__static_blue_ghosts".
            f.fireSpriteRenderer = Sprite(f.gameObject, "Sprite", t.ToString().ToLowerInvariant());
        }

        // the tutorial's arrows at the tunnel mouths and its "eat all" hint
        foreach (EInteractiveObjectType t in new[] { EInteractiveObjectType.TUNNELS_HIGHLIGHT_UP, EInteractiveObjectType.TUNNELS_HIGHLIGHT_DOWN,
            EInteractiveObjectType.TUNNELS_HIGHLIGHT_LEFT, EInteractiveObjectType.TUNNELS_HIGHLIGHT_RIGHT })
        {
            TunnelHighLight h = Object<TunnelHighLight>(t, None, None, "GameplayLoop");
            // The three arrows share one sprite and differ only by their child names.
            h.spriteRendererA1 = Sprite(h.gameObject, "Arrow1", "tunnel_arrow");
            h.spriteRendererA2 = Sprite(h.gameObject, "Arrow2", "tunnel_arrow");
            h.spriteRendererA3 = Sprite(h.gameObject, "Arrow3", "tunnel_arrow");
        }
        TutorialMazeHint hint = Object<TutorialMazeHint>(EInteractiveObjectType.TXT_TUTORIAL_EAT_ALL, None, None);
        // The hint has two layouts under one canvas, which starts hidden. pPanelText is the plain
        // Text's own object, and the icon-and-text panel is a separate child holding the icon
        // image and a second Text.
        hint.pCanvas = TextCanvas(hint.gameObject, "Canvas", "", out hint.pSingleText);
        hint.pPanelText = hint.pSingleText.gameObject;
        hint.pPanelIconAndTextText = Ui.Panel(hint.pCanvas.gameObject, "PanelIconAndText", false);
        Ui.Image(hint.pPanelIconAndTextText, "Icon", "tutorial_hint_icon");
        hint.pTextWithImage = Ui.Text(hint.pPanelIconAndTextText, "Text");

        // points shown where something was eaten, and the drop rewards' flight
        foreach (EInteractiveObjectType t in new[] { EInteractiveObjectType.INTERACTIVE_SCORE_GHOST, EInteractiveObjectType.INTERACTIVE_SCORE_FRUIT,
            EInteractiveObjectType.INTERACTIVE_SCORE_BONUS_FRUIT, EInteractiveObjectType.INTERACTIVE_SCORE_MOVING_FRUIT, EInteractiveObjectType.INTERACTIVE_SCORE_MOVING_BAD_FRUIT })
        {
            InteractiveScore s = Object<InteractiveScore>(t, None, None);
            // Each score popup has an empty, hidden text canvas whose Text goes straight into
            // s.pText.
            s.pCanvas = TextCanvas(s.gameObject, "Canvas", "", out s.pText);
        }
        foreach (EInteractiveObjectType t in new[] { EInteractiveObjectType.DROP_REWARD__DIAMOND, EInteractiveObjectType.DROP_REWARD__SAGA_STAMINA,
            EInteractiveObjectType.DROP_REWARD__TOURNAMENT_STAMINA, EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_PIRATE, EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_ZEUS,
            EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_MAGICIAN, EInteractiveObjectType.DROP_REWARD__MAGIC_DUST_ALIEN, EInteractiveObjectType.DROP_REWARD__QUARTERS,
            EInteractiveObjectType.DROP_REWARD__INGAME_LIFE })
        {
            // Drop rewards share the "DropReward" controller, and their sprite is the lowercased
            // enum name. For example, DROP_REWARD__QUARTERS uses "drop_reward__quarters".
            DropReward d = Object<DropReward>(t, None, None, "DropReward");
            d.spriteRenderer = Sprite(d.gameObject, "Sprite", t.ToString().ToLowerInvariant());
        }

        // what the hats drop: the parrot and the mine wait on their tile for a ghost, the spell flies to its target
        Parrot parrot = Object<Parrot>(EInteractiveObjectType.HAT_PIRATE__PARROT, None, Collide(true, false), "Parrot");
        parrot.spriteRendererBack = Sprite(parrot.gameObject, "Back", "parrot_back");
        parrot.spriteRendererFront = Sprite(parrot.gameObject, "Front", "parrot_front");
        parrot.spriteRendererFrontEffect = Sprite(parrot.gameObject, "FrontEffect", "parrot_front_effect");
        Spell spell = Object<Spell>(EInteractiveObjectType.HAT_MAGICIAN__SPELL, None, Collide(true, true), "Spell");
        spell.spellSpriteRenderer = Sprite(spell.gameObject, "Sprite", "magician_spell");
        Mine mine = Object<Mine>(EInteractiveObjectType.HAT_ALIEN__MINE, None, Collide(true, false), "Mine");
        mine.sprite = Sprite(mine.gameObject, "Sprite", "alien_mine");
    }
}
