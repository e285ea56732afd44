namespace QUATETRA.Configuration
{
    /// <summary>
    /// Files to convert types
    /// </summary>
    public enum FilesToConvertTypes
    {
        /// <summary>
        /// All files
        /// </summary>
        All = 0,
        /// <summary>
        /// No files
        /// </summary>
        None = 1
    }
}
