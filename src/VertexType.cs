using UnityEngine;

public enum VertexType {

    /// <summary>
    /// Listed from deepest to highest, so the numeric value rises with elevation.
    /// </summary>
    DeepOcean,
    Ocean,
    Coast,
    Beach,
    Grass,
    Hill,
    Mountian,
    Peak

}
