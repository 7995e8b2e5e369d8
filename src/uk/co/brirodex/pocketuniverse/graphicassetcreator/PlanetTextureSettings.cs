/*
 * Inspector settings for a terrestrial texture, passed unchanged to TerrestrialPlanetMapper.Map;
 * Alien defaults to -1, which selects the non-alien terrain mix.
 */
using System;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.graphicassetcreator {

    [Serializable]
    public class PlanetTextureSettings : BodyTextureSettings {

        public float LandSeaRatio;
        public float Mountains;
        public float Islands;
        public int Alien = -1;

        public override Texture2D Generate() {
            return TerrestrialPlanetMapper.Map( LandSeaRatio, Mountains, Islands, Alien );
        }
    }
}
