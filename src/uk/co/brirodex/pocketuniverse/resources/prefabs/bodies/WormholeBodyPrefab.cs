/*
 * Builds wormhole bodies from one prefab. The only work is the synchronous GenerateImmediately;
 * Generate calls it and hands the result to its callback at once. Each body is a clone of the
 * container's WormHole object with a name overlay, destruction handler and event handler added. It
 * copies the template's mass, density, position-lock, spin and ring-colour settings and always
 * uses seed 0. No random values are drawn, so every wormhole from one template starts identical
 * except for CreatedAt.
 */
using System;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs.bodies
{
    public class WormholeBodyPrefab : SimpleBodyPrefab
    {
        /// <summary>
        /// The callback runs before Generate returns. When the pool refills, the new wormhole is
        /// therefore pushed during Peek or Pop itself rather than in a later frame.
        /// </summary>
        public override void Generate(UnityAction<SimpleBody> callback)
        {
            SimpleBody wormhole = GenerateImmediately();
            callback.Invoke(wormhole);
        }

        public override SimpleBody GenerateImmediately()
        {
            Bootstrap bootstrap = Bootstrap.GetInstance();
            ResourcesContainer Resources = Bootstrap.GetInstance().Resources;

            GameObject obj = Instantiate(Resources.Prefabs.BodyPrefabs.WormHole);
            // The clone must already carry WormholeBody and WormHoleAppearanceController, because
            // only these are looked up rather than added.
            WormholeBody body = obj.GetComponent<WormholeBody>();

            // For some reason (???) if we don't set the layer here, there's an odd jump render the first frame
            obj.SetLayerRecursively("Body Pool");

            obj.AddComponent<BodyNameOverlay>();

            WormHoleAppearanceController appearanceController = obj.GetComponent<WormHoleAppearanceController>();
            SimpleDestructionHandler destructionHandler = obj.AddComponent<SimpleDestructionHandler>();
            WormHoleEventHandler eventHandler = obj.AddComponent<WormHoleEventHandler>();

            // Type and SubType come from the template and are set before body.Initialize runs.
            body.Type = Type;
            body.SubType = SubType;
            // Wires the body to its controller and handlers first. The handlers are then given the
            // body, so each side holds the other before the properties are copied.
            body.Initialize(appearanceController, eventHandler, destructionHandler, null);
            destructionHandler.Initialize(body, null, null);
            eventHandler.Initialize(body);

            body.Name = Name;
            body.IsLaunched = false;
            body.CreatedAt = DateTime.Now.Ticks;
            body.MassModifierEnabled = MassModifierEnabled;
            body.MassEditModifierEnabled = MassEditModifierEnabled;
            body.Mass = Mass;
            body.DensityModifierEnabled = DensityModifierEnabled;
            body.DensityEditModifierEnabled = DensityEditModifierEnabled;
            body.Density = Density;
            body.PositionLockedModifierEnabled = PositionLockedModifierEnabled;
            body.PositionLockedEditModifierEnabled = PositionLockedEditModifierEnabled;
            body.IsPositionLocked = PositionLocked;
            body.SpinSpeedModifierEnabled = SpinSpeedModifierEnabled;
            body.SpinSpeedEditModifierEnabled = SpinSpeedEditModifierEnabled;
            body.SpinSpeed = SpinSpeed;
            body.SpinAngleModifierEnabled = SpinAngleModifierEnabled;
            body.SpinAngleEditModifierEnabled = SpinAngleEditModifierEnabled;
            body.SpinAngle = SpinAngle;
            body.RingColorModifierEnabled = RingColorModifierEnabled;
            body.RingColorEditModifierEnabled = RingColorEditModifierEnabled;
            body.RingColor = RingColor;
            // A fixed seed means appearance initialization gets no per-body variation from here.
            body.Seed = 0;

            // Runs after every property copy above, so the controller receives a fully populated
            // body.
            body.AppearanceController.Initialize(body, 0);
            appearanceController.Initialize(body, 0);

            obj.SetLayerRecursively("Body Pool");

            // The prefix plus the template name identifies the clone in the scene hierarchy.
            obj.name = "Wormhole: " + Name;

            return body;
        }
    }
}
