using QUATETRA.Calculations;
using QUATETRA.Engine;
namespace Calculations.FFTKnock
{
    /// <summary>
    /// Per-cycle step that reports the summed energy of the second frequency band from the
    /// "KnockEnergy" calculation, or zero when that band is disabled.
    /// </summary>
    public partial class CFFTKnockEnergyBin2 : CCalculation
    {
        // Its fields, constructor and Pre/Calculate/Post steps repeat those in CFFTKnockEnergyBin2.cs
        // and are kept there once.
    }
}
