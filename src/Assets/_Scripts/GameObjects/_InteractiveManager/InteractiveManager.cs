/*
 * Manages every interactive object placed in the maze. It either rebuilds the objects from a saved
 * round or spawns them from the stage maze data, then runs them each step: it updates them, checks
 * their dynamic collisions with pPacman and the ghosts, and destroys the ones flagged for removal.
 * Objects sit in a master list plus two filtered lists, one for objects needing updates and one
 * for objects with dynamic collision, and AddInteractiveObjectToList and
 * RemoveInteractiveObjectFromList keep the three in step. The fruit thresholds and the object
 * counter live inside m_pInteractiveManagerRMSData, so they travel with PrepareForSave and
 * LoadFromSave. OnPelletEaten spawns fruits when eaten-pellet thresholds are reached and charges
 * the selected hat.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class InteractiveManager : MonoBehaviour 
{
   /// <summary>
   /// Links an object type to the prefab that is spawned for it. AddInteractiveObject looks up
   /// GlobalDataManager.Instance.interactiveObjectsAssocList by type and uses the first matching
   /// entry.
   /// </summary>
   [Serializable]
   public class InteractiveObjectAssoc
   {
      public EInteractiveObjectType type;
      public InteractiveObject prefab;
   }
   
   public delegate void HatRefreshChargeAction();
   /// <summary>
   /// Raised through GenerateHatRefreshChargeEvent each time the selected hat's pellet counter
   /// grows. It is static, so subscribers need no reference to the manager instance.
   /// </summary>
   public static event HatRefreshChargeAction OnHatRefreshChargeAction;

   private NestDoor m_pNestDoor;
   private InteractiveTimer m_pInteractiveTimer;

   /// <summary>
   /// These properties forward to the RMS data object rather than to fields of their own, so when
   /// LoadFromSave replaces m_pInteractiveManagerRMSData they read the saved lists. Each list is
   /// consumed from the front by OnPelletEaten, so index 0 is always the next threshold.
   /// </summary>
   private List<int> numPelletsTriggerFruitList
   { 
      get { return m_pInteractiveManagerRMSData.m_numPelletsTriggerFruitList; }
      set { m_pInteractiveManagerRMSData.m_numPelletsTriggerFruitList = value; }
   }
   private List<int> numPelletsTriggerMovingFruitList
   { 
      get { return m_pInteractiveManagerRMSData.m_numPelletsTriggerMovingFruitList; }
      set { m_pInteractiveManagerRMSData.m_numPelletsTriggerMovingFruitList = value; }
   }
   private List<int> numPelletsTriggerMovingBadFruitList
   { 
      get { return m_pInteractiveManagerRMSData.m_numPelletsTriggerMovingBadFruitList; }
      set { m_pInteractiveManagerRMSData.m_numPelletsTriggerMovingBadFruitList = value; }
   }
   /// <summary>
   /// Source of the values handed out by GetObjectsCounterAndIncrement. It is stored in the save
   /// data, so numbering continues across a reload.
   /// </summary>
   private int objectsCounter
   { 
      get { return m_pInteractiveManagerRMSData.m_nObjectsCounter; }
      set { m_pInteractiveManagerRMSData.m_nObjectsCounter = value; }
   }
   public static bool m_bFreeze = false;

   [HideInInspector]
   public InteractiveManagerRMSData m_pInteractiveManagerRMSData = new InteractiveManagerRMSData();
   [HideInInspector]
   public List<InteractiveObject> m_interactiveObjectsList = new List<InteractiveObject>();
   /// <summary>
   /// A subset of m_interactiveObjectsList holding the objects whose needUpdate was true when they
   /// were added. Only these are stepped in StepUpdate.
   /// </summary>
   private List<InteractiveObject> m_interactiveObjectsWithUpdateList = new List<InteractiveObject>();
   /// <summary>
   /// A subset of m_interactiveObjectsList holding the objects that can collide dynamically with
   /// pPacman or the ghosts. Only these are tested in CheckDynamicCollisions.
   /// </summary>
   private List<InteractiveObject> m_interactiveObjectsWithDynamicCollList = new List<InteractiveObject>();
   [HideInInspector]
   public List<int> m_vortexTilesList = new List<int>();
   
   public NestDoor nestDoor
   {
      get { return m_pNestDoor; }
      set { m_pNestDoor = value; }
   }

   public InteractiveTimer interactiveTimer
   {
      get { return m_pInteractiveTimer; }
      set { m_pInteractiveTimer = value; }
   }

   public void MyStart()
   {
      // Clears the per-round state before either branch runs. On the load path the counter is then
      // overwritten with the saved value.
      m_pNestDoor = null;
      objectsCounter = 0;
      m_vortexTilesList.Clear();
      
      //if round has been started
      if (Logics.LoadRoundDataFromRMS() == true)
      {
          LoadFromSave(Logics.GetInteractiveManagerRMSDataFromRMS());
      }
      else
      {
         CreateInteractiveObjects();
         ReadFruitsData();
      }
   }
   
   public void LoadFromSave(InteractiveManagerRMSData pInteractiveManagerRMSData)
   {
      // The saved counter is captured before any objects are recreated and written back at the
      // end. That way the restored value matches the save, whatever the recreation loop does to
      // objectsCounter.
      int nObjectsCounter = pInteractiveManagerRMSData.m_nObjectsCounter;
      // From here on, the fruit-threshold properties and objectsCounter read and write this saved
      // instance.
      m_pInteractiveManagerRMSData = pInteractiveManagerRMSData;
      
      for(int i = 0; i < m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData.Count; ++i)
      {         
         // Each saved record is recreated through the normal add path, using its saved type and
         // cell. The object then restores the rest of its state from the same record.
         InteractiveObject pInteractiveObject = AddInteractiveObject(
            m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData[i].m_type,
            m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData[i].m_parentMapCellId);

         pInteractiveObject.LoadFromSave(m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData[i]);

         // The nest door and the timer are looked up again so that nestDoor and interactiveTimer
         // point at the recreated components.
         if(m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData[i].m_type == EInteractiveObjectType.NEST_DOOR)
         {
            nestDoor = pInteractiveObject.GetComponent<NestDoor>();
         }
         else if(m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData[i].m_type == EInteractiveObjectType.TIMER)
         {
            interactiveTimer = pInteractiveObject.GetComponent<InteractiveTimer>();
         }
      }
      
      objectsCounter = nObjectsCounter;
   }
  
   public InteractiveManagerRMSData PrepareForSave()
   {
      // The array is rebuilt from scratch on every save, so destroyed objects leave no stale
      // records behind.
      m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData.Clear();

      for(int i = 0; i < m_interactiveObjectsList.Count; ++i)
      {
         // Objects flagged for destruction but not yet purged are left out, so they do not come
         // back after a reload.
         if(m_interactiveObjectsList[i].markedToDestroy == false)
         {
            m_interactiveObjectsList[i].PrepareForSave();
            m_pInteractiveManagerRMSData.m_arrInteractiveObjectRMSData.Add(m_interactiveObjectsList[i].m_pInteractiveObjectRMSData);
         }
      }
      
      // Returns the manager's own RMS instance, not a new object, with the rebuilt array inside
      // it.
      return m_pInteractiveManagerRMSData;
   }
   
   public static void SetFreeze(bool bFreeze)
   {
      m_bFreeze = bFreeze;
   }

   public int GetObjectsCounterAndIncrement()
   {
      // Post-increment: if the counter is 5, this returns 5 and leaves 6 behind.
      int nObjectsCounter = objectsCounter;
      ++objectsCounter;
      return nObjectsCounter;
   }

   private void CreateInteractiveObjects()
   {
      StageMazeData stageMazeData = Logics.GetGameplayDataManager().GetStageMazeData();
      
      // The tile index i doubles as the map cell id for every object placed on that tile.
      for(int i = 0; i < stageMazeData.m_arrTilesData.Length; i++)
      {
         for(int j = 0; j < stageMazeData.m_arrTilesData[i].m_arrInteractiveObjects.Count; j++)
         {
            //start special case for unlock hats
            if(stageMazeData.m_arrTilesData[i].m_arrInteractiveObjects[j] == EInteractiveObjectType.UNLOCK_HAT_TRIGGER)
            {
               // Unlock-hat triggers are created through UnlockHatTrigger's own helper instead of
               // AddInteractiveObject.
               UnlockHatTrigger.AddUnlockHatTrigger(i);
            }
            else
            {
            AddInteractiveObject(stageMazeData.m_arrTilesData[i].m_arrInteractiveObjects[j], i);
         }
      }

         //start special case for Tutorial arrows
         if (Logics.IsTutorialStage() == true && stageMazeData.m_arrTilesData[i].m_eTileType == StageMazeTileData.ETileType.TUNNEL)
         {
            // The arrow direction comes from which maze edge the tunnel sits on. The row checks
            // run first, so a tunnel in a corner such as row 0, column 0 gets the UP arrow. With
            // m_nHeight 10, a tunnel on row 9 gets DOWN.
            int nRow = -1;
            int nColumn = -1;
            stageMazeData.GetTileRowColumn(i, ref nRow, ref nColumn);

            //Init ARROWS
            if (nRow == 0)
            {
               AddInteractiveObject(EInteractiveObjectType.TUNNELS_HIGHLIGHT_UP, i);
            }
            else if (nRow == stageMazeData.m_nHeight - 1)
            {
               AddInteractiveObject(EInteractiveObjectType.TUNNELS_HIGHLIGHT_DOWN, i);
            }
            else if (nColumn == 0)
            {
               AddInteractiveObject(EInteractiveObjectType.TUNNELS_HIGHLIGHT_LEFT, i);
            }
            else if (nColumn == stageMazeData.m_nWidth - 1)
            {
               AddInteractiveObject(EInteractiveObjectType.TUNNELS_HIGHLIGHT_RIGHT, i);
            }
         }
      }

      // The nest door is placed on the cell of the left nest door tile.
      int nCellIndexOfNest = stageMazeData.GetTileIdx(stageMazeData.m_pNestDoorLeft.m_nRowPosition, stageMazeData.m_pNestDoorLeft.m_nColumnPosition);

      nestDoor = AddInteractiveObject(EInteractiveObjectType.NEST_DOOR, nCellIndexOfNest).GetComponent<NestDoor>();
      
      //Set moving fires
      for (int i = 0; i < stageMazeData.m_arrMovingFirePositionStartDataList.Count; ++i)
      {
         // Start entries are skipped if they have no tile, no end link, an end link outside the
         // end list, or an end entry with no tile. Only fully linked pairs become moving fires.
         if (stageMazeData.m_arrMovingFirePositionStartDataList[i].m_nTileIDX < 0)
         {
            continue;
         }

         if (stageMazeData.m_arrMovingFirePositionStartDataList[i].m_nConnectedToEndID < 0)
         {
            continue;
         }

         if (stageMazeData.m_arrMovingFirePositionStartDataList[i].m_nConnectedToEndID >= stageMazeData.m_arrMovingFirePositionEndDataList.Count)
         {
            continue;
         }

         if (stageMazeData.m_arrMovingFirePositionEndDataList[stageMazeData.m_arrMovingFirePositionStartDataList[i].m_nConnectedToEndID].m_nTileIDX < 0)
         {
            continue;
         }
         
         // Moving fires are added without a cell (cellIdx -1). Their route from the start tile to
         // the linked end tile is set right afterwards.
         Fire pFire = AddInteractiveObject(EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS).GetComponent<Fire>();
         pFire.SetMovingFire(stageMazeData.m_arrMovingFirePositionStartDataList[i].m_nTileIDX, stageMazeData.m_arrMovingFirePositionEndDataList[stageMazeData.m_arrMovingFirePositionStartDataList[i].m_nConnectedToEndID].m_nTileIDX);
         pFire.TryToShowTutorial(false);
      }

      //Add portals
      if (stageMazeData.m_arrPortalPositionStartDataList.Count == stageMazeData.m_arrPortalPositionEndDataList.Count)
      {
         for (int i = 0; i < stageMazeData.m_arrPortalPositionStartDataList.Count; ++i)
         {
            Portal.AddPortals(i, stageMazeData.m_arrPortalPositionStartDataList[i].m_nTileIDX, stageMazeData.m_arrPortalPositionEndDataList[i].m_nTileIDX);
         }
      }

      //In the tutorial we need an interactive object for the text that requests you to eat all pellets
      if (Logics.IsTutorialStage() == true)
      {
         // This object is added without a cell, so the per-cell uniqueness check is skipped.
         AddInteractiveObject(EInteractiveObjectType.TXT_TUTORIAL_EAT_ALL);
      }
   }

   public void AddInteractiveTimer()
   {
      // Creation is delegated to InteractiveTimer's own helper. Only its component is kept here.
      InteractiveObject pTimer = InteractiveTimer.AddInteractiveTimer();
      interactiveTimer = pTimer.GetComponent<InteractiveTimer>();
   }

   public void ForceUpdateInteractiveTimer()
   {
      // Does nothing when no timer has been created or loaded.
      if(interactiveTimer != null)
      {
         interactiveTimer.UpdateTimer();
      }
   }

   private void ReadFruitsData()
   {
      // Copies the stage's thresholds into the saved lists. The moving-fruit lists stay empty when
      // the stage has none, so OnPelletEaten never spawns those fruits.
      numPelletsTriggerFruitList.Clear();
      for(int i = 0; i < Logics.GetGameplayDataManager().GetFruitShowAfterXEatenPelletsList().Length; i++)
      {
         numPelletsTriggerFruitList.Add(Logics.GetGameplayDataManager().GetFruitShowAfterXEatenPelletsList()[i]);
      }

      numPelletsTriggerMovingFruitList.Clear();
      if (Logics.GetGameplayDataManager().ThereAreMovingFruitsInCurrentMazePerStageData() == true)
      {
         for (int i = 0; i < Logics.GetGameplayDataManager().GetMovingFruitShowAfterXEatenPelletsList().Length; i++)
         {
            numPelletsTriggerMovingFruitList.Add(Logics.GetGameplayDataManager().GetMovingFruitShowAfterXEatenPelletsList()[i]);
         }
      }

      numPelletsTriggerMovingBadFruitList.Clear();
      if (Logics.GetGameplayDataManager().ThereAreMovingBadFruitsInCurrentMazePerStageData() == true)
      {
         for (int i = 0; i < Logics.GetGameplayDataManager().GetMovingBadFruitShowAfterXEatenPelletsList().Length; i++)
         {
            numPelletsTriggerMovingBadFruitList.Add(Logics.GetGameplayDataManager().GetMovingBadFruitShowAfterXEatenPelletsList()[i]);
         }
      }
   }

   private void DestroyMarkedObjects()
   {
      // Walks backwards because DestroyInteractiveObject removes the entry from
      // m_interactiveObjectsList during the loop.
      for (int i = m_interactiveObjectsList.Count - 1; i >= 0 ; --i)
      {
         if (m_interactiveObjectsList[i].markedToDestroy == true)
         {
            DestroyInteractiveObject(m_interactiveObjectsList[i]);
         }
      }
   }
   //---------------------------------- UPDATES START --------------------------
   public void StepUpdate(float fStepDeltaTime, float fRealStepDeltaTime)
   {
      // Purges objects flagged since the last step, so they are neither updated nor tested for
      // collision.
      DestroyMarkedObjects();

      //update each individual object that needs update
      for(int i = 0; i < m_interactiveObjectsWithUpdateList.Count; i++)
      {
         // Objects flagged earlier in this same loop are skipped, but they stay in the list until
         // the final purge.
         if(m_interactiveObjectsWithUpdateList[i].markedToDestroy == false)
         {
            m_interactiveObjectsWithUpdateList[i].StepUpdate(fStepDeltaTime, fRealStepDeltaTime);
         }
      }

      //after all objects have updated, check dynamic collisions
      CheckDynamicCollisions();

      // Removes objects flagged during the updates or the collision checks before the next step or
      // a save.
      DestroyMarkedObjects();
   }

   private void CheckDynamicCollisions()
   {
      // Each object is tested against pPacman first, and against the ghosts only if that test
      // misses. Once bCollisionDetected is true, the remaining checks for that object are skipped,
      // so an object handles at most one hit per step.
      for(int interactiveObjectIDX = m_interactiveObjectsWithDynamicCollList.Count - 1; interactiveObjectIDX >= 0; --interactiveObjectIDX)
      {
         bool bCollisionDetected = false;
         // The pacman test runs only when pPacman.CanEat accepts this object's type.
         if(bCollisionDetected == false &&
            m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].markedToDestroy == false &&
            m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].collideWithPacman.m_bCanCollide == true &&
            m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].collideWithPacman.m_bHasDynamicCollision == true &&
            LogicsManager.Instance.GetLogics().pPacman.CanEat(m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].type))
         {
            //check collision with PACMAN
            bCollisionDetected = m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].CheckDynamicCollisionsWithPacman();
         }

         if(bCollisionDetected == false && 
            m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].markedToDestroy == false &&
            m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].collideWithGhosts.m_bCanCollide == true && 
            m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].collideWithGhosts.m_bHasDynamicCollision == true)
         {
            //check collisions with the GHOSTS
            for (int nIdx = 0; nIdx < LogicsManager.Instance.GetLogics().pGhostsManager.m_ghostsList.Count; nIdx++)
            {
               // Ghosts that are DEAD or not IN_MAZE are ignored. markedToDestroy is checked again
               // because a collision can flag the object.
               if (bCollisionDetected == false &&
                 m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].markedToDestroy == false &&
                 LogicsManager.Instance.GetLogics().pGhostsManager.m_ghostsList[nIdx].crtState != Ghost.EState.DEAD &&
                 LogicsManager.Instance.GetLogics().pGhostsManager.m_ghostsList[nIdx].crtMovingStateType == Ghost.EMovingStateTypes.IN_MAZE)
               {
                  bCollisionDetected = m_interactiveObjectsWithDynamicCollList[interactiveObjectIDX].CheckDynamicCollisionsWithGhost(LogicsManager.Instance.GetLogics().pGhostsManager.m_ghostsList[nIdx]);
               }
            }
         }
      }
   }

   public InteractiveObject AddInteractiveObject(EInteractiveObjectType intObjType, int cellIdx = -1)
   {
      //we need to take care of the singleton-type interactive objects, they must be unique
      if(cellIdx != -1 && LogicsManager.Instance.GetLogics().pStageMaze.m_arrStageMazeTiles[cellIdx].HasContentOfType(intObjType) == true)
      {
         Debug.Log("Warning InteractiveManager: trying to add an interactive object of type " + intObjType + " to the cell " + cellIdx + ", but the cell already has one");
         return null;
      }
      
      InteractiveObjectAssoc objAssoc = GlobalDataManager.Instance.interactiveObjectsAssocList.Find(x => x.type == intObjType);
      if(objAssoc != null)
      {
         //have to instantiate
         GameObject obj = LogicsManager.Instance.GetLogics().pObjectPoolManager.Instantiate(objAssoc.prefab.gameObject);
         InteractiveObject newIntObj = obj.GetComponent<InteractiveObject>();
         // Init runs before the object is attached to its cell and before list classification.
         // AddInteractiveObjectToList reads needUpdate and the collide settings, which may depend
         // on the type.
         newIntObj.Init(intObjType);
                  
         if(cellIdx != -1)
         {
            //if it has a valid cell id, put it there
            newIntObj.SetAsContentToMapCell(cellIdx);
         }
         
         AddInteractiveObjectToList(newIntObj);

         //After object is added to the list, try to show tutorial
         newIntObj.TryToShowTutorial(true);

         return newIntObj;
      }

      return null;
   }

   public void ShowAllInteractiveObject(EInteractiveObjectType eInteractiveObjectType, bool bEnableShow)
   {
      // Only the fire types handled in ShowInteractiveObject are affected. Calls for any other
      // type find matches but change nothing.
      for(int i = m_interactiveObjectsList.Count - 1; i >= 0; --i)
      {
         if(m_interactiveObjectsList[i].type == eInteractiveObjectType)
         {
            ShowInteractiveObject(m_interactiveObjectsList[i], bEnableShow);
         }
      }
   }

   public void ResetAllInteractiveObject(EInteractiveObjectType eInteractiveObjectType, bool bPacmanDied)
   {
      // Has an effect only when bPacmanDied is true and the type is one of the fire types handled
      // in ResetInteractiveObject.
      for (int i = m_interactiveObjectsList.Count - 1; i >= 0; --i)
      {
         if (m_interactiveObjectsList[i].type == eInteractiveObjectType)
         {
            ResetInteractiveObject(m_interactiveObjectsList[i], bPacmanDied);
         }
      }
   }

   private void DestroyAllInteractiveObject(EInteractiveObjectType eInteractiveObjectType, bool bPacmanDied)
   {
      // Walks backwards because each destroy removes the entry from the list being iterated.
      for(int i = m_interactiveObjectsList.Count - 1; i >= 0; --i)
      {
         if(m_interactiveObjectsList[i].type == eInteractiveObjectType)
         {
            DestroyInteractiveObject(m_interactiveObjectsList[i], bPacmanDied);
         }
      }  
   }

   public bool ExistActiveObject(EInteractiveObjectType eInteractiveObjectType, int nUniqueID)
   {
      // The match is by uniqueID only, using the first hit. The type and destroy flag are checked
      // afterwards, so a matching id with a different type returns false.
      InteractiveObject pInteractiveObject = m_interactiveObjectsList.Find(el => el.uniqueID == nUniqueID);
      if (pInteractiveObject != null && pInteractiveObject.type == eInteractiveObjectType && pInteractiveObject.markedToDestroy == false)
      {
         return true;
      }

      return false;
   }

   public InteractiveObject GetInteractiveObjectCollideWith(EInteractiveObjectType eResultInteractiveObjectType, InteractiveObject pInteractiveObject)
   {
      InteractiveObject pResult = null;
      // Searching from the end means that, when several objects of the type share the tile, the
      // one added last is returned. The result is null if none is found.
      for (int i = m_interactiveObjectsList.Count - 1; i >= 0; --i)
      {
         if (m_interactiveObjectsList[i].type == eResultInteractiveObjectType && m_interactiveObjectsList[i].crtTileId == pInteractiveObject.crtTileId)
         {
            pResult = m_interactiveObjectsList[i];
            break;
         }
      }

      return pResult;
   }


   public bool DestroyInteractiveParrot(EGhostID eGhostID)
   {
      bool bResult = false;
      // Only the first matching parrot found from the end is flagged. It is removed later by
      // DestroyMarkedObjects, so it stays in the lists until the next purge.
      for (int i = m_interactiveObjectsList.Count - 1; i >= 0; --i)
      {
         if (m_interactiveObjectsList[i].type == EInteractiveObjectType.HAT_PIRATE__PARROT)
         {
            Parrot pParrot = m_interactiveObjectsList[i].GetComponent<Parrot>();
            if (pParrot.parrotGhostID == eGhostID)
            {
               bResult = true;
               pParrot.markedToDestroy = true;
               break;
            }
         }
      }

      return bResult;
   }

   private void ShowInteractiveObject(InteractiveObject intObject, bool bEnableShow)
   {
      // Only these fire types are toggled, by switching their GameObject on or off. Other types
      // are left as they are.
      switch (intObject.type)
      {
         case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS:
         case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF:
         case EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF:
         case EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS:
            intObject.gameObject.SetActive(bEnableShow);
            break;

         default:
            break;
      }
   }

   private void ResetInteractiveObject(InteractiveObject intObject, bool bPacmanDied = false)
   {
      // If pacman died these types must reset itself
      if (bPacmanDied == true)
      {
         switch (intObject.type)
         {
            case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS:
            case EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF:
            case EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF:
            case EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS:
               // The fire is shown again and restored to its start properties. A moving fire is
               // also sent back onto its route between the start and end tiles it stored.
               ShowInteractiveObject(intObject, true);

               Fire pFire = intObject.GetComponent<Fire>();

               pFire.SetStartProps();
               if (intObject.type == EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS)
               {
                  pFire.SetMovingFire(pFire.tileStartIdx, pFire.tileEndIdx);
               }
               
               break;

            default:
               break;
         }
      }
   }

   private void DestroyInteractiveObject(InteractiveObject intObject, bool bPacmanDied = false)
   {
      // Order matters: the object is notified first, then dropped from every list, and only then
      // returned to the pool.
      intObject.OnDestroyedMe();
      RemoveInteractiveObjectFromList(intObject);
      LogicsManager.Instance.GetLogics().pObjectPoolManager.Destroy(intObject.gameObject);
   }
   
   private void AddInteractiveObjectToList(InteractiveObject newIntObj)
   {
      m_interactiveObjectsList.Add(newIntObj);
      // Membership in the filtered lists is decided once, here. Changing needUpdate or the collide
      // settings later does not move the object between lists.
      if(newIntObj.needUpdate == true)
      {
         m_interactiveObjectsWithUpdateList.Add(newIntObj);
      }

      if((newIntObj.collideWithPacman.m_bCanCollide == true && newIntObj.collideWithPacman.m_bHasDynamicCollision == true) ||
         (newIntObj.collideWithGhosts.m_bCanCollide == true && newIntObj.collideWithGhosts.m_bHasDynamicCollision == true))
      {
         m_interactiveObjectsWithDynamicCollList.Add(newIntObj);
      }

      if (newIntObj.type == EInteractiveObjectType.VORTEX)
      {
         // Records the vortex's cell, which must already be set, so a vortex added without a cell
         // contributes -1.
         m_vortexTilesList.Add(newIntObj.parentMapCellId);
      }
   }

   private void RemoveInteractiveObjectFromList(InteractiveObject intObject)
   {
      // m_vortexTilesList is not touched here.
      m_interactiveObjectsList.Remove(intObject);
      m_interactiveObjectsWithUpdateList.Remove(intObject);
      m_interactiveObjectsWithDynamicCollList.Remove(intObject);
   }
   //---------------------------------- UPDATES END --------------------------

   public int GetTotalNumOfPellets()
   {
      // Unlock-hat pickups are counted along with every pellet kind.
      int nNumOfPellets = 0;

      for(int i = 0; i < m_interactiveObjectsList.Count; i++)
      {
         if(m_interactiveObjectsList[i].type == EInteractiveObjectType.PELLET ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.POWER_PELLET ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.BONUS_FRUIT_PELLET ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.FAT_PELLET ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.FAST_PELLET ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.UNLOCK_HAT_PIRATE ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.UNLOCK_HAT_ZEUS ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.UNLOCK_HAT_MAGICIAN ||
            m_interactiveObjectsList[i].type == EInteractiveObjectType.UNLOCK_HAT_ALIEN)
         {
            nNumOfPellets++;
         }
      }

      return nNumOfPellets;
   }

   public void OnPelletEaten(int nTileId)
   {
      //check if we need to trigger a fruit
      if(numPelletsTriggerFruitList.Count > 0 && //if there are more fruits to show
         LogicsManager.Instance.GetLogics().pLevelManager.crtNumOfPelletsEaten >= numPelletsTriggerFruitList[0])
      {
         // Each fruit kind is checked against its front threshold only, so at most one of each
         // spawns per call. For example, with [70, 170] the fruit appears once 70 pellets are
         // eaten and the list becomes [170]. These fruits are added without a cell.
         this.AddInteractiveObject(EInteractiveObjectType.FRUIT);
         numPelletsTriggerFruitList.RemoveAt(0);
      }

     // MOVING FRUIT
      if (numPelletsTriggerMovingFruitList.Count > 0 && //if there are more fruits to show
         LogicsManager.Instance.GetLogics().pLevelManager.crtNumOfPelletsEaten >= numPelletsTriggerMovingFruitList[0])
      {
         this.AddInteractiveObject(EInteractiveObjectType.MOVING_FRUIT);
         SpecificAudioManager.Instance.OnFruitSpawned(EInteractiveObjectType.MOVING_FRUIT);
         numPelletsTriggerMovingFruitList.RemoveAt(0);
      }

      // BAD MOVING FRUIT
      if (numPelletsTriggerMovingBadFruitList.Count > 0 && //if there are more fruits to show
         LogicsManager.Instance.GetLogics().pLevelManager.crtNumOfPelletsEaten >= numPelletsTriggerMovingBadFruitList[0])
      {
         this.AddInteractiveObject(EInteractiveObjectType.MOVING_BAD_FRUIT);
         SpecificAudioManager.Instance.OnFruitSpawned(EInteractiveObjectType.MOVING_BAD_FRUIT);
         numPelletsTriggerMovingBadFruitList.RemoveAt(0);
      }
      //check if we need to drop a parrot for pirate hat
      if (nTileId != -1)
      {
         // nTileId -1 skips hat charging entirely. Only hats whose enum value lies strictly
         // between HAT_NONE and HAT_FEDORA take part.
         EHatType eCurrentHatType = Logics.s_pRoundStaticRMSData.eSelectedHatType;
         if (eCurrentHatType > EHatType.HAT_NONE && eCurrentHatType < EHatType.HAT_FEDORA)
         {
            int nNumberOfPelletsToEatToCharge = GlobalDataManager.hats.GetHatBaseLevelData(eCurrentHatType).m_nNumberOfPelletsToEatToCharge;
            // A threshold of zero or less disables charging, which also keeps the modulo below
            // from dividing by zero.
            if (nNumberOfPelletsToEatToCharge > 0)
            {
               switch (eCurrentHatType)
               {
                  case EHatType.HAT_PIRATE:
                     ++Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets;
                     GenerateHatRefreshChargeEvent();
                     // The counter keeps growing and the effect fires on each multiple. With a
                     // threshold of 10, pellets 10, 20, 30 and so on each drop a parrot on the
                     // eaten pellet's tile.
                     if (Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets % nNumberOfPelletsToEatToCharge == 0)
                     {
                        SpecificAudioManager.Instance.OnPirateHatDropParrot();
                        AddInteractiveObject(EInteractiveObjectType.HAT_PIRATE__PARROT, nTileId);
                     }
                     break;

                  case EHatType.HAT_ZEUS:
                     ++Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets;
                     GenerateHatRefreshChargeEvent();
                     if (Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets % nNumberOfPelletsToEatToCharge == 0)
                     {
                        SpecificAudioManager.Instance.OnZeusStunIsTriggered();
                        LogicsManager.Instance.GetLogics().pPacman.OnSetStunEffect(true);
                     }
                     break;

                  case EHatType.HAT_MAGICIAN:
                     // Pellets stop counting while the stacked spells are at the maximum. Each
                     // multiple of the threshold adds one stacked spell.
                     if (Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked < GlobalDataManager.hats.GetMaxSpellsToStack())
                     {
                        ++Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets;
                        GenerateHatRefreshChargeEvent();
                        if (Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets % nNumberOfPelletsToEatToCharge == 0)
                        {
                           ++Logics.s_pRoundStaticRMSData.nHatMagicianNbOfSpellsStacked;
                           SpecificAudioManager.Instance.OnMagicianSpellIsCharged();
                        }
                     }
                     break;

                  case EHatType.HAT_ALIEN:
                     ++Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets;
                     GenerateHatRefreshChargeEvent();
                     if (Logics.s_pRoundStaticRMSData.nSelectedHatNumberOfPellets % nNumberOfPelletsToEatToCharge == 0)
                     {
                        SpecificAudioManager.Instance.OnAlienHatDropMine();
                        AddInteractiveObject(EInteractiveObjectType.HAT_ALIEN__MINE, nTileId);
                     }
                     break;
               }
            }
         }
      }
   }

   public void OnSetStunEffect(bool bNewValue)
   {
      for (int i = m_interactiveObjectsList.Count - 1; i >= 0; --i)
      {
         // Passed to every object, whatever its type.
         m_interactiveObjectsList[i].SetStunEffect(bNewValue);
      }
   }

   public void OnHideNestDoor()
   {
      if (nestDoor != null)
      {
         // The nest door is destroyed at once instead of being flagged. Clearing the reference
         // makes a second call do nothing.
         DestroyInteractiveObject(nestDoor);
         nestDoor = null;
      }
   }

   public void OnRoundEnded(bool bPacmanDied)
   {
      // Fires are only hidden and stay in the lists, so ResetAllInteractiveObject can bring them
      // back.
      LogicsManager.Instance.GetLogics().pInteractiveManager.ShowAllInteractiveObject(EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS, false);
      LogicsManager.Instance.GetLogics().pInteractiveManager.ShowAllInteractiveObject(EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF, false);
      LogicsManager.Instance.GetLogics().pInteractiveManager.ShowAllInteractiveObject(EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF, false);
      LogicsManager.Instance.GetLogics().pInteractiveManager.ShowAllInteractiveObject(EInteractiveObjectType.FIRE__MOVING_BLUE_GHOSTS, false);

      // Fruits and hat-spawned objects are destroyed outright rather than flagged.
      DestroyAllInteractiveObject(EInteractiveObjectType.FRUIT, bPacmanDied);
      DestroyAllInteractiveObject(EInteractiveObjectType.MOVING_FRUIT, bPacmanDied);
      DestroyAllInteractiveObject(EInteractiveObjectType.MOVING_BAD_FRUIT, bPacmanDied);
      DestroyAllInteractiveObject(EInteractiveObjectType.HAT_PIRATE__PARROT, bPacmanDied);
      DestroyAllInteractiveObject(EInteractiveObjectType.HAT_MAGICIAN__SPELL, bPacmanDied);
      DestroyAllInteractiveObject(EInteractiveObjectType.HAT_ALIEN__MINE, bPacmanDied);
   }

   public void OnPacManDied()
   {
      OnRoundEnded(true);
   }

   private void GenerateHatRefreshChargeEvent()
   {
      // The check skips the call when nothing has subscribed.
      if( OnHatRefreshChargeAction != null)
      {
         OnHatRefreshChargeAction();
      }
   }
    
   public int GetVortexTargetTileID(int nCurrentTileID)
   {
      int nResultTileID = nCurrentTileID;
      // Starts at a random entry and walks the list in a circle, returning the first tile that
      // differs from the current one. For [4, 9, 15] with current 9 and start 1, entry 1 is
      // skipped and 15 is returned. With an empty list, or one holding only the current tile, the
      // current tile is returned.
      int nStartIdx = UnityEngine.Random.Range(0, m_vortexTilesList.Count);
      for (int i = 0; i < m_vortexTilesList.Count; ++i)
      {
         int nIdx = (nStartIdx + i) % m_vortexTilesList.Count;
         if (m_vortexTilesList[nIdx] != nCurrentTileID)
         {
            nResultTileID = m_vortexTilesList[nIdx];
            break;
         }
      }

      return nResultTileID;
   }
}
