// What the engine's scene holds for the menus: the main menu's backdrop, the tutorial's stages, the
// rate prompt's buttons and words, the cheat buttons, the daily rewards and the example game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.io;
using uk.co.brirodex.pocketuniverse.mainmenu;
using uk.co.brirodex.pocketuniverse.mainmenu.view;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.tutorial.stage;
using uk.co.brirodex.pocketuniverse.tutorial.view;
using UnityEngine;
using UnityEngine.UI;

public static class MenuContent
{
    public static void Fill(Bootstrap b)
    {
        // The backdrop: its three anchors apart, its star's two materials (surface and glow), and a terra
        // planet, a moon and a gas giant built from the scene's body prefabs.
        MainMenuSceneGenerator backdrop = b.MainMenu.SceneGenerator;
        backdrop.MoonBodyTransform.position = new Vector3(100, 0, 0);
        backdrop.GasGiantBodyTransform.position = new Vector3(-100, 0, 0);
        backdrop.Star.MeshRenderer.sharedMaterials = new[] { new Material(Shader.Find("Star")), new Material(Shader.Find("Glow")) };
        SimpleBodyPrefab[] bodies = b.Resources.Prefabs.BodyPrefabs.FullList;
        backdrop.TerraBodyPrefab = Array.Find(bodies, p => p is TerrestrialPlanetBodyPrefab);
        backdrop.MoonBodyPrefab = Array.Find(bodies, p => p is MoonBodyPrefab);
        backdrop.GasGiantBodyPrefab = Array.Find(bodies, p => p is GasGiantBodyPrefab);

        // The tutorial's twenty stages in order under it, and each stage's tooltip of its own under it (shown
        // with its stage, faded by its canvas group), with a line of what the stage asks; the first four
        // stages speak through the message box.
        string[] tips = { "Tap the bodies button to pick a body to place.", "Swipe the list to find a star.",
            "Look at the star's details here.", "Tap Select to take the star.", "Tap the screen to place the star.",
            "Drag two fingers to move the camera.", "Tap this button to switch between moving and rotating.",
            "Drag two fingers to rotate the camera.", "Drag from a point and let go to launch a body.",
            "Pinch to zoom in and out.", "Double tap a body to follow it.", "Tap edit to change the body you follow.",
            "Change the body's settings here.", "Tap play to go back to the game.", "Tap the clock to open the time controls.",
            "Speed time up or slow it down here." };
        int tip = 0;
        Transform t = b.Tutorial.transform;
        b.Tutorial.Stages = new List<TutorialStage> {
            SceneBuilder.AddChild<TutorialStage1>(t), SceneBuilder.AddChild<TutorialStage2>(t), SceneBuilder.AddChild<TutorialStage3>(t),
            SceneBuilder.AddChild<TutorialStage4>(t), SceneBuilder.AddChild<TutorialStage5>(t), SceneBuilder.AddChild<TutorialStage6>(t),
            SceneBuilder.AddChild<TutorialStage7>(t), SceneBuilder.AddChild<TutorialStage8>(t), SceneBuilder.AddChild<TutorialStage9>(t),
            SceneBuilder.AddChild<TutorialStage10>(t), SceneBuilder.AddChild<TutorialStage11>(t), SceneBuilder.AddChild<TutorialStage12>(t),
            SceneBuilder.AddChild<TutorialStage13>(t), SceneBuilder.AddChild<TutorialStage14>(t), SceneBuilder.AddChild<TutorialStage15>(t),
            SceneBuilder.AddChild<TutorialStage16>(t), SceneBuilder.AddChild<TutorialStage17>(t), SceneBuilder.AddChild<TutorialStage18>(t),
            SceneBuilder.AddChild<TutorialStage19>(t), SceneBuilder.AddChild<TutorialStage20>(t) };
        foreach (TutorialStage stage in b.Tutorial.Stages)
        {
            FieldInfo field = stage.GetType().GetField("Tooltip");
            if (field == null) continue;
            TooltipView tooltip = SceneBuilder.AddChild<TooltipView>(stage.transform);
            tooltip.gameObject.AddComponent<CanvasGroup>();
            tooltip.MessageText.text = tips[tip++];
            field.SetValue(stage, tooltip);
        }

        // The rate prompt's rate and dismiss buttons (`RateMyApp.AlertWindow.0` and `.1`), each with its label, and its question.
        Transform alert = b.RateMyApp.AlertWindow.transform;
        Button rate = SceneBuilder.AddChild<Button>(alert), dismiss = SceneBuilder.AddChild<Button>(alert);
        rate.onClick.AddListener(b.RateMyApp.OpenStorePage);
        dismiss.onClick.AddListener(b.RateMyApp.Hide);
        foreach (var (parent, name, words) in new[] { (alert, "RateQuestion", "Enjoying the game? Please take a moment to rate it."),
            (rate.transform, "RateLabel", "Rate"), (dismiss.transform, "DismissLabel", "No thanks") })
        {
            Text text = SceneBuilder.AddChild<Text>(parent);
            text.name = name;
            text.text = words;
        }

        // The cheat buttons, on the main menu's view.
        SceneBuilder.AddChild<CheatButtonsView>(b.MainMenu.MainMenuView.transform);

        // The daily rewards: a body a day for a week, each locked until its day, with blank pictures.
        UnlockableKey[] week = { UnlockableKey.DesertPlanet, UnlockableKey.OceanPlanet, UnlockableKey.SwampPlanet, UnlockableKey.TundraPlanet,
            UnlockableKey.LavaPlanet, UnlockableKey.BlueGiant, UnlockableKey.WhiteDwarf };
        b.Rewards.rewards = Array.ConvertAll(week, key => new DailyRewards { Key = key, Image = new Texture2D(1, 1) });
        b.MainMenu.MainMenuView.DailyUnlockDescriptionText.text = "Daily reward: a new body to place!";

        // The example game: a small system saved by the game itself, shipped beside the program, with a blank screenshot.
        string example = Path.Combine(AppContext.BaseDirectory, "ExampleGame.json");
        b.IO.ExampleSavedGames.Add(new ExampleSavedGame { File = new TextAsset(File.ReadAllText(example)), Screenshot = new Texture2D(1, 1) });
    }
}
