/*
 * Declares the enumerations for engine ignition and stroke, filter and sub-filter kinds, and the
 * polarity or firing edge of coils, injectors and inputs; all eight end with Unknown.
 */
using System.Windows.Forms;

namespace QUATETRA.Engine
{
    public enum EngineIgnitionTypes { Compression, Spark, Unknown };
    public enum EngineStrokeTypes { TwoStroke, FourStroke, Unknown };
    public enum FilterTypes { Adaptive, FIR, Fixed, Unknown };
    public enum IgnitionCoilFiringEdges { Negative, Positive, Unknown };
    public enum IgnitionCoilTypes { Bipolar, Unipolar, Unknown };
    public enum InjectorTypes { Bipolar, Unipolar, Unknown };
    public enum InputTypes { Bipolar, Unipolar, Unknown };
    public enum SubFilterTypes { BandPass, HighPass, LowPass, Notch, Unknown };
}
