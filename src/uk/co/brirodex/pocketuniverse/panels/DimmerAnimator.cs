/*
 * Fades a dimmer image in to the alpha it had at Awake, and out to zero, deactivating it at the
 * end. Each call first completes any running sequence, callbacks included, so an interrupted exit
 * still deactivates the image before the next enter reactivates it. Both fades run regardless of
 * timeScale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse.panels
{
    /**
     * This class animates the dimmer panel in and out.
     */
	public class DimmerAnimator : MonoBehaviour
	{
		public Image Dimmer;
		public Image Tint;
		
		private Sequence sequence;
		
		public const float EnterDuration = 0.5f;
		public const float ExitDuration = 0.5f;

        private float dimmerAlpha;

        void Awake()
        {
            dimmerAlpha = Dimmer.color.a;
        }

	    public Sequence AnimateEnter()
	    {
	        if (sequence != null)
	            sequence.Complete(true);
	        Dimmer.gameObject.SetActive(true);
	        sequence = DOTween.Sequence().SetUpdate(true);
            sequence.Append(Dimmer.DOFade(dimmerAlpha, EnterDuration).SetUpdate(true));
            return sequence;
	    }
		
		public Sequence AnimateExit()
		{
			if(sequence != null)
				sequence.Complete(true);
			sequence = DOTween.Sequence().SetUpdate(true);
			sequence.Join(Dimmer.DOFade(0, ExitDuration).SetUpdate(true));
			sequence.OnComplete(() => 
			    {
			        Dimmer.gameObject.SetActive(false);
			    });
			return sequence;
		}
	}
}
