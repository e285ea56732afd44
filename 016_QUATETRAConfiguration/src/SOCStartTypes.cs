namespace QUATETRA.Configuration
{
    /// <summary>
    /// Start of combustion types
    /// </summary>
    public enum SOCStartTypes
    {
        /// <summary>
        /// Use cylinder 1 reference
        /// </summary>
        Cyl1Reference = 0,
        /// <summary>
        /// Use a reference value
        /// </summary>
        Reference = 1,
        /// <summary>
        /// Use a value provided by the user
        /// </summary>
        Value = 2
    }
}
