/*
 * Shows a chosen array of colours as a row of Image copies of a hidden template, reusing the
 * copies between values. It makes more copies when an array is longer than any seen and hides the
 * spares when it is shorter. Awake must run before Init, since it creates the image list and takes
 * the template's parent as the container. ColorArray wraps the colour array and converts it to and
 * from a JSON list, one element per colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse
{
    public class MultiColorSpinner : FiniteOptionSpinner<ColorArray>
    {
        public GameObject Template;
        private Transform container;
        private List<Image> valueImages;

        private void Awake()
        {
            valueImages = new List<Image>();
            container = Template.transform.parent;
            Template.gameObject.SetActive(false);
        }

        public override void Init()
        {
            // base.Init calls OnValueChange only when the initial value differs from the current
            // one, so this call keeps the images right on a repeated Init.
            base.Init();
            CreateValueImages();
        }

        private void CreateValueImages()
        {
            // Add more images if required.
            if (Value.Colors.Length > valueImages.Count)
            {
                for (int i = 0; i < Value.Colors.Length; i++)
                {
                    if (i >= valueImages.Count)
                    {
                        GameObject go = Instantiate(Template);
                        go.transform.SetParent(container, false);
                        valueImages.Add(go.GetComponent<Image>());
                    }
                }
            }


            for (int i = 0; i < valueImages.Count; i++)
            {
                if (i < Value.Colors.Length)
                {
                    valueImages[i].color = Value.Colors[i];
                }
                valueImages[i].gameObject.SetActive(i < Value.Colors.Length);
            }
        }

        protected override void OnValueChange(ColorArray value)
        {
            CreateValueImages();
        }
    }

    [System.Serializable]
    public class ColorArray
    {
        public Color[] Colors;

        public JSONObject ToJSON()
        {
            JSONObject json = new JSONObject();
            for (int i = 0; i < Colors.Length; i++)
            {
                json.Add(Colors[i].ToJSON());
            }
            return json;
        }

        public static ColorArray FromJSON(JSONObject json)
        {
            // A null json or a null list gives null, not an empty array.
            if (json != null && json.list != null)
            {
                List<Color> colors = new List<Color>();
                foreach (JSONObject cJson in json.list)
                {
                    Color c = BriroDexExtensions.JSONToColor(cJson);
                    colors.Add(c);
                }
                return new ColorArray
                {
                    Colors = colors.ToArray()
                };
            }
            return null;
        }
    }
}
