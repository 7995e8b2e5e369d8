using UnityEngine;

/// <summary>
/// A struct representing a region defined by two corners in 3D space
/// </summary>
public struct OctreeRegion
{
    /// <summary>
    /// The top-left-back corner of the region
    /// </summary>
    private Vector3 corner1;

    /// <summary>
    /// The bottom-right-front corner of the region
    /// </summary>
    private Vector3 corner2;

    /// <summary>
    /// The center point of the region
    /// </summary>
    private Vector3 center;

    /// <summary>
    /// The side length of the region (assumes it is a cube, but the corners can be rectangular so sideLength = corner2.x - corner1.x)
    /// </summary>
    private float sideLength;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="corner1">The top-left-back corner of the region</param>
    /// <param name="corner2">The bottom-right-front corner of the region</param>
    public OctreeRegion(Vector3 corner1, Vector3 corner2)
    {
        this.corner1 = corner1;
        this.corner2 = corner2;
        // Midpoint of the two corners. For example, corners (0,0,0) and (8,4,2) give the center
        // (4,2,1).
        center = (corner1 + corner2) * 0.5f;
        // Only the x extent is used, so a region of (0,0,0) to (8,4,2) reports a side length of 8.
        sideLength = corner2.x - corner1.x;
    }

    public Vector3 Corner1
    {
        get { return corner1; }
    }

    public Vector3 Corner2
    {
        get { return corner2; }
    }

    public Vector3 Center
    {
        get { return center; }
    }

    public float SideLength
    {
        get { return sideLength; }
    }

    /// <summary>
    /// Checks to see if a position is within the region
    /// </summary>
    /// <param name="point">The position to test</param>
    /// <returns>True if the position is within the region, otherwise false</returns>
    public bool Contains(Vector3 point)
    {
        // Bounds are inclusive on both sides. Corner1 must be the minimum on every axis, or no
        // point can match.
        return
            point.x >= corner1.x && point.x <= corner2.x && 
            point.y >= corner1.y && point.y <= corner2.y &&
            point.z >= corner1.z && point.z <= corner2.z;
    }

}
