/*
 * Shows a black hole either as a simple low-quality object or as the Singularity. The choice is
 * made from the quality level at initialization: level 0 shows LowGraphics and any higher level
 * shows the Singularity. Each update refreshes the Singularity's material when it is present.
 */
namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    using UnityEngine;
    using uk.co.brirodex.pocketuniverse.game.hud.view;

    public class BlackHoleAppearanceController : AppearanceController
    {
        public SgtSingularity Singularity;
        public GameObject LowGraphics;

        public override void Initialize(SimpleBody body, int seed)
        {
            
            base.Initialize(body, seed);
            this.SetGraphicsLevel(QualitySettings.GetQualityLevel());
        }

        public override void OnUpdate()
        {
            if (this.Singularity != null)
            {
                this.Singularity.UpdateMaterial();
            }
        }

        public void SetGraphicsLevel(int level)
        {
            LowGraphics.SetActive(level == 0);
            Singularity.gameObject.SetActive((level>0));
        }
    }
}
