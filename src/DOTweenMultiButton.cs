using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Button subclass that shows one of four image sets per selection state and cross-fades between
/// them, while tinting Icons and Texts toward a per-state colour.
/// </summary>
public class DOTweenMultiButton : Button
{
    public float HoverAnimationDuration = 0.2f;
    public float PressAnimationDuration = 0.1f;

    public Image[] NormalImages;
    public Image[] HighlightImages;
    public Image[] PressedImages;
    public Image[] DisabledImages;
    public Text[] Texts;
    public Image[] Icons;

    public Color NormalColor;
    public Color HighlightColor;
    public Color PressedColor;
    public Color DisabledColor;

    /// <summary>
    /// Only one sequence is live at a time; a new transition force-completes the previous one first
    /// so its OnComplete hide step still runs.
    /// </summary>
    private Sequence sequence;
    /// <summary>
    /// Tracks the state this class last animated to, which is separate from the base class's own
    /// state. Each transition branches on it to decide which image set to fade out or hide.
    /// </summary>
    private SelectionState selectionState = SelectionState.Normal;

    protected override void Awake()
    {
        base.Awake();

        // Visibility starts from a fixed baseline: normal images shown when interactable, disabled
        // images shown otherwise, and highlight and pressed images hidden.
        selectionState = SelectionState.Normal;

        foreach (var image in NormalImages)
        {
            image.gameObject.SetActive(interactable);
        }

        foreach (var image in HighlightImages)
        {
            image.gameObject.SetActive(false);
        }

        foreach (var image in PressedImages)
        {
            image.gameObject.SetActive(false);
        }

        foreach (var image in DisabledImages)
        {
            image.gameObject.SetActive(!interactable);
        }
        
        // A button that starts non-interactable must be recorded as Disabled, or the first
        // transition would fade from the wrong image set.
        if (!interactable)
        {
            selectionState = SelectionState.Disabled;
        }

        // NormalColor is taken from the first icon, or from the first text if there are no icons,
        // so the inspector value is overwritten at runtime. With both arrays empty or null, the
        // inspector value is kept.
        if (Icons != null && Icons.Length > 0)
        {
            NormalColor = Icons[0].color;
        }
        else if (Texts != null && Texts.Length > 0)
        {
            NormalColor = Texts[0].color;
        }
    }
    
    /// <summary>
    /// The order matters here: complete the old sequence, build the new one, then record the state
    /// and play. Fade-ins reset alpha to 0 before they join, so a half-finished earlier fade cannot
    /// leave them partly visible.
    /// </summary>
    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        // If we don't have the required images, do nothing.
        if (NormalImages == null || HighlightImages == null || PressedImages == null || DisabledImages == null) return;

        // Selected has no image set of its own, so it is shown as Normal.
        if (state == SelectionState.Selected)
            state = SelectionState.Normal;
        
        // If the previous transition hadn't completed, finish it.
        if (sequence != null && !sequence.IsComplete()) 
            sequence.Complete(true);
        
        // Reset the sequence, making it update independently of Time.timeScale so the animations
        // occur in real-time, in the case where the client has changed the time scale - such as
        // for pausing the game.
        sequence = DOTween.Sequence().SetUpdate(true);

        // Completion logic. We want to unconditionally show and hide the correct images at each state,
        // regardless of transition.
        if(state == SelectionState.Normal)
        {
            // In normal state, we need to show the normal images, and hide the rest.
            foreach (var image in NormalImages)
            {
                // Normal images are reactivated at full white straight away, with no fade. The
                // outgoing set then fades out on top of them.
                image.gameObject.SetActive(true);
            }

            foreach (var image in NormalImages)
            {
                image.color = Color.white;
            }
            
            // Revert the icon to its default colour
            if (Icons != null)
            {
                foreach (var image in Icons)
                {
                    sequence.Join(image.DOColor(NormalColor, HoverAnimationDuration).SetUpdate(true));
                }
            }

            if (Texts != null)
            {
                foreach (var text in Texts)
                {
                    sequence.Join(DOTween.To(() => text.color, x => text.color = x, NormalColor, HoverAnimationDuration).SetUpdate(true));
                }
            }
            
            // Each case fades out whichever set was showing before and hides it when the sequence
            // completes. Returning on Normal leaves selectionState unchanged and the sequence
            // unplayed.
            switch (selectionState)
            {
                case SelectionState.Normal:
                    return;
                case SelectionState.Highlighted:
                    // Fade out the highlight images.
                    foreach (var image in HighlightImages)
                    {
                        sequence.Join(image.DOFade(0f, HoverAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the highlight images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in HighlightImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Pressed:
                    // Fade out the pressed images.
                    foreach (var image in PressedImages)
                    {
                        sequence.Join(image.DOFade(0f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the pressed images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in PressedImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Disabled:
                    // Fade out the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        // Leaving Disabled uses PressAnimationDuration, not the hover duration.
                        sequence.Join(image.DOFade(0f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the disabled images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in DisabledImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                default:
                    break;
            }

            
        }
        else if(state == SelectionState.Highlighted)
        {
            // Show the highlight images so they can be faded between states.
            foreach (var image in HighlightImages)
            {
                image.gameObject.SetActive(true);
            }
            
            if (Icons != null)
            {
                foreach (var image in Icons)
                {
                    sequence.Join(image.DOColor(HighlightColor, HoverAnimationDuration).SetUpdate(true));
                }
            }

            if (Texts != null)
            {
                foreach (var text in Texts)
                {
                    sequence.Join(DOTween.To(() => text.color, x => text.color = x, HighlightColor, HoverAnimationDuration).SetUpdate(true));
                }
            }
            
            // Coming from Pressed or Disabled, the highlight images are snapped to full alpha and
            // the old set fades out over them. Only the way in from Normal fades the highlight
            // images in.
            switch (selectionState)
            {
                case SelectionState.Normal:
                    // Initialize the alpha channels of the highlight images.
                    foreach (var image in HighlightImages)
                    {
                        // Alpha is set to 0 before DOFade so the fade always starts from
                        // transparent, even if an earlier fade was cut short.
                        image.color = new Color(1f,1f,1f,0f);
                    }

                    // Fade in the highlight images.
                    foreach (var image in HighlightImages)
                    {
                        sequence.Join(image.DOFade(1f, HoverAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the normal images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in NormalImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Highlighted:
                    return;
                case SelectionState.Pressed:
                    // Make sure the highlight images are at full alpha.
                    foreach (var image in HighlightImages)
                    {
                        image.color = Color.white;
                    }

                    // Fade out the pressed images.
                    foreach (var image in PressedImages)
                    {
                        sequence.Join(image.DOFade(0f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the pressed images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in PressedImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Disabled:
                    // Make sure the highlight images are at full alpha.
                    foreach (var image in HighlightImages)
                    {
                        image.color = Color.white;
                    }

                    // Fade out the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        sequence.Join(image.DOFade(0f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the disabled images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in DisabledImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                default:
                    break;
            }
        }
        else if(state == SelectionState.Pressed)
        {
            // Show the pressed images so they can be faded between states.
            foreach (var image in PressedImages)
            {
                image.gameObject.SetActive(true);
            }
            
            if (Icons != null)
            {
                foreach (var image in Icons)
                {
                    sequence.Join(image.DOColor(PressedColor, PressAnimationDuration).SetUpdate(true));
                }
            }

            if (Texts != null)
            {
                foreach (var text in Texts)
                {
                    sequence.Join(DOTween.To(() => text.color, x => text.color = x, PressedColor, PressAnimationDuration).SetUpdate(true));
                }
            }
            
            // Entering Pressed from Highlighted fades in over HoverAnimationDuration, while
            // entering from Normal uses PressAnimationDuration.
            switch (selectionState)
            {
                case SelectionState.Normal:
                    // Initialize the alpha channels of the pressed images.
                    foreach (var image in PressedImages)
                    {
                        image.color = new Color(1f,1f,1f,0f);
                    }

                    // Fade in the pressed images.
                    foreach (var image in PressedImages)
                    {
                        sequence.Join(image.DOFade(1f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the normal images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in NormalImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Highlighted:
                    // Initialize the alpha channels of the pressed images.
                    foreach (var image in PressedImages)
                    {
                        image.color = new Color(1f,1f,1f,0f);
                    }

                    // Fade in the pressed images.
                    foreach (var image in PressedImages)
                    {
                        sequence.Join(image.DOFade(1f, HoverAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the highlight images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in HighlightImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Pressed:
                    return;
                case SelectionState.Disabled:
                    // Make sure the pressed images are at full alpha.
                    foreach (var image in PressedImages)
                    {
                        image.color = Color.white;
                    }

                    // Fade out the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        sequence.Join(image.DOFade(0f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the disabled images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in DisabledImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                default:
                    break;
            }
        }
        else if(state == SelectionState.Disabled)
        {
            // Show the disabled images so they can be faded between states.
            foreach (var image in DisabledImages)
            {
                image.gameObject.SetActive(true);
            }
            
            if (Icons != null)
            {
                foreach (var image in Icons)
                {
                    sequence.Join(image.DOColor(DisabledColor, PressAnimationDuration).SetUpdate(true));
                }
            }

            if (Texts != null)
            {
                foreach (var text in Texts)
                {
                    sequence.Join(DOTween.To(() => text.color, x => text.color = x, DisabledColor, PressAnimationDuration).SetUpdate(true));
                }
            }
            
            // Every way into Disabled fades the disabled set in from alpha 0 over
            // PressAnimationDuration, then hides the previous set.
            switch (selectionState)
            {
                case SelectionState.Normal:
                    // Initialize the alpha channels of the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        image.color = new Color(1f,1f,1f,0f);
                    }

                    // Fade in the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        sequence.Join(image.DOFade(1f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the normal images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in NormalImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Highlighted:
                    // Initialize the alpha channels of the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        image.color = new Color(1f,1f,1f,0f);
                    }

                    // Fade in the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        sequence.Join(image.DOFade(1f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the highlight images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in HighlightImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Pressed:
                    // Initialize the alpha channels of the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        image.color = new Color(1f,1f,1f,0f);
                    }

                    // Fade in the disabled images.
                    foreach (var image in DisabledImages)
                    {
                        sequence.Join(image.DOFade(1f, PressAnimationDuration).SetUpdate(true));
                    }

                    // When the sequence is complete, hide the pressed images.
                    sequence.OnComplete(() =>
                    {
                        foreach (var image in PressedImages)
                        {
                            image.gameObject.SetActive(false);
                        }
                    });
                    break;
                case SelectionState.Disabled:
                    return;
                default:
                    break;
            }

        }
        
        // Reached only when a real change of state was set up. Same-state cases return before
        // this, so the empty sequence is never played.
        selectionState = state;
        sequence.Play();
    }
}
