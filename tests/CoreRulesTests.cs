// Issue 3, the game's core: the rules the jobs rest on (the wallet, buying, stamina recharge, tutorials, the saved
// profile and the saved level), through the game's own calls on a scene built by the Player.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in one xUnit collection never run at the same time, so these tests, which all change the
/// static state of PlayerProgressManager and LogicEventManager, cannot disturb one another mid-run.
/// </summary>
[Collection("Engine")]
public class CoreRulesTests
{
    [Fact]
    public void TheSavedProfileComesBackOnTheNextLoad()
    {
        PlayerRun.InProcess(folder =>
        {
            // The Game is built only for what its construction sets up; the object itself is not
            // used in this test.
            new Game();
            PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.QUARTERS, -2);
            PlayerProgressManager.DoTutorialEntityDisplayed(ETutorialType.FIRST_LAUNCH_GO_TO_SAGA_LEVEL_1);
            PlayerProgressManager.bSoundIsOn = false;
            // The quarter count is read after the change rather than computed, so the test does
            // not depend on the starting amount.
            int nQuarters = PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.QUARTERS);
            PlayerProgressManager.SaveRMS();

            PlayerProgressManager.LoadRMS();

            Assert.Equal(nQuarters, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.QUARTERS));
            Assert.False(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.FIRST_LAUNCH_GO_TO_SAGA_LEVEL_1));
            // A tutorial that was never marked as displayed must still be active after loading, so
            // the load cannot simply clear every tutorial.
            Assert.True(PlayerProgressManager.IsTutorialEntityActive(ETutorialType.SAGA_MAP_HOME_BUTTON_HINT));
            Assert.False(PlayerProgressManager.bSoundIsOn);
        });
    }

    [Fact]
    public void TheWalletRefusesWhatItCannotPayAndAnnouncesEveryChange()
    {
        PlayerRun.InProcess(folder =>
        {
            new Game();
            List<int> heard = new List<int>();
            // The listener reads the balance itself instead of the event's payload. It therefore
            // records the amount as it stood when the change was announced, which must be after
            // the change was stored.
            LogicEventManager.StartListening(LogicEventManager.GetEventName(ELogicEventType.DIAMONDS_AMOUNT),
                ev => heard.Add(PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.DIAMONDS)));
            int nDiamonds = PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.DIAMONDS);

            // Asking for one diamond more than the player holds is refused as a whole. It returns
            // 0, keeps the balance and fires no event.
            Assert.Equal(0, PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.DIAMONDS, -(nDiamonds + 1)));
            Assert.Equal(nDiamonds, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.DIAMONDS));
            Assert.Empty(heard);

            // The return value is the change that was applied. For example, with 5 diamonds, -4 is
            // returned and exactly 1 diamond is left; with 0 diamonds, +1 gives 1 as well.
            Assert.Equal(-nDiamonds + 1, PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.DIAMONDS, -nDiamonds + 1));
            Assert.Equal(new List<int> { 1 }, heard);

            // a buy costing more diamonds than are left is refused and changes nothing
            EconomyBuyEntityInventory pBuy = PlayerProgressManager.GetEconomyBuyEntityInventory(EEntityInventory.QUARTERS, 3);
            int nQuarters = PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.QUARTERS);
            // This step relies on the pack of 3 quarters costing more than the single diamond that
            // is left.
            Assert.False(PlayerProgressManager.ExecuteBuy(pBuy));
            Assert.Equal(1, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.DIAMONDS));
            Assert.Equal(nQuarters, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.QUARTERS));

            // with enough diamonds it is paid and received
            PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.DIAMONDS, pBuy.m_nCostItemAmount);
            Assert.True(PlayerProgressManager.ExecuteBuy(pBuy));
            Assert.Equal(1, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.DIAMONDS));
            Assert.Equal(nQuarters + pBuy.m_nReceivedItemAmount, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.QUARTERS));
        });
    }

    [Fact]
    public void StaminaRechargesAsTimePassesAndStopsAtItsCap()
    {
        PlayerRun.InProcess(folder =>
        {
            Game game = new Game();
            EntityInventorySettings pSettings = PlayerProgressManager.GetEntityInventorySettings(EEntityInventory.STAMINA_SAGA);
            PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.STAMINA_SAGA, -1);
            // Spending one unit leaves cap - 1, which shows that a new game starts with full saga
            // stamina.
            Assert.Equal(pSettings.m_nCap - 1, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.STAMINA_SAGA));
            Assert.NotEqual("", PlayerProgressManager.GetEntityInventoryTimer(EEntityInventory.STAMINA_SAGA));

            // game.Wait runs the game clock forward. With a recharge time of 300 s, nothing comes
            // back after 295 s, and one unit returns by 305 s.
            game.Wait((float)pSettings.m_fRechargeTime - 5f);
            Assert.Equal(pSettings.m_nCap - 1, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.STAMINA_SAGA));
            game.Wait(10f);
            Assert.Equal(pSettings.m_nCap, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.STAMINA_SAGA));
            // An empty timer string marks stamina that is full and no longer recharging.
            Assert.Equal("", PlayerProgressManager.GetEntityInventoryTimer(EEntityInventory.STAMINA_SAGA));

            // A whole further recharge period at the cap must add nothing, so the cap is a hard
            // limit.
            game.Wait((float)pSettings.m_fRechargeTime);
            Assert.Equal(pSettings.m_nCap, PlayerProgressManager.GetEntityInventoryAmount(EEntityInventory.STAMINA_SAGA));
        });
    }

    [Fact]
    public void ALevelInProgressIsSavedWithItsRound()
    {
        PlayerRun.InProcess(folder =>
        {
            Game game = new Game();
            // Tapping the title screen on a first launch leads into saga gameplay, and two seconds
            // give it time to save the round.
            game.Tap("TitleScreen");
            game.Wait(2f);

            // A new RMSGameplay reads only what was stored, so these checks show that play saved
            // the round without any explicit save call.
            RMSGameplay pSaved = new RMSGameplay();
            pSaved.Load();

            Assert.True(pSaved.pRMSData.IS_IN_GAMEPLAY);
            Assert.Equal(EGameType.GAME_TYPE_SAGA, pSaved.pRMSData.m_pRoundStaticRMSData.eGameType);
            Assert.Equal(0, pSaved.pRMSData.m_pRoundStaticRMSData.nWorldID);
            Assert.Equal(0, pSaved.pRMSData.m_pRoundStaticRMSData.nGameID);
        });
    }
}
