/*
 * Draws a habitable-zone overlay around one body. Assigning Body turns the three zone labels on or
 * off. While a body is set, Update does two things each frame. It places the labels along world +Z
 * at the distances where the falloff formula gives 550, 100 and -120 degrees. It also feeds the
 * body's scaled temperature, the physics goldilocks factor and the body position to every child
 * mesh material.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources.prefabs
{
    public class GoldilocksZoneVisualizer : MonoBehaviour
    {
        private MeshRenderer[] renderers;

        private SimpleBody body;

        public TextMesh TooHotTextMesh;

        public TextMesh TooColdTextMesh;

        public TextMesh HabitableZoneTextMesh;

        /// <summary>
        /// Null hides all three labels and stops Update early; any non-null body shows them again.
        /// </summary>
        public SimpleBody Body
        {
            get { return body; }
            set
            {
                body = value;

                if (body == null)
                {
                    TooHotTextMesh.gameObject.SetActive(false);
                    HabitableZoneTextMesh.gameObject.SetActive(false);
                    TooColdTextMesh.gameObject.SetActive(false);
                    return;
                }

                else
                {
                    TooHotTextMesh.gameObject.SetActive(true);
                    HabitableZoneTextMesh.gameObject.SetActive(true);
                    TooColdTextMesh.gameObject.SetActive(true);

                }

            }
        }

        private void Awake()
        {
            renderers = GetComponentsInChildren<MeshRenderer>();
        }

        private void Update()
        {
            if (Body == null)
                return;

            // Resets world rotation every frame, so the labels stay on the +Z axis whatever the
            // parent does.
            transform.rotation = Quaternion.identity;

            foreach (MeshRenderer renderer in renderers)
            {
                TooHotTextMesh.transform.position = transform.position + new Vector3(0f, 0f, CalculateDistanceForTemperature(Body, 550f));
                HabitableZoneTextMesh.transform.position = transform.position + new Vector3(0f, 0f, CalculateDistanceForTemperature(Body, 100f));
                TooColdTextMesh.transform.position = transform.position + new Vector3(0f, 0f, CalculateDistanceForTemperature(Body, -120f));

                renderer.material.SetFloat("_Temperature", Body.Temperature * Bootstrap.GetInstance().Game.Physics.TemperatureMultiplier);
                renderer.material.SetFloat("_Goldilocks", Bootstrap.GetInstance().Game.Physics.Goldilocks);
                renderer.material.SetVector("_Position", Body.Position);
            }
        }

        /// <summary>
        /// Inverts the falloff T' = M*T / (1 + 2*B*d)^2 for d, using the input shifted by 500.
        /// Example: with M=1, T=2400 and input 100 (shifted to 600), sqrt(2400/600)=2, so d =
        /// 1/(2B), which is 1 when B is 0.5. It returns 0 when B is not positive or T equals the
        /// shifted value. A negative result means the label lands on -Z.
        /// </summary>
        public static float CalculateDistanceForTemperature(SimpleBody body, float temperature)
        {
            temperature += 500;

            float B = Bootstrap.GetInstance().Game.Physics.Goldilocks;

            if (body.Temperature == temperature || B <= 0f)
                return 0f;

            float distance = (-1 + Mathf.Sqrt(Bootstrap.GetInstance().Game.Physics.TemperatureMultiplier * body.Temperature / temperature)) / (2f * B);

            return distance;
        }
    }
}
