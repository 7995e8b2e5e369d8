/*
 * Saves, lists, loads and deletes game files on disk, and rebuilds the bodies of a saved universe
 * in the scene. Each save is a JSON file named after the game model's FileName under "Saves", plus
 * a PNG of the same name under "Saves/Screenshots". Awake creates both folders, so it must run
 * before SavedGames, Save or Delete touch them. Save writes the active GameModel, with the
 * serialized bodies held as one JSON string inside it. LoadUniverse later turns that string back
 * into bodies, one object at a time, through LoadObject, whose shared callback parents, positions
 * and registers each body and advances the loading view's counter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.settings;
using uk.co.brirodex.pocketuniverse.statemachine;

namespace uk.co.brirodex.pocketuniverse.io
{
    public class IOController : MonoBehaviour
    {
        /// <summary>
        /// Root folder for save files; the screenshot folder and every JSON path below are built by
        /// appending to it.
        /// </summary>
        public const string SavedGamesPath = "Saves";
        /// <summary>
        /// Compared without a leading dot against the text after the last '.' of each listed path,
        /// while the write and read paths append ".json" themselves.
        /// </summary>
        public const string FileExtension = "json";

        /// <summary>
        /// Example games set up outside this code; ExampleGameModels reads them without touching
        /// the disk.
        /// </summary>
        public List<ExampleSavedGame> ExampleSavedGames;

        /// <summary>
        /// True only while the Universe transform has no children, which is where the load callback
        /// parents each rebuilt body.
        /// </summary>
        public bool IsUpToDate
        {
            get
            {
                return Bootstrap.GetInstance().Game.Universe.childCount == 0;
            }
        }

        /// <summary>
        /// Built fresh from disk on every read, so each access re-reads every save file and
        /// screenshot.
        /// </summary>
        public List<GameModel> SavedGames
        {
            get
            {
                // Possible file paths
                var paths = UnifiedIO.Directory.EnumerateFiles(SavedGamesPath);

                var gameModels = new List<GameModel>();

                foreach (var path in paths)
                {
                    // Takes the segment after the last dot, so "my.world.json" gives "json"; a
                    // path without a dot is compared whole and never matches.
                    var fileExtension = path.Split('.')[path.Split('.').Length - 1];

                    // Ordinal comparison, so a file ending ".JSON" is skipped.
                    if (!fileExtension.Equals(FileExtension)) continue;

                    var text = UnifiedIO.File.ReadText("Saves/" + path);

                    var json = new JSONObject(text);

                    // Files that parse but fail IsValid are skipped silently rather than throwing.
                    if (GameModel.IsValid(json))
                    {
                        // Game model generation
                        var model = new GameModel(json);
                        // A blank texture is assigned even when no PNG exists, so callers never
                        // see a null Screenshot for a disk save.
                        model.Screenshot = new Texture2D(740, 500);

                        // The screenshot is matched by the model's FileName read from inside the
                        // JSON, not by the name of the JSON file itself.
                        var file = "Saves/Screenshots/" + model.FileName + ".png";
                        if (UnifiedIO.File.Exists(file))
                            model.Screenshot.LoadImage(UnifiedIO.File.ReadBytes(file));

                        gameModels.Add(model);
                    }
                }

                // Oldest first: ascending CreatedAt, and OrderBy keeps the file listing order for
                // equal values.
                return gameModels.OrderBy(o => o.CreatedAt).ToList();
            }
        }

        /// <summary>
        /// Parses the example assets on every read; entries that fail IsValid are dropped.
        /// </summary>
        public List<GameModel> ExampleGameModels
        {
            get
            {
                var models = new List<GameModel>();

                foreach (var model in ExampleSavedGames)
                {
                    var text = model.File.text;
                    var json = new JSONObject(text);

                    if (GameModel.IsValid(json))
                    {
                        var gameModel = new GameModel(json);
                        // The same Texture2D object from the asset is assigned, so all models
                        // built from one example share that texture.
                        gameModel.Screenshot = model.Screenshot;
                        models.Add(gameModel);
                    }
                }

                // Reverses the assigned order, so the last example in the list comes first.
                models.Reverse();

                return models;
            }
        }

        private void Awake()
        {
            // Both folders must exist before Save writes into them; Directory.Create is only
            // called when the check fails.
            if (!UnifiedIO.Directory.Exists(SavedGamesPath))
                UnifiedIO.Directory.Create(SavedGamesPath);

            if (!UnifiedIO.Directory.Exists(SavedGamesPath + "/Screenshots"))
                UnifiedIO.Directory.Create(SavedGamesPath + "/Screenshots");
        }

        /// <summary>
        /// Serializes the current scene into the active game model and writes it plus a screenshot;
        /// the model's FileName must already be set, since it names both files.
        /// </summary>
        public bool Save()
        {
            // Capture screenshot
            var screenshot = Bootstrap.GetInstance().Game.ScreenshotController.CaptureScreenshot(Bootstrap.GetInstance().Game.Camera, 740, 500);

            // Create Bodies JSON
            var BodiesJSON = CreateBodiesJSON();

            // Get game model
            var game = Bootstrap.GetInstance().Game;
            // The active model is changed in place, so these camera and body values stay on it
            // after saving.
            var model = game.ActiveGameModel;

            // Set model values
            model.CameraPosition = game.Camera.transform.position;
            model.CameraFocusPosition = game.CameraController.Focus;
            // Bodies are stored as a single JSON string inside the model, and
            // LoadUniverseCoroutine parses that string back into a JSONObject.
            model.BodiesJSONString = BodiesJSON.ToString();

            // Get model file content
            var json = model.ToJSON();

            // The texture must be encoded before the Destroy below, which releases it; the PNG is
            // written before the JSON.
            UnifiedIO.File.WriteBytes(SavedGamesPath + "/Screenshots/" + model.FileName + ".png", screenshot.EncodeToPNG());
            Destroy(screenshot);

            // Write JSON
            UnifiedIO.File.WriteText(SavedGamesPath + "/" + model.FileName + ".json", json.ToString(true));

            // Returns true whenever the writes above return normally.
            return true;
        }

        /// <summary>
        /// Takes a bare file name without folder or extension; unlike SavedGames it does not call
        /// IsValid and attaches no screenshot.
        /// </summary>
        public GameModel Load(string path)
        {
            var text = UnifiedIO.File.ReadText(SavedGamesPath + "/" + path + ".json");
            var json = new JSONObject(text);

            var model = new GameModel(json);

            return model;
        }

        /// <summary>
        /// Removes the JSON first; if it is missing the method returns without looking at the
        /// screenshot, and a missing PNG is likewise skipped.
        /// </summary>
        public void Delete(GameModel model)
        {
            var file = SavedGamesPath + "/" + model.FileName + ".json";
            if (!UnifiedIO.File.Exists(file)) return;
            UnifiedIO.File.Delete(file);

            file = SavedGamesPath + "/Screenshots/" + model.FileName + ".png";
            if (!UnifiedIO.File.Exists(file)) return;
            UnifiedIO.File.Delete(file);
        }

        /// <summary>
        /// Turns a display name into a save file name not yet used in the save folder.
        /// </summary>
        public string CreateFileName(string name)
        {
            name = name.Trim();
            // Each run of non-alphanumeric characters becomes one hyphen: "  My Big World!! "
            // trims to "My Big World!!", then becomes "My-Big-World-".
            name = Regex.Replace(name, @"[^0-9a-zA-Z]+", "-");

            // Only the JSON path is checked; an orphaned screenshot with this name does not count
            // as taken.
            if (!UnifiedIO.File.Exists(SavedGamesPath + "/" + name + ".json")) return name;

            var temp = name;

            do
            {
                // Each try appends a fresh generated planet name to the cleaned base, not to the
                // previous try, and loops until no JSON of that name exists.
                temp = name + NameGenerator.GeneratePlanetName();
            } while (UnifiedIO.File.Exists(SavedGamesPath + "/" + temp + ".json"));

            return temp;
        }

        /// <summary>
        /// Returns at once; the bodies appear over later frames, since the coroutine runs on the
        /// Bootstrap object rather than on this component.
        /// </summary>
        public void LoadUniverse(GameModel model)
        {
            Bootstrap.GetInstance().StartCoroutine(LoadUniverseCoroutine(model));
        }

        /// <summary>
        /// Collects one JSON entry per body in Game.Bodies, in that list's order, for Save to store
        /// as a string.
        /// </summary>
        private JSONObject CreateBodiesJSON()
        {
            var bodies = new JSONObject();

            foreach (var body in Bootstrap.GetInstance().Game.Bodies)
                bodies.Add(body.ToJSON());

            return bodies;
        }

        private System.Collections.IEnumerator LoadUniverseCoroutine(GameModel model)
        {
            // Waits, one end-of-frame at a time, until the new-game setup sequence reports it is
            // no longer active, so loading does not overlap it.
            while (NewGameSetupToPlayTransition.GameSetupSequenceActive)
                yield return new WaitForEndOfFrame();

            var bootstrap = Bootstrap.GetInstance();
            var game = bootstrap.Game;

            // Set camera settings
            game.Camera.transform.position = game.ActiveGameModel.CameraPosition;
            game.CameraController.Focus = game.ActiveGameModel.CameraFocusPosition;
            // Init runs after Focus is set, so it starts from the restored focus point.
            game.CameraController.Init();

            var json = new JSONObject(model.BodiesJSONString);

            if (json != null && json.list != null)
            {
                // The expected total is raised by the full entry count before any body is made,
                // and each body's callback later raises AssetsLoaded by one.
                bootstrap.Panels.LoadingView.AssetsToLoad += json.list.Count;

                // Every entry is handled within this same frame; the coroutine yields only in the
                // wait above.
                foreach (var obj in json.list)
                {
                    try
                    {
                        // A body that throws is logged and skipped; its callback never runs, so
                        // AssetsLoaded stays below AssetsToLoad by one for each such body.
                        LoadObject(obj);
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("Could not load object");
                        Debug.LogException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one saved body's fields and rebuilds it, through an async generator for meteors,
        /// moons, planets, gas giants and stars, or by instantiating a prefab directly for the
        /// rest.
        /// </summary>
        private void LoadObject(JSONObject obj)
        {
            var bootstrap = Bootstrap.GetInstance();
            var game = bootstrap.Game;

            // Body Options
            var bodyType = obj.GetField("Type").str;
            // Case-insensitive, so "planet" matches Planet; a name that is not a member throws.
            var type = (SimpleBody.BodyType)System.Enum.Parse(typeof(SimpleBody.BodyType), bodyType, true);

            var subTypeStr = obj.GetField("SubType").str;
            var subType = (SimpleBody.BodySubType)System.Enum.Parse(typeof(SimpleBody.BodySubType), subTypeStr, true);

            var seed = (int)obj.GetField("Seed").i;

            var name = obj.GetField("Name").str;

            var massModifierEnabled = obj.GetField("MassModifierEnabled").b;
            var massEditModifierEnabled = obj.GetField("MassEditModifierEnabled").b;
            var mass = obj.GetField("Mass").f;

            var densityModifierEnabled = obj.GetField("DensityModifierEnabled").b;
            var densityEditModifierEnabled = obj.GetField("DensityEditModifierEnabled").b;
            var density = obj.GetField("Density").f;

            var positionLockedModifierEnabled = obj.GetField("PositionLockedModifierEnabled").b;
            var positionLockedEditModifierEnabled = obj.GetField("PositionLockedEditModifierEnabled").b;
            var positionLocked = obj.GetField("IsPositionLocked").b;


            var spinSpeedModifierEnabled = obj.GetField("SpinSpeedModifierEnabled").b;
            var spinSpeedEditModifierEnabled = obj.GetField("SpinSpeedEditModifierEnabled").b;
            var spinSpeed = obj.GetField("SpinSpeed").f;

            var spinAngleModifierEnabled = obj.GetField("SpinAngleModifierEnabled").b;
            var spinAngleEditModifierEnabled = obj.GetField("SpinAngleEditModifierEnabled").b;
            var spinAngle = obj.GetField("SpinAngle").f;

            var createdAt = obj.GetField("CreatedAt").i;

            var position = BriroDexExtensions.JSONToVector3(obj.GetField("Position"));
            var velocity = BriroDexExtensions.JSONToVector3(obj.GetField("Velocity"));

            var temperature = obj.GetField("Temperature").f;

            var ringColorModifierEnabled = obj.GetField("RingColorModifierEnabled").b;
            var ringColorEditModifierEnabled = obj.GetField("RingColorEditModifierEnabled").b;
            var ringColor = ColorArray.FromJSON(obj.GetField("RingColor"));

            var specialBodyTextureIndex = (int)obj.GetField("SpecialBodyTextureIndex").i;

            // These three fields are optional and default to false when the field is absent.
            var repulsiveGravity = obj.GetField("IsRepulsiveGravity") != null && obj.GetField("IsRepulsiveGravity").b;
            var repulsiveGravityModifierEnabled = obj.GetField("RepulsiveGravityModifierEnabled") != null && obj.GetField("RepulsiveGravityModifierEnabled").b;
            var repulsiveGravityEditModifierEnabled = obj.GetField("RepulsiveGravityEditModifierEnabled") != null && obj.GetField("RepulsiveGravityEditModifierEnabled").b;

            // Optional; 0 when absent, which makes the Other case create nothing.
            var extraSpecialBodyIndexObj = obj.GetField("ExtraSpecialBodyIndex");
            var extraSpecialBodyIndex = 0;
            if (extraSpecialBodyIndexObj != null) extraSpecialBodyIndex = (int)extraSpecialBodyIndexObj.i;

            // Set default ring color
            if (ringColor == null)
                ringColor = bootstrap.Resources.Constants.DefaultRingColors[0];

            // Land Colors
            var colors = new List<ColorArray>();
            // The palette is optional; null entries and entries FromJSON cannot parse are left out
            // of the list.
            var landColors = obj.GetField("Colors");

            if (landColors != null && landColors.list != null)
            {
                foreach (var landColor in landColors.list)
                {
                    if (landColor == null) continue;
                    var c = ColorArray.FromJSON(landColor);
                    if (c != null) colors.Add(c);
                }
            }

            var colorJSON = obj.GetField("Color");
            var color = ColorArray.FromJSON(colorJSON);

            // A body with no parsable "Color" takes a random entry from the loaded palette, but
            // only when a "Colors" field exists.
            if (color == null && landColors != null)
                color = colors.Random(-1);

            // Both color modifier flags are optional and default to false.
            var colorModifierEnabledObj = obj.GetField("ColorModifierEnabled");
            var colorModifierEnabled = false;
            if (colorModifierEnabledObj != null) colorModifierEnabled = colorModifierEnabledObj.b;

            var colorEditModifierEnabledObj = obj.GetField("ColorEditModifierEnabled");
            var colorEditModifierEnabled = false;
            if (colorEditModifierEnabledObj != null) colorEditModifierEnabled = colorEditModifierEnabledObj.b;

            // Shared final step for every body type, run once the body component exists; it
            // parents, positions and registers the body and advances the loading counter.
            UnityAction<SimpleBody> callback = (body) =>
            {
                // This field is read only when the callback runs, so for bodies built by the async
                // generators a missing value throws after LoadObject has already returned.
                var originalBodyType = obj.GetField("OriginalBodyType").str;
                body.OrigionalBodyType = (SimpleBody.BodyType)System.Enum.Parse(typeof(SimpleBody.BodyType), originalBodyType, true);

                // Parented without keeping world position, and the saved position is then applied
                // to both the body and its transform.
                body.gameObject.transform.SetParent(game.Universe, false);

                body.Position = position;
                body.transform.position = position;
                body.Velocity = velocity;

                // Size is recalculated at scale 1 once the body is parented.
                body.AppearanceController.CalculateSize(1);

                // Moves the body and its children to "Default", which overrides the "Body Pool"
                // layer set on wormholes.
                BriroDexExtensions.SetLayerRecursively(body.gameObject, "Default");

                body.SpecialBodyTextureIndex = specialBodyTextureIndex;
                body.IsRepulsiveGravity = repulsiveGravity;
                body.RepulsiveGravityModifierEnabled = repulsiveGravityModifierEnabled;
                body.RepulsiveGravityEditModifierEnabled = repulsiveGravityEditModifierEnabled;

                // Applies the loaded ring color, overwriting the default ring color that the black
                // hole and satellite cases assign first.
                body.RingColor = ringColor;

                if (body.Type == SimpleBody.BodyType.Planet)
                {
                    // For planets "HasLife" must be present; the "Life" data is optional and only
                    // read when HasLife is true.
                    var hasLife = obj.GetField("HasLife").b;

                    if (hasLife)
                    {
                        var lifeJSON = obj.GetField("Life");

                        if (lifeJSON != null)
                        {
                            var handler = body.gameObject.AddComponent<PlanetLifeHandler>();
                            handler.LoadLifeHandler(lifeJSON);
                        }
                    }
                }

                // Called after all values above are set and before the texture change and
                // registration below.
                body.OnLaunch();

                // Change body texture
                if (body.SubType == SimpleBody.BodySubType.Special)
                {
                    var meshRenderer = body.GetComponent<MeshRenderer>();

                    var textureManager = body.GetComponent<BodyTexturer>();
                    if (textureManager != null && meshRenderer != null)
                    {
                        // Replaces texture slot 1 with the extra body texture at the saved index
                        // and applies it to the first material's "_SecondaryTex"; the list must
                        // already hold at least two entries.
                        textureManager.Textures.RemoveAt(1);
                        textureManager.Textures.Insert(1, bootstrap.Resources.Textures.ExtraBody[specialBodyTextureIndex]);
                        textureManager.ApplyTexture(meshRenderer.materials[0], "_SecondaryTex", 1);
                    }
                }

                // Add body to game
                game.Bodies.Add(body);

                bootstrap.Panels.LoadingView.AssetsLoaded += 1;
            };

            // A BodyType with no matching case creates nothing, and its callback never runs.
            switch (type)
            {
                case SimpleBody.BodyType.Meteor:
                    // Meteors get no palette, color, atmosphere or temperature values; every
                    // generator call passes true as its second argument and receives the shared
                    // callback.
                    BodyGenerator.GenerateMeteorAsync(createdAt, true, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, positionLocked, positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled, seed, repulsiveGravityModifierEnabled, repulsiveGravity, repulsiveGravityEditModifierEnabled, callback);
                    break;
                case SimpleBody.BodyType.Moon:
                    // Moons and planets additionally read sea level, atmosphere thickness and
                    // cloud, lava and ice colors, which must all be present.
                    var moonSeaLevel = obj.GetField("SeaLevel").f;
                    var moonAtmosphereThickness = obj.GetField("AtmosphereThickness").f;
                    var moonCloudColor = obj.GetField("CloudColor").JSONToColor();
                    var moonLavaColor = obj.GetField("LavaColor").JSONToColor();
                    var moonIceColor = obj.GetField("IceColor").JSONToColor();

                    BodyGenerator.GenerateMoonAsync(createdAt, true, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, positionLocked, positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled, colors.ToArray(), color, colorModifierEnabled, colorEditModifierEnabled, moonSeaLevel, moonAtmosphereThickness, moonCloudColor, moonLavaColor, moonIceColor, temperature, 0, 0, seed, repulsiveGravityModifierEnabled, repulsiveGravity, repulsiveGravityEditModifierEnabled, callback);
                    break;
                case SimpleBody.BodyType.Planet:
                    var planetSeaLevel = obj.GetField("SeaLevel").f;
                    var planetAtmosphereThickness = obj.GetField("AtmosphereThickness").f;
                    var planetCloudColor = obj.GetField("CloudColor").JSONToColor();
                    var planetLavaColor = obj.GetField("LavaColor").JSONToColor();
                    var planetIceColor = obj.GetField("IceColor").JSONToColor();

                    // Same arguments as the moon call plus an extra true after the name.
                    BodyGenerator.GeneratePlanetAsync(createdAt, true, name, true, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, positionLocked, positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled, colors.ToArray(), color, colorModifierEnabled, colorEditModifierEnabled, planetSeaLevel, planetAtmosphereThickness, planetCloudColor, planetLavaColor, planetIceColor, temperature, 0, 0, seed, repulsiveGravityModifierEnabled, repulsiveGravity, repulsiveGravityEditModifierEnabled, callback);
                    break;
                case SimpleBody.BodyType.GasGiant:
                    // Gas giants add layer count, turbulence and turbulence speed to the shared
                    // values.
                    var layers = (int)obj.GetField("Layers").i;
                    var layersModifierEnabled = obj.GetField("LayersModifierEnabled").b;
                    var layersEditModifierEnabled = obj.GetField("LayersEditModifierEnabled").b;
                    var turbulence = obj.GetField("Turbulence").f;
                    var turbulenceSpeed = obj.GetField("TurbulenceSpeed").f;


                    BodyGenerator.GenerateGasGiantAsync(createdAt, true, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, positionLocked, positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled, colors.ToArray(), color, colorModifierEnabled, colorEditModifierEnabled, layersModifierEnabled, layers, layersEditModifierEnabled, turbulence, turbulenceSpeed, temperature, seed, repulsiveGravityModifierEnabled, repulsiveGravity, repulsiveGravityEditModifierEnabled, callback);
                    break;
                case SimpleBody.BodyType.Star:
                    // Stars add the light intensity values and the temperature modifier flags, and
                    // are the only case that passes temperature together with its modifier flags.
                    var lightIntensityModifierEnabled = obj.GetField("LightIntensityModifierEnabled").b;
                    var lightIntensityEditModifierEnabled = obj.GetField("LightIntensityEditModifierEnabled").b;
                    var lightIntensityModifier = obj.GetField("LightIntensityModifier").f;

                    var temperatureModifierEnabled = obj.GetField("TemperatureModifierEnabled").b;
                    var temperatureEditModifierEnabled = obj.GetField("TemperatureEditModifierEnabled").b;

                    BodyGenerator.GenerateStarAsync(createdAt, true, name, type, subType, massModifierEnabled, mass, massEditModifierEnabled, densityModifierEnabled, density, densityEditModifierEnabled, positionLockedModifierEnabled, positionLocked, positionLockedEditModifierEnabled, spinSpeedModifierEnabled, spinSpeed, spinSpeedEditModifierEnabled, spinAngleModifierEnabled, spinAngle, spinAngleEditModifierEnabled, ringColorModifierEnabled, ringColor, ringColorEditModifierEnabled, colors.ToArray(), color, colorModifierEnabled, colorEditModifierEnabled, lightIntensityModifierEnabled, lightIntensityModifier, lightIntensityEditModifierEnabled, temperatureModifierEnabled, temperature, temperatureEditModifierEnabled, seed, repulsiveGravityModifierEnabled, repulsiveGravity, repulsiveGravityEditModifierEnabled, callback);
                    break;
                case SimpleBody.BodyType.BlackHole:
                    // Black holes are built by hand: the prefab is instantiated and then wired to
                    // its appearance, event and destruction handlers.
                    var blackHoleInstance = Object.Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.BlackHole);

                    var appearanceController = blackHoleInstance.GetComponent<BlackHoleAppearanceController>();
                    // The prefab holds no handlers (BlackHoleBodyPrefab adds them too), so they are added here.
                    var destructionHandler = blackHoleInstance.AddComponent<StandardDestructionHandler>();
                    var eventHandler = blackHoleInstance.AddComponent<BlackHoleEventHandler>();
                    var destructionParticlesInstance = Object.Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);
                    destructionParticlesInstance.transform.SetParent(blackHoleInstance.transform, false);
                    var destructionParticles = destructionParticlesInstance.GetComponent<ParticleSystem>();
                    var bodyComponent = blackHoleInstance.GetComponent<SimpleBody>();
                    bodyComponent.Initialize(appearanceController, eventHandler, destructionHandler, blackHoleInstance.GetComponent<BodySpin>());
                    // A separate Roche handler instance is created and handed to the destruction
                    // handler; it is not parented to the body here.
                    var rocheLimitInstance = Object.Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.RocheHandler);
                    var rocheLimitHandler = rocheLimitInstance.GetComponent<RocheLimitHandler>();
                    destructionHandler.Initialize(bodyComponent, destructionParticles, rocheLimitHandler);
                    eventHandler.Initialize(bodyComponent);
                    // Handlers are initialized after SimpleBody.Initialize has received them, and
                    // before any saved values are set.
                    appearanceController.Initialize(bodyComponent, 0);

                    bodyComponent.Name = name;
                    bodyComponent.IsLaunched = true;
                    bodyComponent.CreatedAt = createdAt;
                    bodyComponent.Type = type;
                    bodyComponent.SubType = subType;
                    bodyComponent.MassModifierEnabled = massModifierEnabled;
                    bodyComponent.MassEditModifierEnabled = massEditModifierEnabled;
                    bodyComponent.Density = density;
                    bodyComponent.PositionLockedModifierEnabled = positionLockedModifierEnabled;
                    bodyComponent.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
                    bodyComponent.Mass = mass;
                    bodyComponent.DensityModifierEnabled = densityModifierEnabled;
                    bodyComponent.DensityEditModifierEnabled = densityEditModifierEnabled;
                    bodyComponent.IsPositionLocked = positionLocked;

                    bodyComponent.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
                    bodyComponent.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
                    bodyComponent.SpinSpeed = spinSpeed;
                    bodyComponent.SpinAngleModifierEnabled = spinAngleModifierEnabled;
                    bodyComponent.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
                    bodyComponent.SpinAngle = spinAngle;

                    bodyComponent.RingColorModifierEnabled = ringColorModifierEnabled;
                    bodyComponent.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
                    // The saved seed is ignored and the ring color is first set to the default,
                    // which the callback then replaces with the loaded color.
                    bodyComponent.RingColor = bootstrap.Resources.Constants.DefaultRingColors[0];
                    bodyComponent.Seed = 0;
                    bodyComponent.SpecialBodyTextureIndex = specialBodyTextureIndex;
                    bodyComponent.Temperature = temperature;

                    // Invoked synchronously, so the callback runs inside the coroutine's try
                    // block.
                    callback.Invoke(bodyComponent);

                    break;
                case SimpleBody.BodyType.Satellite:
                    // Always uses the satellite prefab at index 1, whatever the saved subtype is.
                    var satInstance = Object.Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.Satellites[1]);

                    var appearanceControllerSat = satInstance.GetComponent<SatelliteAppearanceController>();
                    var destructionHandlerSat = satInstance.AddComponent<StandardDestructionHandler>();
                    var eventHandlerSat = satInstance.AddComponent<SatelliteEventHandler>();
                    var destructionParticlesSatInstance = Object.Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.SatelliteDestructionParticles);
                    destructionParticlesSatInstance.transform.SetParent(satInstance.transform, false);
                    var destructionParticlesSat = destructionParticlesSatInstance.GetComponent<ParticleSystem>();
                    var bodyComponentSat = satInstance.GetComponent<SimpleBody>();
                    bodyComponentSat.Initialize(appearanceControllerSat, eventHandlerSat, destructionHandlerSat, satInstance.GetComponent<BodySpin>());
                    var rocheLimitInstanceSat = Object.Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.RocheHandler);
                    var rocheLimitHandlerSat = rocheLimitInstanceSat.GetComponent<RocheLimitHandler>();
                    destructionHandlerSat.Initialize(bodyComponentSat, destructionParticlesSat, rocheLimitHandlerSat);
                    eventHandlerSat.Initialize(bodyComponentSat);
                    // Same wiring order as the black hole: Initialize with the handlers first,
                    // then each handler, then the saved values.
                    appearanceControllerSat.Initialize(bodyComponentSat, 0);

                    bodyComponentSat.Name = name;
                    bodyComponentSat.IsLaunched = true;
                    bodyComponentSat.CreatedAt = createdAt;
                    bodyComponentSat.Type = type;
                    bodyComponentSat.SubType = subType;
                    bodyComponentSat.MassModifierEnabled = massModifierEnabled;
                    bodyComponentSat.MassEditModifierEnabled = massEditModifierEnabled;
                    bodyComponentSat.Density = density;
                    bodyComponentSat.PositionLockedModifierEnabled = positionLockedModifierEnabled;
                    bodyComponentSat.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
                    bodyComponentSat.Mass = mass;
                    bodyComponentSat.DensityModifierEnabled = densityModifierEnabled;
                    bodyComponentSat.DensityEditModifierEnabled = densityEditModifierEnabled;
                    bodyComponentSat.IsPositionLocked = positionLocked;

                    bodyComponentSat.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
                    bodyComponentSat.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
                    bodyComponentSat.SpinSpeed = spinSpeed;

                    bodyComponentSat.SpinAngleModifierEnabled = spinAngleModifierEnabled;
                    bodyComponentSat.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
                    bodyComponentSat.SpinAngle = spinAngle;

                    bodyComponentSat.RingColorModifierEnabled = ringColorModifierEnabled;
                    bodyComponentSat.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
                    bodyComponentSat.RingColor = bootstrap.Resources.Constants.DefaultRingColors[0];
                    bodyComponentSat.Seed = 0;
                    bodyComponentSat.SpecialBodyTextureIndex = specialBodyTextureIndex;
                    bodyComponentSat.Temperature = temperature;

                    // Also synchronous; the ring color is again replaced by the callback's loaded
                    // value.
                    callback.Invoke(bodyComponentSat);

                    break;
                case SimpleBody.BodyType.WormHole:
                    // Wormholes have a spin component of null, their destruction handler gets no
                    // particles or Roche handler, and they also get a name overlay.
                    var wormholeInstance = Object.Instantiate(Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.WormHole);
                    var worm = wormholeInstance.GetComponent<WormholeBody>();
                    wormholeInstance.SetLayerRecursively("Body Pool");
                    wormholeInstance.AddComponent<BodyNameOverlay>();
                    var app = wormholeInstance.GetComponent<WormHoleAppearanceController>();
                    var dest = wormholeInstance.AddComponent<SimpleDestructionHandler>();
                    var evt = wormholeInstance.AddComponent<WormHoleEventHandler>();

                    // Type and SubType are set before Initialize, unlike the black hole and
                    // satellite cases.
                    worm.Type = type;
                    worm.SubType = subType;

                    worm.Initialize(app, evt, dest, null);
                    dest.Initialize(worm, null, null);
                    evt.Initialize(worm);

                    worm.Name = name;
                    // Unlike the black hole and satellite, the body is not marked launched and
                    // gets the current time as CreatedAt instead of the saved value; mass, density
                    // and temperature come from the save, except temperature, which is not set.
                    worm.IsLaunched = false;
                    worm.CreatedAt = System.DateTime.Now.Ticks;

                    worm.MassModifierEnabled = massModifierEnabled;
                    worm.MassEditModifierEnabled = massEditModifierEnabled;
                    worm.Mass = mass;

                    worm.DensityModifierEnabled = densityModifierEnabled;
                    worm.DensityEditModifierEnabled = densityEditModifierEnabled;
                    worm.Density = density;
                    worm.PositionLockedModifierEnabled = positionLockedModifierEnabled;
                    worm.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
                    worm.IsPositionLocked = positionLocked;

                    worm.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
                    worm.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
                    worm.SpinSpeed = spinSpeed;

                    worm.SpinAngleModifierEnabled = spinAngleModifierEnabled;
                    worm.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
                    worm.SpinAngle = spinAngle;

                    worm.RingColorModifierEnabled = ringColorModifierEnabled;
                    worm.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
                    worm.RingColor = ringColor;
                    worm.Seed = 0;

                    // The appearance controller is initialized twice, once through the body's
                    // property and once through the component fetched earlier.
                    worm.AppearanceController.Initialize(worm, 0);
                    app.Initialize(worm, 0);

                    // The game object is named "Wormhole: " followed by the saved name.
                    wormholeInstance.name = "Wormhole: " + name;
                    callback.Invoke(worm);
                    break;
                case SimpleBody.BodyType.Other:
                    // The saved index is 1-based: a saved 1 picks element 0 of ExtraSpecialBodies,
                    // and 0 creates no body, so the callback is not called.
                    if (extraSpecialBodyIndex > 0)
                    {
                        var specialBodyInstance = Object.Instantiate(Bootstrap.GetInstance().Resources.Prefabs.BodyPrefabs.ExtraSpecialBodies[extraSpecialBodyIndex - 1]);
                        var specialBody = specialBodyInstance.GetComponent<SimpleBody>();

                        specialBody.Name = name;
                        specialBody.IsLaunched = false;
                        // As with wormholes, the body is not marked launched, CreatedAt is the
                        // current time, the seed is 0, and only the prefab's own components are
                        // used.
                        specialBody.CreatedAt = System.DateTime.Now.Ticks;

                        specialBody.MassModifierEnabled = massModifierEnabled;
                        specialBody.MassEditModifierEnabled = massEditModifierEnabled;
                        specialBody.Mass = mass;

                        specialBody.DensityModifierEnabled = densityModifierEnabled;
                        specialBody.DensityEditModifierEnabled = densityEditModifierEnabled;
                        specialBody.Density = density;
                        specialBody.PositionLockedModifierEnabled = positionLockedModifierEnabled;
                        specialBody.PositionLockedEditModifierEnabled = positionLockedEditModifierEnabled;
                        specialBody.IsPositionLocked = positionLocked;

                        specialBody.SpinSpeedModifierEnabled = spinSpeedModifierEnabled;
                        specialBody.SpinSpeedEditModifierEnabled = spinSpeedEditModifierEnabled;
                        specialBody.SpinSpeed = spinSpeed;

                        specialBody.SpinAngleModifierEnabled = spinAngleModifierEnabled;
                        specialBody.SpinAngleEditModifierEnabled = spinAngleEditModifierEnabled;
                        specialBody.SpinAngle = spinAngle;

                        specialBody.RingColorModifierEnabled = ringColorModifierEnabled;
                        specialBody.RingColorEditModifierEnabled = ringColorEditModifierEnabled;
                        specialBody.RingColor = ringColor;
                        specialBody.Seed = 0;

                        specialBody.ExtraSpecialBodyIndex = extraSpecialBodyIndex;

                        callback.Invoke(specialBody);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Serializable pair of an example save's JSON text and its screenshot, read by
    /// ExampleGameModels.
    /// </summary>
    [System.Serializable]
    public class ExampleSavedGame
    {
        public TextAsset File;
        public Texture2D Screenshot;
    }
}
