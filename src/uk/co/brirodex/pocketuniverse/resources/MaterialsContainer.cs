/*
 * Holds references to materials and shaders assigned in the inspector so that generation code can
 * reach them through one component; it has no behavior of its own.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources
{
    public class MaterialsContainer : MonoBehaviour
    {
        public Material Planet;
        public Material Atmosphere;
        public Material GasGiant;
        public Material ExtraBodyGasGiant;
        public Material Star;
        public Material PathCurve;
        public Material VelocityLine;
        public Material BodyTrail;

        public Shader PlanetShader;
        public Shader PlanetShaderSimple;
        public Shader ActivePlanetShader;
    }
}
