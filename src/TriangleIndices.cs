/*
 * One triangle of a SphereMesh, as three indices into the sphere's vertex list.
 */

public class TriangleIndices
{
    public int v1;
    public int v2;
    public int v3;

    public TriangleIndices(SphereMesh sphere, int v1, int v2, int v3)
    {
        this.v1 = v1;
        this.v2 = v2;
        this.v3 = v3;
    }
}
