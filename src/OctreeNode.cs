using UnityEngine;

/// <summary>
/// A node in an octree. Represents a region within the octree and contains OctreeNodeData that can be optionally allocated.
/// </summary>
public class OctreeNode<T> where T : OctreeNodeData, new()
{
    /// <summary>
    /// A reference to the octree
    /// </summary>
    private Octree<T> octree;

    /// <summary>
    /// The parent node
    /// </summary>
    private OctreeNode<T> parent;

    /// <summary>
    /// An array containing the child nodes
    /// </summary>
    private OctreeNode<T>[] children;

    /// <summary>
    /// The region of space that the node covers
    /// </summary>
    private OctreeRegion region;

    /// <summary>
    /// The element data for the node
    /// </summary>
    private T data;

    public OctreeNode(Octree<T> octree)
    {
        this.octree = octree;
        data = new T();
    }

    public OctreeNode<T> Parent
    {
        get { return parent; }
    }
  
    public OctreeNode<T>[] Children
    {
        get { return children; }
    }

    public OctreeRegion Region
    {
        get { return region; }
    }

    public T Data
    {
        get { return data; }
    }

    /// <summary>
    /// Initializes the node before use
    /// </summary>
    /// <param name="parent">The node's new parent, or null if the node is the root node</param>
    /// <param name="region">The region of space that the region covers</param>
    public void Initialize(OctreeNode<T> parent, OctreeRegion region)
    {
        this.parent = parent;
        this.region = region;
        // Pooled nodes keep their old data object, so it must be reset on reuse.
        data.Clear();
    }

    /// <summary>
    /// Recursivley clears the node and all its children, freeing up all allocated nodes back into the pool ready for reuse.
    /// </summary>
    public void Clear()
    {
        if (children != null)
        {
            // Children are cleared depth first before being returned, so a pooled node never still
            // holds a subtree.
            foreach (OctreeNode<T> child in children)
            {
                child.Clear();
                // The list is unbounded, so repeated Subdivide and Clear cycles can only grow the
                // pool and never shrink it.
                octree.Pool.Add(child);
            }
        }

        parent = null;
        children = null;
        data.Clear();
    }

    /// <summary>
    /// Subdivides the node into 8 child nodes, taken from the octree's nodes pool
    /// </summary>
    public void Subdivide()
    {
        children = new OctreeNode<T>[8];
        for (int i = 0; i < children.Length; i++)
        {
            // An empty pool does not fail; a fresh node is created instead and later joins the
            // pool when it is cleared.
            if (octree.Pool.Count == 0)
                children[i] = new OctreeNode<T>(octree);
            else
            {
                children[i] = octree.Pool[0];
                // RemoveAt(0) shifts the whole list, so each take costs time in proportion to the
                // pool size.
                octree.Pool.RemoveAt(0);
            }
        }

        // Children 0 to 3 cover the lower half in y and 4 to 7 the upper half, and each half walks
        // its four x/z quadrants in the same order.
        children[0].Initialize(this, new OctreeRegion(region.Corner1,region.Center));
        children[1].Initialize(this, new OctreeRegion(new Vector3(region.Center.x, region.Corner1.y, region.Corner1.z), new Vector3(region.Corner2.x, region.Center.y, region.Center.z)));
        children[2].Initialize(this, new OctreeRegion(new Vector3(region.Center.x, region.Corner1.y, region.Center.z), new Vector3(region.Corner2.x,region.Center.y,region.Corner2.z)));
        children[3].Initialize(this, new OctreeRegion(new Vector3(region.Corner1.x, region.Corner1.y, region.Center.z), new Vector3(region.Center.x, region.Center.y, region.Corner2.z)));

        children[4].Initialize(this, new OctreeRegion(new Vector3(region.Corner1.x, region.Center.y, region.Corner1.z), new Vector3(region.Center.x, region.Corner2.y, region.Center.z)));
        children[5].Initialize(this, new OctreeRegion(new Vector3(region.Center.x, region.Center.y, region.Corner1.z), new Vector3(region.Corner2.x, region.Corner2.y, region.Center.z)));
        children[6].Initialize(this, new OctreeRegion(new Vector3(region.Center.x, region.Center.y, region.Center.z), new Vector3(region.Corner2.x, region.Corner2.y, region.Corner2.z)));
        children[7].Initialize(this, new OctreeRegion(new Vector3(region.Corner1.x, region.Center.y, region.Center.z), new Vector3(region.Center.x, region.Corner2.y, region.Corner2.z)));
 
    }

    /// <summary>
    /// Registers an element, recursively dividing octree nodes if needed
    /// </summary>
    /// <param name="element">The element to register. The element's position will be checked agains the region of all child nodes.</param>
    /// <param name="recursionLevel">A cutoff for limiting recursion. The recursion will not proceed below this level.</param>
    /// <returns>True if the element was successfully registered, otherwise false.</returns>
    public bool RegisterElement(IOctreeElement element, int recursionLevel)
    {
        // if this node doesn't contain the element, return false
        if (recursionLevel <= 0 || !region.Contains(element.Position))
            return false;

        // keep a reference to any element previously at this position
        IOctreeElement previous = data.Element;

        // add the new elmenet (will clear the previous element)
        data.RegisterElement(element);

        // if we only have 1 element now, or no level is left below to split into, return: the
        // node's data already holds every element registered here
        if (data.Count == 1 || recursionLevel == 1)
            return true;

        // otherwise clear the element ref for this node
        data.Element = null;

        // if necessary subdivide into child nodes
        if (children == null)
            Subdivide();

        // register new element with all child nodes
        bool hasRegisteredNew = false;

        // if we have no previous element we don't need to register it again, so flag it
        bool hasRegisteredPrevious = (previous == null);

        // register with each child
        foreach (OctreeNode<T> child in children)
        {
            // re-register any previous element
            if (previous != null)
                hasRegisteredPrevious = hasRegisteredPrevious || child.RegisterElement(previous, recursionLevel - 1);

            // register the new element
            hasRegisteredNew = hasRegisteredNew || child.RegisterElement(element, recursionLevel - 1);

            // Once both elements have found a child, the loop stops so that neither is placed into
            // more than one overlapping child. Points on a shared boundary go to the first child
            // in array order.
            if (hasRegisteredNew && hasRegisteredPrevious)
                break;

        }
        // The result reports only the new element; the previous one was already inside this
        // node's region, which the children cover.
        return hasRegisteredNew;
    }

}
