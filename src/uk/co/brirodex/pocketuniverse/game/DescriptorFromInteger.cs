/*
 * Pairs a descriptive word with an inclusive numeric range and reports whether a value falls
 * inside it. The body type and subtype arguments that IDescriptor passes in are ignored.
 */
using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class DescriptorFromInteger : IDescriptor
    {
        public string Word { get; set; }
        public float Lower;
        public float Upper;

        public DescriptorFromInteger(string word, float lower, float upper)
        {
            Word = word;
            Lower = lower;
            Upper = upper;
        }

        /// <summary>
        /// Both bounds are inclusive: with Lower 0 and Upper 10, the values 0 and 10 both apply and
        /// 10.01 does not.
        /// </summary>
        public bool AppliesToInput(float value, SimpleBody.BodyType type, SimpleBody.BodySubType subType)
        {
            if (value >= Lower && value <= Upper)
            {
                return true;
            }

            return false;
        }
    }
}
