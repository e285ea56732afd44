using System.Windows.Forms;

namespace QUATETRA.Instruments
{
    /// <summary>
    /// Values are fixed by number; changing them alters how existing Type values map to kinds.
    /// Unknown is last at 8.
    /// </summary>
    public enum InstrumentTypes
    {
        // do not insert or remove values from this enum
        AbsoluteGenericTransducer = 0,
        AbsolutePressureTransducer = 1,
        ChargeAmplifier = 2,
        Encoder = 3,
        LinearAmplifier = 4,
        NegativeSensitivityTransducer = 5,
        RelativeGenericTransducer = 6,
        RelativePressureTransducer = 7,
        Unknown = 8
    }
}
