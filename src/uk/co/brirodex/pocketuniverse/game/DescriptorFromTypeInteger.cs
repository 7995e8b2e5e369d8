using uk.co.brirodex.pocketuniverse.game.bodies;

namespace uk.co.brirodex.pocketuniverse.game
{
    public class DescriptorFromTypeInteger : IDescriptor
    {
        public string Word { get; set; }

        public SimpleBody.BodyType Type;
        public SimpleBody.BodySubType SubType;
        public float Lower;
        public float Upper;

        public DescriptorFromTypeInteger(string word, SimpleBody.BodyType type, SimpleBody.BodySubType subType, float lower, float upper)
        {
            Word = word;
            Type = type;
            SubType = subType;
            Lower = lower;
            Upper = upper;
        }

        /// <summary>
        /// Applies only when the value is within the inclusive range and the type matches exactly;
        /// a SubType of None accepts every subtype.
        /// </summary>
        public bool AppliesToInput(float value, SimpleBody.BodyType type, SimpleBody.BodySubType subType)
        {
            if (value >= Lower && value <= Upper && Type == type)
            {
                if (SubType == subType || SubType == SimpleBody.BodySubType.None)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
