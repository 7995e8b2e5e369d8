/*
 * Holds inspector-assigned references that other code draws bodies from: body prefab lists, model
 * variants, destruction and effect particles, and single objects such as the trail, ring, black
 * hole, supernova and wormhole. It has no logic of its own. Callers reach it through the resources
 * container; for example, wormhole generation instantiates its WormHole object for every new
 * wormhole.
 */
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.game.hud.view;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs
{
    public class BodyPrefabsContainer : MonoBehaviour
    {
        public SimpleBodyPrefab[] FullList;
        public List<SimpleBodyPrefab> OrderedList;
        public List<ExtraBodyOptionView> ExtraBodyList;

        public GameObject[] StarBodyModels;
        public GameObject[] RockMeteorBodyModels;
        public GameObject[] IceMeteorBodyModels;
        public GameObject[] Satellites;
        public GameObject Nebula;
        public GameObject GoldilocksZoneVisualizer;

        public GameObject PlanetDestructionParticles;
        public GameObject GasGiantDestructionParticles;
        public GameObject StarDestructionParticles;
        public GameObject SatelliteDestructionParticles;

        public GameObject SparkleParticles;
        public GameObject ChristmasParticles;

        public GameObject Trail;
        public GameObject RocheHandler;
        public GameObject Ring;
        public GameObject BlackHole;
        public GameObject Supernova;
        /// <summary>
        /// WormholeBodyPrefab.GenerateImmediately clones this object once per wormhole, so it must
        /// carry WormholeBody and WormHoleAppearanceController components.
        /// </summary>
        public GameObject WormHole;

        public GameObject[] ExtraSpecialBodies;
        public GameObject[] PlanetPrefabs;
        public GameObject[] GasGiantPrefabs;
    }
}
