/*
 * Supplies a damped spring force toward the nearest snap point and a quadratic ease-out for
 * ScrollTo animations.
 */
using UnityEngine;

public class SpringyScrollSnap : ScrollSnap
{
    public float SpringConstant = 100f;
    public float DampingConstant = 1.5f;

    protected override Vector2 CalculateForce(Vector2 displacement)
    {
        // Force fades linearly with speed, reaching zero at 2000; a speed of 1000 halves it.
        var factor = 1f - Mathf.Clamp01(ScrollRect.velocity.magnitude / 2000f);

        displacement *= 100f * (ActiveChildCount + 1f);
        var dampingForce = -ScrollRect.velocity * DampingConstant;
        var force = -SpringConstant * displacement + dampingForce;
        return force * factor;
    }

    protected override float CalculateAnimationEasing(float normalizedTime)
    {
        return 1f - Mathf.Pow(1f - normalizedTime, 2f);
    }
}
