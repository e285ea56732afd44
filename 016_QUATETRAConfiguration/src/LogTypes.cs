namespace QUATETRA.Configuration
{
    /// <summary>
    /// Log types
    /// </summary>
    public enum LogTypes
    {
        /// <summary>
        /// Explicit values keep stored numbers stable if members are reordered.
        /// </summary>
        Parameter = 0,
        Trace = 1
    }
}
