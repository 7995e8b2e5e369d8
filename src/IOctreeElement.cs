/*
 * Implementers expose only a read-only Vector3 Position for lookup by location.
 */
using UnityEngine;

public interface IOctreeElement {

    Vector3 Position { get; }
}
