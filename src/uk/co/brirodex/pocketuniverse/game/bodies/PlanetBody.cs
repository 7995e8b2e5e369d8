/*
 * Passes colour changes on to the planet's appearance controller and adds the planet's own look to
 * the JSON the base body writes. SeaLevel, AtmosphereThickness and the cloud, lava and ice colours
 * are read from that controller, so a planet's saved data carries its full appearance.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    /// <summary>
    /// Class PlanetBody.
    /// </summary>
    public class PlanetBody : ColoredBody
    {
        #region Protected Methods

        /// <summary>
        /// Ons the color change.
        /// </summary>
        /// <param name="colors">The colors.</param>
        protected override void OnColorChange(ColorArray colors)
        {
            // A colour change that arrives before an appearance controller is assigned is dropped,
            // not stored for later.
            if (AppearanceController != null)
            {
                ((PlanetAppearanceController)AppearanceController).SetColorArray(colors);
            }
        }

        /// <summary>
        /// Converts this instance to JSON.
        /// </summary>
        /// <returns>JSONObject.</returns>
        public override JSONObject ToJSON()
        {
            // The controller is cast to the planet type, so ToJSON expects a planet appearance
            // controller to be attached.
            var appearance = (PlanetAppearanceController)AppearanceController;
            var json = base.ToJSON();
            json.AddField("SeaLevel", appearance.SeaLevel);
            json.AddField("AtmosphereThickness", appearance.AtmosphereThickness);
            // Colours are stored as nested objects built by their own ToJSON.
            json.AddField("CloudColor", appearance.CloudColor.ToJSON());
            json.AddField("LavaColor", appearance.LavaColor.ToJSON());
            json.AddField("IceColor", appearance.IceColor.ToJSON());
            return json;
        }

        #endregion Protected Methods
    }
}
