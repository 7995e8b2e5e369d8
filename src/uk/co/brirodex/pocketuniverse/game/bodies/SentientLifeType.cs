/*
 * Five kinds with None as 0, so the default value means None.
 */
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public enum SentientLifeType
    {
        None,
        Human,
        Rock,
        Bird,
        Alien,
    }
}
