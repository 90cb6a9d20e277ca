// What the maze shows while a level runs (the game view under the in-game HUD), read from the game's own state.
using System.Text;

public static class LevelDisplay
{
    // "" when no level runs; else score, lives, pellets left, Pac-Man and each ghost (tile and state, with what shows on them:
    // sick, Zeus's stun, a portal or vortex, a hiding place drawn over them), the texts over the maze, the other objects on
    // it (a fire on or off, the fruit, a hat's object's phase, a portal's other end), the fruits row, the timer of a timed
    // level, the hat charge, the HUD's classic tier chest, and whether the game is paused.
    public static string Describe()
    {
        Logics logics = LogicsManager.Instance != null ? LogicsManager.Instance.GetLogics() : null;
        if (logics == null || !logics.AreManagersInitialized())
        {
            return "";
        }
        LevelManager level = logics.pLevelManager;
        StringBuilder sb = new StringBuilder();
        sb.Append("score: ").Append(Logics.s_pRoundStaticRMSData.nTotalScore).Append('\n');
        sb.Append("lives: ").Append(level.GetCrtLifesNum()).Append('\n');
        sb.Append("pellets left: ").Append(level.crtNumOfPelletsNotEaten).Append('\n');

        PacMan pacman = logics.pPacman;
        sb.Append("pacman: ").Append(Tile(logics, pacman.transform.position)).Append(' ').Append(pacman.statesManager.GetCurrentStateType());
        if (!pacman.isVisible)
        {
            sb.Append(" hidden");
        }
        if (pacman.effectFromMovingBadFruitsTime > 0f)
        {
            sb.Append(" sick");
        }
        if (pacman.effectZeusHatStunTime > 0f)
        {
            sb.Append(" zeus stun");
        }
        if (pacman.eUsingPortalState == ETeleportState.ENTER || pacman.eUsingPortalState == ETeleportState.EXIT)
        {
            sb.Append(" portal ").Append(pacman.eUsingPortalState);
        }
        sb.Append(Covered(logics, pacman.transform.position)).Append('\n');
        foreach (Ghost ghost in logics.pGhostsManager.m_ghostsList)
        {
            sb.Append("ghost ").Append(ghost.ghostId).Append(": ").Append(Tile(logics, ghost.transform.position)).Append(' ').Append(ghost.crtState)
              .Append(' ').Append(ghost.crtMovingStateType);
            if (!ghost.gameObject.activeSelf)
            {
                sb.Append(" hidden");
            }
            if (ghost.stunEffect)
            {
                sb.Append(" stunned");
            }
            if (ghost.eUsingVortexState == ETeleportState.ENTER || ghost.eUsingVortexState == ETeleportState.EXIT)
            {
                sb.Append(" vortex ").Append(ghost.eUsingVortexState);
            }
            sb.Append(Covered(logics, ghost.transform.position)).Append('\n');
        }

        if (level.textReady != null && level.textReady.crtState != TextReady.EStates.HIDDEN)
        {
            sb.Append("maze text: ").Append(level.textReady.crtState == TextReady.EStates.IDLE_PLAYER_ONE ? "PLAYER ONE" : "READY!").Append('\n');
        }
        if (level.textGameOver != null && level.textGameOver.pCanvas.gameObject.activeSelf)
        {
            sb.Append("maze text: GAME OVER").Append('\n');
        }
        foreach (InteractiveObject o in logics.pInteractiveManager.m_interactiveObjectsList)
        {
            if (o.markedToDestroy || o.type == EInteractiveObjectType.PELLET || o.type == EInteractiveObjectType.POWER_PELLET
                || o.type == EInteractiveObjectType.TIMER)
            {
                continue;
            }
            if (o is TutorialMazeHint hint)
            {
                if (hint.pCanvas.gameObject.activeSelf)
                {
                    sb.Append("maze text: ").Append(hint.pPanelText.activeSelf ? hint.pSingleText.text : hint.pTextWithImage.text).Append('\n');
                }
                continue;
            }
            if (o is InteractiveScore score)
            {
                sb.Append("points: ").Append(score.pText.text).Append('\n');
                continue;
            }
            if (o is TunnelHighLight && !o.GetComponent<UnityEngine.Animator>().enabled)
            {
                continue;
            }
            sb.Append("object ").Append(o.type).Append(": ").Append(Tile(logics, o.transform.position)).Append(State(o)).Append('\n');
        }
        // the fruits row under the maze: the stage's fruit and those of the stages before
        StringBuilder fruits = new StringBuilder();
        foreach (UnityEngine.SpriteRenderer r in logics.pUIFruits.GetComponentsInChildren<UnityEngine.SpriteRenderer>())
        {
            fruits.Append(fruits.Length > 0 ? ", " : "").Append(r.sprite.name.Replace("fruit_", ""));
        }
        sb.Append("fruits: ").Append(fruits).Append('\n');

        if (level.isATimedLevel)
        {
            sb.Append("timer: ").Append((int)level.timedLevelTimer).Append('\n');
        }
        EHatType hat = Logics.s_pRoundStaticRMSData.eSelectedHatType;
        if (hat != EHatType.HAT_NONE)
        {
            sb.Append("hat: ").Append(hat);
            HatBaseLevelData hatLevel = GlobalDataManager.hats.GetHatBaseLevelData(hat);
            if (hatLevel != null && hatLevel.m_nNumberOfPelletsToEatToCharge > 0)
            {
                int charge = hatLevel.m_nNumberOfPelletsToEatToCharge;
                sb.Append(" charge ").Append(Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets % charge).Append('/').Append(charge);
            }
            if (hat == EHatType.HAT_MAGICIAN)
            {
                sb.Append(" spells ").Append(Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked);
            }
            sb.Append('\n');
        }
        GameScreenMenu hud = MenuManager.Instance.Get_GameScreenMenu();
        if (hud != null && hud.m_PanelClassicTierChest != null && hud.m_PanelClassicTierChest.activeInHierarchy)
        {
            sb.Append("classic tier chest").Append('\n');
        }
        if (level.IsGameInPause())
        {
            sb.Append("paused").Append('\n');
        }
        return sb.ToString().TrimEnd('\n');
    }

    // What an object shows beyond its place: a fire on or off, the fruit, a hat's object's phase, a portal's other end.
    static string State(InteractiveObject o)
    {
        InteractiveObjectRMSData d = o.m_pInteractiveObjectRMSData;
        switch (o)
        {
            case Fire _: return d.m_bActive ? " on" : " off";
            case Fruit f when o.type == EInteractiveObjectType.FRUIT: return " " + f.fruitSpriteRenderer.sprite.name.Replace("fruit_", "");
            case Parrot _: return " " + d.m_eParrotState;
            case Mine _: return " " + d.m_eMineState;
            case Spell _: return " " + d.m_eSpellState;
            case Portal _: return " to " + Tile(LogicsManager.Instance.GetLogics(), LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[d.m_nCurrentTargetTileIDX].tileCenterPosition);
            default: return "";
        }
    }

    // " under HIDING_PLACE" when a hiding place's foreground is drawn over this position.
    static string Covered(Logics logics, UnityEngine.Vector3 position)
    {
        int tileId = logics.pStageMaze.GetCellAtPosition(position);
        return tileId >= 0 && logics.pStageMaze.m_arrStageMazeTiles[tileId].HasContentOfType(EInteractiveObjectType.HIDING_PLACE) ? " under HIDING_PLACE" : "";
    }

    // "row R col C" of the maze tile at a position, or "tunnel" outside the maze.
    static string Tile(Logics logics, UnityEngine.Vector3 position)
    {
        int tileId = logics.pStageMaze.GetCellAtPosition(position);
        if (tileId < 0)
        {
            return "tunnel";
        }
        int row = -1, col = -1;
        Logics.GetGameplayDataManager().GetStageMazeData().GetTileRowColumn(tileId, ref row, ref col);
        return "row " + row + " col " + col;
    }
}
