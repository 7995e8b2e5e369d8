/*
 * Inspector-assigned mesh references, grouped on one component with no logic.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.resources
{
    public class MeshesContainer : MonoBehaviour
    {
        public Mesh Cube;
        public Mesh CubeSphere;
        public Mesh SimpleSphere;
        public Mesh Quad;
    }
}
