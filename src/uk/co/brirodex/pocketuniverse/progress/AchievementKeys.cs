/*
 * Ten achievement identifiers, valued 0 to 9 in declaration order.
 */
namespace uk.co.brirodex.pocketuniverse.progress
{
    public enum AchievementKeys
    {
        PlaceStar, CrashMeteors, MoonToGasGiant, LavaAndIce, DevelopLife, KillLifeViaMeteor, KillLifeViaCold, KillLifeViaHeat, MoveFarAway, CreateSol
    }
}
