// The start: does the engine's part and no more. It builds the main scene from Bootstrap, sets what
// only the scene would hold (blank art where the code indexes it), activates it and runs the player
// loop on commands typed one a line (see README).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.graphicassetcreator;
using uk.co.brirodex.pocketuniverse.input;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.lorririo.components;
using uk.co.brirodex.pocketuniverse.panels;
using uk.co.brirodex.pocketuniverse.panels.view;
using uk.co.brirodex.pocketuniverse.resources;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    private const int FramesPerCommand = 60;
    // After a tap or a touch, a quarter second: two typed one after the other fall inside the game's half-second double tap.
    private const int FramesAfterTap = 15;

    // sceneData, when given, sets what only the scene would hold before the scene is activated.
    public static Bootstrap BuildMainScene(Action<Bootstrap> sceneData = null)
    {
        Bootstrap bootstrap = SceneBuilder.Build<Bootstrap>();
        // Art lists that the code indexes get blank art: one each, and the ten achievement sprites.
        foreach (Component component in bootstrap.gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type art = field.FieldType.GetElementType();
                if (art == null || !typeof(UnityEngine.Object).IsAssignableFrom(art) || typeof(Component).IsAssignableFrom(art)
                    || art == typeof(GameObject) || ((Array)field.GetValue(component)).Length > 0) continue;
                Array blanks = Array.CreateInstance(art, field.Name == "AchievementSprites" ? 10 : 1);
                for (int i = 0; i < blanks.Length; i++)
                    blanks.SetValue(SceneBuilder.CreateArt(art), i);
                field.SetValue(component, blanks);
            }
        // The scene's toggle buttons sit on a Button; the move handles are off until move mode.
        foreach (ToggleButton toggle in bootstrap.gameObject.GetComponentsInChildren<ToggleButton>(true))
            if (toggle.GetComponent<Button>() == null) toggle.gameObject.AddComponent<Button>();
        bootstrap.Game.HeadsUpDisplay.MoveModeController.gameObject.SetActive(false);
        // The game's screen manager over the dimmer; screens, overlays, the tutorial and the picker
        // hidden until shown; the parts that panels reach for on their objects.
        PanelsController p = bootstrap.Panels;
        PocketUniverseScreenManager screens = SceneBuilder.AddChild<PocketUniverseScreenManager>(p.transform);
        screens.Backdrop = p.Dimmer.gameObject;
        p.ScreenManager = screens;
        foreach (Component view in new Component[] { p.PauseMenuView, p.SettingsMenuView, p.NewGameView, p.LoadingView, p.DialogBoxView,
            p.ScreenBlackOut, p.ScreenFlash, p.ScreenshotShareView, p.AchievementsListView, p.AchievementsDetailsView, p.CreditsView,
            p.TutorialNewGameView, p.MoreGamesView, p.Dimmer.Dimmer, bootstrap.Tutorial, bootstrap.Game.HeadsUpDisplay.BodySelectionView,
            bootstrap.RateMyApp.AlertWindow, bootstrap.RateMyApp.Dimmer })
            view.gameObject.SetActive(false);
        SceneBuilder.AddChild<Text>(p.ScreenBlackOut.transform);
        p.PauseMenuView.AchievementsButton.gameObject.AddComponent<CanvasGroup>();
        GameObject assets = new GameObject("Assets");
        assets.SetActive(false);
        bootstrap.Resources.Prefabs.UIPrefabs.AchievementListItem = SceneBuilder.AddChild<AchievementListItemView>(assets.transform).gameObject;
        // A switch for each setting, a scroller for each list, the settings' tab and graphics buttons.
        SettingsMenuView settings = p.SettingsMenuView;
        settings.VibrationEnabledSwitch = SceneBuilder.AddChild<Switch>(settings.transform);
        settings.AutoSaveEnabledSwitch = SceneBuilder.AddChild<Switch>(settings.transform);
        settings.GridEnabledSwitch = SceneBuilder.AddChild<Switch>(settings.transform);
        settings.TrailsEnabledSwitch = SceneBuilder.AddChild<Switch>(settings.transform);
        settings.HeatEnabledSwitch = SceneBuilder.AddChild<Switch>(settings.transform);
        settings.LabelsEnabledSwitch = SceneBuilder.AddChild<Switch>(settings.transform);
        settings.GraphicsButtonGroup.Buttons = new[] { settings.GraphicsLowButton, settings.GraphicsHighButton };
        settings.TabbedPanel.Tabs = new[] { SceneBuilder.AddChild<Button>(settings.TabbedPanel.transform) };
        settings.TabbedPanel.Tabs[0].gameObject.AddComponent<Image>();
        settings.TabbedPanel.Panels = new[] { (RectTransform)SceneBuilder.AddChild<Image>(settings.TabbedPanel.transform).transform };
        bootstrap.LoadGameMenu.SavedGamesScroller = SceneBuilder.AddChild<SpringyScrollSnap>(bootstrap.LoadGameMenu.MyGames.transform);
        bootstrap.LoadGameMenu.ExampleGamesScroller = SceneBuilder.AddChild<SpringyScrollSnap>(bootstrap.LoadGameMenu.Examples.transform);
        p.MoreGamesView.ScrollSnap = SceneBuilder.AddChild<SpringyScrollSnap>(p.MoreGamesView.transform);
        BodySelectionView picker = bootstrap.Game.HeadsUpDisplay.BodySelectionView;
        picker.BodySelectionScroller = SceneBuilder.AddChild<SpringyScrollSnap>(picker.transform);
        // The game's own camera controller and camera; the picker's special bodies grid of its own; the
        // project's layer settings, by which pooled and picker bodies meet nothing.
        GameController game = bootstrap.Game;
        game.CameraController = SceneBuilder.AddChild<CameraController>(game.transform);
        game.Camera = game.CameraController.GetComponent<Camera>();
        picker.ExtraSpecialBodiesView = SceneBuilder.AddChild<BodySelectionExtraBodiesView>(picker.transform);
        for (int layer = 0; layer < 32; layer++)
        {
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Body Pool"), layer);
            Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Body Selection"), layer);
        }
        SceneContent.Fill(bootstrap);
        MenuContent.Fill(bootstrap);
        if (sceneData != null) sceneData(bootstrap);
        SceneBuilder.Activate(bootstrap);
        return bootstrap;
    }

    // The graphic asset creator, a scene of its own with no Bootstrap: the controller with the
    // creator's other components beside it, and what only that scene would hold.
    public static GraphicAssetCreatorController BuildCreatorScene(Action<GraphicAssetCreatorController> sceneData = null)
    {
        GraphicAssetCreatorController creator = SceneBuilder.Build<GraphicAssetCreatorController>();
        Transform root = creator.transform;
        var generator = SceneBuilder.AddChild<GraphicAssetCreatorBodyTextureGenerator>(root);
        var converter = SceneBuilder.AddChild<GraphicAssetTextureConverter>(root);
        var planet = SceneBuilder.AddChild<GraphicAssetCreatorPlanetPreview>(root);
        var gasGiant = SceneBuilder.AddChild<GraphicAssetCreatorGasGiantPreview>(root);
        var ring = SceneBuilder.AddChild<GraphicAssetCreatorRingPreview>(root);
        var star = SceneBuilder.AddChild<GraphicAssetCreatorStarPreview>(root);
        SceneBuilder.AddChild<GraphicAssetCreatorInputController>(root);
        // One name field; each picker its own spinner; surface and atmosphere materials on the preview
        // renderers; one ring renderer; a planet's and a moon's settings to generate from.
        generator.NameInputField = converter.NameInputField = creator.NameInputField;
        generator.IndexSpinner = SceneBuilder.AddChild<IntegerSpinner>(generator.transform);
        planet.IndexSpinner = SceneBuilder.AddChild<IntegerSpinner>(planet.transform);
        gasGiant.IndexSpinner = SceneBuilder.AddChild<IntegerSpinner>(gasGiant.transform);
        ring.IndexSpinner = SceneBuilder.AddChild<IntegerSpinner>(ring.transform);
        star.IndexSpinner = SceneBuilder.AddChild<IntegerSpinner>(star.transform);
        foreach (MeshRenderer renderer in new[] { planet.Renderer, gasGiant.Renderer, star.AppearanceController.MeshRenderer })
            renderer.materials = new[] { new Material((Shader)null), new Material((Shader)null) };
        ring.Renderers = new[] { SceneBuilder.AddChild<MeshRenderer>(ring.transform) };
        PlanetTextureSettings planetSettings = SceneBuilder.AddChild<PlanetTextureSettings>(generator.TextureSettingsContainer);
        planetSettings.LandSeaRatio = 0.9f;
        planetSettings.Islands = 1;
        SceneBuilder.AddChild<MoonTextureSettings>(generator.TextureSettingsContainer);
        // Two palettes of each, with as many colours as each preview reads: a planet's ocean, land,
        // highland and atmosphere, a moon's two, a ring's pair; the converter's source map, twice as
        // wide as high, as a cylindrical map is.
        ConstantsContainer c = planet.Constants;
        c.DefaultAlienColors = c.DefaultTerraColors = c.DefaultRockyColors = c.DefaultDesertColors = c.DefaultTundraColors =
            c.DefaultOceanColors = c.DefaultSwampColors = SceneContent.Colors(new[] { Color.blue, Color.green, Color.gray, new Color(0.5f, 0.8f, 1f) },
            new[] { Color.red, Color.yellow, Color.white, new Color(1f, 0.6f, 0.4f) });
        c.DefaultMoonColors = c.DefaultGasGiantColors = c.DefaultRingColors = SceneContent.Colors(new[] { Color.gray, Color.white },
            new[] { Color.red, Color.black });
        c.DefaultYellowStarColors = c.DefaultRedGiantColors = c.DefaultBlueGiantColors = c.DefaultWhiteDwarfColors =
            SceneContent.Colors(new[] { Color.yellow }, new[] { Color.red });
        converter.OriginalHeightMap.texture = new Texture2D(256, 128);
        creator.NameInputField.text = "Asset";
        creator.WidthInputField.text = creator.HeightInputField.text = "512";
        if (sceneData != null) sceneData(creator);
        SceneBuilder.Activate(creator);
        return creator;
    }

    public static int Main(string[] args)
    {
        int data = Array.IndexOf(args, "--data");
        if (data >= 0 && data + 1 < args.Length)
            Application.persistentDataPath = args[data + 1];
        Component bootstrap = Array.IndexOf(args, "--creator") >= 0 ? (Component)BuildCreatorScene() : BuildMainScene();
        object state = null;
        Run(bootstrap, 1, ref state);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try
            {
                int frames = Command(bootstrap, words, line);
                if (frames < 0) break;
                Run(bootstrap, frames, ref state);
            }
            catch (Exception e)
            {
                Console.WriteLine("Cannot do '" + line + "': " + e.Message);
            }
        }
        // The application quits: the engine destroys the scene (OnDisable, OnDestroy).
        Engine.DestroyAll();
        return 0;
    }

    // Carries out one command and returns the frames to run after it (-1 ends the program).
    private static int Command(Component bootstrap, string[] w, string line)
    {
        switch (w[0])
        {
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                return FramesPerCommand;
            case "tap":
                Vector3 at = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                Input.SetMouse(at, true);
                Engine.Step(w.Length > 3 ? int.Parse(w[3]) : 1);
                Input.SetMouse(at, false);
                return FramesAfterTap;
            case "drag":
                // With the left button (0), else the one given: 1 right, 2 middle.
                Vector3 from = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                Vector3 to = new Vector3(float.Parse(w[3]), float.Parse(w[4]), 0);
                int pressed = w.Length > 5 ? int.Parse(w[5]) : 0;
                Input.SetMouse(from, true, pressed);
                Engine.Step();
                for (int i = 1; i <= 10; i++)
                {
                    Input.SetMouse(Vector3.Lerp(from, to, i / 10f), true, pressed);
                    Engine.Step();
                }
                Input.SetMouse(to, false, pressed);
                return FramesPerCommand;
            case "wheel":
                Input.SetScroll(new Vector2(0, float.Parse(w[1])));
                return FramesPerCommand;
            case "touch":
                // One finger: a tap held N frames (ten by default: a touch places a body after a tenth of a second), or a drag.
                Vector2 down = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                Vector2 up = w.Length > 4 ? new Vector2(float.Parse(w[3]), float.Parse(w[4])) : down;
                Touch(new[] { down }, new[] { up }, w.Length == 4 ? int.Parse(w[3]) : 10);
                return FramesAfterTap;
            case "fingers":
                // Two fingers side by side, D1 apart about the first point, moved to D2 apart about the second.
                Vector2 centre = new Vector2(float.Parse(w[1]), float.Parse(w[2])), centre2 = new Vector2(float.Parse(w[3]), float.Parse(w[4]));
                Vector2 half = new Vector2(float.Parse(w[5]) / 2, 0), half2 = new Vector2(float.Parse(w[6]) / 2, 0);
                Touch(new[] { centre - half, centre + half }, new[] { centre2 - half2, centre2 + half2 }, 1);
                return FramesPerCommand;
            case "click":
                // As the event system: a part on screen takes the pointer click, in every handler on its object; a Button
                // only while interactable (its own rule). A finger can't reach a hidden or disabled one.
                GameObject clicked = ((Component)Find(bootstrap, w[1])).gameObject;
                Button button = clicked.GetComponent<Button>();
                if (!clicked.activeInHierarchy) throw new ArgumentException(w[1] + " is not on screen");
                if (button != null && !(button.isActiveAndEnabled && button.interactable)) throw new ArgumentException(w[1] + " is not interactable");
                try
                {
                    foreach (IPointerClickHandler handler in clicked.GetComponentsInChildren<IPointerClickHandler>()
                        .Where(h => ((Component)h).gameObject == clicked))
                        handler.OnPointerClick(new PointerEventData(EventSystem.current));
                }
                catch (Exception e) { Debug.LogException(e); }
                return FramesPerCommand;
            case "scroll":
                // As the game scrolls to a tapped item: the scroller moves there in its Update and says what it selects.
                ((Component)Find(bootstrap, w[1])).GetComponent<ScrollSnap>().ScrollTo(int.Parse(w[2]), 0.5f);
                return FramesPerCommand;
            case "set":
                Component part = (Component)Find(bootstrap, w[1]);
                Slider slider = part.GetComponent<Slider>();
                InputField field = part.GetComponent<InputField>();
                string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                string value = words.Length > 2 ? words[2] : "";
                float number = slider != null ? float.Parse(value) : 0;
                // A slider fires its change on set; a field its change, then its end of editing, as typing and leaving it would.
                try
                {
                    if (slider != null) slider.value = number;
                    else { field.text = value; field.onEndEdit.Invoke(field.text); }
                }
                catch (Exception e) { Debug.LogException(e); }
                return FramesPerCommand;
            case "frames":
                return int.Parse(w[1]);
            case "screen":
                if (bootstrap is Bootstrap)
                {
                    GameController game = ((Bootstrap)bootstrap).Game;
                    Console.WriteLine("State: " + ((Bootstrap)bootstrap).StateMachine.CurrentStateKey);
                    // The main menu's backdrop: display copies, with no SimpleBody of their own.
                    foreach (AppearanceController shown in ((Bootstrap)bootstrap).MainMenu.SceneGenerator.GetComponentsInChildren<AppearanceController>())
                        Console.WriteLine("  Backdrop: " + shown.GetType().Name.Replace("AppearanceController", ""));
                    foreach (SimpleBody body in game.Bodies)
                        Console.WriteLine("  Body: " + body.Name + " (" + body.Type + "/" + body.SubType + ") mass " + body.Mass + " at "
                            + body.transform.position + " velocity " + body.Velocity + " " + body.Temperature.ToString("F0") + "°");
                    if (game.BodyController.SelectedBody != null) Console.WriteLine("  Selected: " + game.BodyController.SelectedBody.Name);
                    // The picker's rows, each a picture of its body, locked ones under their overlay.
                    foreach (BodyOptionView option in game.HeadsUpDisplay.BodySelectionView.GetComponentsInChildren<BodyOptionView>())
                        Console.WriteLine("  Option: " + (option.Prefab != null ? option.Prefab.Name : option.Type.ToString())
                            + (option.LockedOverlay.activeSelf ? " (locked)" : ""));
                }
                else
                    // The creator's previews: the colours set on each renderer's materials, and the middle of a colour ramp.
                    foreach (MeshRenderer renderer in bootstrap.GetComponentsInChildren<MeshRenderer>())
                        foreach (Material m in renderer.sharedMaterials)
                        {
                            Texture2D ramp = m.GetTexture("_MainTex") as Texture2D;
                            string shown = string.Join(" ", new[] { "_Color", "_AltColor", "_AtmosphereColor" }.Where(m.HasProperty)
                                .Select(name => name + " " + m.GetColor(name))) + (ramp != null ? " _MainTex " + ramp.GetPixel(0, ramp.height / 2) : "");
                            if (shown != "") Console.WriteLine("  " + renderer.transform.parent.name + "." + renderer.name + ": " + shown.Trim());
                        }
                CameraController camera = bootstrap is Bootstrap ? ((Bootstrap)bootstrap).Game.CameraController : bootstrap.GetComponentInChildren<CameraController>();
                Console.WriteLine("  Camera: radius " + camera.Radius.ToString("F2") + " at " + camera.transform.position
                    + (camera.FollowedObject != null ? " following " + camera.FollowedObject.GetComponent<SimpleBody>().Name : ""));
                foreach (GameObject go in Engine.AllObjects())
                {
                    Text text = go.GetComponent<Text>();
                    if (go.activeInHierarchy && text != null && text.text != "")
                        Console.WriteLine("  " + go.name + ": " + text.text);
                }
                return 0;
            case "quit":
                return -1;
        }
        throw new ArgumentException("unknown command");
    }

    // The part at a field path from the root, e.g. `MainMenu.MainMenuView.SettingsButton`.
    private static object Find(Component root, string path)
    {
        return path.Split('.').Aggregate((object)root, Member);
    }

    private static object Member(object target, string name)
    {
        // A number is an index: of a list or array, else of the part's children.
        int index;
        if (int.TryParse(name, out index))
            return target is IList ? ((IList)target)[index] : ((Component)target).transform.GetChild(index);
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        FieldInfo field = target.GetType().GetField(name, flags);
        PropertyInfo property = field == null ? target.GetType().GetProperty(name, flags) : null;
        object value = field != null ? field.GetValue(target) : property != null ? property.GetValue(target) : null;
        // Else a part of the scene below it, by its class name (the creator's parts sit beside its controller).
        if (value == null && target is Component)
            foreach (MonoBehaviour part in ((Component)target).gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                if (part.GetType().Name == name) { value = part; break; }
        if (value == null) throw new ArgumentException("no " + name + " in " + target.GetType().Name);
        return value;
    }

    // Fingers pressed at their first points, held still for the given frames, moved over ten frames to
    // their last points (if elsewhere), lifted.
    private static void Touch(Vector2[] from, Vector2[] to, int hold)
    {
        Input.SetTouches(Fingers(from, to, 0, TouchPhase.Began));
        Engine.Step();
        Input.SetTouches(Fingers(from, to, 0, TouchPhase.Stationary));
        Engine.Step(hold - 1);
        for (int i = 1; i <= 10 && !from.SequenceEqual(to); i++)
        {
            Input.SetTouches(Fingers(from, to, i / 10f, TouchPhase.Moved));
            Engine.Step();
        }
        Input.SetTouches(Fingers(from, to, 1, TouchPhase.Ended));
        Engine.Step();
        Input.SetTouches();
    }

    // Each finger's touch, the given part of its way along, in the phase (a moving finger moves a tenth of its way a frame).
    private static Touch[] Fingers(Vector2[] from, Vector2[] to, float along, TouchPhase phase)
    {
        return Enumerable.Range(0, from.Length).Select(f => new Touch(f, phase, Vector2.Lerp(from[f], to[f], along),
            phase == TouchPhase.Moved ? (to[f] - from[f]) / 10 : Vector2.zero)).ToArray();
    }

    private static void Run(Component bootstrap, int frames, ref object state)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Step();
            // The share intent's calls, printed as OpenURL prints its link (the stand-in for the share sheet).
            foreach (string call in AndroidJavaObject.Requests) Console.WriteLine("Android: " + call);
            AndroidJavaObject.Requests.Clear();
            object now = bootstrap is Bootstrap ? ((Bootstrap)bootstrap).StateMachine.CurrentStateKey : null;
            if (!Equals(now, state)) Console.WriteLine("State: " + now);
            state = now;
        }
    }
}
