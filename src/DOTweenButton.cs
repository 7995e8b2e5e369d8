/*
 * Animates a Unity UI button by swapping four per-state images and tinting an optional icon and
 * label with DOTween, instead of using the button's built-in transitions. Awake sets which images
 * show at start, based on interactable. Each DoStateTransition call finishes any running
 * animation, then builds a new sequence. The sequence shows the target image, fades images in or
 * out, and tweens the Icon and Text colors. On completion it hides the previous state's image. The
 * selectionState field holds the state the images currently show, so each call knows which image
 * it is leaving.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DOTweenButton : Button
{
	/// <summary>
	/// Durations in seconds. Hover timing drives icon and text tweens toward Normal and
	/// Highlighted. Press timing drives tweens toward Pressed and Disabled and most fades of the
	/// pressed and disabled images.
	/// </summary>
	public float HoverAnimationDuration = 0.2f;
	public float PressAnimationDuration = 0.1f;

	/// <summary>
	/// Awake uses all four state images without a null check. DoStateTransition does nothing at all
	/// if any of them is null.
	/// </summary>
	public Image NormalImage;
	public Image HighlightImage;
	public Image PressedImage;
	public Image DisabledImage;
	public Text Text;
	public Image Icon;

	/// <summary>
	/// NormalColor set in the inspector is replaced in Awake whenever Icon or Text is assigned.
	/// </summary>
	public Color NormalColor;
	public Color HighlightColor;
	public Color PressedColor;
	public Color DisabledColor;

	/// <summary>
	/// The transition currently running. It is finished before the next one is built, so two
	/// sequences never drive the same images.
	/// </summary>
	private Sequence sequence;
	private SelectionState selectionState;

	protected override void Awake ()
	{
		base.Awake ();
		// The starting state follows interactable, so the first transition fades away from
		// whichever image Awake left visible.
		selectionState = SelectionState.Normal;

		NormalImage.gameObject.SetActive (interactable);
		HighlightImage.gameObject.SetActive (false);
		PressedImage.gameObject.SetActive (false);
		DisabledImage.gameObject.SetActive (!interactable);

		if (!interactable) {
			selectionState = SelectionState.Disabled;
		}

		// Icon takes priority: with both assigned, the icon's starting color becomes NormalColor
		// for the text too.
		if (Icon != null) {
			NormalColor = Icon.color;
		} else if (Text != null) {
			NormalColor = Text.color;
		}

	}

	protected override void DoStateTransition (SelectionState state, bool instant)
	{
		if (NormalImage == null || HighlightImage == null || PressedImage == null || DisabledImage == null) {
			return;
		}

		// Complete(true) jumps the old tweens to their end values and fires their OnComplete. The
		// image hide from the previous transition therefore still happens before this one
		// activates new images.
		if (sequence != null && !sequence.IsComplete ()) {
			sequence.Complete (true);
		}
		// SetUpdate(true) runs the sequence on unscaled time, so the button still animates while
		// Time.timeScale is 0.
		sequence = DOTween.Sequence ().SetUpdate (true);

		if (state == SelectionState.Normal) {
			NormalImage.gameObject.SetActive (true);
			NormalImage.color = Color.white;

			if (Icon != null) {
				sequence.Join (Icon.DOColor(NormalColor, HoverAnimationDuration).SetUpdate(true));
			}

			if (Text != null) {
				sequence.Join (DOTween.To(() => Text.color, x => Text.color = x, NormalColor, HoverAnimationDuration).SetUpdate(true));
			}

			// When the state is unchanged, the method returns before selectionState is stored or
			// Play is called.
			switch (selectionState) {
			case SelectionState.Normal:
				return;
			case SelectionState.Highlighted:
				sequence.Join (HighlightImage.DOFade (0f, HoverAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					HighlightImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Pressed:
				// Append starts the fade after the joined color tweens end. With an Icon and
				// default durations, the pressed image fades over 0.2 to 0.3 seconds.
				sequence.Append (PressedImage.DOFade (0f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					PressedImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Disabled:
				sequence.Join (DisabledImage.DOFade (0f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					DisabledImage.gameObject.SetActive (false);
				});
				break;
			}
		} else if (state == SelectionState.Highlighted) {
			HighlightImage.gameObject.SetActive (true);

			if (Icon != null) {
				sequence.Join (Icon.DOColor(HighlightColor, HoverAnimationDuration).SetUpdate(true));
			}

			if (Text != null) {
				sequence.Join (DOTween.To(() => Text.color, x => Text.color = x, HighlightColor, HoverAnimationDuration).SetUpdate(true));
			}

			switch (selectionState) {
			case SelectionState.Normal:
				// The highlight starts fully transparent and fades in over the normal image. The
				// normal image is hidden only once the fade has ended.
				HighlightImage.color = new Color(1f, 1f, 1f, 0f);
				sequence.Join (HighlightImage.DOFade (1f, HoverAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					NormalImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Highlighted:
				return;
			case SelectionState.Pressed:
				// The highlight is shown opaque at once while the pressed image fades out.
				HighlightImage.color = Color.white;
				sequence.Append (PressedImage.DOFade (0f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					PressedImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Disabled:
				HighlightImage.color = Color.white;
				sequence.Join (DisabledImage.DOFade (0f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					DisabledImage.gameObject.SetActive (false);
				});
				break;
			}
		} else if (state == SelectionState.Pressed) {
			PressedImage.gameObject.SetActive (true);

			if (Icon != null) {
				sequence.Join (Icon.DOColor(PressedColor, PressAnimationDuration).SetUpdate(true));
			}

			if (Text != null) {
				sequence.Join (DOTween.To(() => Text.color, x => Text.color = x, PressedColor, PressAnimationDuration).SetUpdate(true));
			}

			switch (selectionState) {
			case SelectionState.Normal:
				PressedImage.color = new Color(1f, 1f, 1f, 0f);
				sequence.Join (PressedImage.DOFade (1f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					NormalImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Highlighted:
				PressedImage.color = new Color(1f, 1f, 1f, 0f);
				sequence.Append (PressedImage.DOFade (1f, HoverAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					HighlightImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Pressed:
				return;
			case SelectionState.Disabled:
				PressedImage.color = Color.white;
				sequence.Join (DisabledImage.DOFade (0f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					DisabledImage.gameObject.SetActive (false);
				});
				break;
			}
		} else if (state == SelectionState.Disabled) {
			DisabledImage.gameObject.SetActive (true);
			// The disabled image is faded to full opacity from its current alpha. The switch below
			// may first reset that alpha to 0 and add a second fade.
			sequence.Join (DisabledImage.DOFade (1f, PressAnimationDuration).SetUpdate(true));

			if (Icon != null) {
				sequence.Join (Icon.DOColor(DisabledColor, PressAnimationDuration).SetUpdate(true));
			}

			if (Text != null) {
				sequence.Join (DOTween.To(() => Text.color, x => Text.color = x, DisabledColor, PressAnimationDuration).SetUpdate(true));
			}

			switch (selectionState) {
			case SelectionState.Normal:
				DisabledImage.color = new Color(1f, 1f, 1f, 0f);
				sequence.Join (DisabledImage.DOFade (1f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					NormalImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Highlighted:
				DisabledImage.color = new Color(1f, 1f, 1f, 0f);
				sequence.Append (DisabledImage.DOFade (1f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					HighlightImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Pressed:
				DisabledImage.color = new Color(1f, 1f, 1f, 0f);
				sequence.Join (DisabledImage.DOFade (1f, PressAnimationDuration).SetUpdate(true));
				sequence.OnComplete (() => {
					PressedImage.gameObject.SetActive (false);
				});
				break;
			case SelectionState.Disabled:
				return;
			}

		}
		// Stored only after the sequence is built, because every branch above reads selectionState
		// as the state being left.
		selectionState = state;
		sequence.Play ();
	}

}
