/*
 * Abstract component whose subclasses each build and return one body texture from their own
 * fields.
 */
using System;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.graphicassetcreator {
    [Serializable]
    public abstract class BodyTextureSettings : MonoBehaviour {

        public abstract Texture2D Generate();

    }
}
