/*
 * Thirteen game states, valued MainMenu (0) through MoreGames (12) in declaration order.
 */
using uk.co.brirodex.pocketuniverse.statemachine;
namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public enum GameState
    {
        MainMenu, LoadGameMenu, NewGameSetup, Play, PauseMenu, SettingsMenu, BodySelect, EditMode , MoveMode, Journal, AchievementsMenu, Tutorial, MoreGames
    }
}
