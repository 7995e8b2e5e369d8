/*
 * Drives the whole game from typed commands and checks what it prints, what it stores in
 * PlayerPrefs and which bodies it ends up with. Play feeds a command script to Console.In, runs
 * Program.Main against a data folder and returns the text captured by Scene.Output. NewGame builds
 * on Play with two launches that share one folder. Tests read shared static state after the run,
 * such as PlayerPrefs, Bootstrap.GetInstance(), Engine.QuitRequested and QualitySettings, so each
 * assertion depends on the run that came just before it.
 */
using System;
using System.IO;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.settings;
using uk.co.lorririo.components;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        // Runs the start on typed commands in the given data folder, else a fresh one, and returns what it printed.
        private static string Play(string commands, string data = null)
        {
            Scene.Reset();
            // The real Console.In is saved so the finally block can restore it even when Main
            // throws or the assertion fails. Without this, later tests would read from a used-up
            // StringReader.
            TextReader input = Console.In;
            Console.SetIn(new StringReader(commands));
            try
            {
                // The exit-code assertion runs inside the lambda passed to Output, so a nonzero
                // return from Main fails the test. With no data folder given, each run gets a
                // random folder under the temp game-tests directory.
                return Scene.Output(() =>
                    Assert.Equal(0, Program.Main(new[] { "--data", data ?? Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName()) })));
            }
            finally { Console.SetIn(input); }
        }

        // A new game on a later launch (so New game goes to its setup, not the tutorial), then the commands.
        private static string NewGame(string commands)
        {
            string data = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            // Both Play calls share the data folder: the first is the launch that ends with quit,
            // and the second starts the new game. Three hundred frames pass after the confirm
            // click before the test's own commands run.
            Play("quit\n", data);
            return Play("click MainMenu.MainMenuView.NewGameButton\nclick Panels.NewGameView.ConfrimButton\nframes 300\n" + commands, data);
        }

        [Fact]
        public void MainMenuButtonsLeadToTheirMenusAndBack()
        {
            string printed = Play("click MainMenu.MainMenuView.SettingsButton\nkey Escape\nclick MainMenu.MainMenuView.AchievementsButton\nkey Escape\n"
                + "click MainMenu.MainMenuView.MoreGamesButton\nkey Escape\nquit\n");
            // Carriage returns are stripped so the expected "\n" separators also match output
            // written with "\r\n". Each Escape must bring the state back to MainMenu.
            Assert.Contains("State: MainMenu\nState: SettingsMenu\nState: MainMenu\nState: AchievementsMenu\nState: MainMenu\nState: MoreGames\nState: MainMenu\n",
                printed.Replace("\r", ""));
        }

        [Fact]
        public void BackKeyOnTheMainMenuAsksToExitAndYesEndsTheProgram()
        {
            string printed = Play("key Escape\nscreen\nclick Panels.DialogBoxView.ConfirmButton\nscreen\n");
            // The dialog shows once: the program ends on yes, before the second screen.
            Assert.Equal(2, printed.Split("Are you sure you want to exit").Length);
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void UnknownCommandsAndPathsAreReportedAndTheGameGoesOn()
        {
            string printed = Play("jump\nclick MainMenu.Nope\nclick MainMenu.MainMenuView.SettingsButton\n");
            Assert.Contains("Cannot do 'jump'", printed);
            Assert.Contains("no Nope in MainMenuController", printed);
            Assert.Contains("State: SettingsMenu", printed);
        }

        [Fact]
        public void ClickTurnsASwitchSetMovesASliderOrTypesANumberIndexesAListAndUntouchedSettingsKeepTheirDefaults()
        {
            // The quality level starts at 0, so the stored GraphicsQuality of 1 can only come from
            // clicking Buttons.1 of the group.
            QualitySettings.SetQualityLevel(0);
            string printed = Play("click MainMenu.MainMenuView.SettingsButton\nclick Panels.SettingsMenuView.VibrationEnabledSwitch\n"
                + "set Panels.SettingsMenuView.SensitivitySlider 0.5\nclick Panels.SettingsMenuView.GraphicsButtonGroup.Buttons.1\n"
                + "click Panels.SettingsMenuView.AcceptButton\nset Panels.NewGameView.NameInputField My  World \nquit\n");
            Assert.DoesNotContain("Cannot do", printed);
            Assert.Contains("State: SettingsMenu\nState: MainMenu\n", printed.Replace("\r", ""));
            // A single click of the switch stores 1. DrawGrid and MusicVolume are never touched,
            // so the 1 and 1f checked below are their defaults.
            Assert.Equal(1, PlayerPrefs.GetInt(SettingsManager.SettingsPath + Settings.Vibration));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat(SettingsManager.SettingsPath + Settings.Sensitivity, 0));
            Assert.Equal(1, PlayerPrefs.GetInt(SettingsManager.SettingsPath + Settings.GraphicsQuality));
            Assert.Equal(1, PlayerPrefs.GetInt(SettingsManager.SettingsPath + Settings.DrawGrid));
            Assert.Equal(1f, PlayerPrefs.GetFloat(SettingsManager.SettingsPath + Settings.MusicVolume, 0));
            // The value after the path is taken as typed, keeping the double inner space and the
            // trailing space.
            Assert.Equal("My  World ", Bootstrap.GetInstance().Panels.NewGameView.NameInputField.text);
        }

        [Fact]
        public void OnALaterLaunchAPickedStarIsPlacedByATapAndAPlanetDraggedOntoItTakesItsOrbit()
        {
            // The number appended to the scroll command picks the entry: 5 gives the yellow star
            // and 2 the rocky planet, as the assertion below expects.
            string picker = "click Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectButton\nscroll Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller ";
            string select = "\nclick Game.HeadsUpDisplay.BodySelectionView.SelectButton\n";
            NewGame(picker + "5" + select + "tap 540 960\n" + picker + "2" + select + "drag 1000 960 540 960\nscreen\nquit\n");
            var bodies = Bootstrap.GetInstance().Game.Bodies;
            Assert.Equal(new[] { "Star/YellowStar", "Planet/Rocky" }, bodies.ConvertAll(x => x.Type + "/" + x.SubType));
            // This vector points from the star to the planet.
            Vector3 radius = bodies[1].Position - bodies[0].Position;
            // This is circular-orbit speed with the constant taken as 1: mass 100 at distance 4
            // gives sqrt(100/4) = 5. Precision 0 compares both values rounded to whole numbers.
            Assert.Equal(Mathf.Sqrt(bodies[0].Mass / radius.magnitude), bodies[1].Velocity.magnitude, 0);
            // Round the star, not towards it (a dropped planet's velocity points at the star: -1).
            Assert.InRange(Vector3.Dot(radius.normalized, bodies[1].Velocity.normalized), -0.3f, 0.3f);
        }

        [Fact]
        public void ClickReachesOnlyAButtonOnScreenAndInteractableSoALockedBodyIsNotPlacedAndTheClosedRatePromptUnlocksNothing()
        {
            string printed = NewGame("click RateMyApp.AlertWindow.0\nclick Game.HeadsUpDisplay.HeadsUpDisplayView.BodySelectButton\n"
                + "scroll Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller 22\nclick Game.HeadsUpDisplay.BodySelectionView.SelectButton\n"
                + "tap 540 960\nquit\n");
            // The alert click is rejected because the window is not on screen, and the game
            // carries on with the next command.
            Assert.Contains("Cannot do 'click RateMyApp.AlertWindow.0': RateMyApp.AlertWindow.0 is not on screen", printed);
            Assert.Contains("SelectButton is not interactable", printed);
            // Entry 22 stays locked, so SelectButton refuses the click and the tap places nothing.
            Assert.Empty(Bootstrap.GetInstance().Game.Bodies);
            Assert.True(Bootstrap.GetInstance().Progress.IsLocked(UnlockableKey.Earth));
        }

        [Fact]
        public void TheWheelAPinchTwoFingersTheRightButtonByTheToggleAndTheMiddleButtonMoveTheCamera()
        {
            string printed = NewGame("screen\nwheel 100\nscreen\nfingers 540 960 540 960 200 600\nscreen\nfingers 540 960 740 960 200 200\nscreen\n"
                + "drag 540 960 540 1060 1\nscreen\ndrag 540 960 540 1060 2\nframes 300\nscreen\n"
                + "click Game.HeadsUpDisplay.HeadsUpDisplayView.MoveRotateToggleButton\ndrag 540 960 540 1060 1\nscreen\nquit\n");
            // Each screen's camera: its radius, then its position.
            float[][] camera = Array.ConvertAll(Array.FindAll(printed.Split('\n'), l => l.StartsWith("  Camera: ")),
                l => Array.ConvertAll(l.Split(new[] { "radius ", " at (", ", ", ")" }, StringSplitOptions.RemoveEmptyEntries)[1..5], float.Parse));
            // Screens 0 to 6 are taken at the start, then after the wheel, the pinch, the
            // two-finger drag, the right drag, the middle drag, and the right drag after the
            // toggle. Index 0 is the radius.
            Assert.True(camera[1][0] < camera[0][0]);
            Assert.True(camera[2][0] < camera[1][0]);
            // Two fingers and the right button pan at the same radius and height; the middle button and, after the toggle, the right orbit.
            Assert.NotEqual(camera[2][1], camera[3][1]);
            // These checks show the right-button drag keeps the radius and the height (y) but
            // moves z.
            Assert.Equal(camera[3][0], camera[4][0]);
            Assert.Equal(camera[3][2], camera[4][2]);
            Assert.NotEqual(camera[3][3], camera[4][3]);
            // Both the middle-button drag and the right drag after the toggle change the height.
            Assert.NotEqual(camera[4][2], camera[5][2]);
            Assert.NotEqual(camera[5][2], camera[6][2]);
        }

        [Fact]
        public void OneFingerPlacesALaunchesAgainstItsDragADoubleTapFollowsAndALongPressEditsWhereSetWithNoValueEmptiesTheName()
        {
            string printed = NewGame("touch 540 960\ntouch 1000 960 700 960\ntouch 540 960\ntouch 540 960\nscreen\ntouch 540 960 70\n"
                + "set Game.HeadsUpDisplay.EditModeView.NameLabel.InputField\nquit\n");
            var bodies = Bootstrap.GetInstance().Game.Bodies;
            // The first touch places a body, and the four-number touch drags from x 1000 to 700
            // and launches a second one. A positive x velocity means the launch goes against that
            // leftward drag.
            Assert.Equal(2, bodies.Count);
            Assert.True(bodies[1].Velocity.x > 0);
            Assert.Contains(" following ", printed);
            Assert.Contains("State: EditMode", printed);
            // The name field was emptied by the set command with no value.
            Assert.Equal("", bodies[0].Name);
        }

        [Fact]
        public void TheShareButtonPrintsTheShareIntentsCalls()
        {
            // Sixty frames pass between taking the screenshot and clicking share.
            string printed = NewGame("click Game.HeadsUpDisplay.HeadsUpDisplayView.ScreenshotButton\nframes 60\nclick Panels.ScreenshotShareView.ShareButton\nquit\n");
            Assert.Contains("Android: startActivity(", printed);
        }

        [Fact]
        public void QuitOrTheEndOfTheInputStoresTheTimePlayedAndTheNextLaunchGoesOnFromIt()
        {
            string data = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
            Play("frames 660\nquit\n", data);
            // The 660 frames give 11, which is 60 frames per stored unit.
            Assert.Equal(11, PlayerPrefs.GetInt(RateMyApp.TotalTimeSpentOnAppKey));
            Play("frames 120\n", data);
            // The second run adds 120 frames, 2 more units, to the stored 11 without a quit,
            // because the input simply ends.
            Assert.Equal(13, PlayerPrefs.GetInt(RateMyApp.TotalTimeSpentOnAppKey));
        }
    }
}
