/*
 * Gives a body a coloured trail. Awake instantiates the trail prefab as a hidden child and caches
 * the body. Initialize then clears the old points, sets widths from the body's scale, picks a
 * colour from the body's type and shows the trail. Because it clears first, Initialize can be
 * called again to reuse the same trail.
 */
using System;
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game {
    public class BodyTrail : MonoBehaviour {

        public TrailRenderer Trail;
        public SimpleBody Body;

        void Awake () {
            Bootstrap bootstrap = Bootstrap.GetInstance();

            // Instantiate body trail

            GameObject trailObject = Instantiate(bootstrap.Resources.Prefabs.BodyPrefabs.Trail);
            trailObject.transform.SetParent(transform, false);
            Trail = trailObject.GetComponent<TrailRenderer>();

            // Configure trail

            trailObject.SetActive(false);
            Body = GetComponent<SimpleBody>();
        }

        public void Initialize () {
            Body = GetComponent<SimpleBody>();

            // Reset trail

            Trail.Clear();
            // Widths scale with the body's local x scale. A scale of 2 gives a start width of 0.1
            // and an end width of 0.06.
            Trail.startWidth = Body.transform.localScale.x * 0.05f;
            Trail.endWidth = Body.transform.localScale.x * 0.03f;
            // Reading Trail.material afterwards gives this renderer its own material instance, so
            // the colours set below affect only this trail.
            Trail.material = Bootstrap.GetInstance().Resources.Materials.BodyTrail;

            // Set the trail color based on the body type/color

            if (Body.Type == SimpleBody.BodyType.Planet || Body.Type == SimpleBody.BodyType.GasGiant) {
                // Planets and gas giants take the second colour of their set, keeping its hue and
                // saturation with value forced to 0.8. Special subtypes keep the material's
                // default colour, and lava is overridden to white.
                if(Body.SubType != SimpleBody.BodySubType.Special) {
                    ColoredBody s = (ColoredBody)Body;

                    Color planetColor = s.Color.Colors[1];
                    float hue = LorriRioUtils.Color.GetHueFromColor(planetColor);
                    float saturation = LorriRioUtils.Color.GetSaturationFromColor(planetColor);
                    Trail.material.SetColor("_Color", LorriRioUtils.Color.ColorFromHSV(hue, saturation, 0.8f));

                    if (Body.SubType == SimpleBody.BodySubType.Lava) {
                        Trail.material.SetColor("_Color", Color.white);
                    }
                }
            }

            // Stars use the first colour of their set unchanged.
            if (Body.Type == SimpleBody.BodyType.Star) {
                ColoredBody s = (ColoredBody)Body;
                Trail.material.SetColor("_Color", s.Color.Colors[0]);
            }

            Trail.gameObject.SetActive(true);

            // The trail object is always shown here, but its renderer runs only when trails are
            // enabled in settings.
            Trail.enabled = Bootstrap.GetInstance().Settings.TrailsEnabled;
        }

    }
}
