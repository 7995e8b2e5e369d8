/*
 * Holds the ordered list of journal entries and counts the game's bodies by type. Handlers call
 * AddEntry with -1 to append, or with a stored index to overwrite that slot, and keep the returned
 * position for later updates. The list is created in Awake, so AddEntry works only after Awake has
 * run.
 */
using System.Collections.Generic;
using uk.co.brirodex.pocketuniverse.game.bodies;
using UnityEngine;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class JournalController : MonoBehaviour
    {
        public List<JournalEntry> Entries;

        void Awake()
        {
            Entries = new List<JournalEntry>();
        }

        /// <summary>
        /// Returns the entry's new position: with three existing entries, index -1 appends and
        /// returns 3. Any other index must be in range, or RemoveAt throws. IndexOf matches by
        /// reference, because JournalEntry does not override Equals.
        /// </summary>
        public int AddEntry(JournalEntry entry, int index)
        {
            if (index == -1)
            {
                Entries.Add(entry);
            }
            else
            {
                // replace entry
                Entries.RemoveAt(index);
                Entries.Insert(index, entry);
            }

            return Entries.IndexOf(entry);
        }

        public int[] CountBodies()
        {
            // The slots are Star, GasGiant, Planet, Moon, Meteor and Other, in that order, and
            // JournalView.Populate reads them by these positions. Body types outside these six are
            // not counted.
            int[] counts = new int[6];
            
            foreach (var body in Bootstrap.GetInstance().Game.Bodies)
            {
                switch (body.Type)
                {
                        case SimpleBody.BodyType.Star:
                            counts[0]++;
                            break;
                        case SimpleBody.BodyType.GasGiant:
                            counts[1]++;
                            break;
                        case SimpleBody.BodyType.Planet:
                            counts[2]++;
                            break;
                        case SimpleBody.BodyType.Moon:
                            counts[3]++;
                            break;
                        case SimpleBody.BodyType.Meteor:
                            counts[4]++;
                            break;
                        case SimpleBody.BodyType.Other:
                            counts[5]++;
                            break;
                }
            }
            
            return counts;
        }
    }
}
