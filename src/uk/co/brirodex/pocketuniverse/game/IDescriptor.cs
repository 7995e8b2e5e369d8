/*
 * An implementer holds a settable Word and decides whether it applies to a given value, body type
 * and subtype.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game
{
    public interface IDescriptor
    {
        string Word { get; set;}
        bool AppliesToInput(float value, SimpleBody.BodyType type, SimpleBody.BodySubType subType);
    }
}
