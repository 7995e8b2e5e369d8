/*
 * An integer spinner within inclusive limits whose step grows with the value's magnitude, shown
 * with a prefix and suffix.
 */
using UnityEngine;
using UnityEngine.UI;

namespace uk.co.brirodex.pocketuniverse
{
    public class IntegerSpinner : Spinner<int>
    {
        public Text ValueText;
        public string Prefix = string.Empty;
        public string Suffix = string.Empty;
        public int DefaultValue;
        public int UpperLimit = 100;
        public int LowerLimit = 0;
        public int Step = 1;

        protected override int GetInitialValue()
        {
            return DefaultValue;
        }

        protected override bool IsValidValue(int value)
        {
            return value <= UpperLimit && value >= LowerLimit;
        }

        protected override void OnValueChange(int value)
        {
            CalculateStep(0);
            ValueText.text = Prefix + value + Suffix;
            // Each button greys out when its next step would cross a limit.
            MinusButton.interactable = (value - Step) >= LowerLimit;
            PlusButton.interactable = (value + Step) <= UpperLimit;
        }

        protected override void OnIncrement()
        {
            CalculateStep(Value >= 0 ? 0 : 1);
            // A step past a limit is rejected whole by the base setter, not clamped.
            Value += Step;
        }

        protected override void OnDecrement()
        {
            // Decrementing a positive value measures one less, so 100 steps by 5 to 95 rather than
            // by 50 to 50.
            CalculateStep(Value >= 0 ? -1 : 0);
            Value -= Step;
        }

        private void CalculateStep(int increment)
        {
            // Step is 5 × 10^(whole log10 - 1), at least 1: 250 gives 2.39 → 2 → 50, 1000 gives
            // 500, and 5 gives 0 → 0.5 truncated → 1.
            float exponent = (int)Mathf.Log10(Mathf.Abs(Value) + increment);
            Step = (int)Mathf.Max((int)Mathf.Pow(10, exponent - 1) * 5f, 1);
        }
    }
}
