/*
 * Identifiers for unlockable bodies and powers, valued 0 to 34 in declaration order, so inserting
 * a member shifts every later value.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.progress
{
    public enum UnlockableKey
    {
        IceMeteor,
        RockMeteor,
        Moon,
        RockyPlanet,
        DesertPlanet,
        TerraPlanet,
        SwampPlanet,
        TundraPlanet,
        OceanPlanet,
        AlienPlanet,
        LavaPlanet,
        IcePlanet,
        GasGiant,
        YellowStar,
        BlueGiant,
        RedGiant,
        WhiteDwarf,
        Star,
        /// <summary>
        /// None has the value 18, not 0, so the default value 0 is IceMeteor rather than None.
        /// </summary>
        None,
        Mercury,
        Venus,
        Earth,
        OurMoon,
        Mars,
        Jupiter,
        Saturn,
        Uranus,
        Neptune,
        Pluto,
        BlackHole,
        Satellite1,
        Wormhole,
        HeatLaserPower,
        ColdLaserPower,
        AsteroidToolPower
    }
}
