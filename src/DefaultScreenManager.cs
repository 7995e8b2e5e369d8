/*
 * Builds DOTween sequences that animate UI screens and their backdrops. A screen enters by rising
 * from 450 units below its anchor while scaling up from zero, and exits the reverse way. During
 * forward or back navigation, the incoming and outgoing screens slide 800 units sideways and scale
 * between 0.8 and 1. Each method builds and returns a Sequence: the starting pose and activation
 * are applied in OnStart callbacks, and deactivation in OnComplete.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/*
 * Default screen manager implementation.
 */
	
public class DefaultScreenManager : ScreenManager
{
	/// <summary>
	/// EnterDuration times the tweens on the incoming side and ExitDuration those on the outgoing
	/// side; backdrop fades use half of each.
	/// </summary>
	public float EnterDuration = .5f;
	public float ExitDuration = .5f;
	

	public override Sequence EnterTween(GameObject obj)
	{		
        Sequence s = DOTween.Sequence();	

		RectTransform rect = obj.GetComponent<RectTransform>();
		Vector2 finalPos = Vector2.zero;

		TweenerCore<Vector2, Vector2, VectorOptions> anchoredTween = DOTween.To(() => rect.anchoredPosition, y => rect.anchoredPosition = y, finalPos, EnterDuration).SetEase(Ease.OutQuad);
		Tweener scaleTween = rect.DOScale(Vector3.one, EnterDuration);

		// The pose is applied when the sequence starts, not when it is built, so every replay
		// begins active, at scale zero and 450 units down.
		s.OnStart(() =>
        {
            obj.SetActive(true);
			rect.localScale = Vector3.zero;
			rect.anchoredPosition = new Vector2(0, -450f);
        });

        s.Append(anchoredTween);
		// Join runs scale alongside position, so with both durations at 0.5 the whole entrance
		// lasts 0.5 seconds, not 1.
		s.Join(scaleTween);

		return s;
	}

	public override Sequence ExitTween(GameObject obj)
	{
	    Sequence s = DOTween.Sequence();

		RectTransform rect = obj.GetComponent<RectTransform>();
		Vector2 endPos = new Vector2(0, -450f);

		TweenerCore<Vector2, Vector2, VectorOptions> anchoredTween = DOTween.To(() => rect.anchoredPosition, y => rect.anchoredPosition = y, endPos, ExitDuration).SetEase(Ease.InQuad);
		Tweener scaleTween = rect.DOScale(Vector3.zero, ExitDuration);		

		s.OnStart(() =>
			{
				rect.anchoredPosition = Vector2.zero;
			});
		s.Append(anchoredTween); 
		s.Join(scaleTween);

		// Once the exit ends, the screen is recentred and deactivated; its scale stays at zero,
		// which EnterTween overwrites on its next start.
		s.OnComplete(() =>
			{
				rect.anchoredPosition = Vector2.zero;
				obj.SetActive(false);
			});

		return s;
	}

	/// <summary>
	/// Exit slides 800 units left and shrinks to 0.8 while enter comes from 800 units right at 0.8
	/// and grows to full size; all four tweens run in parallel.
	/// </summary>
	public override Sequence ForwardTween(GameObject enter, GameObject exit)
	{
	    Sequence s = DOTween.Sequence();

		RectTransform rectIn = enter.GetComponent<RectTransform>();
		RectTransform rectOut = exit.GetComponent<RectTransform>();

		Vector2 endPos = new Vector2(-800f, 0f);
		TweenerCore<Vector2, Vector2, VectorOptions> anchoredTweenOut = DOTween.To(() => rectOut.anchoredPosition, x => rectOut.anchoredPosition = x, endPos, ExitDuration).SetEase(Ease.OutQuad);
		TweenerCore<Vector2, Vector2, VectorOptions> anchoredTweenIn = DOTween.To(() => rectIn.anchoredPosition, x => rectIn.anchoredPosition = x, Vector2.zero, EnterDuration).SetEase(Ease.OutQuad);

		Tweener scaleOut = rectOut.DOScale(Vector3.one * 0.8f, ExitDuration);
		Tweener scaleIn = rectIn.DOScale(Vector3.one, EnterDuration);

		s.OnStart(() =>
		    { 
                enter.SetActive(true);
				rectOut.anchoredPosition = Vector2.zero;
				rectOut.localScale = Vector3.one;
                rectIn.localScale = Vector3.one * 0.8f;
		        rectIn.anchoredPosition = new Vector2(800f, 0f);                   
		    });
		s.Append(anchoredTweenOut);
		s.Join(anchoredTweenIn);
		s.Join(scaleOut);
		s.Join(scaleIn);

		s.OnComplete(() => 
		{ 
			rectOut.anchoredPosition = Vector2.zero;
			exit.SetActive(false);
		});

		return s;
	}

	/// <summary>
	/// Mirrors ForwardTween, with exit leaving to the right and enter arriving from the left.
	/// </summary>
	public override Sequence BackTween(GameObject enter, GameObject exit)
	{
	    Sequence s = DOTween.Sequence();

		RectTransform rectIn = enter.GetComponent<RectTransform>();
		RectTransform rectOut = exit.GetComponent<RectTransform>();

		Vector2 endPos = new Vector2(800f, 0f);
		TweenerCore<Vector2, Vector2, VectorOptions> anchoredTweenOut = DOTween.To(() => rectOut.anchoredPosition, x => rectOut.anchoredPosition = x, endPos, ExitDuration).SetEase(Ease.OutQuad);
		TweenerCore<Vector2, Vector2, VectorOptions> anchoredTweenIn = DOTween.To(() => rectIn.anchoredPosition, x => rectIn.anchoredPosition = x, Vector2.zero, EnterDuration).SetEase(Ease.OutQuad);

		Tweener scaleOut = rectOut.DOScale(Vector3.one * 0.8f, ExitDuration);
		Tweener scaleIn = rectIn.DOScale(Vector3.one, EnterDuration);

		s.OnStart(() =>
		    {
                enter.SetActive(true);
				rectOut.anchoredPosition = Vector2.zero;
				rectOut.localScale = Vector3.one;
                rectIn.localScale = Vector3.one * 0.8f;
		        rectIn.anchoredPosition = new Vector2(-800f, 0f);
		    });
		s.Append(anchoredTweenOut);
		s.Join(anchoredTweenIn);
		s.Join(scaleOut);
		s.Join(scaleIn);

		s.OnComplete(() =>
			{
				rectOut.anchoredPosition = Vector2.zero;
				exit.SetActive(false);
			});

		return s;
	}

	public override Sequence BackdropEnterTween(GameObject backdrop)
	{
	    Sequence s = DOTween.Sequence();

		CanvasGroup canvasGroup = backdrop.GetComponent<CanvasGroup>();

		// The fade lasts EnterDuration / 2, which is 0.25 seconds at the default; the backdrop
		// needs a CanvasGroup.
		Tweener fade = canvasGroup.DOFade(1f, EnterDuration / 2);

		s.OnStart(() =>
		    {
                backdrop.SetActive(true);
		        canvasGroup.alpha = 0;
		    });
		s.Append(fade);

		return s;
	}

	public override Sequence BackdropExitTween(GameObject backdrop)
	{
	    Sequence s = DOTween.Sequence();

		CanvasGroup canvasGroup = backdrop.GetComponent<CanvasGroup>();

		Tweener fade = canvasGroup.DOFade(0f, ExitDuration / 2);

		// The backdrop is activated and made opaque first, so the fade runs even if it was hidden,
		// and it is deactivated at the end.
		s.OnStart(() =>
		    {
                backdrop.SetActive(true);
		        canvasGroup.alpha = 1;
		    });
		s.Append(fade);

		s.OnComplete(() =>
			{
				backdrop.SetActive(false);
			});
		
		return s;
	}
}
