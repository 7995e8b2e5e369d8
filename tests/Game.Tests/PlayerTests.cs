using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PlayerTests
    {
        // Runs the start on typed commands in a fresh data folder and returns what it printed.
        private static string Play(string commands)
        {
            Scene.Reset();
            TextReader input = Console.In;
            Console.SetIn(new StringReader(commands));
            try
            {
                return Scene.Output(() =>
                    Assert.Equal(0, Program.Main(new[] { "--data", Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName()) })));
            }
            finally { Console.SetIn(input); }
        }

        [Fact]
        public void MainMenuButtonsLeadToTheirMenusAndBack()
        {
            string printed = Play("click MainMenu.MainMenuView.SettingsButton\nkey Escape\nclick MainMenu.MainMenuView.AchievementsButton\nkey Escape\n"
                + "click MainMenu.MainMenuView.MoreGamesButton\nkey Escape\nquit\n");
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
    }
}
