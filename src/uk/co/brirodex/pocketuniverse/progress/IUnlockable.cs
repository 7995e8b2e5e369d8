/*
 * An implementer exposes a key, a PlayerPrefsKey string, a settable lock flag and a hint.
 */
using System;

namespace uk.co.brirodex.pocketuniverse.progress
{
    public interface IUnlockable
    {
        object Key { get; }
        String PlayerPrefsKey { get; }
        Boolean IsLocked { get; set; }
        String Hint { get; }
    }
}
