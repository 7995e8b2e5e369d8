/*
 * Base for bodies drawn from a palette. It holds the palettes the player can choose from, the
 * current palette, and flags deciding whether the choice is editable before and after launch. The
 * current palette reaches the subclass through OnColorChange when InitializeColors runs, when the
 * UI spinner changes, and when Clone copies it; SetColor only stores it. Clone and ToJSON extend
 * the SimpleBody versions with these fields.
 */
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.resources.prefabs;
using uk.co.brirodex.pocketuniverse.resources.prefabs.ui;
using UnityEngine;
using UnityEngine.Events;
using uk.co.brirodex.pocketuniverse;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public abstract class ColoredBody : SimpleBody
    {
        public bool ColorModifierEnabled { get; set; }
        public bool ColorEditModifierEnabled { get; set; }

        public ColorArray[] Colors;
        public ColorArray Color;

        public void InitializeColors()
        {
            this.OnColorChange(this.Color);
        }

        public void SetColor(ColorArray color)
        {
            this.Color = color;
        }
        
        public override void PopulateUI(RectTransform container, UnityAction onChange = null)
        {
            base.PopulateUI(container, onChange);
            
            // The color spinner shows when ColorModifierEnabled is set and the body isn't
            // launched, or when ColorEditModifierEnabled is set and it is launched. The && binds
            // tighter than ||.
            if (this.ColorModifierEnabled && !this.IsLaunched ||
                this.ColorEditModifierEnabled && this.IsLaunched)
            {
                var source = Bootstrap.GetInstance().Resources.Prefabs.UIPrefabs.MultiColorSpinnerContainer;
                var template = source.GetComponent<MultiColorSpinnerContainerView>();

                template.Label.text = "Colors";
                // Clearing listeners first stops handlers from an earlier PopulateUI call on the
                // same template from also firing.
                template.Spinner.OnValueChanged.RemoveAllListeners();
                template.Spinner.Options = Colors;

                // The default is the last entry equal to Color, or 0 when none match. For example,
                // matches at indices 1 and 3 give 3.
                int defaultColor = 0;
                for (int i = 0; i < Colors.Length; i++)
                {
                    if (Colors[i].Equals(Color))
                    {
                        defaultColor = i;
                    }
                }

                template.Spinner.DefaultIndex = defaultColor;
                template.Spinner.OnValueChanged.AddListener((value) =>
                {
                    var old = this.Color;
                    this.Color = value;
                    this.OnColorChange(Color);
                    // OnColorChange always runs, but onChange fires only when the picked palette
                    // differs from the previous one.
                    if (!value.Equals(old) && onChange != null)
                    {
                        onChange.Invoke();
                    }
                });

                template.transform.SetParent(container, false);
                template.transform.SetAsLastSibling();
                template.Spinner.Init();
            }
        }

        public override void OnLaunch()
        {
            base.OnLaunch();
        }

        public override void Clone(List<SimpleBody> bodies)
        {
            base.Clone(bodies);

            foreach (var simpleBody in bodies)
            {
                // Each clone must be a ColoredBody, or the cast throws.
                var body = (ColoredBody) simpleBody;
                body.Color = Color;
                body.Colors = Colors;
                // InitializeColors runs after Color is copied, so the clone's appearance gets the
                // copied palette.
                body.InitializeColors();
                body.ColorModifierEnabled = ColorModifierEnabled;
                body.ColorEditModifierEnabled = ColorEditModifierEnabled;
            }
        }

        public override JSONObject ToJSON()
        {
            var json = base.ToJSON();

            JSONObject colorArray = new JSONObject();
            for (int i = 0; i < Colors.Length; i++)
            {
                colorArray.Add(Colors[i].ToJSON());
            }
            
            json.AddField("ColorModifierEnabled", ColorModifierEnabled);
            json.AddField("ColorEditModifierEnabled", ColorEditModifierEnabled);
            // Colors is written as a JSON array of each palette's own JSON.
            json.AddField("Colors", colorArray);
            json.AddField("Color", Color.ToJSON());
            return json;
        }

        protected abstract void OnColorChange(ColorArray colors);
    }
}
