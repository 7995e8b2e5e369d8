/*
 * Snaps a ScrollRect to the centres of its active children. One normalized snap point per active
 * child is computed after the frame's layout. While the position is off a snap point, Update adds
 * the subclass's CalculateForce to the ScrollRect's velocity until the position is within
 * SnapPrecision. ScrollTo either jumps at once or eases over a duration, and any ScrollRect
 * velocity, such as from a drag, cancels that animation. OnSelectedObjectChanged fires when the
 * child nearest the scroll position changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public abstract class ScrollSnap : MonoBehaviour
{
    public class SelectedObjectChangedEvent : UnityEvent<GameObject> { }

    /// <summary>
    /// Tolerance in pixels; IsAtSnapPoint divides it by the content height, so 10 with a content
    /// height of 1000 allows a normalized distance of 0.01.
    /// </summary>
    public float SnapPrecision = 10f;
    public SelectedObjectChangedEvent OnSelectedObjectChanged = new SelectedObjectChangedEvent();

    private ScrollRect scrollRect;
    /// <summary>
    /// Index requested by ScrollTo before snap points existed; it is applied once after they are
    /// calculated, then reset to -1.
    /// </summary>
    protected int scrollToIndexOnInitialize = -1;

    /// <summary>
    /// Normalized ScrollRect positions, one per active child in sibling order; null until the first
    /// calculation.
    /// </summary>
    protected Vector2[] snapPoints;
    protected bool isAtSnapPoint = false;
    protected int childCount;
    protected GameObject selectedGameObject;

    protected float animationDuration;
    protected float animationTimePassed;
    protected Vector2 animationInitialPosition, animationFinalPosition;
    protected bool isAnimating;

    public ScrollRect ScrollRect
    {
        get
        {
            // The value-changed listener is added only when the reference is first cached, so it
            // is registered once.
            if (scrollRect == null)
            {
                scrollRect = GetComponent<ScrollRect>();
                scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
            }
            return scrollRect;
        }
    }

    public int ActiveChildCount
    {
        get { return childCount; }
    }

    void Awake()
    {
        Initialize();
    }

    void OnEnable()
    {
        Initialize();
    }

    /// <summary>
    /// Runs from both Awake and OnEnable, each time starting a new snap point calculation.
    /// </summary>
    public void Initialize()
    {
        childCount = ScrollRect.content.childCount;
        StartCoroutine(CalculateSnapPointsAfterFrame());
    }

    IEnumerator CalculateSnapPointsAfterFrame()
    {
        // Waiting until the end of the frame lets layout size the content and children before
        // their positions are read.
        yield return new WaitForEndOfFrame();
        ScrollRect.velocity = Vector2.zero;
        CalculateSnapPoints();

        if (scrollToIndexOnInitialize > -1)
        {
            ScrollTo(scrollToIndexOnInitialize);
            scrollToIndexOnInitialize = -1;
        }
    }

    public void OnScrollRectValueChanged(Vector2 scrollPosition)
    {
        isAtSnapPoint = IsAtNearestSnapPoint();
    }

    private void CalculateSnapPoints()
    {
        // Count active child objects
        var numActiveChildren = 0;
        for (var i = 0; i < ScrollRect.content.childCount; i++)
        {
            if (ScrollRect.content.GetChild(i).gameObject.activeSelf)
            {
                numActiveChildren++;
            }
        }

        // Scrollable range: how far the content extends beyond the viewport on each axis.
        var contentSize = ScrollRect.content.rect.size - ScrollRect.viewport.rect.size;
        snapPoints = new Vector2[numActiveChildren];

        if (snapPoints.Length == 0)
            return;

        var index = 0;

        for (var childIndex = 0; childIndex < ScrollRect.content.childCount; childIndex++)
        {
            var child = ScrollRect.content.GetChild(childIndex);
            if (!child.gameObject.activeSelf)
                continue;

            var childRT = child.GetComponent<RectTransform>();
            // Child centre minus half the viewport, divided by the range: a centre at x 300 with
            // viewport width 400 and range 600 gives (300 - 200) / 600 ≈ 0.167.
            var horizontalSnapPointDistance = childRT.anchoredPosition.x + childRT.rect.size.x * (-childRT.pivot.x + 0.5f) - ScrollRect.viewport.rect.width * 0.5f;
            var verticalSnapPointDistance = childRT.anchoredPosition.y + childRT.rect.size.y * (-childRT.pivot.y + 0.5f) + ScrollRect.viewport.rect.height * 0.5f;

            // Lower children have more negative y, so adding to 1 puts the top child near 1:
            // centre y -300, viewport height 400 and range 600 give 1 - 100/600 ≈ 0.833. An axis
            // with no range gets 0.
            snapPoints[index] = new Vector2
            (
                contentSize.x != 0f ? horizontalSnapPointDistance / contentSize.x : 0f,
                contentSize.y != 0f ? 1f + verticalSnapPointDistance / contentSize.y : 0f
            );

            index++;
        }
    }

    private Vector2 FindNearestSnapPoint(Vector2 position)
    {
        // Returns zero before the first calculation; with an empty array, the starting zero is
        // returned.
        if (snapPoints == null)
            return Vector2.zero;

        var nearestSnapPoint = Vector2.zero;
        var distanceToNearestSnapPoint = float.MaxValue;

        foreach (var snapPoint in snapPoints)
        {
            var distance = (position - snapPoint).magnitude;
            if (distance < distanceToNearestSnapPoint)
            {
                distanceToNearestSnapPoint = distance;
                nearestSnapPoint = snapPoint;
            }
        }
        return nearestSnapPoint;
    }

    private bool IsAtSnapPoint(Vector2 snapPoint)
    {
        var precisionInPercentage = SnapPrecision / ScrollRect.content.rect.height;
        return (snapPoint - ScrollRect.normalizedPosition).magnitude <= precisionInPercentage;
    }

    private bool IsAtNearestSnapPoint()
    {
        var nearestSnapPoint = FindNearestSnapPoint(ScrollRect.normalizedPosition);
        return IsAtSnapPoint(nearestSnapPoint);
    }

    protected abstract Vector2 CalculateForce(Vector2 displacement);

    public int GetSelectedIndex()
    {
        if (snapPoints == null)
        {
            return -1;
        }

        var nearestSnapPoint = FindNearestSnapPoint(ScrollRect.normalizedPosition);
        var snapIndex = 0;

        // Walks the siblings, counting only active ones, to turn the nearest snap point's index
        // back into a sibling index, so the result also counts inactive children.
        for (var childIndex = 0; childIndex < ScrollRect.content.childCount; childIndex++)
        {
            if (ScrollRect.content.GetChild(childIndex).gameObject.activeSelf && snapIndex < snapPoints.Length && snapPoints[snapIndex] == nearestSnapPoint)
            {
                return childIndex;
            }

            if (ScrollRect.content.GetChild(childIndex).gameObject.activeSelf)
            {
                snapIndex++;
            }
        }

        return -1;
    }

    public GameObject GetSelectedObject()
    {
        var selectedIndex = GetSelectedIndex();
        if (selectedIndex < 0 || selectedIndex >= ScrollRect.content.childCount)
        {
            return null;
        }

        return ScrollRect.content.GetChild(selectedIndex).gameObject;
    }

    public void ScrollTo(GameObject gameObject, float duration = 0f)
    {
        // Counts active siblings before the match; if the object is missing or inactive, index
        // ends at the number of active children, one past the last snap point while the snap
        // points are current.
        var index = 0;
        for (var childIndex = 0; childIndex < ScrollRect.content.childCount; childIndex++)
        {
            var child = ScrollRect.content.GetChild(childIndex).gameObject;
            if (child.activeSelf && child.gameObject == gameObject)
            {
                break;
            }

            if (child.activeSelf)
            {
                index++;
            }
        }

        ScrollTo(index, duration);
    }

    public void ScrollTo(int index, float duration = 0f)
    {
        // Before the first calculation the request is queued, and a later call overwrites an
        // earlier one; the duration is not kept.
        if (snapPoints == null)
        {
            scrollToIndexOnInitialize = index;
            return;
        }

        if (index < 0 || index >= snapPoints.Length)
        {
            return;
        }

        if (duration == 0f)
        {
            ScrollToInstantly(index);
        }
        else
        {
            // Velocity is zeroed because AnimateScrollRect cancels the animation as soon as the
            // ScrollRect has any velocity.
            animationDuration = duration;
            animationTimePassed = 0f;
            animationInitialPosition = ScrollRect.normalizedPosition;
            animationFinalPosition = snapPoints[index];
            ScrollRect.velocity = Vector2.zero;
            isAnimating = true;
        }
    }

    protected void ScrollToInstantly(int index)
    {
        if (index < 0 || index >= snapPoints.Length)
        {
            return;
        }

        // Selection is read before and after the jump, so the event fires only on an actual
        // change.
        var oldSelectedObject = GetSelectedObject();

        ScrollRect.normalizedPosition = snapPoints[index];
        ScrollRect.velocity = Vector2.zero;

        var newSelectedObject = GetSelectedObject();

        if (newSelectedObject != oldSelectedObject)
        {
            OnSelectedObjectChanged.Invoke(newSelectedObject);
        }
    }

    void Update()
    {
        // Only the total child count is watched; toggling a child's active state without adding or
        // removing a child does not recalculate here.
        if (ScrollRect.content.childCount != childCount)
        {
            childCount = ScrollRect.content.childCount;
            CalculateSnapPoints();
        }

        if (isAnimating)
        {
            AnimateScrollRect();
        }

        // The value-changed listener clears this when the position leaves tolerance, which resumes
        // the snapping below.
        if (isAtSnapPoint)
        {
            return;
        }

        // Prevent errors by not moving anything when there are no snap points
        if (ScrollRect.content.rect.height == 0 || ScrollRect.content.rect.width == 0)
        {
            return;
        }

        // Nearest snap point
        var nearestSnapPoint = FindNearestSnapPoint(ScrollRect.normalizedPosition);

        // Selected object changed
        var newSelectedGameObject = GetSelectedObject();
        // This runs only while off a snap point, so a selection change is noticed once the
        // position moves.
        if (selectedGameObject != newSelectedGameObject)
        {
            selectedGameObject = newSelectedGameObject;
            OnSelectedObjectChanged.Invoke(selectedGameObject);
        }

        // Snap point reached!
        if (IsAtSnapPoint(nearestSnapPoint))
        {
            isAtSnapPoint = true;
            return;
        }

        // Move towards the nearest snap point
        if (!isAnimating)
        {
            // Skipped while animating, because added force would give the ScrollRect velocity and
            // cancel the animation.
            var displacement = nearestSnapPoint - ScrollRect.normalizedPosition;
            var force = CalculateForce(displacement);

            // Unscaled time keeps snapping going when Time.timeScale is zero or reduced.
            ScrollRect.velocity += force * Time.unscaledDeltaTime;
        }
    }

    void ResetAnimation()
    {
        animationDuration = animationTimePassed = 0f;
        ScrollRect.velocity = Vector2.zero;
        isAnimating = false;
    }

    void AnimateScrollRect()
    {
        // Any velocity, such as from a user drag, ends the animation and hands control back to
        // snapping.
        if (ScrollRect.velocity.magnitude > 0f)
        {
            ResetAnimation();
            return;
        }

        // Example: duration 0.5 with 0.25 passed gives 0.5, and the default linear easing moves
        // halfway.
        var normalizedTime = Mathf.Clamp01(animationTimePassed / animationDuration);
        var easing = Mathf.Clamp01(CalculateAnimationEasing(normalizedTime));
        ScrollRect.normalizedPosition = Vector3.Lerp(animationInitialPosition, animationFinalPosition, easing);

        animationTimePassed += Time.unscaledDeltaTime;

        // The final frame has already set the exact target, since normalizedTime is clamped to 1
        // before the position is applied.
        if (normalizedTime == 1f)
        {
            ResetAnimation();
        }
    }

    /// <summary>
    /// Maps time from 0 to 1 onto progress; the caller clamps the result to 0..1.
    /// </summary>
    protected virtual float CalculateAnimationEasing(float normalizedTime)
    {
        return normalizedTime;
    }
}
