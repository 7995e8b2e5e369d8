/*
 * Seven stages, valued SingleCell (0) through Extinct (6), so comparing the integers follows
 * declaration order.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game.bodies
{
    public enum LifeStage
    {
        SingleCell,
        MultiCell,
        Animals,
        EarlySentientLife,
        MidSentientLife,
        LateSentientLife,
        Extinct
    }

}
