// The start's placeholder scene data: what the engine's scene and prefabs hold for the sandbox
// (palettes, effect and body models, a body prefab of each kind, the solar system's extra bodies,
// UI prefabs, the picker's cameras and layout, the inspector's wiring, the settings' defaults).
// Plain values that the code's own rules accept; all art is blank.
using System;
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.loadgamemenu.view;
using uk.co.brirodex.pocketuniverse.progress;
using uk.co.brirodex.pocketuniverse.resources;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using UnityEngine;
using UnityEngine.UI;
using Type = System.Type;
using BodyType = uk.co.brirodex.pocketuniverse.game.bodies.SimpleBody.BodyType;
using SubType = uk.co.brirodex.pocketuniverse.game.bodies.SimpleBody.BodySubType;

public static class SceneContent
{
    private static GameObject assets;

    public static void Fill(Bootstrap b)
    {
        assets = new GameObject("Assets");
        assets.SetActive(false);
        GameController game = b.Game;
        BodySelectionView picker = game.HeadsUpDisplay.BodySelectionView;

        // Palettes, two of each (the ring picker's first is "no ring"), and the lists built from them.
        Color[] gray = { Color.white, Color.gray }, red = { Color.red, Color.gray }, green = { Color.green, Color.gray };
        ConstantsContainer c = b.Resources.Constants;
        c.DefaultMoonColors = c.DefaultRockyColors = c.DefaultDesertColors = c.DefaultOceanColors = Colors(gray, red);
        c.DefaultTerraColors = c.DefaultSwampColors = c.DefaultTundraColors = c.DefaultAlienColors = Colors(green, gray);
        c.DefaultGasGiantColors = Colors(new[] { Color.blue, Color.blue }, gray);
        c.DefaultYellowStarColors = c.DefaultRedGiantColors = c.DefaultBlueGiantColors = c.DefaultWhiteDwarfColors = Colors(new[] { Color.yellow, Color.white });
        c.DefaultRingColors = Colors(new Color[0], new[] { Color.red, Color.blue });
        // A star's temperature is ten times its mass: a yellow star's planets are habitable some seven units out.
        c.StarTemperatureFromMassMultiplier = 10f;
        // Serialized too: the backdrop is built when the main menu is enabled, which may come before these containers' Awake.
        c.AllDefaultStarColors = c.DefaultYellowStarColors;
        b.Resources.Textures.AllPlanetTextures = new List<Texture2D>(b.Resources.Textures.Terrestrial);

        // Effects and body models.
        BodyPrefabsContainer p = b.Resources.Prefabs.BodyPrefabs;
        p.PlanetDestructionParticles = Debris<DestructionParticleManipulator>(Asset<ParticleSystem>().gameObject);
        p.GasGiantDestructionParticles = Debris<GasGiantDestructionParticleManipulator>(Asset<ParticleSystem>().gameObject);
        p.SatelliteDestructionParticles = Debris<DestructionParticleManipulator>(Asset<ParticleSystem>().gameObject);
        p.SparkleParticles = Asset<ParticleSystem>().gameObject;
        p.ChristmasParticles = Asset<ParticleSystem>().gameObject;
        p.Trail = Asset<TrailRenderer>().gameObject;
        p.Ring = Asset<Ring>(typeof(ParticleSystem), typeof(MeshRenderer)).gameObject;
        p.RocheHandler = Asset<RocheLimitHandler>(typeof(SphereCollider)).gameObject;
        p.RocheHandler.GetComponent<SphereCollider>().radius = 1.5f;
        p.Nebula = Asset<Nebula>(typeof(SphereCollider)).gameObject;
        p.Nebula.GetComponent<SphereCollider>().radius = 4f;
        ParticleSystem.MainModule cloud = p.Nebula.GetComponent<ParticleSystem>().main;
        cloud.startLifetime = 60f;
        p.Nebula.GetComponent<ParticleSystem>().Emit(100);
        p.GoldilocksZoneVisualizer = Asset<GoldilocksZoneVisualizer>(typeof(MeshRenderer)).gameObject;
        // A supernova's burst, which fades when its particles have aged away.
        ParticleSystem nova = Asset<Supernova>(typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        nova.Emit(100);
        nova.Stop();
        p.Supernova = nova.gameObject;
        b.Resources.Prefabs.HeatRayVisualizer = Asset<HeatRayVisualizer>().gameObject;
        b.Resources.Prefabs.ColdRayVisualizer = Asset<HeatRayVisualizer>().gameObject;

        MeteorAppearanceController meteor = Asset<MeteorAppearanceController>(typeof(MeteorBody), typeof(StandardDestructionHandler), typeof(BodySpin), typeof(SphereCollider), typeof(MeshRenderer));
        meteor.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Meteor")) };
        p.RockMeteorBodyModels = p.IceMeteorBodyModels = new[] { meteor.gameObject };
        StarAppearanceController star = Asset<StarAppearanceController>(typeof(StarBody), typeof(BodySpin), typeof(SphereCollider));
        star.MeshRenderer.sharedMaterials = new[] { new Material(Shader.Find("Star")), new Material(Shader.Find("Glow")) };
        star.Light = star.gameObject.AddComponent<Light>();
        Debris<StarDestructionParticleManipulator>(star.DestructionParticles.gameObject);
        p.StarBodyModels = new[] { star.gameObject };
        BlackHoleAppearanceController hole = Asset<BlackHoleAppearanceController>(typeof(SimpleBody), typeof(BodySpin), typeof(SphereCollider));
        hole.GetComponent<SimpleBody>().Type = BodyType.BlackHole;
        p.BlackHole = hole.gameObject;
        p.WormHole = Asset<WormHoleAppearanceController>(typeof(WormholeBody), typeof(SphereCollider)).gameObject;
        SatelliteAppearanceController satellite = Asset<SatelliteAppearanceController>(typeof(SimpleBody), typeof(BodySpin), typeof(SphereCollider), typeof(TrailRenderer), typeof(SatelliteHandler));
        satellite.GetComponent<SimpleBody>().Type = BodyType.Satellite;
        // Its trail follows its parent planet; a satellite placed alone is its own parent.
        satellite.GetComponent<SatelliteHandler>().Parent = satellite.transform;
        p.Satellites = new[] { satellite.gameObject, satellite.gameObject };
        ExtraBodyHandler snowman = Asset<ExtraBodyHandler>(typeof(SimpleBody), typeof(SatelliteAppearanceController), typeof(BodySpin), typeof(SphereCollider));
        snowman.Type = BodyType.Other;
        snowman.Name = "Snowman";
        snowman.Mass = 2;
        snowman.ExtraSpecialBodyIndex = 1;
        p.ExtraSpecialBodies = new[] { snowman.gameObject };

        // A body prefab of each kind, with masses inside the ranges that the kind's rules keep it in.
        p.FullList = new SimpleBodyPrefab[]
        {
            Body<IceMeteorBodyPrefab>(p, "Ice Meteor", UnlockableKey.IceMeteor, 0.003f, BodyType.Meteor, SubType.IceMeteor),
            Body<RockMeteorBodyPrefab>(p, "Rock Meteor", UnlockableKey.RockMeteor, 0.003f, BodyType.Meteor, SubType.RockMeteor),
            Body<MoonBodyPrefab>(p, "Moon", UnlockableKey.Moon, 0.05f, BodyType.Moon),
            Body<RockyPlanetBodyPrefab>(p, "Rocky Planet", UnlockableKey.RockyPlanet, 1, BodyType.Planet, SubType.Rocky),
            Body<DesertPlanetBodyPrefab>(p, "Desert Planet", UnlockableKey.DesertPlanet, 1, BodyType.Planet, SubType.Desert),
            Body<TerrestrialPlanetBodyPrefab>(p, "Terra Planet", UnlockableKey.TerraPlanet, 1, BodyType.Planet, SubType.Terra),
            Body<SwampPlanetBodyPrefab>(p, "Swamp Planet", UnlockableKey.SwampPlanet, 1, BodyType.Planet, SubType.Swamp),
            Body<TundraPlanetBodyPrefab>(p, "Tundra Planet", UnlockableKey.TundraPlanet, 1, BodyType.Planet, SubType.Tundra),
            Body<OceanPlanetBodyPrefab>(p, "Ocean Planet", UnlockableKey.OceanPlanet, 1, BodyType.Planet, SubType.Ocean),
            Body<AlienPlanetBodyPrefab>(p, "Alien Planet", UnlockableKey.AlienPlanet, 1, BodyType.Planet, SubType.Alien),
            Body<LavaPlanetBodyPrefab>(p, "Lava Planet", UnlockableKey.LavaPlanet, 1, BodyType.Planet, SubType.Lava),
            Body<IcePlanetBodyPrefab>(p, "Ice Planet", UnlockableKey.IcePlanet, 1, BodyType.Planet, SubType.Ice),
            Body<GasGiantBodyPrefab>(p, "Gas Giant", UnlockableKey.GasGiant, 300, BodyType.GasGiant),
            Body<StarBodyPrefab>(p, "Yellow Star", UnlockableKey.YellowStar, 2000, BodyType.Star, SubType.YellowStar),
            Body<StarBodyPrefab>(p, "Blue Giant", UnlockableKey.BlueGiant, 7500, BodyType.Star, SubType.BlueGiant),
            Body<StarBodyPrefab>(p, "Red Giant", UnlockableKey.RedGiant, 3000, BodyType.Star, SubType.RedGiant),
            Body<StarBodyPrefab>(p, "White Dwarf", UnlockableKey.WhiteDwarf, 2500, BodyType.Star, SubType.WhiteDwarf),
            Body<BlackHoleBodyPrefab>(p, "Black Hole", UnlockableKey.BlackHole, 100, BodyType.BlackHole),
            Body<SatelliteBodyPrefab>(p, "Satellite", UnlockableKey.Satellite1, 0.001f, BodyType.Satellite),
            Body<WormholeBodyPrefab>(p, "Wormhole", UnlockableKey.Wormhole, 1, BodyType.WormHole),
            Body<HeatLaserPowerPrefab>(p, "Heat Laser", UnlockableKey.HeatLaserPower, 0, BodyType.Power),
            Body<ColdLaserPowerPrefab>(p, "Cold Laser", UnlockableKey.ColdLaserPower, 0, BodyType.Power),
            Body<AsteroidPainterPowerPrefab>(p, "Asteroid Painter", UnlockableKey.AsteroidToolPower, 0, BodyType.Power)
        };
        ((GasGiantBodyPrefab)Array.Find(p.FullList, x => x is GasGiantBodyPrefab)).Layers = 4;
        // The painter sprays as often as its Amount spinner shows (5) before the spinner is touched.
        AsteroidPainterPowerPrefab painter = (AsteroidPainterPowerPrefab)Array.Find(p.FullList, x => x is AsteroidPainterPowerPrefab);
        painter.MeteorPrefab = p.FullList[1];
        painter.Count = 5;
        // A star's orbiting planets and moons are made from the planets' prefabs, and the gas giant's.
        Func<BodyType, GameObject[]> ofType = type => Array.ConvertAll(Array.FindAll(p.FullList, x => x.Type == type), x => x.gameObject);
        p.PlanetPrefabs = ofType(BodyType.Planet);
        p.GasGiantPrefabs = ofType(BodyType.GasGiant);

        UIPrefabsContainer ui = b.Resources.Prefabs.UIPrefabs;
        ui.BodySelectionOption = UI<BodyOptionView>();
        ui.SavedGameView = UI<SavedGameView>();
        ui.ExampleSavedGameView = UI<ExampleSavedGameView>();
        ui.JournalEntry = UI<JournalEntryView>();
        ui.Achievement = UI<AchievementView>(typeof(CanvasGroup));
        ui.Notification = UI<NotificationView>(typeof(CanvasGroup));
        ui.MassSliderContainer = UI<MassSliderContainerView>();
        ui.IntegerSpinnerContainer = UI<IntegerSpinnerContainerView>();
        ui.MultiColorSpinnerContainer = UI<MultiColorSpinnerContainerView>();
        ui.MultiColorSpinnerContainer.GetComponent<MultiColorSpinnerContainerView>().Spinner.Template.AddComponent<Image>();
        ui.PositionLockedSwitchContainer = UI<PositionLockedSwitchContainer>();
        ui.RepulsiveGravitySwitchContainer = UI<PositionLockedSwitchContainer>();
        ui.SpinSpeedSliderContainer = UI<SpinSpeedSliderContainerView>();
        ui.ShowHabitableZoneContainer = UI<ShowHabitableZoneContainerView>();
        ui.RingSpinnerContainer = UI<RingSpinnerContainerView>();
        ui.DescriptionContainer = UI<DescriptionContainerView>();

        // The picker's preview cameras, its options side by side, and its two extra-body grids: our
        // solar system, and the snowman in the holiday one.
        var cm = picker.CameraManager;
        cm.RenderTextures = new[] { new RenderTexture(64, 64, 24), new RenderTexture(64, 64, 24), new RenderTexture(64, 64, 24) };
        cm.Cameras = new[] { SceneBuilder.AddChild<Camera>(cm.transform), SceneBuilder.AddChild<Camera>(cm.transform), SceneBuilder.AddChild<Camera>(cm.transform) };
        picker.BodySelectionScroller.ScrollRect.content.gameObject.AddComponent<RowLayout>().Scroll = picker.BodySelectionScroller.ScrollRect;
        picker.ExtraBodiesView.Bodies = new[]
        {
            Extra(p, picker, "Mercury", UnlockableKey.Mercury, 0.2f, BodyType.Planet, SubType.Rocky),
            Extra(p, picker, "Venus", UnlockableKey.Venus, 0.8f, BodyType.Planet, SubType.Desert),
            Extra(p, picker, "Earth", UnlockableKey.Earth, 1, BodyType.Planet, SubType.Terra),
            Extra(p, picker, "Moon", UnlockableKey.OurMoon, 0.05f, BodyType.Moon, SubType.None),
            Extra(p, picker, "Mars", UnlockableKey.Mars, 0.3f, BodyType.Planet, SubType.Rocky),
            Extra(p, picker, "Jupiter", UnlockableKey.Jupiter, 318, BodyType.GasGiant, SubType.None),
            Extra(p, picker, "Saturn", UnlockableKey.Saturn, 200, BodyType.GasGiant, SubType.None),
            Extra(p, picker, "Uranus", UnlockableKey.Uranus, 150, BodyType.GasGiant, SubType.None),
            Extra(p, picker, "Neptune", UnlockableKey.Neptune, 170, BodyType.GasGiant, SubType.None),
            Extra(p, picker, "Pluto", UnlockableKey.Pluto, 0.02f, BodyType.Moon, SubType.None)
        };
        ExtraBodyOptionView snowmanOption = SceneBuilder.AddChild<ExtraBodyOptionView>(picker.ExtraSpecialBodiesView.Grid.transform);
        snowmanOption.Prefab = snowman.gameObject;
        picker.ExtraSpecialBodiesView.Bodies = new[] { snowmanOption };
        picker.ExtraBodiesView.gameObject.SetActive(false);
        picker.ExtraSpecialBodiesView.gameObject.SetActive(false);

        // The camera's zoom range, the edit view's arrows cycling the bodies, the HUD's time button
        // sliding its drawer, the move handles touchable.
        game.CameraController.MaximumRadius = 1000;
        EditModeView edit = game.HeadsUpDisplay.EditModeView;
        edit.NextButton.onClick.AddListener(edit.CycleNextBody);
        edit.PreviousButton.onClick.AddListener(edit.CyclePreviousBody);
        edit.AttributesScroller.content.gameObject.AddComponent<MultiLayoutParent>();
        HeadsUpDisplayView hud = game.HeadsUpDisplay.HeadsUpDisplayView;
        hud.TimeDrawerButton.onClick.AddListener(SceneBuilder.AddChild<Drawer>(hud.transform).ToggleOpen);
        game.HeadsUpDisplay.MoveModeController.MoveButton.gameObject.AddComponent<SphereCollider>();
        game.HeadsUpDisplay.MoveModeController.VelocityButton.gameObject.AddComponent<SphereCollider>();

        // The settings' ranges and defaults: full volume, sensitivity 1, planets at their own size, the
        // sandbox's switches on and vibration off.
        var settings = b.Panels.SettingsMenuView;
        settings.MusicVolumeSlider.value = settings.SoundFXVolumeSlider.value = 1f;
        settings.SensitivitySlider.minValue = 0.1f;
        settings.SensitivitySlider.maxValue = 2f;
        settings.SensitivitySlider.value = 1f;
        settings.PlanetSizeSlider.minValue = 1f;
        settings.PlanetSizeSlider.maxValue = 10f;
        settings.PlanetSizeSlider.value = 1f;
        foreach (Switch setting in new[] { settings.AutoSaveEnabledSwitch, settings.GridEnabledSwitch, settings.TrailsEnabledSwitch,
            settings.HeatEnabledSwitch, settings.LabelsEnabledSwitch })
            setting.DefaultValue = true;
    }

    /// <summary>Palettes, one ColorArray for each set of colours.</summary>
    public static ColorArray[] Colors(params Color[][] options)
    {
        return Array.ConvertAll(options, o => new ColorArray { Colors = o });
    }

    // Destruction particles with the manipulator of their kind and a masker: a small burst that lasts a second.
    private static GameObject Debris<T>(GameObject particles) where T : DestructionParticleManipulator
    {
        particles.AddComponent<T>();
        particles.AddComponent<DestructionParticles>();
        ParticleSystem.MainModule burst = particles.GetComponent<ParticleSystem>().main;
        burst.maxParticles = 50;
        burst.startLifetime = 1f;
        return particles;
    }

    // A body prefab with the picker options that suit its kind, in the picker and in edit mode.
    private static T Body<T>(BodyPrefabsContainer p, string name, UnlockableKey key, float mass, BodyType type, SubType subType = SubType.None)
        where T : SimpleBodyPrefab
    {
        T prefab = SceneBuilder.AddChild<T>(p.transform);
        prefab.Name = name;
        prefab.UnlockableKey = key;
        prefab.UnlockHint = "Not discovered yet";
        prefab.Mass = mass;
        prefab.Density = 1;
        prefab.Type = type;
        prefab.SubType = subType;
        if (type == BodyType.Power)
        {
            prefab.Description = name + ": drag it over a body.";
            return prefab;
        }
        prefab.MassModifierEnabled = prefab.MassEditModifierEnabled = true;
        prefab.PositionLockedModifierEnabled = prefab.PositionLockedEditModifierEnabled = true;
        prefab.SpinSpeedModifierEnabled = prefab.SpinSpeedEditModifierEnabled = true;
        ColoredBodyPrefab colored = prefab as ColoredBodyPrefab;
        if (colored != null) colored.ColorModifierEnabled = colored.ColorEditModifierEnabled = true;
        prefab.RingColorModifierEnabled = type == BodyType.Planet || type == BodyType.GasGiant;
        StarBodyPrefab star = prefab as StarBodyPrefab;
        // The picker's one integer row holds a star's Orbiting Planets, so its light is set in edit mode (1 to 20).
        if (star != null)
        {
            star.LightIntensityEditModifierEnabled = true;
            star.LightIntensityModifier = 10;
        }
        return prefab;
    }

    // A solar-system body: its model, and its cell in the picker's grid, listed among the unlockables.
    private static ExtraBodyOptionView Extra(BodyPrefabsContainer p, BodySelectionView picker, string name, UnlockableKey key, float mass, BodyType type, SubType subType)
    {
        ExtraBodyHandler model = Asset<ExtraBodyHandler>(typeof(SphereCollider), typeof(MeshRenderer), typeof(MeshFilter), typeof(BodySpin), typeof(BodyTrail), typeof(BodyNameOverlay));
        model.Name = name;
        model.Type = type;
        model.SubType = subType;
        model.Mass = mass;
        model.Density = 1;
        model.SeaLevel = 0.5f;
        model.AtmosphereThickness = type == BodyType.Moon ? 0 : 0.5f;
        model.Colors = Colors(new[] { Color.blue, Color.green });
        ExtraBodyOptionView option = SceneBuilder.AddChild<ExtraBodyOptionView>(picker.ExtraBodiesView.Grid.transform);
        option.UnlockableKey = key;
        option.UnlockHint = "Not discovered yet";
        option.Prefab = model.gameObject;
        option.BodyNameText.text = name;
        p.ExtraBodyList.Add(option);
        return option;
    }

    // A prefab asset under the inactive assets holder, so it never runs itself but its clones do,
    // its serialized fields filled as the scene file would fill them.
    private static T Asset<T>(params Type[] components) where T : Component
    {
        T c = SceneBuilder.AddChild<T>(assets.transform);
        foreach (Type t in components) c.gameObject.AddComponent(t);
        if (c.GetComponent<SphereCollider>() != null) c.GetComponent<SphereCollider>().isTrigger = true;
        return c;
    }

    // A UI prefab asset with parts of its own, under a holder of its own.
    private static GameObject UI<T>(params Type[] components) where T : Component
    {
        GameObject holder = new GameObject(typeof(T).Name + "Asset");
        holder.SetActive(false);
        GameObject go = SceneBuilder.AddChild<T>(holder.transform).gameObject;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The scene's horizontal layout group on the picker's content: its options side by side, one
    /// viewport wide each, laid out each frame before the scroll snap measures them.
    /// </summary>
    public class RowLayout : MonoBehaviour
    {
        public ScrollRect Scroll;

        void LateUpdate()
        {
            ScrollRect scroll = Scroll;
            float w = scroll.viewport.rect.width;
            scroll.content.sizeDelta = new Vector2(w * (scroll.content.childCount - 1), 0);
            for (int i = 0; i < scroll.content.childCount; i++)
            {
                RectTransform option = (RectTransform)scroll.content.GetChild(i);
                option.anchorMin = option.anchorMax = new Vector2(0, 0.5f);
                option.sizeDelta = new Vector2(w, w);
                option.anchoredPosition = new Vector2(w * i + w / 2, 0);
            }
        }
    }
}
