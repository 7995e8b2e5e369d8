namespace LibNoise
{
    /// <summary>
    /// Specifies the quality of coherent-noise that a module is to generate.
    /// </summary>
    public enum QualityMode {
        /// <summary>
        /// Generate low-quality coherent-noise.  Low quality noise is generated very quickly
        /// </summary>
        Low    = 0,
        /// <summary>
        /// Explicit numbers keep each value fixed even if members are reordered.
        /// </summary>
        Medium = 1,
        High   = 2
    }

}
