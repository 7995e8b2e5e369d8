/*
 * Holds inspector-assigned color palettes and tuning values that the body prefabs read through
 * Bootstrap's resource container. On Awake it merges the seven planet palettes into
 * AllDefaultPlanetColors and the four star palettes into AllDefaultStarColors. Code that reads
 * those combined arrays must therefore run after this component has awoken. The moon, gas giant
 * and ring palettes go into neither array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources
{
    public class ConstantsContainer : MonoBehaviour
    {
        /// <summary>
        /// Colors are written as 0–255 channel values divided by 255.
        /// </summary>
        public Color DefaultLavaColor = new Color(1f, 100f / 255f, 0);
        public Color DefaultIceColor = new Color(208f / 255f, 232f / 255f, 234f / 255f);

        public ColorArray[] DefaultMoonColors;
        public ColorArray[] DefaultRockyColors;
        public ColorArray[] DefaultDesertColors;
        public ColorArray[] DefaultOceanColors;
        public ColorArray[] DefaultTerraColors;
        public ColorArray[] DefaultSwampColors;
        public ColorArray[] DefaultTundraColors;
        public ColorArray[] DefaultAlienColors;
        public ColorArray[] AllDefaultPlanetColors;
        public ColorArray[] DefaultGasGiantColors;
        public ColorArray[] DefaultYellowStarColors;
        public ColorArray[] DefaultRedGiantColors;
        public ColorArray[] DefaultBlueGiantColors;
        public ColorArray[] DefaultWhiteDwarfColors;
        public ColorArray[] DefaultRingColors;
        public ColorArray[] SpecialBodyRingColors;
        public ColorArray[] AllDefaultStarColors;

        public float StarTemperatureFromMassMultiplier;

        private void Awake()
        {
            // AddRange throws if any of these arrays is unassigned. The order of the adds fixes
            // each palette's index in the combined array, with the Terra entries starting at 0.
            List<ColorArray> list = new List<ColorArray>();
            list.AddRange(DefaultTerraColors);
            list.AddRange(DefaultAlienColors);
            list.AddRange(DefaultDesertColors);
            list.AddRange(DefaultTundraColors);
            list.AddRange(DefaultOceanColors);
            list.AddRange(DefaultRockyColors);
            list.AddRange(DefaultSwampColors);
            AllDefaultPlanetColors = list.ToArray();

            List<ColorArray> list2 = new List<ColorArray>();
            list2.AddRange(DefaultYellowStarColors);
            list2.AddRange(DefaultBlueGiantColors);
            list2.AddRange(DefaultWhiteDwarfColors);
            list2.AddRange(DefaultRedGiantColors);
            AllDefaultStarColors = list2.ToArray();
        }

        public float GetFinalAtmosphereThickness(int seed)
        {
            // Reseeds Unity's global generator, so the same seed always gives the same thickness
            // in [0.85, 1], and any later Random call anywhere continues from this seed.
            UnityEngine.Random.InitState(seed);
            return UnityEngine.Random.Range(0.85f, 1f);
        }
    }
}
