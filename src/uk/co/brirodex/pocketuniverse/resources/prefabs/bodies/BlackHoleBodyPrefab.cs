/*
 * Builds a black hole by instantiating a scene prefab and wiring its components by hand instead of
 * calling a procedural generator. The body, spin and appearance controller come from the prefab,
 * while the destruction and event handlers are added at runtime. A particle child and a separate
 * Roche limit handler are created for the destruction handler. Generate runs the same code and
 * passes the result to the callback before it returns.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
	public class BlackHoleBodyPrefab : SimpleBodyPrefab
    {
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            callback.Invoke(GenerateImmediately());
        }

        public override SimpleBody GenerateImmediately()
        {
            ResourcesContainer resources = Bootstrap.GetInstance().Resources;

            // The BlackHole prefab must carry SimpleBody, BlackHoleAppearanceController and
            // BodySpin components, since these are fetched rather than added.
            GameObject newBlackHole = Object.Instantiate(resources.Prefabs.BodyPrefabs.BlackHole);
            BlackHoleAppearanceController appearanceController = newBlackHole.GetComponent<BlackHoleAppearanceController>();
            StandardDestructionHandler destructionHandler = newBlackHole.AddComponent<StandardDestructionHandler>();
            BlackHoleEventHandler eventHandler = newBlackHole.AddComponent<BlackHoleEventHandler>();

            GameObject particles = Object.Instantiate(resources.Prefabs.BodyPrefabs.PlanetDestructionParticles);
            // Passing false keeps the particle prefab's local position, rotation and scale
            // relative to the black hole instead of its world placement.
            particles.transform.SetParent(newBlackHole.transform, false);
            ParticleSystem particleSystem = particles.GetComponent<ParticleSystem>();

            SimpleBody blackHoleComponent = newBlackHole.GetComponent<SimpleBody>();
            // The body is initialized with its handlers before the handlers are initialized with
            // the body, so each side holds a reference to the other once both calls finish.
            blackHoleComponent.Initialize(appearanceController, eventHandler, destructionHandler, newBlackHole.GetComponent<BodySpin>());

            // The Roche handler object is not parented to the black hole; it is reached through
            // the destruction handler.
            GameObject rocheHandlerObj = Object.Instantiate(resources.Prefabs.BodyPrefabs.RocheHandler);
            RocheLimitHandler rocheHandler = rocheHandlerObj.GetComponent<RocheLimitHandler>();

            destructionHandler.Initialize(blackHoleComponent, particleSystem, rocheHandler);
            eventHandler.Initialize(blackHoleComponent);

            blackHoleComponent.Name = Name;
            blackHoleComponent.IsLaunched = false;
            blackHoleComponent.CreatedAt = System.DateTime.Now.Ticks;
            blackHoleComponent.MassModifierEnabled = MassModifierEnabled;
            blackHoleComponent.MassEditModifierEnabled = MassEditModifierEnabled;
            blackHoleComponent.Mass = Mass;
            blackHoleComponent.DensityModifierEnabled = DensityModifierEnabled;
            blackHoleComponent.DensityEditModifierEnabled = DensityEditModifierEnabled;
            blackHoleComponent.Density = Density;
            blackHoleComponent.PositionLockedModifierEnabled = PositionLockedModifierEnabled;
            blackHoleComponent.PositionLockedEditModifierEnabled = PositionLockedEditModifierEnabled;
            blackHoleComponent.IsPositionLocked = PositionLocked;
            blackHoleComponent.SpinSpeedModifierEnabled = SpinSpeedModifierEnabled;
            blackHoleComponent.SpinSpeedEditModifierEnabled = SpinSpeedEditModifierEnabled;
            blackHoleComponent.SpinSpeed = SpinSpeed;
            blackHoleComponent.SpinAngleModifierEnabled = SpinAngleModifierEnabled;
            blackHoleComponent.SpinAngleEditModifierEnabled = SpinAngleEditModifierEnabled;
            blackHoleComponent.SpinAngle = SpinAngle;
            blackHoleComponent.RingColorModifierEnabled = RingColorModifierEnabled;
            blackHoleComponent.RingColorEditModifierEnabled = RingColorEditModifierEnabled;
            blackHoleComponent.RingColor = RingColor;
            // The seed and the appearance seed are fixed at 0 instead of being drawn at random as
            // the planet prefabs do.
            blackHoleComponent.Seed = 0;
            appearanceController.Initialize(blackHoleComponent, 0);

            blackHoleComponent.Temperature = 0f;

            LorriRioUtils.SetLayerRecursively(newBlackHole, "Body Pool");

            return blackHoleComponent;
        }
    }
}
