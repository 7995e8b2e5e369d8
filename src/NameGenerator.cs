using UnityEngine;

/*
 * Random names for new bodies and new games, built from syllables with Unity's global random
 * sequence. Names hold only letters, digits, spaces and hyphens, so they can be used in file names.
 */

public static class NameGenerator
{
    private static readonly string[] FirstSyllables = { "Ka", "Zo", "Ve", "Mi", "Tor", "Lu", "Xe", "Pra", "Qui", "Bel", "Dra", "No", "Ari", "Cy", "Gal", "Sol" };
    private static readonly string[] MiddleSyllables = { "ri", "la", "to", "ne", "phy", "ma", "ru", "si", "ven", "do" };
    private static readonly string[] LastSyllables = { "on", "ia", "us", "ar", "is", "ea", "ox", "um", "ix", "ara" };

    /// <summary>
    /// Two or three syllables, half of the time followed by a catalogue number, e.g. "Zorion" or
    /// "Belus-42".
    /// </summary>
    public static string GeneratePlanetName()
    {
        string name = Word(Random.Range(0, 2) == 0);
        if (Random.Range(0, 2) == 0)
        {
            name += "-" + Random.Range(2, 100);
        }
        return name;
    }

    /// <summary>
    /// A three-syllable word and a second word, e.g. "Torneon Prime".
    /// </summary>
    public static string GenerateGalaxyName()
    {
        string[] suffixes = { "Major", "Minor", "Prime", "Nebula", "Cluster" };
        return Word(true) + " " + suffixes.Random();
    }

    private static string Word(bool withMiddle)
    {
        return FirstSyllables.Random() + (withMiddle ? MiddleSyllables.Random() : "") + LastSyllables.Random();
    }
}
