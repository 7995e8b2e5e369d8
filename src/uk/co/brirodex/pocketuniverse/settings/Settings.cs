/*
 * Ten setting identifiers, valued MusicVolume (0) through PlanetSize (9); inserting a member
 * renumbers the later ones.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.settings
{
    public enum Settings
    {
        MusicVolume,
        SFXVolume,
        GraphicsQuality,
        Vibration,
        DrawGrid,
        DrawTrails,
        Heat,
        Labels,
        Sensitivity,
        PlanetSize
    }
}
