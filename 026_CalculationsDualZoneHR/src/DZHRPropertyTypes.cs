namespace Calculations.DualZoneHR
{
    /// <summary>
    /// Different types of property values
    /// </summary>
    public enum DZHRPropertyTypes
    {
        /// <summary>
        /// The member order matches the order of the "Type" list entries in the property classes.
        /// </summary>
        FixedValue,
        AverageRange,
        AverageFullCycle
    }
}
