namespace QUATETRA.Configuration
{
    /// <summary>
    /// Trigger types
    /// </summary>
    public enum TriggerTypes
    {
        /// <summary>
        /// Inside window
        /// </summary>
        InsideWindow = 0,
        /// <summary>
        /// Lower threshold
        /// </summary>
        LowerThreshold = 1,
        /// <summary>
        /// Outside window
        /// </summary>
        OutsideWindow = 2,
        /// <summary>
        /// Upper threshold
        /// </summary>
        UpperThreshold = 3
    }
}
