/*
 * A journal entry handler that records its body with the text in the Description field instead of
 * generated text. It appends the entry or replaces the entry at Index.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;
using uk.co.brirodex.pocketuniverse.resources;

namespace uk.co.brirodex.pocketuniverse.game.Journal
{
    public class SpecialJournalEntryHandler : JournalEntryHandler
    {
        public string Description;

        public override void CreateEntry()
        {
            if (Body == null)
            {
                this.Body = gameObject.GetComponent<SimpleBody>();
            }
            
            JournalController journal = Bootstrap.GetInstance().Game.Journal;
            AppearanceController appearanceController = Body.AppearanceController;

            // Collisions are recorded as 0. A null Description makes JournalEntry generate the
            // text instead. An Index of -1 appends, and any other Index overwrites that slot.
            Index = journal.AddEntry(new JournalEntry(Body, Body.Name, Body.Type, Body.SubType, Body.Mass, Body.Temperature, 0, Description), Index);
        }
    }
}
