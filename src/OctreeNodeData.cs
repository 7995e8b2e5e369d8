/// <summary>
/// A data class that stores element information for an OctreeNode. This class should be derived from to facilitate
/// your particular octree configuration. For example, if you had an octree containing world objects, your IOctreeNodeData
/// derived class might just hold a reference to an object at this location. If you had an octree representing a game world grid, 
/// you might want to store an element count, a color etc.
/// </summary>
public abstract class OctreeNodeData
{
    public OctreeNodeData()
    {
     
    }
    /// <summary>
    /// Counts registrations since the last Clear. The node's own split logic relies on the count
    /// reaching exactly 1 for the first element.
    /// </summary>
    public int Count { get; set; }

    public IOctreeElement Element { get; set; }

    public abstract void OnClear();
    public abstract void OnElementRegistered(IOctreeElement element);

    public void Clear()
    {
        Count = 0;
        Element = null;
        // The base fields are reset before the hook runs, so an override sees Count at 0 and
        // Element null.
        OnClear();
    }

    public void RegisterElement(IOctreeElement element)
    {
        Count++;
        // Only the latest element is kept; earlier ones are overwritten, and Count alone records
        // that more than one arrived.
        Element = element;
        OnElementRegistered(element);
    }

}
