/*
 * Draws a two-level grid under the camera focus each frame. It picks scales that are powers of
 * CellDivisions from the camera radius and snaps the grid to the small cell size. It then passes
 * fades, cell counts, line widths, size and position to the two line materials. Awake reads the
 * camera controller from the game, so the game must exist first.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game {
    public class GridRenderer : MonoBehaviour {

        public uk.co.lorririo.components.CameraController CameraController;
        public Material LargeLineMaterial;
        public Material SmallLineMaterial;

        public Transform LargeGrid;
        public Transform SmallGrid;

        public int CellDivisions = 10;
        public float LineWidth = 0.125f;
        public float AngleCutoff = 10.0f;

        void Awake () {
            this.CameraController = Bootstrap.GetInstance().Game.CameraController;
        }

        void Update () {
            float size = CameraController.Radius * 2;
            // Worked case with CellDivisions 10 and Radius 250: size is 500, the log is about 2.7,
            // baseLevel is 3 and smallLevel is 2, so smallScale is 100 and largeScale is 1000.
            float powerLevel = Mathf.Log(size, CellDivisions);
            float baseLevel = (int)(powerLevel) + 1.0f;
            float smallLevel = baseLevel - 1.0f;
            
            float smallScale = Mathf.Pow(CellDivisions, smallLevel);
            float largeScale = Mathf.Pow(CellDivisions, baseLevel);

            SmallGrid.localScale = Vector3.one * smallScale;
            // Both grids share one scale. The large grid is coarser only because its material gets
            // CellDivisions cells instead of CellDivisions squared.
            LargeGrid.localScale = SmallGrid.localScale;

            Vector3 focus = CameraController.Focus;
            // Snaps the position to a multiple of smallScale, so focus x 250 becomes 200. C#'s %
            // keeps the dividend's sign, so negative coordinates snap toward zero.
            transform.position = new Vector3(focus.x - focus.x % smallScale, 0.0f, focus.z - focus.z % smallScale);

            // Gives 0 to 1 by where size lies between the two scales; size 500 gives (500 - 100) /
            // 900, about 0.44.
            float fade = Mathf.Clamp01(Mathf.InverseLerp(smallScale, largeScale, size));

            float overlapRange = 0.5f;

            // With an overlap of 0.5, the small grid fades out as fade goes from 0.5 to 1, and the
            // large grid fades in from 0 to 0.5. At 0.44, fadeOut is 1 and fadeIn is about 0.89.
            float fadeOut = Mathf.Clamp01(1.0f - (fade - (1.0f - overlapRange)) / overlapRange);
            float fadeIn = Mathf.Clamp01(fade / overlapRange);

            float sfade = fadeOut;
            float lfade = fadeIn;

            float tiltAngle = Mathf.Abs(CameraController.ZYRotation);

            // Both grids are hidden when the camera's tilt is below AngleCutoff and fully shown at
            // twice the cutoff.
            sfade *= Mathf.InverseLerp(AngleCutoff, AngleCutoff * 2.0f, tiltAngle);
            lfade *= Mathf.InverseLerp(AngleCutoff, AngleCutoff * 2.0f, tiltAngle);

            // Line width grows from LineWidth to LineWidth * CellDivisions / 2 as fade rises. The
            // large grid's width is then divided by CellDivisions.
            float lineWidth = LineWidth * Mathf.Lerp(1, CellDivisions * 0.5f, fade);

            this.SmallLineMaterial.SetFloat("_AlphaMultiplier", sfade);
            this.LargeLineMaterial.SetFloat("_AlphaMultiplier", lfade);

            this.SmallLineMaterial.SetFloat("_CellDivisions", CellDivisions * CellDivisions);
            this.LargeLineMaterial.SetFloat("_CellDivisions", CellDivisions);

            this.SmallLineMaterial.SetFloat("_LineWidth", lineWidth);
            this.LargeLineMaterial.SetFloat("_LineWidth", lineWidth / CellDivisions);

            this.SmallLineMaterial.SetFloat("_Size", CameraController.Radius);
            this.LargeLineMaterial.SetFloat("_Size", CameraController.Radius);

            this.SmallLineMaterial.SetVector("_GridPosition", CameraController.Focus);
            this.LargeLineMaterial.SetVector("_GridPosition", CameraController.Focus);
        }
    }
}
