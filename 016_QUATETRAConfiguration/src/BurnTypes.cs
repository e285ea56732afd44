namespace QUATETRA.Configuration
{
    /// <summary>
    /// Burn types
    /// </summary>
    public enum BurnTypes
    {
        /// <summary>
        /// Using a calculated value
        /// </summary>
        Calculated = 0,
        /// <summary>
        /// Using the cylinder 1 reference
        /// </summary>
        Cyl1Reference = 1,
        /// <summary>
        /// Using a reference value
        /// </summary>
        Reference = 2,
        /// <summary>
        /// Using a user provided value
        /// </summary>
        Value = 3,
        /// <summary>
        /// Unknown burn type
        /// </summary>
        Unknown = 4

    }
}
