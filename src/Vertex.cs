using UnityEngine;

/*
 * One vertex of a SphereMesh: its index in the sphere's vertex list, position, normal and texture coordinate.
 */

public class Vertex
{
    public SphereMesh Sphere;
    public int Index;
    public Vector3 Position;
    public Vector3 Normal;
    public Vector2 UV;

    public Vertex(SphereMesh sphere, int index)
    {
        Sphere = sphere;
        Index = index;
    }
}
