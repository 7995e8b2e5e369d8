/*
 * Inspector settings for a moon texture: the light-to-dark ratio, limited to 0..1 in the
 * inspector, is passed to MoonPlanetMapper.Map.
 */
using LibNoise.Generator;
using LibNoise.Operator;
using System;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.graphicassetcreator {

    [Serializable]
    public class MoonTextureSettings : BodyTextureSettings {

        [Range( 0f, 1f )]
        public float LightDarkRatio = 0.5f;

        public override Texture2D Generate() {
            return MoonPlanetMapper.Map( LightDarkRatio );
        }
    }
}
