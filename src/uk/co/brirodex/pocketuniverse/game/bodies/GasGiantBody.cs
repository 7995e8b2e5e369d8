/*
 * A gas giant body that adds a layer count on top of the palette handling it inherits. The Layers
 * setter and the UI spinner both pass the count to the GasGiantAppearanceController when one is
 * attached, and palette changes reach that same controller through SetColorArray. Clone copies the
 * layers and their two flags, and ToJSON also writes the controller's turbulence values.
 */
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using UnityEngine;
using UnityEngine.Events;
using uk.co.brirodex.pocketuniverse;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public class GasGiantBody : ColoredBody
    {
        private int layers;
        /// <summary>
        /// The value is always stored. It is forwarded to the appearance controller only when one
        /// is attached, so a controller added later needs the count set again.
        /// </summary>
        public int Layers
        {
            get { return this.layers; }
            set
            {
                this.layers = value;
                if (this.AppearanceController != null)
                {
                    ((GasGiantAppearanceController)this.AppearanceController).Layers = this.layers;
                }
            }
        }

        public bool LayersModifierEnabled { get; set; }
        public bool LayersEditModifierEnabled { get; set; }

        public override void PopulateUI(RectTransform container, UnityAction onChange)
        {
            base.PopulateUI(container, onChange);
            var prefabs = Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs;

            // The layers spinner shows when LayersModifierEnabled is set before launch, or when
            // LayersEditModifierEnabled is set after launch.
            if (this.LayersModifierEnabled && !this.IsLaunched ||
                this.LayersEditModifierEnabled && this.IsLaunched)
            {
                var source = prefabs.IntegerSpinnerContainer;
                var template = source.GetComponent<IntegerSpinnerContainerView>();

                template.Label.text = "Layers";
                template.Spinner.OnValueChanged.RemoveAllListeners();
                // The spinner limits layers to the range 1 to 100, starting at the current count.
                template.Spinner.UpperLimit = 100;
                template.Spinner.LowerLimit = 1;
                template.Spinner.DefaultValue = this.Layers;
                template.Spinner.OnValueChanged.AddListener((value) =>
                {
                    // The listener writes the field and the controller directly, bypassing the
                    // Layers setter, and then recalculates the gradient immediately, which the
                    // setter does not do.
                    float previous = this.Layers;
                    this.layers = value;

                    if (this.AppearanceController != null)
                    {
                        ((GasGiantAppearanceController)this.AppearanceController).Layers = this.layers;
                        ((GasGiantAppearanceController)this.AppearanceController).RecalculateGradientImmediately();

                    }

                    // previous is a float, but it holds a whole number, so the comparison is
                    // exact. Changing 12 to 12 fires nothing, while 12 to 13 fires onChange.
                    if (value != previous && onChange != null)
                    {
                        onChange.Invoke();
                    }
                });

                template.transform.SetParent(container, false);
                template.transform.SetAsLastSibling();
                template.Spinner.Init();
                // The spinner is appended last and initialized, then moved to sibling index 1 so
                // it sits second in the container rather than at the end.
                template.transform.SetSiblingIndex(1);
            }
        }

        /// <summary>
        /// Palette changes are dropped when no appearance controller is attached yet.
        /// </summary>
        protected override void OnColorChange(ColorArray colors)
        {
            if (this.AppearanceController != null)
            {
                ((GasGiantAppearanceController)this.AppearanceController).SetColorArray(colors);
            }
        }

        public override void Clone(List<SimpleBody> bodies)
        {
            base.Clone(bodies);

            foreach (var simpleBody in bodies)
            {
                var body = (GasGiantBody) simpleBody;
                // Layers is copied through the property, so each clone's controller gets the count
                // too.
                body.Layers = this.Layers;
                body.LayersModifierEnabled = this.LayersModifierEnabled;
                body.LayersEditModifierEnabled = this.LayersEditModifierEnabled;
            }
        }

        public override JSONObject ToJSON()
        {
            // ToJSON needs a GasGiantAppearanceController. A different type throws at this cast,
            // and a null controller throws when Turbulence is read.
            var typedAppearanceController = (GasGiantAppearanceController) this.AppearanceController;
            var json = base.ToJSON();
            json.AddField("Layers", this.Layers);
            json.AddField("LayersModifierEnabled", this.LayersModifierEnabled);
            json.AddField("LayersEditModifierEnabled", this.LayersEditModifierEnabled);
            json.AddField("Turbulence", typedAppearanceController.Turbulence);
            json.AddField("TurbulenceSpeed", typedAppearanceController.TurbulenceSpeed);
            return json;
        }
    }
}
