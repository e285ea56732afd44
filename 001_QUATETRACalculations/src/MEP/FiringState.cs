/*
 * Declares five firing states, with Unknown beside the extended, normal and transitioning ones.
 */
using QUATETRA.Engine;
using QUATETRA.Configuration;
using QUATETRA.Wiring;


namespace QUATETRA.Calculations.MEP
{
    public enum FiringState
    {
        ExtendedFired,
        ExtendedNonfired,
        Normal,
        Transitioning,
        Unknown
    }
}
