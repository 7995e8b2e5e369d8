/*
 * Pairs a descriptive word with one LifeStage and matches only when a given stage is exactly equal
 * to it. Unlike the range-based descriptors, it does not implement IDescriptor.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class DescriptorFromType
    {
        public string Word { get; set; }

        public LifeStage Stage;

        public DescriptorFromType(string word, LifeStage stage)
        {
            this.Word = word;
            this.Stage = stage;
        }

        public bool AppliesToType(LifeStage stage)
        {
            if (Stage == stage)
            {
                return true;
            }
            return false;
        }
        
    }
}
