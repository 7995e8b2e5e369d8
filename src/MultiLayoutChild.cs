/*
 * Switches this RectTransform, and a LayoutElement if one is present, between two stored sets of
 * constraints. The set is picked by comparing the parent's recorded width or height against
 * Threshold. MultiLayoutParent assigns Parent while collecting children and calls OnLayoutChange
 * whenever its size or child count changes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class MultiLayoutChild : MonoBehaviour
{
    [System.Serializable]
    public class Constraints
    {
        public Vector2 AnchorMin;
        public Vector2 AnchorMax;
        public Vector2 Pivot;
        
        [Space(10f)]
        public Vector2 OffsetMin;
        public Vector2 OffsetMax;
        
        [Space(10f)]
        public Vector3 AnchoredPosition;
        public Vector3 Rotation;
        public Vector3 Scale;
        
        [Space(10f)]
        [Header("Layout Element")]
        public float MinWidth;
        public float MinHeight;
        public float PreferredWidth;
        public float PrefferedHeight;
        public float FlexibleWidth;
        public float FlexibleHeight;
    }
    
    /// <summary>
    /// Selects which dimension of the parent's recorded size is compared against Threshold.
    /// </summary>
    public enum Type { WidthDependent, HeightDependent }
    
    [HideInInspector]
    public MultiLayoutParent Parent;
    
    public Type Dependancy;
    public float Threshold;

    public Constraints OriginalLayoutConstraints;
    public Constraints AlternativeLayoutConstraints;

    private RectTransform rect;
    private LayoutElement layout;

    void Awake()
    {
        rect = GetComponent<RectTransform>();
        layout = GetComponent<LayoutElement>();
    }
    
    /// <summary>
    /// Parent must be assigned first, since Parent.Size is read here. Sizes at or below Threshold
    /// take the alternative layout. For example, with WidthDependent and Threshold 600, a width of
    /// 600 picks the alternative layout and 601 picks the original.
    /// </summary>
    public void OnLayoutChange()
    {
        switch (Dependancy)
        {
            case Type.WidthDependent:
                if (Parent.Size.width <= this.Threshold)
                {
                    this.SetAlternativeLayout();
                }
                else
                {
                    this.SetOriginalLayout();
                }
                break;
            case Type.HeightDependent:
                if(Parent.Size.height <= this.Threshold)
                {
                    this.SetAlternativeLayout();
                }
                else
                {
                    this.SetOriginalLayout();
                }
                break;
        }
    }

    public void SetOriginalLayout()
    {
        // rect is null if this runs before this component's Awake, so Awake is called directly to
        // fetch the components.
        if (rect == null) { Awake(); }
        rect.anchoredPosition3D = OriginalLayoutConstraints.AnchoredPosition;
        rect.localScale = OriginalLayoutConstraints.Scale;
        // Rotation holds Euler angles in degrees.
        rect.localRotation = Quaternion.Euler(OriginalLayoutConstraints.Rotation);
        rect.anchorMin = OriginalLayoutConstraints.AnchorMin;
        rect.anchorMax = OriginalLayoutConstraints.AnchorMax;
        rect.pivot = OriginalLayoutConstraints.Pivot;
        // Assigning the offsets shifts the anchored position, so the stored position is assigned
        // again afterwards to keep its x and y.
        rect.offsetMin = OriginalLayoutConstraints.OffsetMin;
        rect.offsetMax = OriginalLayoutConstraints.OffsetMax;
        rect.anchoredPosition = OriginalLayoutConstraints.AnchoredPosition.ToVector2();
        
        // LayoutElement is optional; without one, only the RectTransform is changed.
        if (layout == null) { return; }
        
        layout.minWidth = OriginalLayoutConstraints.MinWidth;
        layout.minHeight = OriginalLayoutConstraints.MinHeight;
        layout.preferredWidth = OriginalLayoutConstraints.PreferredWidth;
        layout.preferredHeight = OriginalLayoutConstraints.PrefferedHeight;
        layout.flexibleWidth = OriginalLayoutConstraints.FlexibleWidth;
        layout.flexibleHeight = OriginalLayoutConstraints.FlexibleHeight;
    }

    public void SetAlternativeLayout()
    {
        // Mirrors SetOriginalLayout step for step but reads AlternativeLayoutConstraints, so a
        // change to one method should be made in the other too.
        if (rect == null) { Awake(); }
        rect.anchoredPosition3D = AlternativeLayoutConstraints.AnchoredPosition;
        rect.localScale = AlternativeLayoutConstraints.Scale;
        rect.localRotation = Quaternion.Euler(AlternativeLayoutConstraints.Rotation);
        rect.anchorMin = AlternativeLayoutConstraints.AnchorMin;
        rect.anchorMax = AlternativeLayoutConstraints.AnchorMax;
        rect.pivot = AlternativeLayoutConstraints.Pivot;
        rect.offsetMin = AlternativeLayoutConstraints.OffsetMin;
        rect.offsetMax = AlternativeLayoutConstraints.OffsetMax;
        rect.anchoredPosition = AlternativeLayoutConstraints.AnchoredPosition.ToVector2();
        
        if (layout == null) { return; }
        
        layout.minWidth = AlternativeLayoutConstraints.MinWidth;
        layout.minHeight = AlternativeLayoutConstraints.MinHeight;
        layout.preferredWidth = AlternativeLayoutConstraints.PreferredWidth;
        layout.preferredHeight = AlternativeLayoutConstraints.PrefferedHeight;
        layout.flexibleWidth = AlternativeLayoutConstraints.FlexibleWidth;
        layout.flexibleHeight = AlternativeLayoutConstraints.FlexibleHeight;
    }
}
