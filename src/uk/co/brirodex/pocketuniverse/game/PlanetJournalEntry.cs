/*
 * A journal entry for planets that also records sea level and atmosphere level. These are assigned
 * after the base constructor has already built the description, so description generation cannot
 * see them.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class PlanetJournalEntry : JournalEntry
    {
        public PlanetJournalEntry(float seaLevel, float atmosphereLevel, SimpleBody body, string name, SimpleBody.BodyType type, SimpleBody.BodySubType subType, float mass, float averageTemperature, int collisions) : base(body, name, type, subType, mass, averageTemperature, collisions)
        {
            SeaLevel = seaLevel;
            AtmosphereLevel = atmosphereLevel;
        }
    }
}
