/*
 * Rebuilds the three decorative planets and recolors the star whenever the object is enabled or
 * Regenerate is called. Each body is generated from its prefab, parented under its slot transform,
 * stripped of its SimpleBody component and reset to the slot's local origin. It then gets
 * randomized looks: the terrestrial planet a random texture, atmosphere, temperature and sea
 * level, and the gas giant a random color set.
 */
using System;
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources.prefabs.bodies;

namespace uk.co.brirodex.pocketuniverse.mainmenu
{
    /**
     * This class generates the planets shown in the main menu scene.
     */
    public class MainMenuSceneGenerator : MonoBehaviour
    {
        public SimpleBodyPrefab TerraBodyPrefab;
        public SimpleBodyPrefab GasGiantBodyPrefab;
        public SimpleBodyPrefab MoonBodyPrefab;
        public StarAppearanceController Star;
        public Transform TerraBodyTransform;
        public Transform GasGiantBodyTransform;
        public Transform MoonBodyTransform;
        
        void OnEnable()
        {
            Regenerate();
        }
        
        public void Regenerate()
        {
            // Old bodies are destroyed first, so repeated calls such as the one from
            // CheatButtonsView replace the planets instead of piling them up.
            TerraBodyTransform.DestroyAllChildren();
            GasGiantBodyTransform.DestroyAllChildren();
            MoonBodyTransform.DestroyAllChildren();
            
            SimpleBody terraBody = TerraBodyPrefab.GenerateImmediately();
            terraBody.transform.SetParent(TerraBodyTransform);
            // SetParent keeps world position here, so position, scale and rotation are reset
            // explicitly to sit exactly in the slot.
            terraBody.transform.localPosition = Vector3.zero;
            terraBody.gameObject.SetLayerRecursively("Default");
            // Removing SimpleBody leaves only the visual components on the menu copy; the Destroy
            // itself takes effect at the end of the frame.
            Destroy(terraBody.GetComponent<SimpleBody>());
            terraBody.transform.localScale = Vector3.one;
            terraBody.transform.localRotation = Quaternion.identity;
            // This rate has the opposite sign to the moon's and gas giant's and five times their
            // magnitude.
            terraBody.GetComponent<BodySpin>().RevolutionsPerMinute = -0.5f;
            MeshRenderer renderer = terraBody.GetComponent<MeshRenderer>();
            // Renderer.materials returns this renderer's own material instances, so the new
            // texture affects only this planet.
            renderer.materials[0].SetTexture("_SecondaryTex", Bootstrap.GetInstance().Resources.Textures.AllPlanetTextures.Random());
            terraBody.GetComponent<PlanetAppearanceController>().SetAtmosphereThickness(UnityEngine.Random.Range(0.85f, 1f), false);
            PlanetAppearanceController pc = terraBody.GetComponent<PlanetAppearanceController>();
            pc.SetTemperature(UnityEngine.Random.Range(0.2f, 0.6f), false);
            pc.SetSeaLevel(UnityEngine.Random.Range(0.15f, 0.8f), false);
            
            SimpleBody moonBody = MoonBodyPrefab.GenerateImmediately();
            moonBody.transform.SetParent(MoonBodyTransform);
            moonBody.transform.localPosition = Vector3.zero;
            moonBody.gameObject.SetLayerRecursively("Default");
            Destroy(moonBody.GetComponent<SimpleBody>());
            moonBody.transform.localScale = Vector3.one;
            moonBody.transform.localRotation = Quaternion.identity;
            moonBody.GetComponent<BodySpin>().RevolutionsPerMinute = 0.1f;
            
            SimpleBody gasBody = GasGiantBodyPrefab.GenerateImmediately();
            gasBody.transform.SetParent(GasGiantBodyTransform);
            gasBody.transform.localPosition = Vector3.zero;
            gasBody.gameObject.SetLayerRecursively("Default");
            Destroy(gasBody.GetComponent<SimpleBody>());
            gasBody.transform.localScale = Vector3.one;
            gasBody.transform.localRotation = Quaternion.identity;
            gasBody.GetComponent<BodySpin>().RevolutionsPerMinute = 0.1f;
            var gc = gasBody.GetComponent<GasGiantAppearanceController>();
            gc.SetColorArray(Bootstrap.GetInstance().Resources.Constants.DefaultGasGiantColors.Random());
            
            Star.SetColor(Bootstrap.GetInstance().Resources.Constants.AllDefaultStarColors.Random().Colors[0], false);
        }
    }
}
