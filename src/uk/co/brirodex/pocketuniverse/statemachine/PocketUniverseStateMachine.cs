/*
 * Declares the game's state graph. It registers one State class per GameState value, makes the
 * main menu the starting state, and binds each allowed move between states to either an empty
 * transition or a named transition class. Each binding goes one way, so every way back is bound
 * separately.
 */
using uk.co.lorririo.statemachine;

namespace uk.co.brirodex.pocketuniverse.statemachine
{
    public class PocketUniverseStateMachine : StateMachine
    {
        public override void MapBindings(StateTransitionBinder binder)
        {
            // Thirteen states are registered here, before any binding refers to them.
            binder.AddState<MainMenuState>(GameState.MainMenu);
            binder.AddState<NewGameSetupState>(GameState.NewGameSetup);
            binder.AddState<PlayState>(GameState.Play);
            binder.AddState<PauseMenuState>(GameState.PauseMenu);
            binder.AddState<LoadGameMenuState>(GameState.LoadGameMenu);
            binder.AddState<SettingsMenuState>(GameState.SettingsMenu);
            binder.AddState<BodySelectState>(GameState.BodySelect);
            binder.AddState<JournalState>(GameState.Journal);
            binder.AddState<EditModeState>(GameState.EditMode);
            binder.AddState<MoveModeState>(GameState.MoveMode);
            binder.AddState<AchievementsMenuState>(GameState.AchievementsMenu);
            binder.AddState<TutorialState>(GameState.Tutorial);
            binder.AddState<MoreGamesState>(GameState.MoreGames);

            // The main menu is set as current after all states are registered and before any
            // transitions are bound.
            SetCurrentState(GameState.MainMenu);

            // Main menu transitions
            binder.Bind(GameState.MainMenu).To(GameState.NewGameSetup).ViaEmptyTransition();
            binder.Bind(GameState.NewGameSetup).To(GameState.MainMenu).ViaEmptyTransition();

            // Settings and achievements are bound from both the main menu and the pause menu;
            // their states leave through the screen manager's Back, not a fixed target.
            binder.Bind(GameState.MainMenu).To(GameState.SettingsMenu).ViaEmptyTransition();
            binder.Bind(GameState.SettingsMenu).To(GameState.MainMenu).ViaEmptyTransition();

            binder.Bind(GameState.MainMenu).To(GameState.AchievementsMenu).ViaEmptyTransition();
            binder.Bind(GameState.AchievementsMenu).To(GameState.MainMenu).ViaEmptyTransition();

            // Load game uses named transitions both in and out of the menu and into play.
            binder.Bind(GameState.MainMenu).To(GameState.LoadGameMenu).Via<MainMenuToLoadGameMenuTransition>();
            binder.Bind(GameState.LoadGameMenu).To(GameState.MainMenu).Via<LoadGameMenuToMainMenuTransition>();
            binder.Bind(GameState.LoadGameMenu).To(GameState.Play).Via<LoadGameMenuToPlayTransition>();

            binder.Bind(GameState.NewGameSetup).To(GameState.Play).Via<NewGameSetupToPlayTransition>();

            // Play menu transitions
            binder.Bind(GameState.Play).To(GameState.PauseMenu).ViaEmptyTransition();
            binder.Bind(GameState.PauseMenu).To(GameState.Play).Via<PauseMenuToPlayTransition>();
            binder.Bind(GameState.PauseMenu).To(GameState.MainMenu).Via<PauseMenuToMainMenuTransition>();

            binder.Bind(GameState.PauseMenu).To(GameState.SettingsMenu).ViaEmptyTransition();
            binder.Bind(GameState.SettingsMenu).To(GameState.PauseMenu).ViaEmptyTransition();

            binder.Bind(GameState.PauseMenu).To(GameState.AchievementsMenu).ViaEmptyTransition();
            binder.Bind(GameState.AchievementsMenu).To(GameState.PauseMenu).ViaEmptyTransition();

            // Body select and journal are reached only from play; apart from body select's route
            // to the main menu, both lead back only to play.
            binder.Bind(GameState.Play).To(GameState.BodySelect).ViaEmptyTransition();
            binder.Bind(GameState.BodySelect).To(GameState.Play).ViaEmptyTransition();

            binder.Bind(GameState.Play).To(GameState.Journal).ViaEmptyTransition();
            binder.Bind(GameState.Journal).To(GameState.Play).ViaEmptyTransition();

            // Move mode has bindings only to and from edit mode, and edit mode is reached from
            // play or back from move mode.
            binder.Bind(GameState.Play).To(GameState.EditMode).Via<PlayToEditModeTransition>();
            binder.Bind(GameState.EditMode).To(GameState.MoveMode).ViaEmptyTransition();
            binder.Bind(GameState.EditMode).To(GameState.Play).Via<EditModeToPlayTransition>();
            binder.Bind(GameState.MoveMode).To(GameState.EditMode).Via<MoveModeToEditModeTransition>();

            binder.Bind(GameState.MainMenu).To(GameState.Tutorial).ViaEmptyTransition();
            binder.Bind(GameState.Tutorial).To(GameState.Play).Via<TutorialToPlayTransition>();
            binder.Bind(GameState.Tutorial).To(GameState.MainMenu).Via<TutorialToMainMenuTransition>();
            // Play, body select and edit mode reuse the tutorial-to-main-menu transition class for
            // their routes to the main menu.
            binder.Bind(GameState.Play).To(GameState.MainMenu).Via<TutorialToMainMenuTransition>();
            binder.Bind(GameState.BodySelect).To(GameState.MainMenu).Via<TutorialToMainMenuTransition>();
            binder.Bind(GameState.EditMode).To(GameState.MainMenu).Via<TutorialToMainMenuTransition>();

            // The main menu can also go straight to play, reusing the transition class bound for
            // new game setup to play.
            binder.Bind(GameState.MainMenu).To(GameState.Play).Via<NewGameSetupToPlayTransition>();

            binder.Bind(GameState.MainMenu).To(GameState.MoreGames).ViaEmptyTransition();
            binder.Bind(GameState.MoreGames).To(GameState.MainMenu).ViaEmptyTransition();
        }
    }
}
