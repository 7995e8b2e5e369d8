/*
 * Watches its RectTransform every frame. When the width, the height or the direct child count
 * differs from the recorded values, it records the new values, recollects every MultiLayoutChild
 * below it and has each one pick its layout. It then marks the layout for rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public class MultiLayoutParent : MonoBehaviour
{
    private List<MultiLayoutChild> children;
    private RectTransform rect;

    private Rect lastKnownSize;
    private int childCount;

    private bool initialized = false;

    public Rect Size
    {
        get { return lastKnownSize; }
    }

    void Awake()
    {
        Init();
    }

    void Update()
    {
        // Only direct children are counted, so changes deeper in the hierarchy are not detected
        // here.
        if (lastKnownSize.width != rect.rect.width ||
            lastKnownSize.height != rect.rect.height ||
            childCount != this.transform.childCount)
        {
            OnLayoutChange();
        }
    }

    public void Init()
    {   
        rect = GetComponent<RectTransform>();

        if (children == null)
        {
            children = new List<MultiLayoutChild>();
        }
        children.Clear();
        AddChildren(transform);
        initialized = true;
    }

    private void AddChildren(Transform transform)
    {
        var multiChild = (MultiLayoutChild)null;
        foreach (Transform childTransform in transform)
        {
            multiChild = childTransform.GetComponent<MultiLayoutChild>();
            if (multiChild != null)
            {
                multiChild.Parent = this;
                children.Add(multiChild);         
            }
            // Recursion reaches every descendant, including the children of a MultiLayoutChild.
            AddChildren(childTransform);
        }
    }

    public void OnLayoutChange()
    {
        Init();
        
        // The size must be recorded before the children run, because they compare their thresholds
        // against Size.
        lastKnownSize = rect.rect;
        childCount = this.transform.childCount;
        children.Clear();
        AddChildren(this.transform);
        foreach (var child in children)
        {
            child.OnLayoutChange();
        }

        LayoutRebuilder.MarkLayoutForRebuild(rect);
    }
}
