using UnityEngine;

/*
 * One vertex of a SphereMesh: position, normal and texture coordinate.
 */

public class Vertex
{
    public Vector3 Position;
    public Vector3 Normal;
    public Vector2 UV;

    public Vertex(SphereMesh sphere, int index)
    {
    }
}
