namespace QUATETRA.Configuration
{
    /// <summary>
    /// Threshold methods
    /// </summary>
    public enum ThresholdMethods
    {
        /// <summary>
        /// Percentage
        /// </summary>
        Percentage = 0,
        /// <summary>
        /// User units
        /// </summary>
        UserUnits = 1,
        /// <summary>
        /// Volts
        /// </summary>
        Volts = 2,
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 3
    }
}
