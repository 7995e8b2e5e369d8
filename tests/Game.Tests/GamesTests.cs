/*
 * Drives whole game flows through the UI and checks what they leave behind: starting a new game,
 * the pause menu, clearing the universe, saving, loading saves and bundled examples, deleting
 * saves and sharing a screenshot. Each test builds a Bootstrap through Scene, presses buttons by
 * invoking their onClick events, and steps the engine a number of frames before asserting. The
 * helpers chain together: EveryKind launches bodies through Launch, SaveAndExit goes through
 * Pause, and load tests reach the saved list through OpenLoadMenu. Saved files are read back from
 * the Saves folder under Application.persistentDataPath and parsed with System.Text.Json, then
 * compared field by field with the live bodies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.io;
using uk.co.brirodex.pocketuniverse.panels.view;
using uk.co.brirodex.pocketuniverse.loadgamemenu.view;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.statemachine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class GamesTests
    {
        // The rocky planet spinning, with a ring; the other kinds locked in place.
        private static void AllKinds(Bootstrap b)
        {
            // Only this prefab gets spin, a spin angle and a ring, so the saved JSON has one body
            // whose RingColor and SpinSpeed differ from the rest.
            RockyPlanetBodyPrefab rocky = Scene.Rocky(b, 10);
            rocky.SpinSpeed = 5;
            rocky.SpinAngle = 20;
            // Index 1 of the default ring colours is the one whose blue component
            // SaveWritesTheGameAndEveryBodyWithItsScreenshot reads back from the saved RingColor.
            rocky.RingColor = b.Resources.Constants.DefaultRingColors[1];
            // Every prefab other than the rocky planet, including the ones not launched, gets
            // PositionLocked set, so the saved IsPositionLocked values are not all the same.
            foreach (SimpleBodyPrefab prefab in b.Resources.Prefabs.BodyPrefabs.FullList)
                prefab.PositionLocked = prefab != rocky;
        }

        // The body picker's option, then a drag's launch through the body controller.
        private static SimpleBody Launch(Bootstrap b, int option, Vector3 position, Vector3 velocity)
        {
            BodyController bc = b.Game.BodyController;
            // The option index is the body's row in the picker, so Initialize must run before the
            // launch to decide which prefab is used.
            bc.Initialize(option);
            // The position is set before InitiateBodyLaunch and the velocity after it, in the
            // order a drag supplies them: first where the finger lands, then the release.
            bc.LaunchPosition = position;
            bc.InitiateBodyLaunch();
            bc.LaunchVelocity = velocity;
            // The selected body is read before LaunchBody so the returned reference is the
            // launched one and not the next body the controller selects afterwards.
            SimpleBody body = bc.SelectedBody;
            bc.LaunchBody();
            // Five steps let the launch take effect before the caller reads Game.Bodies.
            Engine.Step(5);
            return body;
        }

        // A new game with one body of each kind launched 100 apart, the moving rocky planet given life.
        private static Bootstrap EveryKind(string name)
        {
            Bootstrap b = Scene.NewGame(Scene.Later(AllKinds), name);
            List<SimpleBodyPrefab> options = b.Resources.Prefabs.BodyPrefabs.OrderedList;
            // The body's x position is 100 times its row, so bodies never overlap: for example row
            // 3 lands at (300, 0, 10). Power bodies are skipped, which is why
            // SaveWritesTheGameAndEveryBodyWithItsScreenshot expects 20 saved bodies and not one
            // per option.
            for (int i = 0; i < options.Count; i++)
                if (options[i].Type != SimpleBody.BodyType.Power)
                    Launch(b, i, new Vector3(100 * i, 0, 10), new Vector3(0, 0, options[i] is RockyPlanetBodyPrefab ? 1 : 0));
            // Find returns the first body of type Planet, which the save test later reads back as
            // the one with HasLife and the SingleCell stage.
            BodyTransitions.AddLife(b.Game.Bodies.Find(x => x.Type == SimpleBody.BodyType.Planet));
            return b;
        }

        private static void Pause(Bootstrap b)
        {
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.PauseMenuButton.onClick.Invoke();
            // The pause menu is only checked after these 60 steps, so every helper that calls
            // Pause can press pause menu buttons straight away.
            Engine.Step(60);
        }

        // Pause menu, exit, "yes" to saving: back at the main menu with the game saved.
        internal static void SaveAndExit(Bootstrap b)
        {
            Pause(b);
            b.Panels.PauseMenuView.ExitToMenuButton.onClick.Invoke();
            Engine.Step(60);
            // Confirm answers the "Save Game?" dialog, which only appears when the universe has
            // bodies, so callers must launch something first or this click lands on a hidden
            // dialog.
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            // The longer wait covers writing the save and the move back to the main menu before
            // the caller opens the load menu.
            Engine.Step(120);
        }

        internal static Transform OpenLoadMenu(Bootstrap b)
        {
            b.MainMenu.MainMenuView.LoadGameButton.onClick.Invoke();
            Engine.Step(120);
            // Returns the saved games list's content transform, whose children are the
            // SavedGameView rows in display order.
            return b.LoadGameMenu.SavedGamesScroller.ScrollRect.content;
        }

        private static string SavePath(string file)
        {
            // Every save lives under this folder; screenshots go in a Screenshots subfolder, so
            // callers pass relative paths such as "Screenshots/Every-Kind.png".
            return Path.Combine(Application.persistentDataPath, "Saves", file);
        }

        private static Vector3 Vector(JsonElement e)
        {
            // Reads a JSON object with x, y and z number properties, the shape in which positions,
            // velocities and the camera position are saved.
            return new Vector3(e.GetProperty("x").GetSingle(), e.GetProperty("y").GetSingle(), e.GetProperty("z").GetSingle());
        }

        [Fact]
        public void NewGameStartsPlayInAnEmptyUniverseWithTheFirstBodySelected()
        {
            // The name has a leading and a trailing space, so the asserts below show the game
            // keeps the trimmed name while the file name turns the space and the exclamation mark
            // into dashes.
            Bootstrap b = Scene.NewGame(Scene.Later(), " My Game! ");
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.Equal("My Game!", b.Game.ActiveGameModel.Name);
            Assert.Equal("My-Game-", b.Game.ActiveGameModel.FileName);
            Assert.Empty(b.Game.Bodies);
            Assert.False(NewGameSetupToPlayTransition.GameSetupSequenceActive);
            Assert.False(b.Panels.LoadingView.gameObject.activeSelf);
            Transform options = b.Game.HeadsUpDisplay.BodySelectionView.BodySelectionScroller.ScrollRect.content;
            // The first picker row is FullList[0], and the controller selects a rocky body
            // straight away, so a new game can launch without opening the picker.
            Assert.Same(b.Resources.Prefabs.BodyPrefabs.FullList[0], options.GetChild(0).GetComponent<BodyOptionView>().Prefab);
            Assert.Equal(SimpleBody.BodySubType.Rocky, b.Game.BodyController.SelectedBody.SubType);
            // 0.5 is the time scale a new game starts at; the screenshot test expects time to
            // return to this same value.
            Assert.Equal(0.5f, Time.timeScale);
        }

        [Fact]
        public void NewGameWithATakenNameGetsAFreeFileName()
        {
            Bootstrap b = Scene.Later();
            // A file is written first so the name "Andromeda" is taken; the game keeps that
            // display name but has to pick a different file name that starts with it.
            File.WriteAllText(SavePath("Andromeda.json"), "{}");
            Scene.NewGame(b, "Andromeda");
            Assert.Equal("Andromeda", b.Game.ActiveGameModel.Name);
            Assert.StartsWith("Andromeda", b.Game.ActiveGameModel.FileName);
            Assert.NotEqual("Andromeda", b.Game.ActiveGameModel.FileName);
        }

        [Fact]
        public void NewGameRandomisesItsNameAndCancelReturnsToTheMainMenu()
        {
            Bootstrap b = Scene.Later();
            b.MainMenu.MainMenuView.NewGameButton.onClick.Invoke();
            Engine.Step(30);
            Assert.Equal(GameState.NewGameSetup, Scene.State(b));
            // The field is emptied first so the NotEqual check proves Randomize wrote a name
            // rather than leaving an old one.
            b.Panels.NewGameView.NameInputField.text = "";
            b.Panels.NewGameView.RandomizeButton.onClick.Invoke();
            Assert.NotEqual("", b.Panels.NewGameView.NameInputField.text);
            b.Panels.NewGameView.CancelButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal(GameState.MainMenu, Scene.State(b));
            Assert.False(b.Panels.NewGameView.gameObject.activeSelf);
            // Cancelling setup must not leave a game model behind.
            Assert.Null(b.Game.ActiveGameModel);
        }

        [Fact]
        public void PauseMenuResumesPlayAtTheSpeedBefore()
        {
            Bootstrap b = Scene.NewGame(Scene.Later());
            // Speed button 3 sets the time scale to 3, the value the test expects to come back
            // after Resume.
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.TimeSpeed3Button.onClick.Invoke();
            Pause(b);
            Assert.Equal(GameState.PauseMenu, Scene.State(b));
            // While paused, time is stopped and input is switched off; Resume must restore both,
            // with the speed chosen before pausing.
            Assert.Equal(0f, Time.timeScale);
            Assert.False(b.Input.Active);
            Assert.True(b.Panels.PauseMenuView.gameObject.activeSelf);
            b.Panels.PauseMenuView.ResumeButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.Equal(3f, Time.timeScale);
            Assert.True(b.Input.Active);
            Assert.False(b.Panels.PauseMenuView.gameObject.activeSelf);
        }

        [Fact]
        public void ClearUniverseEmptiesItOnlyAfterYes()
        {
            Bootstrap b = Scene.NewGame(Scene.Later());
            // A body is launched so the universe has something to clear and the cancel path can be
            // shown to keep it.
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            Pause(b);
            b.Panels.PauseMenuView.ClearUniverseButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal("Are you sure?", b.Panels.DialogBoxView.Title.text);
            // Cancel keeps the pause menu open and keeps the one body, so clearing happens only on
            // confirm.
            b.Panels.DialogBoxView.CancelButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal(GameState.PauseMenu, Scene.State(b));
            Assert.Single(b.Game.Bodies);
            b.Panels.PauseMenuView.ClearUniverseButton.onClick.Invoke();
            Engine.Step(60);
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Engine.Step(60);
            // Confirming clearing returns to play rather than to the pause menu, and removes both
            // the body list and every child of the Universe transform.
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.Empty(b.Game.Bodies);
            Assert.Equal(0, b.Game.Universe.childCount);
        }

        [Fact]
        public void ExitAsksToSaveWhenThereIsSomethingToSaveThenReturnsToTheMainMenu()
        {
            Bootstrap b = Scene.NewGame(Scene.Later(), "Exit Test");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            Pause(b);
            b.Panels.PauseMenuView.ExitToMenuButton.onClick.Invoke();
            Engine.Step(60);
            // The dialog asks about saving because the universe has a body;
            // ExitWithAnEmptyUniverseGoesStraightToTheMainMenuUnsaved covers the empty case.
            Assert.Equal("Save Game?", b.Panels.DialogBoxView.Title.text);
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Engine.Step(120);
            Assert.Equal(GameState.MainMenu, Scene.State(b));
            Assert.True(b.MainMenu.gameObject.activeSelf);
            Assert.False(b.Game.gameObject.activeSelf);
            Assert.Equal(0, b.Game.Universe.childCount);
            // "Exit Test" is saved as "Exit-Test.json", with the space turned into a dash as in
            // the new game test.
            Assert.True(File.Exists(SavePath("Exit-Test.json")));
        }

        [Fact]
        public void ExitWithAnEmptyUniverseGoesStraightToTheMainMenuUnsaved()
        {
            Bootstrap b = Scene.NewGame(Scene.Later(), "Empty");
            Pause(b);
            b.Panels.PauseMenuView.ExitToMenuButton.onClick.Invoke();
            // No dialog click is needed here: with no bodies the exit goes straight to the main
            // menu, and no file is written.
            Engine.Step(120);
            Assert.Equal(GameState.MainMenu, Scene.State(b));
            Assert.False(b.Panels.DialogBoxView.gameObject.activeSelf);
            Assert.False(File.Exists(SavePath("Empty.json")));
        }

        [Fact]
        public void SaveWritesTheGameAndEveryBodyWithItsScreenshot()
        {
            Bootstrap b = EveryKind("Every Kind");
            Pause(b);
            // Saving from the pause menu shows a "Saved" dialog and stays in the game, unlike
            // SaveAndExit.
            b.Panels.PauseMenuView.SaveButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal("Saved", b.Panels.DialogBoxView.Title.text);

            Texture2D shot = new Texture2D(1, 1);
            Assert.True(shot.LoadImage(File.ReadAllBytes(SavePath("Screenshots/Every-Kind.png"))));
            Assert.Equal(740, shot.width);
            Assert.Equal(500, shot.height);
            JsonElement game = JsonDocument.Parse(File.ReadAllText(SavePath("Every-Kind.json"))).RootElement;
            Assert.Equal("Every Kind", game.GetProperty("Name").GetString());
            Assert.Equal(1, game.GetProperty("LifeInstances").GetInt32());
            // The camera position is saved exactly, so it can be compared with Vector3 equality
            // without a tolerance.
            Assert.Equal(b.Game.Camera.transform.position, Vector(game.GetProperty("CameraPosition")));
            JsonElement[] bodies = System.Linq.Enumerable.ToArray(game.GetProperty("Bodies").EnumerateArray());
            Assert.Equal(b.Game.Bodies.Count, bodies.Length);
            Assert.Equal(20, bodies.Length);
            foreach (SimpleBody body in b.Game.Bodies)
            {
                // Bodies are matched by name and type together, since several bodies can share a
                // type.
                JsonElement saved = Array.Find(bodies, e => e.GetProperty("Name").GetString() == body.Name
                    && e.GetProperty("Type").GetString() == body.Type.ToString());
                Assert.Equal(body.SubType.ToString(), saved.GetProperty("SubType").GetString());
                Assert.Equal(body.Position, Vector(saved.GetProperty("Position")));
                Assert.Equal(body.Velocity, Vector(saved.GetProperty("Velocity")));
                Assert.Equal(body.Mass, saved.GetProperty("Mass").GetSingle());
                Assert.Equal(body.IsPositionLocked, saved.GetProperty("IsPositionLocked").GetBoolean());
                Assert.Equal(body.SpinSpeed, saved.GetProperty("SpinSpeed").GetSingle());
                // RingColor is only written for a body that has one, so its presence in the JSON
                // must match whether the live body has a ring.
                Assert.Equal(body.RingColor != null, saved.TryGetProperty("RingColor", out _));
            }
            JsonElement rocky = Array.Find(bodies, e => e.GetProperty("Type").GetString() == "Planet");
            Assert.True(rocky.GetProperty("HasLife").GetBoolean());
            Assert.Equal("SingleCell", rocky.GetProperty("Life").GetProperty("Stage").GetString());
            // Color and RingColor are saved as arrays of colours; index 1 is checked against gray
            // and blue, the values the planet is expected to have.
            Assert.Equal(Color.gray.r, rocky.GetProperty("Color")[1].GetProperty("r").GetSingle());
            Assert.Equal(Color.blue.b, rocky.GetProperty("RingColor")[1].GetProperty("b").GetSingle());
        }

        [Fact]
        public void LoadRestoresTheSavedUniverseEveryKindIncluded()
        {
            Bootstrap b = EveryKind("Round Trip");
            // Saving and exiting first means the load below starts from the main menu with no
            // bodies in the universe.
            SaveAndExit(b);
            JsonElement[] saved = System.Linq.Enumerable.ToArray(JsonDocument.Parse(File.ReadAllText(SavePath("Round-Trip.json")))
                .RootElement.GetProperty("Bodies").EnumerateArray());

            // The first row is the only save, so its Load button loads "Round Trip".
            OpenLoadMenu(b).GetChild(0).GetComponent<SavedGameView>().LoadButton.onClick.Invoke();
            // Loading is not done in a fixed number of steps, so the test waits until the body
            // count matches the saved array and fails if it never does.
            Assert.True(Scene.Until(() => b.Game.Bodies.Count == saved.Length));
            Assert.Equal(GameState.Play, Scene.State(b));
            Assert.Equal("Round Trip", b.Game.ActiveGameModel.Name);
            foreach (JsonElement e in saved)
            {
                SimpleBody body = b.Game.Bodies.Find(x => x.Name == e.GetProperty("Name").GetString() && x.Type.ToString() == e.GetProperty("Type").GetString());
                Assert.NotNull(body);
                Assert.Equal(e.GetProperty("SubType").GetString(), body.SubType.ToString());
                Assert.Equal(e.GetProperty("Mass").GetSingle(), body.Mass);
                Assert.Equal(e.GetProperty("IsPositionLocked").GetBoolean(), body.IsPositionLocked);
                Assert.Equal(e.GetProperty("SpinSpeed").GetSingle(), body.SpinSpeed);
                // Positions are checked within one unit, while mass, lock and spin must match
                // exactly.
                Assert.True((Vector(e.GetProperty("Position")) - body.Position).magnitude < 1f);
                // A loaded ring must come back with exactly two colours when the save had a
                // RingColor, and not at all otherwise.
                Assert.Equal(e.TryGetProperty("RingColor", out _), body.RingColor != null && body.RingColor.Colors.Length == 2);
                // Every loaded body is placed under the Universe transform, as launched bodies
                // are.
                Assert.Equal(b.Game.Universe, body.transform.parent);
            }
            SimpleBody planet = b.Game.Bodies.Find(x => x.Type == SimpleBody.BodyType.Planet);
            Assert.Equal(LifeStage.SingleCell, planet.GetComponent<PlanetLifeHandler>().Stage);
            Assert.Equal(Color.gray, ((ColoredBody)planet).Color.Colors[1]);
        }

        // A bundled example (the scene's text asset and screenshot): an unreadable body, then a holiday body as the
        // game writes bodies, seen from below.
        private static ExampleSavedGame Example(Bootstrap b)
        {
            // A snowman is made from the first extra special body only so that its own ToJSON
            // gives the JSON for a body in the shape the game writes.
            SimpleBody snowman = UnityEngine.Object.Instantiate(b.Resources.Prefabs.BodyPrefabs.ExtraSpecialBodies[0]).GetComponent<SimpleBody>();
            snowman.Position = new Vector3(10, 0, 0);
            // The first body has only a Type field;
            // AnExampleLoadsItsUniverseSkippingAnUnreadableBody expects it to be dropped and the
            // snowman to load.
            string json = "{\"FileName\":\"Holiday\",\"Name\":\"Holiday\",\"CreatedAt\":1,\"CameraPosition\":{\"x\":0,\"y\":-20,\"z\":-20},"
                + "\"CameraFocusPosition\":{\"x\":0,\"y\":0,\"z\":0},\"Bodies\":[{\"Type\":\"Comet\"}," + snowman.ToJSON() + "]}";
            // The snowman object is destroyed once its JSON is taken, so the example's body exists
            // only in the text asset.
            UnityEngine.Object.Destroy(snowman.gameObject);
            // The 8 by 8 texture is kept by reference, so the load menu test can check with
            // Assert.Same that the example row shows this exact object.
            return new ExampleSavedGame { File = new TextAsset(json), Screenshot = new Texture2D(8, 8) };
        }

        [Fact]
        public void LoadMenuListsSavesWithTheirScreenshotsOrABlankOneAndTheExamples()
        {
            Bootstrap b = Scene.NewGame(Scene.Later(), "With Shot");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            SaveAndExit(b);
            Scene.NewGame(b, "Without Shot");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            SaveAndExit(b);
            // Deleting this screenshot leaves one save without an image, so the menu has to show a
            // blank texture for it.
            File.Delete(SavePath("Screenshots/Without-Shot.png"));
            // A file that is not a game sits beside the saves; the menu still lists only two rows,
            // so it is ignored.
            File.WriteAllText(SavePath("notes.txt"), "not a game");
            ExampleSavedGame example = Example(b);
            b.IO.ExampleSavedGames.Add(example);

            Transform saves = OpenLoadMenu(b);
            Assert.Equal(GameState.LoadGameMenu, Scene.State(b));
            // Two rows for the two saves, in the order they were saved, with the examples kept in
            // their own scroller.
            Assert.Equal(2, saves.childCount);
            Assert.False(b.LoadGameMenu.NoSavedGames.activeSelf);
            SavedGameView with = saves.GetChild(0).GetComponent<SavedGameView>();
            SavedGameView without = saves.GetChild(1).GetComponent<SavedGameView>();
            Assert.Equal("With Shot", with.Title.text);
            Assert.Equal("Without Shot", without.Title.text);
            Texture2D saved = new Texture2D(1, 1);
            saved.LoadImage(File.ReadAllBytes(SavePath("Screenshots/With-Shot.png")));
            // One pixel of the shown texture is compared with the file on disk, which shows the
            // image came from the saved screenshot.
            Assert.Equal(saved.GetPixel(10, 10), ((Texture2D)with.Screenshot.texture).GetPixel(10, 10));
            Texture2D blank = (Texture2D)without.Screenshot.texture;
            Assert.Equal(740, blank.width);
            // A missing screenshot shows a new 740 by 500 texture: its pixel is compared with a
            // fresh texture of that size.
            Assert.Equal(new Texture2D(740, 500).GetPixel(10, 10), blank.GetPixel(10, 10));
            ExampleSavedGameView shown = b.LoadGameMenu.ExampleGamesScroller.ScrollRect.content.GetChild(0).GetComponent<ExampleSavedGameView>();
            Assert.Equal("Holiday", shown.Title.text);
            Assert.Same(example.Screenshot, shown.Screenshot.texture);
        }

        [Fact]
        public void AnExampleLoadsItsUniverseSkippingAnUnreadableBody()
        {
            Bootstrap b = Scene.Later();
            b.IO.ExampleSavedGames.Add(Example(b));
            OpenLoadMenu(b);
            // The examples tab is open at once after the click; the single step below lets its
            // rows build before the first one's Load is clicked.
            b.LoadGameMenu.ExamplesButton.onClick.Invoke();
            Assert.True(b.LoadGameMenu.Examples.activeSelf);
            Engine.Step();
            b.LoadGameMenu.ExampleGamesScroller.ScrollRect.content.GetChild(0).GetComponent<ExampleSavedGameView>().LoadButton.onClick.Invoke();
            // Only one body loads out of the two in the example, so the body with only a Type
            // field was skipped instead of stopping the load.
            Assert.True(Scene.Until(() => b.Game.Bodies.Count == 1));
            SimpleBody snowman = b.Game.Bodies[0];
            Assert.Equal(SimpleBody.BodyType.Other, snowman.Type);
            Assert.Equal("Snowman", snowman.Name);
            Assert.Equal(2f, snowman.Mass);
            Assert.Equal(new Vector3(10, 0, 0), snowman.Position);
            Assert.Equal("Holiday", b.Game.ActiveGameModel.Name);
            // Two steps are enough for the camera to reach the saved position (0, -20, -20) within
            // 0.01, so the view below the plane is restored as soon as the universe loads.
            Engine.Step(2);
            Assert.True((b.Game.Camera.transform.position - new Vector3(0, -20, -20)).magnitude < 0.01f);
        }

        [Fact]
        public void DeleteRemovesASavedGameOnlyAfterYes()
        {
            Bootstrap b = Scene.NewGame(Scene.Later(), "Doomed");
            Launch(b, 0, new Vector3(5, 0, 0), Vector3.zero);
            SaveAndExit(b);
            Transform saves = OpenLoadMenu(b);
            SavedGameView view = saves.GetChild(0).GetComponent<SavedGameView>();
            view.DeleteButton.onClick.Invoke();
            Engine.Step(60);
            Assert.Equal("Delete Saved Game", b.Panels.DialogBoxView.Title.text);
            // Cancel keeps the save file and its row.
            b.Panels.DialogBoxView.CancelButton.onClick.Invoke();
            Engine.Step(60);
            Assert.True(File.Exists(SavePath("Doomed.json")));
            Assert.Equal(1, saves.childCount);
            view.DeleteButton.onClick.Invoke();
            Engine.Step(60);
            b.Panels.DialogBoxView.ConfirmButton.onClick.Invoke();
            Engine.Step(60);
            // Confirming deletes both the game file and its screenshot, removes the row and shows
            // the "no saved games" message, while staying in the load menu.
            Assert.False(File.Exists(SavePath("Doomed.json")));
            Assert.False(File.Exists(SavePath("Screenshots/Doomed.png")));
            Assert.Equal(0, saves.childCount);
            Assert.True(b.LoadGameMenu.NoSavedGames.activeSelf);
            Assert.Equal(GameState.LoadGameMenu, Scene.State(b));
        }

        [Fact]
        public void ScreenshotPausesTimeIsSharedAndCancelResumesTime()
        {
            Bootstrap b = Scene.NewGame(Scene.Later());
            // Time stops the moment the button is clicked, before any steps.
            b.Game.HeadsUpDisplay.HeadsUpDisplayView.ScreenshotButton.onClick.Invoke();
            Assert.Equal(0f, Time.timeScale);
            Engine.Step(120);
            ScreenshotShareView share = b.Panels.ScreenshotShareView;
            Assert.True(share.gameObject.activeSelf);
            Texture2D shot = (Texture2D)share.PreviewImage.texture;
            Assert.Equal(1024, shot.width);
            // The preview is 1024 pixels wide, with a height that keeps the screen's aspect ratio
            // in integer arithmetic: on a 1080 by 1920 screen, for example, 1920 * 1024 / 1080 is
            // 1820 after truncation.
            Assert.Equal(Screen.height * 1024 / Screen.width, shot.height);

            share.ShareButton.onClick.Invoke();
            Engine.Step(5);
            string file = Path.Combine(Application.persistentDataPath, "screenshot.png");
            Assert.True(File.Exists(file));
            Assert.Contains("parse(file://" + Application.persistentDataPath + "/screenshot.png)", AndroidJavaObject.Requests);
            Assert.Contains(AndroidJavaObject.Requests, r => r.StartsWith("startActivity("));

            share.CancelButtton.onClick.Invoke();
            Engine.Step(60);
            Assert.False(share.gameObject.activeSelf);
            // Cancel closes the share view and brings back the time scale from before the
            // screenshot, here the new game's 0.5.
            Assert.Equal(0.5f, Time.timeScale);
        }
    }
}
