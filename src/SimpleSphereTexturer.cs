using UnityEngine;

public class SimpleSphereTexturer : SphereMeshTexturer {

    public SimpleSphereTexturer(SphereMesh sphere) : base (sphere) {
    }

    // For the simple sphere, the texture is just a rectangle, so figuring out 
    // the appropriate cartesian coord just needs converting
    public override Vector3 GetCartesianCoordinate(int index, int x, int y) {

        Vector3 polarCoord = new Vector3((float)x / textures[index].width * 360f,
                                         ((float)y / textures[index].height- 0.5f)  * 180f,
                                         0.5f);


        // Radius 0.5 matches the mesh radius. The angle order and units follow the
        // SphericalToCartesianCoords extension.
        Vector3 cartesianCoord = polarCoord.SphericalToCartesianCoords();

        return cartesianCoord;
    }
}
