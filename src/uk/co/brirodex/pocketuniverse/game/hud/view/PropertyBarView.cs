/*
 * Sizes a bar by moving its fill's right anchor; an amount of 0.25 fills a quarter of the width.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.hud.view {
	
    public class PropertyBarView : MonoBehaviour {

        public RectTransform Fill;

        public void SetFillAmount(float amount) {
            this.Fill.anchorMax = new Vector2(amount, 1f);
        }

	}

}
