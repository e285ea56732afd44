namespace QUATETRA.Configuration
{
    /// <summary>
    /// Polytropic sources
    /// </summary>
    public enum PolytropicSources
    {
        /// <summary>
        /// Calculated using an algorithm
        /// </summary>
        Calculated = 0,
        /// <summary>
        /// Using a fixed value provided
        /// </summary>
        Fixed = 1
    }
}
