// Job 1: launching the game shows the title screen, and a tap leads on as TitleScreen.OnNextButtonClick decides.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void TheTitleShowsTheCopyrightAndTheFirstTapStartsSagaLevel1()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            // The title is tapped by its own label. screens[0] is the title at launch and
            // screens[1] is the screen after the tap.
            List<string> screens = Screens.Of(player.Run("tap " + txt.TAP_SCREEN_TO_CONTINUE.str));

            Assert.StartsWith("screen: MENU_SCREEN_TITLE_SCREEN\n", screens[0]);
            Assert.Contains("text: " + txt.PACMAN_COPYRIGHT.str.Replace("$VER$", Application.version) + "\n", screens[0]);
            // If the text had no $VER$, the check above would pass without any version shown. This
            // one requires the version to appear.
            Assert.Contains(Application.version, txt.PACMAN_COPYRIGHT.str.Replace("$VER$", Application.version));
            Assert.Contains("text: " + txt.TAP_SCREEN_TO_CONTINUE.str + "\n", screens[0]);
            // a first launch has the FIRST_LAUNCH_GO_TO_SAGA_LEVEL_1 tutorial active (PlayerSettingsData): straight into level 1
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", screens[1]);
            Assert.Contains("lives: ", screens[1]);
            Assert.Contains("pellets left: ", screens[1]);
            Assert.DoesNotContain("[Exception]", player.Errors);
        }
    }
}
