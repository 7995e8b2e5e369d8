using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class responsible for managing a pool of nodes and the tree itself. 
/// </summary>
/// <typeparam name="T">The type of nodes that are stored in the tree. Type T must implement the OctreeNodeData interface so it can be allocated and cleared correctly.</typeparam>
public class Octree<T> where T : OctreeNodeData, new()
{
    /// <summary>
    /// The default recursion cutoff when registering a new element
    /// </summary>
    public const int RecursionCutoff = 10;

    /// <summary>
    /// Free nodes waiting to be handed out by Subdivide and returned by Clear; it may grow past the
    /// constructor's size because Clear adds back nodes that Subdivide created when the pool ran
    /// out.
    /// </summary>
    private List<OctreeNode<T>> pool;

    /// <summary>
    /// The root node of the octree
    /// </summary>
    private OctreeNode<T> root;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="poolSize">The size of the node pool. This should be larger than the maximum total nodes that you think will be required at any one time.</param>
    public Octree(int poolSize)
    {
        pool = new List<OctreeNode<T>>();
        for (int i = 0; i < poolSize; i++)
            pool.Add(new OctreeNode<T>(this));

        // The root is not taken from the pool, so a tree built with poolSize 0 still has a usable
        // root.
        root = new OctreeNode<T>(this);
    }

    public List<OctreeNode<T>> Pool
    {
        get{ return pool; }
    }

    public OctreeNode<T> Root
    {
        get { return root; }
    }

    /// <summary>
    /// Resets the tree by discarding all child nodes, moving them back into the pool ready for reuse
    /// </summary>
    public void Clear()
    {
        Root.Clear();
    }

    /// <summary>
    /// Initializes the root node so that it covers the specified region
    /// </summary>
    /// <param name="region">An OctreeRegion defining the space that the root node covers</param>
    public void SetRegion(OctreeRegion region)
    {
        // Passing a null parent marks this node as the root. Call this before RegisterElement,
        // because the default region has both corners at the origin.
        Root.Initialize(null, region);
    }

    /// <summary>
    /// Registers a new element to the tree. The tree must first be initialized with a call to SetRegion before paerforming this operation.
    /// </summary>
    /// <param name="element">The element to be registered</param>
    public void RegisterElement(IOctreeElement element)
    {
        // Elements outside the root region are silently ignored because the node returns false,
        // and that result is dropped here.
        Root.RegisterElement(element, RecursionCutoff);
    }
}
