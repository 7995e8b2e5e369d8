/*
 * A component that writes a journal entry for the SimpleBody on its game object and remembers
 * where that entry sits. Index starts at -1, so the first CreateEntry appends; later calls pass
 * the stored Index and overwrite the same slot. Planets get a PlanetJournalEntry that carries sea
 * level and atmosphere thickness from their appearance controller. All other types get a plain
 * JournalEntry.
 */
using UnityEngine;
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources;
using Random = System.Random;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class JournalEntryHandler : MonoBehaviour
    {
        public bool Created;
        public int Index;
        public SimpleBody Body;

        void Awake()
        {
            if (Body == null)
            {
                this.Body = gameObject.GetComponent<SimpleBody>();
            }
            Index = -1;
        }

        public virtual void CreateEntry()
        {
            if (Body == null)
            {
                this.Body = gameObject.GetComponent<SimpleBody>();
            }
            
            JournalController journal = Bootstrap.GetInstance().Game.Journal;
            AppearanceController appearanceController = Body.AppearanceController;
            switch (Body.Type)
            {
                case SimpleBody.BodyType.Planet:
                    // A Planet body must have a PlanetAppearanceController, or this cast throws.
                    Index = journal.AddEntry(new PlanetJournalEntry(((PlanetAppearanceController) appearanceController).SeaLevel,((PlanetAppearanceController) appearanceController).AtmosphereThickness, Body, Body.Name, Body.Type, Body.SubType, Body.Mass, Body.Temperature, 0), this.Index);
                    break;
                default:
                    Index = journal.AddEntry(new JournalEntry(Body, Body.Name, Body.Type, Body.SubType, Body.Mass, Body.Temperature, 0), this.Index);
                    break;
            }
        }
    }
}
