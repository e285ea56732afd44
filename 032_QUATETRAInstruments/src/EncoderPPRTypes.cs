/*
 * Lists the encoder settings with fixed values 0 to 2, Unknown last.
 */
using System.Windows.Forms;

namespace QUATETRA.Instruments
{
    public enum EncoderPPRTypes
    {
        OnePer360 = 0,
        OnePer720 = 1,
        Unknown = 2
    }
}
