/*
 * Game-specific sound layer that holds inspector-assigned clips and turns game and menu events
 * into calls on the generic AudioManager. A static instance is set while the component is enabled.
 * Looping sounds such as pellet eating, speed tiles and the score loop keep their AudioManager ids
 * here, so each one is started only once and can be stopped later. Game music is re-chosen on many
 * events by PlayGameBackgroundMusic, which picks a dead-ghost track, a blue-time track, or a
 * normal track based on pellet progress. Menu and gameplay transitions do nothing until OnInit has
 * run.
 */
using UnityEngine;

public class SpecificAudioManager : MonoBehaviour
{
    [Header("Generic Audio Manager:")]

    public AudioManager m_pAudioManager = null;

    public static SpecificAudioManager m_instance = null;

    /// <summary>
    /// Logs a message but still returns null when no instance is enabled, so callers must handle
    /// null.
    /// </summary>
    public static SpecificAudioManager Instance
    {
        get
        {
            if( m_instance == null )
            {
                Debug.Log( "--- SpecificAudioManager instance is null - and someone is trying to access it ---" );
            }

            return m_instance;
        }
    }

    //Menu Sound Options
    [Space]
    [Header( "Menu background Music:" )]
    public AudioClip audioBackgroundMenu                = null;

    //Classic Sound Options
    [Header( "Classic sounds:" )]
    public AudioClip[] audiosBackgroundNormal           = null;
    public AudioClip audioBackgroundBlueTime            = null;
    public AudioClip audioBackgroundDeadGhost           = null;
    public AudioClip soundStartNewGame                  = null;
    public AudioClip soundEatPelet                      = null;
    public AudioClip soundEatGhost                      = null;
    public AudioClip soundEatFruit                      = null;
    public AudioClip soundPacManDeath                   = null;

    [Header("Variations: Moving fruit:")]

    [Tooltip("When PAC-MAN eats a moving fruit : moving_fruit_eat.wav")]
    public AudioClip soundEatMovingFruit                = null;

    [Tooltip("When the moving fruit is spawned : moving_fruit_spawn.wav")]
    public AudioClip soundMovingFruitSpawn              = null;

    [Header("Variations: Portals:")]

    [Tooltip("When PAC enters the portal, any side : portal_enter.wav")]
    public AudioClip soundEnterPortal                   = null;

    [Tooltip("When PAC exits the portal, any side : portal_exit.wav")]
    public AudioClip soundExitPortal                    = null;

    [Header("Variations: Timed levels:")]
    [Tooltip("when there are 10 seconds left, play the sound until the time expires : timed_level_timer.wav")]
    public AudioClip audioBackgroundTimedLevelsTimeWarning     = null;

    //variações dos sons
    [Header("Variations: Speed Bumps:")]
    [Tooltip("When PAC's speed is decreased (on the speed bump tiles) - loopable : speed_bump.wav")]
    public AudioClip audioBackgroundSpeedBump                   = null;

    [Header("Variations: Speed Areas:")]
    [Tooltip("When PAC's speed is increased (on the speed tiles) - loopable : speed_area.wav")]
    public AudioClip audioBackgroundSpeedArea                   = null;

    [Header("Variations: Vortex:")]
    [Tooltip("When the ghost walks into the vortex (turns blue) : vortex_ghost.wav")]
    public AudioClip soundGhostEnterVortex              = null;

    [Tooltip("When the ghost walks out of the vortex (turns unblue) : vortex_pacman.wav")]
    public AudioClip soundGhostExitVortex               = null;

    [Header("Variations: Fire:")]
    [Tooltip("When the fire makes a ghosts blue : fire_ghost_blue.wav")]
    public AudioClip soundFireMakesGhostBlue            = null;

    [Tooltip("When the fire kills a ghost : fire_ghost_kill.wav")]
    public AudioClip soundFireKillsGhost                = null;

    [Header("Variations: Bad fruit:")]
    [Tooltip("When PAC eats a bad fruit : bad_fruit_pac_eat.wav")]
    public AudioClip soundEatBadFruit                   = null;

    [Tooltip("When the effect is over : bad_fruit_over.wav")]
    public AudioClip soundPacmaBadFruitEffectOver       = null;

    [Tooltip("When the bad fruit is spawned : bad_fruit_spawned.wav")]
    public AudioClip soundBadFruitSpawn                 = null;

    [Header("Hats: Pirate hat:")]
    [Tooltip("When a parrot is dropped : pirate_hat_parrot_drop.wav")]
    public AudioClip soundParrotDropped                 = null;

    [Tooltip("When a ghost is caught by the parrot : pirate_hat_ghost_caught.wav")]
    public AudioClip soundParrotCatchesGhost            = null;

    [Header("Hats: Zeus hat:")]
    [Tooltip("When the stun is triggered : zeus_hat_stun.wav")]
    public AudioClip soundZeusHatTriggerStun            = null;

    [Header("Hats: Magician hat:")]
    [Tooltip("When the hat is charged : magic_hat_charged.wav")]
    public AudioClip soundMagicHatCharged               = null;

    [Tooltip("When the spell is casted : magic_hat_spell_cast.wav")]
    public AudioClip soundMagicHatSpellCast             = null;

    [Tooltip("When a ghost/bad fruit is hit magic_hat_ghost_fuit_hit.wav")]
    public AudioClip soundMagicHatHitGhostOrBadFruit    = null;

    [Header("Hats: Alien hat:")]
    [Tooltip("When the mine is deployed : alien_hat_mine_drop.wav")]
    public AudioClip soundAlienHatMineDrop              = null;

    [Tooltip("When a ghost dies on the mine : alien_hat_ghost_dies_mine.wav")]
    public AudioClip soundAlienMineKillGhost            = null;

    [Header( "Chests:" )]
    [Tooltip( "Chests: When the chest opens : chest_open.wav" )]
    public AudioClip soundChestOpen                     = null;

    [Tooltip( "Chests: When a reward is retrieved from the chest: chest_poof.wav" )]
    public AudioClip soundChestRewardRetreive           = null;

    [Tooltip( "Chest loading: In results screen, when the loading bar animation plays : chest_loading.wav" )]
    public AudioClip soundChestLoading                  = null;

    [Header( "Score:" )]
    [Tooltip( "Score: In the results screen, when the score starts to add : score_add.wav" )]
    public AudioClip soundScoreAdd                      = null;

    /// <summary>
    /// Fade time passed to StopSound by StopScoreAdd; zero or less stops the sound at once.
    /// </summary>
    [Tooltip("Score: In the results screen, the score add sound fadout time")]
    public float fadeoutScoreAdd = 0.0f;

    [Tooltip( "Score: In the results screen, while the score stars animation loops: score_loop.wav" )]
    public AudioClip soundScoreLoop                     = null;

    [Tooltip( "Score: In the results screen, when the score stars animation starts: score_whoosh.wav" )]
    public AudioClip soundScoreWhoosh                   = null;

    [Header( "Other:" )]
    [Tooltip( "Chapter unlocking: when the new chapter is unlocked - Same for all chapters : chapter_unlock.wav" )]
    public AudioClip soundChapterUnlocking              = null;

    [Tooltip( "Button: generic button pressed sound : eatopen.wav" )]
    public AudioClip soundButtonPress                   = null;

    [Tooltip( "Hats: when the player has picked up a hat : hat_pickup.wav" )]
    public AudioClip soundHatPickup                 = null;

    [Tooltip( "Goal: when the player has completed a goal (ingame and results) : .wav" )]
    public AudioClip soundGoalCompleted                 = null;

    //Aux
    private bool m_bInitialized                         = false;
    /// <summary>
    /// Each id holds an AudioManager sound index, or -1 when this class has no running sound of
    /// that kind; -1 also matches PlaySound's failure return.
    /// </summary>
    private int m_idSoundEatPellet                      = -1;
    private int m_iScoreAdd                             = -1;
    private int m_iScoreLoop                            = -1;
    private int m_idSoundPacmanOnSpeedBumpTile          = -1;
    private int m_idSoundPacmanOnSpeedHighTile          = -1;

    private void Awake()
	{
	}

    /// <summary>
    /// The most recently enabled component becomes the instance; disabling any component clears it
    /// unconditionally.
    /// </summary>
    private void OnEnable()
    {
        m_instance = this;
    }

    private void OnDisable()
    {
        m_instance = null;
    }

    /// <summary>
    /// Flips the stored sound setting unless bKeepOldValue is set, then applies it. Turning sound
    /// on also starts the menu music; turning it off stops all sounds and the music and blocks new
    /// ones.
    /// </summary>
    public void OnToggleSounds(bool bKeepOldValue = false)
    {
        if (!bKeepOldValue)
        {
            PlayerProgressManager.bSoundIsOn    = !PlayerProgressManager.bSoundIsOn;
        }

        if(PlayerProgressManager.bSoundIsOn)
        {
            m_pAudioManager.TurnOnAllSounds();
            m_pAudioManager.TurnOnBackgroundMusic();

            PlayMenuBackgroundMusic();
        }
        else
        {
            m_pAudioManager.TurnOffAllSounds();
            m_pAudioManager.TurnOffBackgroundMusic();
        }
    }

    /// <summary>
    /// Applies the stored setting without flipping it.
    /// </summary>
    public void OnInit()
    {
        m_bInitialized = true;

        OnToggleSounds(true);
    }

    public void OnStartAftertextReady()
    {
        PlayGameBackgroundMusic();
    }

    public void OnFromGameplayToMenu()
    {
        if (m_bInitialized)
        {
            // The loop trackers are reset before StopAllSounds; otherwise their ids would stay set
            // and the later Play methods would skip starting the loops.
            StopSoundEatPellet();
            StopSoundPacmanOnSpeedHighTile();
            StopSoundPacmanOnSpeedBumpTile();

            m_pAudioManager.StopAllSounds();
            PlayMenuBackgroundMusic();
        }
    }

    /// <summary>
    /// Only stops the menu music; game music begins later through OnStartAftertextReady.
    /// </summary>
    public void OnFromMenuToGameplay()
    {
        if(m_bInitialized)
        {
            StopBackgroundMusic();
        }
    }

    /// <summary>
    /// Re-chooses the music, so the dead-ghost track takes over if the ghosts manager now reports a
    /// dead ghost.
    /// </summary>
    public void OnGhostDied()
    {
        PlayGameBackgroundMusic();
        m_pAudioManager.PlaySound(soundEatGhost);
    }

    public void OnGhostRevived()
    {
        PlayGameBackgroundMusic();
    }

    public void OnBlueTimeStarted()
    {
        PlayGameBackgroundMusic();
    }

    public void OnBlueTimeEnded()
    {
        PlayGameBackgroundMusic();
    }

    /// <summary>
    /// Stops the music and every tracked loop together so that none carries into the next round.
    /// </summary>
    public void OnRoundEnded()
    {
        StopBackgroundMusic();
        StopSoundEatPellet();
        StopSoundPacmanOnSpeedHighTile();
        StopSoundPacmanOnSpeedBumpTile();
    }

    public void OnPelletEaten()
    {
        PlayGameBackgroundMusic();
    }
    
    /// <summary>
    /// An id of -1 means there is no tile. Each looping sound starts when its tile content is
    /// present and pPacman.CanEatGhosts() is true, and stops otherwise. Because the Play methods
    /// guard on their ids, moving between matching cells does not restart a loop.
    /// </summary>
    public void OnPacManChangedCell(int cellId)
    {
        StageMazeTile tile = cellId == -1 ? null : LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[cellId];

        if (LogicsManager.Instance.GetLogics().pPacman.CanEatGhosts() && tile != null && (tile.HasContentOfType(EInteractiveObjectType.PELLET) ||
                                           tile.HasContentOfType(EInteractiveObjectType.POWER_PELLET) ||
                                           tile.HasContentOfType(EInteractiveObjectType.FAT_PELLET) ||
                                           tile.HasContentOfType(EInteractiveObjectType.FAST_PELLET)))
        {
            PlaySoundEatPellet();
        }
        else
        {
            StopSoundEatPellet();
        }

        if (LogicsManager.Instance.GetLogics().pPacman.CanEatGhosts() && tile != null && tile.HasContentOfType(EInteractiveObjectType.SPEED_BUMP))
        {
            PlaySoundPacmanOnSpeedBumpTile();
        }
        else
        {
            StopSoundPacmanOnSpeedBumpTile();
        }

        if (LogicsManager.Instance.GetLogics().pPacman.CanEatGhosts() && tile != null && tile.HasContentOfType(EInteractiveObjectType.SPEED_HIGH))
        {
            PlaySoundPacmanOnSpeedHighTile();
        }
        else
        {
            StopSoundPacmanOnSpeedHighTile();
        }

        if (LogicsManager.Instance.GetLogics().pPacman.CanEatGhosts() && tile != null && tile.HasContentOfType(EInteractiveObjectType.BONUS_FRUIT_PELLET))
        {
            // BONUS_FRUIT_PELLET falls to the default branch of OnFruitEaten and plays
            // soundEatFruit.
            OnFruitEaten(EInteractiveObjectType.BONUS_FRUIT_PELLET);
        }
    }
    
    public void OnNewGameStart()
    {
        m_pAudioManager.PlaySound(soundStartNewGame);
    }
    
    /// <summary>
    /// Stops all three movement-tied loops so they do not keep playing while Pac-Man stands still.
    /// </summary>
    public void OnPacManStoppedMoving()
    {
        StopSoundEatPellet();
        StopSoundPacmanOnSpeedHighTile();
        StopSoundPacmanOnSpeedBumpTile();
    }
    
    public void OnPirateHatDropParrot()
    {
        m_pAudioManager.PlaySound(soundParrotDropped);
    }

    public void OnPirateHatParrotCatchGhost()
    {
        m_pAudioManager.PlaySound(soundParrotCatchesGhost);
    }
    
    public void OnZeusStunIsTriggered()
    {
        m_pAudioManager.PlaySound(soundZeusHatTriggerStun);
    }

    public void OnMagicianSpellIsCharged()
    {
        m_pAudioManager.PlaySound(soundMagicHatCharged);
    }

    public void OnMagicianSpellIsCasted()
    {
        m_pAudioManager.PlaySound(soundMagicHatSpellCast);
    }

    public void OnMagicianSpellHit()
    {
        m_pAudioManager.PlaySound(soundMagicHatHitGhostOrBadFruit);
    }

    public void OnAlienHatDropMine()
    {
        m_pAudioManager.PlaySound(soundAlienHatMineDrop);
    }

    public void OnAlienHatMineKillGhost()
    {
        m_pAudioManager.PlaySound(soundAlienMineKillGhost);
    }

    /// <summary>
    /// Reuses the ghost mine-kill sound.
    /// </summary>
    public void OnAlienHatMineKillBadFruit()
    {
        OnAlienHatMineKillGhost();
    }

    public void OnInteractiveObjectAutodestroy(EInteractiveObjectType eInteractiveObjectType)
    {
        switch (eInteractiveObjectType)
        {
            case EInteractiveObjectType.BONUS_FRUIT_PELLET:
                break;
            default:
                break;
        }
    }

    public void OnFireMakesGhostBlue()
    {
        m_pAudioManager.PlaySound(soundFireMakesGhostBlue);
    }

    public void OnFireKillsGhost()
    {
        m_pAudioManager.PlaySound(soundFireKillsGhost);
    }

    public void OnPacmaEnterPortal()
    {
        m_pAudioManager.PlaySound(soundEnterPortal);
    }

    public void OnPacmaExitPortal()
    {
        m_pAudioManager.PlaySound(soundExitPortal);
    }

    public void OnGhostEnterVortex()
    {
        m_pAudioManager.PlaySound(soundGhostEnterVortex);
    }

    public void OnGhostExitVortex()
    {
        m_pAudioManager.PlaySound(soundGhostExitVortex);
    }

    public void OnPacmaBadFruitEffectOver()
    {
        m_pAudioManager.PlaySound(soundPacmaBadFruitEffectOver);
    }

    /// <summary>
    /// Only the two moving fruit types have a spawn sound; any other type plays nothing.
    /// </summary>
    public void OnFruitSpawned(EInteractiveObjectType eInteractiveObjectType)
    {
        switch (eInteractiveObjectType)
        {
            case EInteractiveObjectType.MOVING_FRUIT:
                m_pAudioManager.PlaySound(soundMovingFruitSpawn);
                break;

            case EInteractiveObjectType.MOVING_BAD_FRUIT:
                m_pAudioManager.PlaySound(soundBadFruitSpawn);
                break;
        }
    }

    public void OnFruitEaten(EInteractiveObjectType eInteractiveObjectType)
    {
        switch(eInteractiveObjectType)
        {
            case EInteractiveObjectType.MOVING_FRUIT:
                m_pAudioManager.PlaySound(soundEatMovingFruit);
                break;

            case EInteractiveObjectType.MOVING_BAD_FRUIT:
                m_pAudioManager.PlaySound(soundEatBadFruit); 
                break;

            default:
                m_pAudioManager.PlaySound(soundEatFruit);
                break;
        }
    }

    public void OnPacManDied()
    {
        StopBackgroundMusic();
        StopSoundEatPellet();
        StopSoundPacmanOnSpeedHighTile();
        StopSoundPacmanOnSpeedBumpTile();
    }

    public void OnPacManStartDeathAnim()
    {
        m_pAudioManager.PlaySound(soundPacManDeath);
    }

    /// <summary>
    /// Played through the sound pool as a one-shot, not as background music and not looped.
    /// </summary>
    public void OnTimedLevelsTimeWarning()
    {
        m_pAudioManager.PlaySound(audioBackgroundTimedLevelsTimeWarning);
    }

    private void PlaySoundPacmanOnSpeedBumpTile()
    {
        if (m_idSoundPacmanOnSpeedBumpTile == -1)
        {
            m_idSoundPacmanOnSpeedBumpTile = m_pAudioManager.PlaySound(audioBackgroundSpeedBump, true);
        }
    }

    private void StopSoundPacmanOnSpeedBumpTile()
    {
        // Clearing the loop flag lets the current pass end by itself rather than cutting it off; a
        // -1 id is ignored by LoopSound.
        m_pAudioManager.LoopSound(m_idSoundPacmanOnSpeedBumpTile, false);

        m_idSoundPacmanOnSpeedBumpTile = -1;
    }

    private void PlaySoundPacmanOnSpeedHighTile()
    {
        if (m_idSoundPacmanOnSpeedHighTile == -1)
        {
            m_idSoundPacmanOnSpeedHighTile = m_pAudioManager.PlaySound(audioBackgroundSpeedArea, true);
        }
    }

    private void StopSoundPacmanOnSpeedHighTile()
    {
        // Called without a fade time, so the sound stops immediately; -1 is ignored by StopSound.
        m_pAudioManager.StopSound(m_idSoundPacmanOnSpeedHighTile);

        m_idSoundPacmanOnSpeedHighTile = -1;
    }
    
    private void PlaySoundEatPellet()
    {
        // The guard keeps a loop that is already running from being started on a second channel.
        if (m_idSoundEatPellet == -1)
        {
            m_idSoundEatPellet = m_pAudioManager.PlaySound(soundEatPelet, true);
        }
    }

    private void StopSoundEatPellet()
    {
        m_pAudioManager.StopSound(m_idSoundEatPellet);

        m_idSoundEatPellet = -1;
    }

    /// <summary>
    /// Music is left alone while Pac-Man is dying or in the end state. Otherwise a dead ghost takes
    /// priority over blue time, and blue time takes priority over the normal tracks.
    /// StartBackgroundMusic ignores a request for the clip already playing, so calling this on
    /// every pellet does not restart the track.
    /// </summary>
    private void PlayGameBackgroundMusic()
    {
        if (LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.DYING)
        {
            return;
        }
        if (LogicsManager.Instance.GetLogics().pPacman.statesManager.GetCurrentStateType() == PacManStatesManager.EStateTypes.END)
        {
            return;
        }

        if (LogicsManager.Instance.GetLogics().pGhostsManager.IsAnyGhostDead())
        {
            m_pAudioManager.StartBackgroundMusic(audioBackgroundDeadGhost);
        }
        else
        {
            if (LogicsManager.Instance.GetLogics().pLevelManager.IsBlueTimeOn())
            {
                m_pAudioManager.StartBackgroundMusic(audioBackgroundBlueTime);
            }
            else
            {
                int iBackgroundMusicToPlayIndex = 0;
                int iNumAudiosBackGround        = audiosBackgroundNormal.Length;

                int totalNumOfPelletsToEat  = LogicsManager.Instance.GetLogics().pLevelManager.totalNumOfPelletsToEat;
                int crtNumOfPelletsEaten    = LogicsManager.Instance.GetLogics().pLevelManager.crtNumOfPelletsEaten;

                // With no pellets in the level or none eaten yet, the first track is used, and no
                // division is done.
                if (totalNumOfPelletsToEat > 0 && crtNumOfPelletsEaten > 0)
                {
                    // Example: 200 pellets and 4 tracks give 50 pellets per track. With 120 eaten,
                    // floor(2.4) is 2; with all 200 eaten, the result of 4 is clamped to 3 below.
                    float referencePercentage   = (float)totalNumOfPelletsToEat / iNumAudiosBackGround;
                    iBackgroundMusicToPlayIndex = Mathf.FloorToInt(crtNumOfPelletsEaten / referencePercentage);
                }

                if (iBackgroundMusicToPlayIndex >= iNumAudiosBackGround)
                {
                    iBackgroundMusicToPlayIndex = iNumAudiosBackGround - 1;
                }

                // With an empty track array the index ends up at -1, so no normal track is played.
                if (iBackgroundMusicToPlayIndex >= 0 && iBackgroundMusicToPlayIndex < audiosBackgroundNormal.Length)
                {
                    m_pAudioManager.StartBackgroundMusic(audiosBackgroundNormal[iBackgroundMusicToPlayIndex]);
                }
            }
        }
    }

    private void PlayMenuBackgroundMusic()
    {
        m_pAudioManager.StartBackgroundMusic(audioBackgroundMenu);
    }

    private void StopBackgroundMusic()
    {
        m_pAudioManager.StopBackgroundMusic();
    }

    // New sounds
    public void OnChestOpen()
    {
        m_pAudioManager.PlaySound( soundChestOpen );
    }

    public void OnRewardRetrieve()
    {
        m_pAudioManager.PlaySound( soundChestRewardRetreive );
    }

    public void OnChestLoading()
    {
        m_pAudioManager.PlaySound( soundChestLoading );
    }

    public void OnChapterUnlocked()
    {
        m_pAudioManager.PlaySound( soundChapterUnlocking );
    }

    /// <summary>
    /// The sound does not loop, but its id is kept until StopScoreAdd, so further calls do nothing
    /// in between, even after the clip has ended.
    /// </summary>
    public void PlayScoreAdd()
    {
        if( m_iScoreAdd == -1 )
        {
            m_iScoreAdd = m_pAudioManager.PlaySound( soundScoreAdd );
        }
    }

    public void StopScoreAdd()
    {
        if( m_iScoreAdd != -1 )
        {
            // Fades out over fadeoutScoreAdd before the id is released.
            m_pAudioManager.StopSound(m_iScoreAdd, fadeoutScoreAdd);
            m_iScoreAdd = -1;
        }
    }

    public void OnScoreAnimation()
    {
        m_pAudioManager.PlaySound( soundScoreWhoosh );
    }

    /// <summary>
    /// Starts the looping score sound once; it keeps playing until StopScoreLoop stops it and
    /// releases the id.
    /// </summary>
    public void PlayScoreLoop()
    {
        if( m_iScoreLoop == -1 )
        {
            m_iScoreLoop = m_pAudioManager.PlaySound( soundScoreLoop, true );
        }
    }

    public void StopScoreLoop()
    {
        if( m_iScoreLoop != -1 )
        {
            m_pAudioManager.StopSound( m_iScoreLoop );
            m_iScoreLoop = -1;
        }
    }

    public void OnButtonPress()
    {
        m_pAudioManager.PlaySound( soundButtonPress );
    }

    public void OnHatPickup()
    {
        m_pAudioManager.PlaySound( soundHatPickup );
    }

    public void OnGoalCompleted()
    {
        m_pAudioManager.PlaySound( soundGoalCompleted );
    }
}
