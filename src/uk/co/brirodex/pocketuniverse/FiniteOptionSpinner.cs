/*
 * Steps through a fixed Options array with wraparound and feeds the chosen entry into the base
 * Value.
 */
namespace uk.co.brirodex.pocketuniverse
{
    public abstract class FiniteOptionSpinner<T> : Spinner<T>
    {
        public T[] Options;
        public int DefaultIndex;

        private int index;

        /// <summary>
        /// Wraps at both ends: with three options, 2 + 1 becomes 0 and 0 - 1 becomes 2. A single
        /// option wraps to itself, so nothing changes.
        /// </summary>
        private void SetIndex(int index)
        {
            if (index >= Options.Length)
            {
                index = 0;
            }
            if (index < 0)
            {
                index = Options.Length - 1;
            }
            if (index != this.index)
            {
                this.index = index;
                Value = Options[this.index];
            }
        }

        protected override T GetInitialValue()
        {
            // DefaultIndex must fall inside Options; it is not wrapped.
            this.index = DefaultIndex;
            return Options[index];
        }

        protected override bool IsValidValue(T value)
        {
            foreach (T option in Options)
            {
                if (option.Equals(value))
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnIncrement()
        {
            SetIndex(index + 1);
        }

        protected override void OnDecrement()
        {
            SetIndex(index - 1);
        }
    }
}
