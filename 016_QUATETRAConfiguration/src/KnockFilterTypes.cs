namespace QUATETRA.Configuration
{
    /// <summary>
    /// Knock filter types
    /// </summary>
    public enum KnockFilterTypes
    {
        /// <summary>
        /// Adaptive window
        /// </summary>
        AdaptiveWindow = 0,
        /// <summary>
        /// Fixed window
        /// </summary>
        FixedWindow = 1,
        /// <summary>
        /// Unknown knock filter type
        /// </summary>
        Unknown = 2,
    }
}
