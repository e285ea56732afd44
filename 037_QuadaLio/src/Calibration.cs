/*
 * Calibrates and checks the analog input channels of Phoenix and Falcon units. It drives an
 * external voltage source through set points, averages ADC readings at each one and fits a
 * straight line of measured against applied volts. RunPhoenix and RunFalcon run the flow:
 * CheckForValidSettings, enabling the source, reading the stored gain and offset (and reading them
 * again after preparation), then for each selected channel and range a sampling pass,
 * UpdateCalCoeff, an optional CheckLinearization sweep and VerifyCalibration. UpdateCalCoeff turns
 * the CurveFit result into a new gain and a type-specific offset and writes them to the device.
 * The static FullScaleVoltages table is indexed by range throughout, CalibratorVoltage mirrors the
 * current set point for simulated reads, and hardware errors put the source in standby before the
 * run returns false.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.NI4882;
using ProductionTestControlsLib;

namespace QuadaLio
{
    /// <summary>
    /// Calibrates and verifies the analog input channels
    /// </summary>
    public class Calibration
    {
        /// <summary>
        /// Fit statistics that CoefficientCorrelation fills after CurveFit has solved for the
        /// coefficients. A new instance starts with every field at zero, and a failed CurveFit
        /// leaves the instance untouched.
        /// </summary>
        public struct regrStats
        {
            /// <summary>
            /// Computed as sqrt(1 - Syx²/yStdDev²). It is forced to 0 when that ratio exceeds 1,
            /// and it is negated only for an order-2 fit whose Sxy product is negative.
            /// </summary>
            public double r;               /// Regression coefficient
            /// <summary>
            /// The square of r, so any sign that r carried is lost here.
            /// </summary>
            public double r2;              /// Regression coefficient squared
            /// <summary>
            /// Square root of the summed squared residuals divided by numPts - (order + 1). With 11
            /// points and a straight line that divisor is 9.
            /// </summary>
            public double Syx;             /// Standard deviation of estimated y given a value of x or residual error
            /// <summary>
            /// Sample standard deviation with an n-1 divisor. A single point gives 0, and a 0 here
            /// also zeroes r, r2 and Syx.
            /// </summary>
            public double yStdDev;         /// Standard deviation of yValues
            /// <summary>
            /// Holds the signed residual y - calcY of the last point whose magnitude beat the
            /// stored magnitude by more than 0.001, so it keeps the sign of a large residual.
            /// </summary>
            public double maxEquError;     /// Maximum allowable error when verifing equation
        } /*regrStats*/

        /// <summary>
        /// The results of running verification
        /// </summary>
        public struct VerifyResults
        {
            /// <summary>The maximum error threshold observed</summary>
            public double MaxErrThreshold;
            /// <summary>The maximum error percentage percent</summary>
            public double MaxErrPercentage;
            /// <summary>The target volts or expected voltage</summary>
            public double TargetVolts;
            /// <summary>The actual measured volts</summary>
            public double ActualVolts;
        }

        /// <summary>
        /// The diagnostic values
        /// </summary>
        public struct VoltageSourceDiagnostics
        {
            /// <summary>The calibrator output</summary>
            public double Vcalibrator;
            /// <summary>The phoenix internal voltage sense</summary>
            public double Vphoenix;
        }

        /// <summary>
        /// Selects the set-point pattern and the offset conversion. ePhoenixAM moves the two end
        /// calibration points inward and uses the 221-point linearization sweep. The other two
        /// types use the plain grid, the 191-point sweep and their own offset formulas in
        /// UpdateCalCoeff.
        /// </summary>
        public enum eCalType
        {
            /// <summary>
            /// Default type of UpdateCalCoeff and the only type that RunPhoenix passes anywhere.
            /// </summary>
            ePhoenixAM,
            /// <summary>
            /// Chosen by RunFalcon when Args.bFalconMain is set. Its intercept is converted by
            /// GetFalconOffsetAdjustment.
            /// </summary>
            eFalconMain,
            /// <summary>
            /// Chosen by RunFalcon otherwise, and passed by RunFalcon to CheckLinearization for
            /// both Falcon types. Its intercept is converted by GetLeiaOffsetAdjustment.
            /// </summary>
            eFalconLeia
        }

        /// <summary>
        /// ReadADCSamples takes this many readings per set point. Their average feeds the fit and
        /// the verification, and the raw readings are appended to the diagnostic rows.
        /// </summary>
        private const int NUMBER_OF_SAMPLES_TO_AVERAGE = 32;         /* Number of samples to take at each test voltage */
        /// <summary>
        /// Eleven points make GetCalculationSetPoint step in tenths of the span from -FSV to +FSV.
        /// This value also sizes the point dimension of calSamples, of the verification flags and
        /// of the diagnostics matrix.
        /// </summary>
        private const int NUMBER_OF_POINTS_TO_SAMPLE = 11;           /* Number of voltage points to sample        */
        /// <summary>
        /// With 221 points, the AM sweep from -1.1*FSV to +1.1*FSV steps by 2.2*FSV/220 = 0.01*FSV,
        /// which is 0.1 V on the 10 V range.
        /// </summary>
        private const int AM_LINEARIZATION_POINTS_TO_SAMPLE = 221;     /* Number of voltages points to sample       */
        /// <summary>
        /// With 191 points, the other sweep steps by 2.2*FSV/190, about 0.1158 V on the 10 V range.
        /// </summary>
        private const int C3_LINEARIZATION_POINTS_TO_SAMPLE = 191;     /* Number of voltages points to sample       */
        /// <summary>
        /// Order 1 is a straight-line fit, so fit coefficient arrays hold two entries: [0] is the
        /// intercept and [1] is the slope. The same value + 1 sizes the gain/offset dimension of
        /// the coefficient arrays.
        /// </summary>
        private const int POLYNOMIAL_ORDER_TO_SOLVE = 1;
        /// <summary>
        /// Caps the fit order. CurveFit's matrix is (MAX + 1) by (MAX + 2), which is 7 by 8, and
        /// that is why RowSwap and RowMult walk 8 columns.
        /// </summary>
        private const int MAX_POLYNOMIAL_ORDER = 6;
        /// <summary>
        /// SolveSystemOfEquations treats a best pivot no larger than this as a singular column and
        /// returns false.
        /// </summary>
        private const double EPSILON = 0.00000000000000000001;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="pParent">The Parent window</param>
        public Calibration(ProductionTestForm pParent)
        {
            // Stores the form whose CalibrationInterface, VoltageSourceInterface, Invoke and
            // ReportProgressItem every hardware, dialog and progress call in this class goes
            // through.
            MyParent = pParent;
        }

        /// <summary>Utility</summary>
        /// <param name="strProgress">The status information </param>
        /// <param name="strStatus">The status</param>
        /// <param name="PercentProgress">Percentage complte</param>
        /// <remarks>
        /// Update the user on the progress
        /// </remarks>
        private void UpdateProgress(string strProgress, string strStatus, int PercentProgress, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            // ReportProgressItem takes progress text, status, diagnostic, verification and
            // linearization columns, then a percentage and a level. This is the only wrapper that
            // forwards a caller-supplied percentage.
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, PercentProgress, Level);
        }

        /// <summary>Utility</summary>
        /// <param name="strProgress">The status information </param>
        /// <param name="strStatus">The status</param>
        /// <remarks>
        /// Update the user on the progress
        /// </remarks>
        private void UpdateProgress(string strProgress, string strStatus, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            // Same call as the overload above, with -1 in the percentage slot and empty
            // diagnostic, verification and linearization text.
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, string.Empty, string.Empty, -1, Level);
        }

        /// <summary>Utility</summary>
        /// <param name="strProgress">The status information </param>
        /// <remarks>
        /// Update the user on the progress
        /// </remarks>
        private void UpdateProgress(string strProgress, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            // Progress text and level only; the status and the other columns are left empty.
            MyParent.ReportProgressItem(strProgress, string.Empty, string.Empty, string.Empty, string.Empty, -1, Level);
        }

        /// <summary>Utility</summary>
        /// <param name="strProgress">The status information </param>
        /// <param name="strStatus">The status</param>
        /// <remarks>
        /// Update the user on the progress
        /// </remarks>
        private void UpdateProgress(string strProgress, string strStatus, string strVerify, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            // Fills the fourth slot. RunPhoenix and RunFalcon use it for the comma-separated
            // result row of each channel and range.
            MyParent.ReportProgressItem(strProgress, strStatus, string.Empty, strVerify, string.Empty, -1, Level);
        }

        /// <summary>
        /// Utility
        /// </summary>
        /// <param name="strDiagnostic">Report back diagnostic information</param>
        /// <remarks>
        /// Update Diagnostic tag
        /// </remarks>
        private void UpdateDiagnostic(string strDiagnostic)
        {
            // Writes only the third slot, at INFORMATIONAL level. VerifyCalibration, RunPhoenix,
            // RunFalcon and LogVoltageSourceDiagnostics put their comma-separated rows here.
            MyParent.ReportProgressItem(string.Empty, string.Empty, strDiagnostic, string.Empty, string.Empty, -1, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
        }

        /// <summary>
        /// Writes only the fifth slot, at INFORMATIONAL level, so the CheckLinearization rows stay
        /// apart from the diagnostic rows.
        /// </summary>
        private void UpdateLinearization(string strLinearization)
        {
            MyParent.ReportProgressItem(string.Empty, string.Empty, string.Empty, string.Empty, strLinearization, -1, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
        }

        /// <summary>
        /// Shows a message box on the form's thread, as every dialog of the run must be: under Mono a
        /// dialog run from the BackgroundWorker makes that thread dispatch the main window's messages
        /// too (paint, close), and the two threads then block each other on the display connection.
        /// </summary>
        private DialogResult ShowMessage(string strText, string strCaption, MessageBoxButtons Buttons, MessageBoxIcon Icon)
        {
            // Invoke runs MessageBox.Show on the form's thread and blocks this worker thread until
            // the box closes. The returned object is then unboxed to a DialogResult.
            return (DialogResult)MyParent.Invoke(new Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>(MessageBox.Show), strText, strCaption, Buttons, Icon);
        }


        /// <summary>Utility</summary>
        /// <param name="OldGain">The old gain</param>
        /// <param name="CalSlope">The new slope</param>
        /// <remarks>
        /// A new voltage Gain is calculated by taking the slope of calculated voltage over the
        /// requested voltage and multiplying that by the old Gain coefficient.
        /// </remarks>
        private static double AdjustGain(double OldGain, double CalSlope)
        {
            // Divides the old gain by the magnitude of the fitted slope. For a channel reading 2%
            // high the slope is 1.02, so a gain of 1.0 becomes about 0.9804. The absolute value
            // keeps the result's sign equal to the old gain's sign.
            return Math.Abs(1.0 / CalSlope) * OldGain;
        }

        /// <summary>Utility</summary>
        /// <param name="CalOffset">The calibration offset</param>
        /// <param name="FullScaleVoltage">The full scale Voltage</param>
        /// <remarks>
        /// The new Offset coefficient is calculated with the following formula:
        /// Offset = ((65536 * CalOffset) / (2 * FSV)).
        /// Where CalOffset is the voltage offset and FSV is the full scale voltage.
        /// </remarks>
        private static double GetPhoenixAMOffsetAdjustment(double CalOffset, double FullScaleVoltage)
        {
            // Converts a volt offset into counts on a 65536-count scale spanning 2*FSV. An
            // intercept of 0.001 V on the 10 V range gives 65536*0.001/20 = 3.2768. The sign
            // follows the intercept, and UpdateCalCoeff adds the result to the stored offset.
            return (65536 * CalOffset) / (2 * FullScaleVoltage);
        }

        /// <summary>Utility</summary>
        /// <param name="CalOffset">The calibration offset</param>
        /// <param name="FullScaleVoltage">The full scale Voltage</param>
        /// <remarks>
        /// The new Offset for falcon leia is determined by the 
        /// Offset = ((-32768 * CalOffset) /  EngineeringUnitsConverter)
        /// where CalOffset = the difference
        /// </remarks>
        private static double GetLeiaOffsetAdjustment(double CalOffset, int FullScaleVoltage)
        {
            // Stays 0 for a full-scale value without a case, such as 2 or 50. The stored offset is
            // then left as it was.
            double dOffset = 0.0;
            // Scales the intercept by 32768 before the per-range divisor. For example, 0.002 V
            // gives 65.536.
            double dOffsetAdjustment = (32768 * CalOffset);


            // Each divisor is 1.1 times the full-scale volts, and the result is negated, so a
            // positive intercept lowers the stored offset. On the 10 V range, 0.002 V gives
            // -65.536/11, about -5.958.
            switch (FullScaleVoltage)
            {
                case 1:
                    dOffset = -dOffsetAdjustment / 1.1;
                    break;
                case 5:
                    dOffset = -dOffsetAdjustment / 5.5;
                    break;
                case 10:
                    dOffset = -dOffsetAdjustment / 11.0;
                    break;
                default:
                    break;
            }
            return dOffset;
        }

        /// <summary>Utility</summary>
        /// <param name="CalOffset">The calibration offset</param>
        /// <remarks>
        /// The new Offset coefficient is calculated with the following formula:
        /// Offset = ((65535 * CalOffset) / EngineeringUnitsConverter) + eliminationConstant
        /// Where CalOffset is the voltage offset and teh engineering units converter
        /// is 20 and the elimination constant is 8
        /// </remarks>
        private static int GetFalconOffsetAdjustment(double CalOffset)
        {
            double dOffset;

            // Scales the intercept over a fixed 20 V span. For example, 0.01 V gives 65535*0.01/20
            // = 32.7675.
            dOffset = (65535 * CalOffset) / 20;

            // The int cast truncates toward zero, and then 8 is added away from zero. So 32.7675
            // becomes 40 and -32.7675 becomes -40. An intercept of exactly 0 takes the positive
            // branch and gives 8.
            if (dOffset < 0.0)
            {
                return ((int)dOffset) - 8;
            }

            return ((int)dOffset) + 8;
        }

        /// <summary>Utility</summary>
        /// <param name="Arg">The double variable to take the absolute value of</param>
        /// <remarks>
        /// Absolute value of a double
        /// </remarks>
        private static double fabs(double Arg)
        {
            // Negative values flip sign. Zero, positive values and NaN come back unchanged,
            // because NaN < 0.0 is false.
            if (Arg < 0.0)
            {
                return Arg * -1.0; // abs
            }

            return Arg;
        }

        /// <summary>Utility</summary>
        /// <param name="row1">The row to be copied to</param>
        /// <param name="row2">The row to be copied from</param>
        /// <param name="matrix">The matrix to have the rows copied</param>
        /// <remarks>
        /// Copy one matrix row to another
        /// </remarks>
        private static void RowSwap(int row1, int row2, double[,] matrix)
        {
            double temp;

            // Eight columns is the full width of the (MAX_POLYNOMIAL_ORDER + 2)-column matrix that
            // CurveFit allocates. The two rows are exchanged entirely, right-hand side included.
            for (int i = 0; i < 8; i++)
            {
                temp = matrix[row1, i];
                matrix[row1, i] = matrix[row2, i];
                matrix[row2, i] = temp;
            }
        }

        /// <summary>Utility</summary>
        /// <param name="row">The row to be scaled</param>
        /// <param name="multiplier">The value to scale the row by</param>
        /// <param name="matrix">The matrix to have the rows copied</param>
        /// <remarks>
        /// Row Multiplication
        /// </remarks>
        private static void RowMult(int row, double multiplier, double[,] matrix)
        {
            // Scales all eight columns. In CurveFit's matrix the columns past order + 1 hold
            // zeros, so only the used coefficients and the right-hand side change.
            for (int i = 0; i < 8; i++)
            {
                matrix[row, i] *= multiplier;
            }

        }

        /// <summary>Utility</summary>
        /// <param name="order">The power</param>
        /// <param name="x">The base</param>
        /// <param name="coeff">Array holding the polynomial coefficients, and also the results</param>
        /// <remarks>
        /// Calculate a the value of a polynomial function
        /// </remarks>
        private static double CalcAPoly(int order, double x, double[] coeff)
        {
            double rtn;

            // Evaluates c0 + c1*x + ... + c_order*x^order. For order 1 with coeff {3, 2} and x =
            // 1.5 this gives 6. coeff must hold at least order + 1 entries.
            rtn = coeff[0];

            for (int i = 1; i <= order; i++)
            {
                rtn += coeff[i] * Math.Pow(x, i);
            }

            return rtn;
        }

        /// <summary>Utility</summary>
        /// <param name="order">The power</param>
        /// <param name="matrix">The matrix which holds all of the data</param>
        /// <remarks>
        /// Solve a matrix by Gauss-Jordan Elimination
        /// </remarks>
        private static bool SolveSystemOfEquations(int order, double[,] matrix)
        {
            int i, j, k;
            int pivotRow = 0;
            double pivotVal;

            // Gauss-Jordan elimination on an augmented matrix with order + 1 rows. For each column
            // j, the row at or below the diagonal with the largest absolute value becomes the
            // pivot, which keeps the multipliers at magnitude 1 or less.
            for (j = 0; j < order + 1; j++)
            {
                // Starts below any absolute value, so the first row examined always becomes the
                // candidate.
                pivotVal = -1.0;

                for (i = j; i < order + 1; i++)
                {
                    if (pivotVal < fabs(matrix[i, j]))
                    {
                        pivotRow = i;
                        pivotVal = fabs(matrix[i, j]);
                    }
                }

                // A best pivot of at most 1e-20 means the column is effectively zero, for example
                // when every x is identical. The caller then gets false, with the matrix only
                // partly reduced.
                if (pivotVal <= EPSILON)
                {
                    return false;
                }

                // Moves the pivot onto the diagonal. Rows above j are never candidates, because
                // the search starts at row j.
                if (pivotRow != j)
                {
                    RowSwap(pivotRow, j, matrix);
                }

                // Clears column j in every other row, above and below the pivot. After the last
                // column the left block is diagonal, so no back substitution is needed.
                for (i = 0; i <= order; i++)
                {
                    if (i != j)
                    {
                        double multiplier = (-1.0 * matrix[i, j]) / matrix[j, j];

                        // Entries before column j are already zero in the pivot row, so updating
                        // from j through the right-hand side column (order + 1) is enough.
                        for (k = j; k < order + 2; k++)
                        {
                            matrix[i, k] += multiplier * matrix[j, k];
                        }
                    }
                }

                // Make the value along the diagonal equal to 1
                RowMult(j, 1.0 / matrix[j, j], matrix);
            }

            // On success, row i has 1 in column i and the solved coefficient i in column order +
            // 1, which CurveFit copies out.
            return true;
        }

        /// <summary>Utility</summary>
        /// <param name="numPts">The number of points to calculate correlation with</param>
        /// <param name="order">The desired order of accuracy</param>
        /// <param name="x">The incremented x</param>
        /// <param name="y">The set of real points</param>
        /// <param name="coeff">Array holding the polynomial coefficients, and also the results</param>
        /// <param name="regrInfo">Points to a structure which will hold the statistical data that is calculated</param>
        /// <remarks>
        /// Calculate the coefficient of correlation of a function to a set of points
        /// </remarks>
        private static void CoefficientCorrelation(int numPts, int order, double[] x, double[] y, double[] coeff,
                                         ref regrStats regrInfo)
        {
            int i;
            double calcY, sumDeltaY, sumCalcY, sumY, sumDeltaX, sumX;
            double Sxx, Sxy;

            // All accumulators start at zero. Below, Sxx holds the sample standard deviation of x
            // rather than a sum of squares.
            Sxx = Sxy = sumDeltaY = sumDeltaX = 0.0;
            sumX = sumY = 0.0;
            regrInfo.r = regrInfo.r2 = 0.0;

            // First pass: totals for the means of x and y.
            for (i = 0; i < numPts; i++)
            {
                sumY += y[i];
                sumX += x[i];
            }

            // Second pass: squared deviations from the means. For y = 1, 3, 5 the mean is 3 and
            // the deviations sum to 8.
            for (i = 0; i < numPts; i++)
            {
                sumDeltaY += Math.Pow(y[i] - sumY / numPts, 2);
                sumDeltaX += Math.Pow(x[i] - sumX / numPts, 2);
            }

            // Uses an n-1 divisor, and a single point gives 0 instead of dividing by zero.
            // Continuing the example, yStdDev = sqrt(8/2) = 2.
            regrInfo.yStdDev = (numPts == 1 ? 0.0 : Math.Pow(sumDeltaY / (numPts - 1), 1.0 / 2.0));
            Sxx = (numPts == 1 ? 0.0 : Math.Pow(sumDeltaX / (numPts - 1), 1.0 / 2.0));
            // From here sumDeltaY is reused as the sum of squared residuals against the fitted
            // polynomial, and maxEquError restarts at 0.
            sumDeltaY = regrInfo.maxEquError = 0.0;

            for (i = 0; i < numPts; i++)
            {
                calcY = CalcAPoly(order, x[i], coeff);

                // A residual replaces maxEquError only when its magnitude beats the stored one by
                // more than 0.001.
                if (fabs(y[i] - calcY) > 0.001 + fabs(regrInfo.maxEquError))
                {
                    regrInfo.maxEquError = y[i] - calcY;
                }

                sumDeltaY += Math.Pow(y[i] - calcY, 2);
            }

            // The statistics need more points than coefficients and some spread in y; otherwise r,
            // r2 and Syx are all set to 0. With 11 points and order 1 the count test is 11 > 2.
            if ((numPts > (order + 1)) && (regrInfo.yStdDev > 0.0))
            {
                // Standard error of the estimate, with numPts - (order + 1) degrees of freedom.
                sumCalcY = Math.Pow(sumDeltaY / ((double)(numPts) - (double)(order + 1)), 1.0 / 2.0);

                // When the residual spread exceeds the spread of y, r is clamped to 0 instead of
                // taking the square root of a negative number.
                if ((Math.Pow(sumCalcY, 2) / Math.Pow(regrInfo.yStdDev, 2)) > 1.0)
                {
                    regrInfo.r = 0.0;
                }
                else
                {
                    // A perfect fit gives sumCalcY = 0 and so r = 1.
                    regrInfo.r = Math.Pow(1.0 - Math.Pow(sumCalcY, 2) / Math.Pow(regrInfo.yStdDev, 2), 1.0 / 2.0);
                }

                // Reads coeff[1], so the fit must have at least order 1. The sign of the product
                // only matters for the order-2 check below.
                Sxy = (coeff[1] * Sxx / regrInfo.yStdDev);

                if ((Sxy < 0.0) && (order == 2))
                {
                    regrInfo.r = -regrInfo.r;
                }

                regrInfo.r2 = Math.Pow(regrInfo.r, 2.0);
                regrInfo.Syx = sumCalcY;
            }
            else
            {
                regrInfo.r = regrInfo.r2 = regrInfo.Syx = 0.0;
            }
        }

        /// <summary>Utility</summary>
        /// <param name="numPts">The number of points to calculate correlation with</param>
        /// <param name="order">The desired order of accuracy</param>
        /// <param name="x">The set of real points</param>
        /// <param name="y">The set of calculated points</param>
        /// <param name="coeff">Array holding the polynomial coefficients, and also the results</param>
        /// <param name="regrInfo">Points to a structure which will hold the statistical data that is calculated</param>
        /// <remarks>
        /// Calculate the least squared fitting to a function to a set of points
        /// </remarks>
        private static bool CurveFit(int numPts, int order, double[] x, double[] y,
                                     double[] coeff, ref regrStats regrInfo)
        {
            int i, j, k;
            // Augmented normal-equation matrix sized for the largest allowed order. Rows and
            // columns beyond the chosen order stay zero.
            double[,] matrix = new double[MAX_POLYNOMIAL_ORDER + 1, MAX_POLYNOMIAL_ORDER + 2];
            // sums[k] will hold the sum of x^k for k up to 2*order; sums[0] is the point count.
            double[] sums = new double[(MAX_POLYNOMIAL_ORDER * 2) + 1];
            // resX[j] will hold the sum of y·x^j, the right-hand side of normal equation j.
            double[] resX = new double[MAX_POLYNOMIAL_ORDER + 1];

            // An order above numPts - 1 is lowered so the system stays determined; two points
            // allow at most a line. The change is local, and coeff still needs order + 1 slots for
            // the order the caller passed.
            if (order > numPts - 1)
            {
                order = numPts - 1;
            }

            // Orders above 6 do not fit the fixed matrix, so the fit is refused without touching
            // coeff.
            if (order > MAX_POLYNOMIAL_ORDER)
            {
                return false;
            }

            for (i = 0; i <= order; i++)
            {
                resX[i] = 0;
            }

            for (i = 0; i <= (order * 2); i++)
            {
                sums[i] = 0;
            }

            // The sum of x^0 over n points is n.
            sums[0] = numPts;

            // Get the sums of the variable parts of the system to be solved
            for (i = 0; i < numPts; i++)
            {
                // Accumulates all the normal-equation totals in a single pass over the points.
                resX[0] += y[i];

                for (j = 1; j <= order; j++)
                {
                    resX[j] += y[i] * Math.Pow(x[i], j);
                }

                for (j = 1; j <= (order * 2); j++)
                {
                    sums[j] += Math.Pow(x[i], j);
                }
            }

            // Builds row j as [sum x^j ... sum x^(j+order) | sum y·x^j]. For x = -1, 0, 1 and y =
            // 1, 3, 5 at order 1 this gives [3, 0 | 9] and [0, 2 | 4], which solve to intercept 3
            // and slope 2.
            for (j = 0; j <= order; j++)
            {
                for (k = 0; k < order + 1; k++)
                {
                    matrix[j, k] = sums[k + j];
                }

                // After the inner loop k equals order + 1, so the right-hand side lands in the
                // column just past the coefficients.
                matrix[j, k] = resX[j];
            }

            // On a singular system coeff and regrInfo are left untouched.
            if (!SolveSystemOfEquations(order, matrix))
            {
                return false;
            }

            // Take the values of matrix column 'order+1' and put them in coeff
            for (j = 0; j < order + 1; j++)
            {
                coeff[j] = matrix[j, order + 1];
            }

            // Runs only after coeff has been filled, because the residuals are evaluated with the
            // fitted coefficients.
            CoefficientCorrelation(numPts, order, x, y, coeff, ref regrInfo);

            return true;
        }

        /// <summary>Utility</summary>
        /// <param name="Range">The range index</param>
        /// <param name="Point">The point index</param>
        /// <param name="CalType">Whether it is AM or C3</param>
        /// <remarks>
        /// Calculate the voltage by extrapolating the full scale voltage value.
        /// </remarks>
        private static double GetCalculationSetPoint(int Range, int Point, eCalType CalType)
        {
            // Starts at -FSV. For Point 1 to 10 it adds Point/10 of the 2*FSV span, giving 11 even
            // points from -FSV to +FSV; on the 10 V range these are -10, -8, ... 10.
            double calculationSetPoint = FullScaleVoltages[Range] * -1;

            if (Point > 0)
            {
                // (Point - 1.0 + 1.0) equals Point, so the added step is Point * 0.2 * FSV.
                calculationSetPoint += ((double)(Point - 1.0 + 1.0) / 10.0) * 2 * FullScaleVoltages[Range];
            }

            // For ePhoenixAM the two end points move inward by FSV/20. On the 1 V range point 0
            // becomes -0.95 and point 10 becomes 0.95, and the inner points keep the plain grid.
            if (CalType == eCalType.ePhoenixAM)
            {
                if (Point == 0)
                {
                    calculationSetPoint += (FullScaleVoltages[Range] / 5.0) / 4.0;
                }
                else if (Point == NUMBER_OF_POINTS_TO_SAMPLE - 1)
                {
                    calculationSetPoint -= (FullScaleVoltages[Range] / 5.0) / 4.0;
                }
            }

            // Callers round this to two decimals, both for the voltage sent to the source and for
            // the x values UpdateCalCoeff fits, so the two match.
            return calculationSetPoint;
        }

        /// <summary>Utility</summary>
        /// <param name="Range">The range index</param>
        /// <param name="Point">The point index</param>
        /// <param name="CalType">Whether it is AM or C3</param>
        /// <remarks>
        /// Calculate the voltage by extrapolating the full scale voltage value.
        /// </remarks>
        private static double GetLinearizationSetPoint(int Range, int Point, eCalType CalType)
        {
            double calculationSetPoint;
            double power;

            // Both branches sweep upward from -1.1*FSV in equal steps; they differ only in point
            // count, 221 for ePhoenixAM and 191 otherwise.
            if (CalType == eCalType.ePhoenixAM)
            {
                calculationSetPoint = FullScaleVoltages[Range] * -1.1;
                // On the 1 V range the step is 2.2/220 = 0.01 V, so point 1 is -1.09 and point 110
                // is 0.
                power = (2.2 * (double)FullScaleVoltages[Range]) / (double)(AM_LINEARIZATION_POINTS_TO_SAMPLE - 1);

                // The last index is set by flipping the start value rather than by adding steps,
                // so the top point is the exact mirror of the bottom one.
                if (Point == AM_LINEARIZATION_POINTS_TO_SAMPLE - 1)
                {
                    calculationSetPoint *= -1.0;
                }
                else if (Point > 0)
                {
                    calculationSetPoint += Point * power;
                }
            }
            else
            {
                calculationSetPoint = FullScaleVoltages[Range] * -1.1;
                // On the 10 V range the step is 22/190, about 0.1158 V. CheckLinearization rounds
                // each point to two decimals.
                power = (2.2 * (double)FullScaleVoltages[Range]) / (double)(C3_LINEARIZATION_POINTS_TO_SAMPLE - 1);

                if (Point == C3_LINEARIZATION_POINTS_TO_SAMPLE - 1)
                {
                    // As in the AM branch, the top point mirrors the start, for example +11 V on
                    // the 10 V range.
                    calculationSetPoint *= -1.0;
                }
                else if (Point > 0)
                {
                    calculationSetPoint += Point * power;
                }
            }

            return calculationSetPoint;
        }

        /// <summary>Utility</summary>
        /// <param name="Range">The range index</param>
        /// <param name="Point">The point index</param>
        /// <remarks>
        /// Calculate the voltage by extrapolating the full scale voltage value.
        /// </remarks>
        private static double GetVerificationSetPoint(int Range, int Point)
        {
            // Same 11-point grid as GetCalculationSetPoint gives the non-AM types, with no inward
            // shift of the end points. On the 5 V range this is -5, -4, ... 5.
            double calculationSetPoint = FullScaleVoltages[Range] * -1;

            if (Point > 0)
            {
                calculationSetPoint += ((double)(Point - 1.0 + 1.0) / 10.0) * 2 * FullScaleVoltages[Range];
            }

            return calculationSetPoint;
        }

        /// <summary>
        /// Generates the x & y arrays with an y intercept and a coefficient of correlation
        /// </summary>
        /// <param name="NumberOfPoints">Number of points to generate</param>
        /// <param name="Range">The range index 0 - 5</param>
        /// <param name="Slope">The slope to generate</param>
        /// <param name="Offset">The y intercept to generate</param>
        /// <param name="x">The set of x values which have a 1:1 coefficient of correlation</param>
        /// <param name="y">The set of y values which have the generated slope & y intercept</param>
        private static void GenerateUnitTestXandYArrays(int NumberOfPoints, int Range, double Slope, double Offset, double[] x, double[] y)
        {
            // x comes from the ePhoenixAM calibration grid, end points inset, and y lies exactly
            // on Slope*x + Offset. Both arrays must hold NumberOfPoints entries.
            for (int index = 0; index < NumberOfPoints; index++)
            {
                x[index] = GetCalculationSetPoint(Range, index, eCalType.ePhoenixAM);
                y[index] = Slope * x[index] + Offset;
            }
        }

        /// <summary>
        /// Unit test of the curve fitting.
        /// </summary>
        /// <returns>
        /// true when one or more fitted coefficients differ from the generated
        /// slope and intercept, otherwise false.
        /// </returns>
        public static bool UnitTest()
        {
            int i;
            double j, k;

            // Uses the same sizes as a real calibration: 11 points and a two-entry coefficient
            // array.
            double[] x = new double[NUMBER_OF_POINTS_TO_SAMPLE];
            double[] y = new double[NUMBER_OF_POINTS_TO_SAMPLE];
            double[] coeff = new double[POLYNOMIAL_ORDER_TO_SOLVE + 1];
            regrStats regrInfo = new regrStats();
            // Counts the fits whose rounded intercept or slope differs from the generated values.
            int incorrect = 0;

            // Try Ranges
            for (i = 0; i < FullScaleVoltages.Length; i++)
            {
                // Try slopes from 1 TO 5
                for (j = 1; j < 5; j++)
                {
                    // Try y-intercepts from 1 to 5
                    for (k = 1; k < 5; k++)
                    {
                        // Covers every range and the integer slopes and intercepts 1 to 4 (j and k
                        // stop below 5), 5 × 4 × 4 = 80 fits in all.
                        GenerateUnitTestXandYArrays(NUMBER_OF_POINTS_TO_SAMPLE, i, j, k, x, y);

                        // The data lie exactly on a line, so the intercept and slope should come
                        // back as k and j apart from round-off.
                        CurveFit(NUMBER_OF_POINTS_TO_SAMPLE, POLYNOMIAL_ORDER_TO_SOLVE, x, y, coeff, ref regrInfo);

                        // Rounding to two decimals absorbs round-off from the elimination before
                        // the exact comparison with j and k.
                        coeff[0] = Math.Round(coeff[0], 2);
                        coeff[1] = Math.Round(coeff[1], 2);

                        if (k != coeff[0] || j != coeff[1])
                        {
                            incorrect += 1;
                        }
                    }
                }
            }

            if (incorrect != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Read back the calibration coefficients
        /// </summary>
        /// <param name="Args">The arguments passed in from the user</param>
        /// <param name="Coefficients">The gain and offset pairs for all 5 ranges</param>
        /// <returns>true when all requested coefficients were read</returns>
        private bool ReadCalibrationCoefficients(CALIBRATE_RUN_ARG Args, float[, ,] Coefficients)
        {
            // Walks the five ranges by index. A range is selected when Args asks for ALL, or when
            // the enum's integer value equals that range's volts.
            for (int rangeIndex = 0; rangeIndex < FullScaleVoltages.Length; rangeIndex++)
            {
                if ((eCAL_RANGE.ALL != Args.CalibrateThisRange && FullScaleVoltages[rangeIndex] != (int)Args.CalibrateThisRange))
                {
                    continue;
                }
                // With ALL, the 50 V range is skipped unless bAllowFiftyVoltRangeCalibration is
                // set. Selecting the 50 V range alone is not affected by this test.
                if (eCAL_RANGE.ALL == Args.CalibrateThisRange && !(Args.bAllowFiftyVoltRangeCalibration) && FullScaleVoltages[rangeIndex] == 50)
                {
                    continue;
                }

                // Reads only the channels flagged in CalibrateThisChannelList, which must have at
                // least number_of_channels entries.
                for (int channel = 0; channel < ProductionTest.number_of_channels; channel++)
                {
                    if (Args.CalibrateThisChannelList[channel].Equals(false))
                    {
                        continue;
                    }

                    float fGain;
                    float fOffset;

                    // The gain goes to [channel, rangeIndex, 0] and the offset to [channel,
                    // rangeIndex, 1], the layout that UpdateCalCoeff reads and overwrites.
                    if (MyParent.CalibrationInterface.ReadCalibrationCoefficients
                        (channel, FullScaleVoltages[rangeIndex], out fGain, out fOffset))
                    {
                        Coefficients[channel, rangeIndex, 0] = fGain;
                        Coefficients[channel, rangeIndex, 1] = fOffset;
                        UpdateProgress(string.Format("Coefficients for Channel {0} Range {1} volts: [Gain {2} Offset {3}]",
                            channel + 1
                        , FullScaleVoltages[rangeIndex]
                        , fGain
                        , fOffset),
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                    }
                    else
                    {
                        UpdateProgress(string.Format("Failed to read coefficients for Channel {0} Range {1} volts: Error code: {2} Error Data: {3}",
                            channel + 1,
                            FullScaleVoltages[rangeIndex],
                            MyParent.CalibrationInterface.LastParseErrorCode,
                            MyParent.CalibrationInterface.LastParseErrorMessage),
                            "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                        // The first failed read ends the whole call, and later entries of
                        // Coefficients keep their earlier values. The callers then put the
                        // hardware in standby.
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>Utility</summary>
        /// <param name="SamplesToAverage">The ADC Samples array to be filled in</param>
        /// <remarks>
        /// Sample the input values and average the sum
        /// </remarks>
        private bool ReadADCSamples(int Channel, out double[] SamplesToAverage)
        {
            // Read 32 samples of the count values
            int channelArray = 0;
            // Buffer for one reading of every channel. Its 12 entries match the channel dimension
            // of the sample arrays in RunPhoenix and RunFalcon.
            double[] ADCSamples = new double[12];
            // Allocated on every call, so the caller gets exactly 32 slots. Slots not reached
            // before a failure stay 0.
            SamplesToAverage = new double[NUMBER_OF_SAMPLES_TO_AVERAGE];

            for (channelArray = 0; channelArray < NUMBER_OF_SAMPLES_TO_AVERAGE; channelArray++)
            {
                // Cleared before each read, so values from the previous reading cannot remain in
                // the buffer.
                for (int i = 0; i < 12; i++)
                {
                    ADCSamples[i] = 0;
                }

                // Without the hardware the calibrator voltage is used as the sample
                if (bSimulator)
                {
                    // In simulation every slot takes the current set point, so the average equals
                    // CalibratorVoltage and the verification error is zero.
                    SamplesToAverage[channelArray] = CalibratorVoltage * 1.0;
                }
                else
                {
                    // Waits 10 ms before each reading, so the 32 readings of one point take at
                    // least 320 ms.
                    System.Threading.Thread.Sleep(10);
                    bool error = true;

                    // Up to three attempts per reading; the first success ends the retries.
                    for (int iterations = 0; iterations < 3; iterations++)
                    {
                        if (MyParent.CalibrationInterface.ReadADCSamples(ref ADCSamples))
                        {
                            // A channel index past the returned buffer logs a warning and leaves
                            // that slot at 0, and the read still counts as successful.
                            if (Channel < ADCSamples.Length)
                            {
                                SamplesToAverage[channelArray] = ADCSamples[Channel];
                            }
                            else
                            {
                                UpdateProgress(
                                    string.Format("The number of ADC samples exceed the maximum number of channels {0}",
                                        ADCSamples.Length)
                                  , "Warning"
                                  , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                            }
                            error = false;
                            break;
                        }
                    }

                    // After three failed attempts the device's last parse error is reported and
                    // the call returns false. Every caller then puts the hardware in standby.
                    if (error)
                    {
                        UpdateProgress(
                            string.Format("Failed to read sample! : Error code: {0} Error Data : {1}"
                            , MyParent.CalibrationInterface.LastParseErrorCode
                            , MyParent.CalibrationInterface.LastParseErrorMessage)
                          , "Failed"
                          , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Logger function
        /// </summary>
        /// <remarks>
        /// Log the calibrator and measured voltages of every verified point to the diagnostic output.
        /// </remarks>
        private void LogVoltageSourceDiagnostics(CALIBRATE_RUN_ARG Args, VoltageSourceDiagnostics[, ,] Matrix)
        {
            // Emits a CSV block of calibrator set point against measured average for every
            // selected range, channel and point. It uses the same range and channel filter as
            // ReadCalibrationCoefficients.
            UpdateDiagnostic("--------------------------------------------------------------------------------------------------------------");
            UpdateDiagnostic(string.Format("Diagnostic data for voltage source {0}", MyParent.VoltageSourceInterface.Name));
            UpdateDiagnostic("range,channel,Vcalibrator,Vaverage");

            for (int rangeIndex = 0; rangeIndex < FullScaleVoltages.Length; rangeIndex++)
            {
                if ((eCAL_RANGE.ALL != Args.CalibrateThisRange && FullScaleVoltages[rangeIndex] != (int)Args.CalibrateThisRange))
                {
                    continue;
                }
                if (eCAL_RANGE.ALL == Args.CalibrateThisRange && !(Args.bAllowFiftyVoltRangeCalibration) && FullScaleVoltages[rangeIndex] == 50)
                {
                    continue;
                }

                for (int channelIndex = 0; channelIndex < ProductionTest.number_of_channels; channelIndex++)
                {
                    if (Args.CalibrateThisChannelList[channelIndex].Equals(false))
                    {
                        continue;
                    }

                    // Prints the entries that VerifyCalibration stored. Points it never reached
                    // keep their default of 0 for both values.
                    for (int testPointIndex = 0; testPointIndex < NUMBER_OF_POINTS_TO_SAMPLE; testPointIndex++)
                    {
                        UpdateDiagnostic(string.Format("{0},{1},{2},{3}",
                            FullScaleVoltages[rangeIndex],
                            channelIndex + 1,
                            Matrix[rangeIndex, channelIndex, testPointIndex].Vcalibrator,
                            Matrix[rangeIndex, channelIndex, testPointIndex].Vphoenix));
                    }
                }
            }
            UpdateDiagnostic("--------------------------------------------------------------------------------------------------------------");
        }

        /// <summary>Utility</summary>
        /// <remarks>
        /// Set the voltage source to zero volts and standby and disconnect the ADC channels from the front end
        /// </remarks>
        private void StandbyHardware()
        {
            // Drives the source to 0 V, then puts it in standby, then disconnects the ADC
            // channels. No result is checked, so all three steps are attempted.
            MyParent.VoltageSourceInterface.SetDCVoltage(0.0, 1000);
            MyParent.VoltageSourceInterface.SetCalibratorStandby();
            MyParent.CalibrationInterface.DisconnectAllADCChannelsFromFrontEnd();
        }

        /// <summary>Utility</summary>
        /// <remarks>
        /// Apply the new coefficients of the selected channels and ranges; nothing is applied when reverting
        /// </remarks>
        private bool ApplyCoefficients(bool bRevertAll, CALIBRATE_RUN_ARG Args)
        {
            bool rtn = true;

            // A revert writes nothing here. RunFalcon follows a revert with
            // UpdateCalibrationChanges(false); RunPhoenix does not.
            if (bRevertAll)
            {
                return rtn;
            }

            // One flag per entry of FullScaleVoltages, cleared again for each selected channel.
            bool[] bCalRangeArray = new bool[FullScaleVoltages.Length];

            // Stops at the first channel whose apply call fails and returns that false.
            for (int channelArray = 0; channelArray < ProductionTest.number_of_channels && rtn; channelArray++)
            {
                if (Args.CalibrateThisChannelList[channelArray].Equals(true))
                {
                    for (int rangeArray = 0; rangeArray < FullScaleVoltages.Length; rangeArray++)
                    {
                        bCalRangeArray[rangeArray] = false;
                    }

                    switch (Args.CalibrateThisRange)
                    {
                        case eCAL_RANGE.ALL:
                            for (int rangeArray = 0; rangeArray < FullScaleVoltages.Length; rangeArray++)
                            {
                                // ALL flags every range except the last one, 50 V, which needs
                                // bAllowFiftyVoltRangeCalibration.
                                if (rangeArray != FullScaleVoltages.Length - 1 || Args.bAllowFiftyVoltRangeCalibration)
                                {
                                    bCalRangeArray[rangeArray] = true;
                                }
                            }
                            break;

                        // Single-range choices map to indices 0 to 4 of FullScaleVoltages, which
                        // are 1, 2, 5, 10 and 50 V.
                        case eCAL_RANGE.ONE:
                            bCalRangeArray[0] = true;
                            break;

                        case eCAL_RANGE.TWO:
                            bCalRangeArray[1] = true;
                            break;

                        case eCAL_RANGE.FIVE:
                            bCalRangeArray[2] = true;
                            break;

                        case eCAL_RANGE.TEN:
                            bCalRangeArray[3] = true;
                            break;

                        case eCAL_RANGE.FIFTY:
                            bCalRangeArray[4] = true;
                            break;

                        // Any other value leaves every flag false, and the apply call still runs
                        // for the channel.
                        default:
                            break;
                    }

                    // Called once per selected channel, with that channel's range flags.
                    rtn = MyParent.CalibrationInterface.ApplyCalibrationCoefficients(channelArray, bCalRangeArray);
                }
            }
            return rtn;
        }

        /// <summary>Utility</summary>
        /// <remarks>
        /// Calculate and write the new gain and offset coefficients of a channel and range
        /// </remarks>
        /// <returns>
        /// false upon an error, a true is
        /// returned when the new gain and offset are generated.
        /// </returns>
        public bool UpdateCalCoeff(int channel, int range, ref float[, ,] coefficients, ref double[,] calSamples, eCalType CalType = eCalType.ePhoenixAM)
        {
            double[] calXVariables = new double[NUMBER_OF_POINTS_TO_SAMPLE];
            double[] calYVariables = new double[NUMBER_OF_POINTS_TO_SAMPLE];
            double[] calYIntercept = new double[POLYNOMIAL_ORDER_TO_SOLVE + 1];
            regrStats calInfo = new regrStats();
            double calSlope;
            double calOffset = 0;
            float fGain;
            float fOffset;
            float fUpdatedGain;
            float fUpdatedOffset;

            // Pairs each rounded set point (x) with this channel's averaged reading at that point
            // (y). calSamples must already hold all 11 readings, taken by the caller's sampling
            // pass or by a previous VerifyCalibration on the same grid.
            for (int channelArray = 0; channelArray < NUMBER_OF_POINTS_TO_SAMPLE; channelArray++)
            {
                calXVariables[channelArray] = Math.Round(GetCalculationSetPoint(range, channelArray, CalType), 2);
                calYVariables[channelArray] = calSamples[channelArray, channel];
            }

            // Fits measured volts against applied volts with a straight line: the slope is the
            // gain error and the intercept is the reading at 0 V.
            CurveFit(NUMBER_OF_POINTS_TO_SAMPLE, POLYNOMIAL_ORDER_TO_SOLVE, calXVariables, calYVariables, calYIntercept, ref calInfo);

            // For example, readings 1% high with a 0.005 V offset give slope 1.01 and intercept
            // 0.005.
            calOffset = calYIntercept[0];
            calSlope = calYIntercept[1];

            // Starts from the stored coefficients, or from the ones an earlier pass wrote into the
            // array, so each pass corrects what the previous one left.
            fGain = coefficients[channel, range, 0];
            fOffset = coefficients[channel, range, 1];

            // New gain = old gain / |slope|. In the example above, a gain of 1.0 becomes about
            // 0.9901.
            fUpdatedGain = (float)AdjustGain(fGain, calSlope);

            // Converts the intercept in volts into the offset units of the selected type.
            switch (CalType)
            {
                case eCalType.eFalconLeia:
                    calOffset = GetLeiaOffsetAdjustment(calOffset, FullScaleVoltages[range]);
                    break;
                case eCalType.eFalconMain:
                    calOffset = GetFalconOffsetAdjustment(calOffset);
                    break;
                case eCalType.ePhoenixAM:
                    calOffset = GetPhoenixAMOffsetAdjustment(calOffset, FullScaleVoltages[range]);
                    break;
            }

            // The correction is added to the existing offset. With ePhoenixAM on the 10 V range, a
            // 0.005 V intercept adds 65536*0.005/20 = 16.384.
            fUpdatedOffset = fOffset + (float)calOffset;

            // Save the Gain and Offset values
            coefficients[channel, range, 0] = fUpdatedGain;
            // The array is updated before the device write, so later passes and the result rows
            // use the new values even when the write fails.
            coefficients[channel, range, 1] = fUpdatedOffset;

            UpdateProgress(string.Format("Writing newly calculated coefficients for Channel {0} Range {1} volts: [Gain {2} Offset {3}]",
                channel + 1,
                FullScaleVoltages[range],
                fUpdatedGain,
                fUpdatedOffset),
                ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

            // Apply the new Gain and Offset
            if (!MyParent.CalibrationInterface.WriteCalibrationCoefficients(channel, FullScaleVoltages[range], fUpdatedGain, fUpdatedOffset))
            {
                UpdateProgress(string.Format("Failed writing calculated coefficients for Channel {0} Range {1} volts : Error code: {2} Error Data : {3}",
                    channel + 1,
                    FullScaleVoltages[range],
                    MyParent.CalibrationInterface.LastParseErrorCode,
                    MyParent.CalibrationInterface.LastParseErrorMessage),
                    "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                // A failed write puts the hardware in standby before returning false, and both
                // callers then return false at once.
                StandbyHardware();
                return false;
            }

            return true;
        }

        /// <summary>Utility</summary>
        /// <remarks>
        /// Verify that all values of calibration coefficients per channels and ranges are correct
        /// </remarks>
        /// <returns>
        /// true when every point of the channel and range is within tolerance,
        /// otherwise false.
        /// </returns>
        /// <param name="coefficientsVerified">
        /// Per range, point and channel, whether the measured voltage was within tolerance.
        /// </param>
        public bool VerifyCalibration(BackgroundWorker Worker, CALIBRATE_RUN_ARG Args, bool bVerifyError, int channel, int range,
            ref double[,] calSamples, ref bool[, , ,] coefficientsVerified, ref VoltageSourceDiagnostics[, ,] vsDiagMatrix, ref VerifyResults results, eCalType CalType)
        {
            double calPoint;
            double[] adcSamples;
            double tolerance;
            double toleranceMath;
            double toleranceDiff;
            int outliers;

            bool calibrationWasSuccessful = true;

            // Reset on every call, so the results describe only this channel and range.
            results.MaxErrThreshold = 0.0;
            results.MaxErrPercentage = 0.0;
            results.TargetVolts = 0.0;
            results.ActualVolts = 0.0;

            // Selects the range and connects the channel before any voltage is applied.
            if (!MyParent.CalibrationInterface.SetMeasuringRangeAndConnectChannel(FullScaleVoltages[range], channel))
            {
                UpdateProgress(string.Format("Failed to set Range to {0} volts : Error code: {1} Error Data : {2}",
                    FullScaleVoltages[range],
                    MyParent.CalibrationInterface.LastParseErrorCode,
                    MyParent.CalibrationInterface.LastParseErrorMessage),
                    "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);

                StandbyHardware();
                return false;
            }

            UpdateProgress("Verifying coefficients...", "Verifying", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
            UpdateDiagnostic("--------------------------------------------------------------------------------------------------------------");
            UpdateDiagnostic("Diagnostic data for verification of new coefficents");
            UpdateDiagnostic("range,channel,Vcalibrator,Vaverage,Vsamples...");

            // Checks the same 11-point grid that UpdateCalCoeff fits, and checks for cancellation
            // before each point.
            for (int pointSet = 0; pointSet < NUMBER_OF_POINTS_TO_SAMPLE; pointSet++)
            {
                if (Worker.CancellationPending)
                {
                    StandbyHardware();
                    return false;
                }

                // Overwrites this channel's column of calSamples. In RunPhoenix the next
                // UpdateCalCoeff pass fits these readings.
                calSamples[pointSet, channel] = 0.0;

                // Set the DC Voltage
                calPoint = Math.Round(GetCalculationSetPoint(range, pointSet, CalType), 2);
                // Recorded before the source is set, so a simulated ReadADCSamples returns this
                // point.
                CalibratorVoltage = calPoint;
                UpdateProgress(
                    string.Format("Reading {0} samples Vcalibrator = {1} volts",
                        NUMBER_OF_SAMPLES_TO_AVERAGE,
                        calPoint),
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                MyParent.VoltageSourceInterface.SetDCVoltage(calPoint, 1000);

                // Read samples
                if (!ReadADCSamples(channel, out adcSamples))
                {
                    StandbyHardware();
                    return false;
                }

                // The average of the 32 readings is the value compared with the set point.
                calSamples[pointSet, channel] = Statistics.GetAverage(adcSamples);
                string diagnosticOut = string.Format("{0},{1},{2},{3}",
                    FullScaleVoltages[range],
                    channel + 1,
                    calPoint,
                    calSamples[pointSet, channel]);

                // The raw readings are appended to the CSV row after the average.
                foreach (double d in adcSamples)
                {
                    diagnosticOut += string.Format(",{0}", d);
                }

                UpdateDiagnostic(diagnosticOut);
                // Outliers are counted around the set point, not around the average.
                outliers = Statistics.CountOutliersBeyondOneSigma(calPoint, adcSamples);

                if (outliers == 0)
                {
                    UpdateProgress(
                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6}]",
                            channel + 1,
                            FullScaleVoltages[range],
                            calPoint,
                            calSamples[pointSet, channel],
                            Statistics.GetMaxValue(adcSamples),
                            Statistics.GetMinValue(adcSamples),
                            Statistics.GetStdDev(adcSamples)),
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
                else
                {
                    UpdateProgress(
                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6} WARNING {7} Outliers detected]",
                            channel + 1,
                            FullScaleVoltages[range],
                            calPoint,
                            calSamples[pointSet, channel],
                            Statistics.GetMaxValue(adcSamples),
                            Statistics.GetMinValue(adcSamples),
                            Statistics.GetStdDev(adcSamples),
                            outliers),
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                    // With bStopOnWarning, any outlier ends the run and puts the hardware in
                    // standby.
                    if (Args.bStopOnWarning)
                    {
                        StandbyHardware();
                        return false;
                    }
                }

                // Tolerance in volts is the fractional setting times full scale, rounded to four
                // decimals; 0.001 on the 10 V range gives 0.01 V.
                tolerance = Args.OutputVoltageVerificationTolerance * FullScaleVoltages[range];
                tolerance = Math.Round(tolerance, 4);
                vsDiagMatrix[range, channel, pointSet].Vphoenix = calSamples[pointSet, channel];
                vsDiagMatrix[range, channel, pointSet].Vcalibrator = calPoint;
                // Signed error. Its magnitude is compared after rounding to four decimals, so a
                // 5.004 V reading at the 5.00 V point gives 0.004 and passes a 0.01 V tolerance.
                toleranceMath = calSamples[pointSet, channel] - calPoint;
                toleranceDiff = fabs(Math.Round(toleranceMath, 4));

                // Track maximum error threshold in this verification run per channel range calibration
                if (toleranceDiff > results.MaxErrThreshold)
                {
                    // Keeps the point with the largest absolute error. MaxErrPercentage is a
                    // signed fraction of full scale that the P3 format shows as a percent, so
                    // -0.004/10 appears as -0.040 %.
                    results.MaxErrThreshold = toleranceDiff;
                    results.MaxErrPercentage = toleranceMath / FullScaleVoltages[range];
                    results.TargetVolts = calPoint;
                    results.ActualVolts = calSamples[pointSet, channel];
                }

                // A difference equal to the tolerance still passes.
                if (toleranceDiff > tolerance)
                {
                    coefficientsVerified[range, pointSet, channel, 0] = false;
                }
                else
                {
                    coefficientsVerified[range, pointSet, channel, 0] = true;
                }

                // bVerifyError chooses how a failure is reported. With false it is logged as Out
                // Of Range and sampling continues; with true it is logged as FAILED at error level
                // and, with bStopOnError, ends the run. Either way the call returns false.
                if (coefficientsVerified[range, pointSet, channel, 0] == true)
                {
                    UpdateProgress(string.Format("Output voltage verification of Channel {0} Range {1} PASSED +/-{2}% [Threshold = {3}] [Vcalibrator = {4:G6} volts] [Vavg = {5:G6} volts] [%FullScale = {6:P3}]",
                        channel + 1,
                        FullScaleVoltages[range],
                        Args.OutputVoltageVerificationTolerance * 100.0,
                        tolerance,
                        calPoint,
                        calSamples[pointSet, channel],
                        toleranceMath / FullScaleVoltages[range]),
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
                else if (!bVerifyError)
                {
                    UpdateProgress(string.Format("Output voltage verification of Channel {0} Range {1} Out Of Range +/-{2}% [Threshold = {3}] [Vcalibrator = {4:G6} volts] [Vavg = {5:G6} volts] [%FullScale = {6:P3}]",
                        channel + 1,
                        FullScaleVoltages[range],
                        Args.OutputVoltageVerificationTolerance * 100.0,
                        tolerance,
                        calPoint,
                        calSamples[pointSet, channel],
                        toleranceMath / FullScaleVoltages[range]),
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                    calibrationWasSuccessful = false;
                }
                else
                {
                    UpdateProgress(string.Format("Output voltage verification of Channel {0} Range {1} FAILED +/-{2}% [Threshold = {3}] [Vcalibrator = {4:G6} volts] [Vavg = {5:G6} volts] [%FullScale = {6:P3}]",
                        channel + 1,
                        FullScaleVoltages[range],
                        Args.OutputVoltageVerificationTolerance * 100.0,
                        tolerance,
                        calPoint,
                        calSamples[pointSet, channel],
                        toleranceMath / FullScaleVoltages[range]),
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    calibrationWasSuccessful = false;

                    if (Args.bStopOnError)
                    {
                        StandbyHardware();
                        return false;
                    }
                }
            } // End point set

            // False if any point failed, even though every point was still measured.
            return calibrationWasSuccessful;
        }

        /// <summary>Utility</summary>
        /// <remarks>
        /// Sample the linearization points of a channel and range and log the readings
        /// </remarks>
        public bool CheckLinearization(BackgroundWorker Worker, CALIBRATE_RUN_ARG Args, bool bVerifyError, int channel, int range,
            ref double[,] linSamples, eCalType CalType)
        {
            double calPoint;
            double[] adcSamples;

            bool calibrationWasSuccessful = true;
            int outliers;

            // Same range setup as VerifyCalibration; a failure puts the hardware in standby.
            if (!MyParent.CalibrationInterface.SetMeasuringRangeAndConnectChannel(FullScaleVoltages[range], channel))
            {
                UpdateProgress(string.Format("Failed to set Range to {0} volts : Error code: {1} Error Data : {2}",
                    FullScaleVoltages[range],
                    MyParent.CalibrationInterface.LastParseErrorCode,
                    MyParent.CalibrationInterface.LastParseErrorMessage),
                    "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);

                StandbyHardware();
                return false;
            }

            UpdateProgress("Checking linearization...", "Checking", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
            UpdateLinearization("--------------------------------------------------------------------------------------------------------------");
            UpdateLinearization("Diagnostic data for linearity check");
            UpdateLinearization("range,channel,Vcalibrator,Vaverage");

            // 221 points for ePhoenixAM and 191 otherwise. linSamples must have at least that many
            // rows.
            int sampleSize = CalType == eCalType.ePhoenixAM ? AM_LINEARIZATION_POINTS_TO_SAMPLE : C3_LINEARIZATION_POINTS_TO_SAMPLE;

            for (int pointSet = 0; pointSet < sampleSize; pointSet++)
            {
                if (Worker.CancellationPending)
                {
                    StandbyHardware();
                    return false;
                }

                // Cleared first, so a point left by an early exit reads 0.
                linSamples[pointSet, channel] = 0.0;

                // Set the DC Voltage
                calPoint = Math.Round(GetLinearizationSetPoint(range, pointSet, CalType), 2);
                // Kept in step with the source, so simulated readings follow the sweep.
                CalibratorVoltage = calPoint;
                UpdateProgress(string.Format("Reading {0} samples Vcalibrator = {1} volts",
                    NUMBER_OF_SAMPLES_TO_AVERAGE,
                    calPoint),
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                MyParent.VoltageSourceInterface.SetDCVoltage(calPoint, 1000);

                // Read samples
                if (!ReadADCSamples(channel, out adcSamples))
                {
                    StandbyHardware();
                    return false;
                }

                // Only the averages are stored and logged; no tolerance is applied to
                // linearization points.
                linSamples[pointSet, channel] = Statistics.GetAverage(adcSamples);
                string diagnosticOut = string.Format("{0},{1},{2},{3}",
                    FullScaleVoltages[range],
                    channel + 1,
                    calPoint,
                    linSamples[pointSet, channel]);

                UpdateLinearization(diagnosticOut);
                // Outliers are counted around the set point, as in VerifyCalibration.
                outliers = Statistics.CountOutliersBeyondOneSigma(calPoint, adcSamples);

                if (outliers == 0)
                {
                    UpdateProgress(
                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6}]",
                            channel + 1,
                            FullScaleVoltages[range],
                            calPoint,
                            linSamples[pointSet, channel],
                            Statistics.GetMaxValue(adcSamples),
                            Statistics.GetMinValue(adcSamples),
                            Statistics.GetStdDev(adcSamples)),
                            ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
                else
                {
                    UpdateProgress(
                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6} WARNING {7} Outliers detected]",
                            channel + 1,
                            FullScaleVoltages[range],
                            calPoint,
                            linSamples[pointSet, channel],
                            Statistics.GetMaxValue(adcSamples),
                            Statistics.GetMinValue(adcSamples),
                            Statistics.GetStdDev(adcSamples),
                            outliers),
                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                    if (Args.bStopOnWarning)
                    {
                        StandbyHardware();
                        return false;
                    }
                }
            } // End point set
            // True whenever the sweep completes; only the early exits above return false.
            return calibrationWasSuccessful;
        }


        /// <summary>Utility</summary>
        /// <remarks>
        /// Showing the current calibration status information about the unit.
        /// </remarks>
        /// <returns>
        /// A boolean for whether the initial check pass or not.
        /// </returns>
        public bool CheckForValidSettings(
            bool bVerifyTolerance)
        {
            // Starts as not continuing, so a failed info read returns false without any message.
            bool bIsCalibrationDefault = false;
            bool bContinue = false;
            CALIBRATION_INFO_DATA calibrationInfoData = new CALIBRATION_INFO_DATA();

            if (MyParent.CalibrationInterface.ReadCalibrationInfo(out calibrationInfoData) == true)
            {
                // Either of two fixed calibration dates marks the stored calibration as default.
                if (calibrationInfoData.CalibrationDate.Year == 2008 &&
                    calibrationInfoData.CalibrationDate.Month == 1 &&
                    calibrationInfoData.CalibrationDate.Day == 1)
                {
                    bIsCalibrationDefault = true;
                }
                else if (calibrationInfoData.CalibrationDate.Year == 1969 &&
                    calibrationInfoData.CalibrationDate.Month == 12 &&
                    calibrationInfoData.CalibrationDate.Day == 31)
                {
                    bIsCalibrationDefault = true;
                }

                // The date is shown as month/day/year.
                string m_strCalStatus = string.Format("Last Calibrated {0}/{1}/{2}", calibrationInfoData.CalibrationDate.Month, calibrationInfoData.CalibrationDate.Day, calibrationInfoData.CalibrationDate.Year);
                UpdateProgress(m_strCalStatus, ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                // Verifying tolerances over a non-default calibration asks before overwriting, and
                // Yes continues. Not verifying on a default calibration refuses with a message.
                // The other two combinations continue without asking.
                if (bVerifyTolerance && bIsCalibrationDefault == false)
                {
                    if (ShowMessage("Existing calibration will be overwritten!!! Are you sure you want to continue? ",
                        "Overwriting Existing Calibration",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                    {
                        UpdateProgress("Existing calibration would be overwritten", "Aborted", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                    }
                    else
                    {
                        bContinue = true;
                    }
                }
                else if (!bVerifyTolerance & bIsCalibrationDefault == true)
                {
                    ShowMessage("New phoenix module detected.  Enable \"Verify Component Tolerance\" checkbox before continuing",
                        "Verify Component Tolerances",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand);
                    UpdateProgress("New phoenix module should verify component tolerances", "Aborted", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                    bContinue = false;
                }
                else
                {
                    bContinue = true;
                }
            }
        return bContinue;
        }

        /// <summary>
        /// This is used to calibrate a working Phoenix.
        /// </summary>
        /// <returns>
        /// false on a bad test, a true is returned
        /// if the test ran normally.
        /// </returns>
        public bool RunPhoenix(BackgroundWorker Worker, CALIBRATE_RUN_ARG Args)
        {
            // Rows are points and columns are channels. The 12 columns set the channel count this
            // method can handle.
            double[,] calSamples = new double[NUMBER_OF_POINTS_TO_SAMPLE, 12];
            // Sized for the 221-point AM sweep that this method requests.
            double[,] linSamples = new double[AM_LINEARIZATION_POINTS_TO_SAMPLE, 12];
            int sampleIndex;
            int channelArray;
            // Start time for the elapsed time reported at the end.
            DateTime Started = DateTime.Now;
            float[, ,] fCalibrationCoefficients;
            int rangeArray;
            bool bError = false;
            double calPoint;
            double[] calVAverage;
            string dataEntries;
            double dVolts;
            double toleranceMath;
            VoltageSourceDiagnostics[, ,] VSDiagMatrix;
            VerifyResults results;

            // Indexed [range, channel, point]. VerifyCalibration fills it and
            // LogVoltageSourceDiagnostics prints it.
            VSDiagMatrix = new VoltageSourceDiagnostics[FullScaleVoltages.Length, 12, NUMBER_OF_POINTS_TO_SAMPLE];
            results = new VerifyResults();

            // Indexed [range, point, channel, 0]; the last dimension has a single slot.
            bool[, , ,] coefficientsverified = new bool[FullScaleVoltages.Length, NUMBER_OF_POINTS_TO_SAMPLE, 12, 1];

            // [channel, range, 0] holds the gain and [channel, range, 1] the offset.
            fCalibrationCoefficients = new float[12, FullScaleVoltages.Length, POLYNOMIAL_ORDER_TO_SOLVE + 1];

            // Returns before touching the source when the info read fails, the user declines or
            // the settings do not allow the run.
            if (!CheckForValidSettings(Args.bVerifyComponentTolerance))
            {
                return false;
            }
            else if (!Args.bVerifyOnly)
            {
                // Calibration path: make the source operational, read the current coefficients,
                // prepare, then read again when component tolerances are verified.
                UpdateProgress(string.Format("Preparing to calibrate on {0} at {1}", System.DateTime.Now.ToLongDateString(),
                    System.DateTime.Now.ToLongTimeString()), "Preparing", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                // Set the outputs from the external converter to be enabled
                if (!MyParent.VoltageSourceInterface.SetCalibratorOperational())
                {
                    UpdateProgress("Failed to set the voltage source operational", "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    StandbyHardware();
                    return false;
                }

                UpdateProgress("Reading coefficients...", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                // Read in the current calibration coefficients
                if (!ReadCalibrationCoefficients(Args, fCalibrationCoefficients))
                {
                    StandbyHardware();
                    return false;
                }

                // Prepare for calibration
                if (!MyParent.CalibrationInterface.PrepareForCalibration(Args.bVerifyComponentTolerance))
                {
                    UpdateProgress("Failed to prepare Phoenix for calibration!"
                         , "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    StandbyHardware();
                    return false;
                }

                // Reread into the arrays if we downloaded new default coefficients
                if (Args.bVerifyComponentTolerance)
                {
                    UpdateProgress("Reading default coefficients...", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                    // The second read overwrites the array, so the fit starts from the
                    // coefficients the device holds after preparation.
                    if (!ReadCalibrationCoefficients(Args, fCalibrationCoefficients))
                    {
                        StandbyHardware();
                        return false;
                    }
                }
            }
            else
            {
                // Set the outputs from the external converter to be enabled
                if (!MyParent.VoltageSourceInterface.SetCalibratorOperational())
                {
                    UpdateProgress("Failed to set the voltage source operational", "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    StandbyHardware();
                    return false;
                }

                // Prepare for calibration
                if (!MyParent.CalibrationInterface.PrepareForCalibration(false))
                {
                    UpdateProgress("Failed to prepare Phoenix for calibration!"
                        , "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    StandbyHardware();
                    return false;
                }

                // Verify-only reads after PrepareForCalibration(false), the reverse of the
                // calibration path's order, and reads only once.
                UpdateProgress("Reading coefficients...", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                // Read in the current calibration coefficients
                if (!ReadCalibrationCoefficients(
                    Args,
                    fCalibrationCoefficients))
                {
                    StandbyHardware();
                    return false;
                }
            }

            // Clears the readings and verification flags of every channel and range before
            // anything is measured.
            for (sampleIndex = 0; sampleIndex < NUMBER_OF_POINTS_TO_SAMPLE; sampleIndex++)
            {
                // Blank out all of the results
                for (channelArray = 0; channelArray < ProductionTest.number_of_channels; channelArray++)
                {
                    calSamples[sampleIndex, channelArray] = 0.0;

                    for (rangeArray = 0; rangeArray < FullScaleVoltages.Length; rangeArray++)
                    {
                        coefficientsverified[rangeArray, sampleIndex, channelArray, 0] = false;
                    }
                }
            }

            // Walks all 12 channel slots, skips unselected channels and checks for cancellation
            // before each one.
            for (channelArray = 0; channelArray < 12; channelArray++)   // go through all channels
            {
                if (Worker.CancellationPending)
                {
                    StandbyHardware();
                    return false;
                }
                else if (!Args.CalibrateThisChannelList[channelArray].Equals(false))
                {
                    // Ranges are filtered as in ReadCalibrationCoefficients: the selected range
                    // only, or all ranges with 50 V held back unless allowed.
                    for (rangeArray = 0; rangeArray < FullScaleVoltages.Length; rangeArray++)
                    {
                        if (Worker.CancellationPending)
                        {
                            StandbyHardware();
                            return false;
                        }
                        else if (((eCAL_RANGE.ALL != Args.CalibrateThisRange && FullScaleVoltages[rangeArray] != (int)Args.CalibrateThisRange)) ||
                            (eCAL_RANGE.ALL == Args.CalibrateThisRange && !(Args.bAllowFiftyVoltRangeCalibration) && FullScaleVoltages[rangeArray] == 50))
                        {
                            continue;
                        }
                        else if (!MyParent.CalibrationInterface.SetMeasuringRangeAndConnectChannel(FullScaleVoltages[rangeArray], channelArray))
                        {
                            UpdateProgress(string.Format("Failed to set Range to {0} volts : Error code: {1} Error Data : {2}",
                                FullScaleVoltages[rangeArray],
                                MyParent.CalibrationInterface.LastParseErrorCode,
                                MyParent.CalibrationInterface.LastParseErrorMessage),
                                "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);

                            StandbyHardware();
                            return false;
                        }

                        // Start with the calibration coefficients and calculate new ones
                        if (!Args.bVerifyOnly)
                        {
                            UpdateProgress("Calculating new calibration coefficients...", "Calculating", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                            // Sampling pass: applies the 11 AM grid points and averages the
                            // readings that UpdateCalCoeff will fit.
                            for (sampleIndex = 0; sampleIndex < NUMBER_OF_POINTS_TO_SAMPLE; sampleIndex++)
                            {
                                if (Worker.CancellationPending)
                                {
                                    StandbyHardware();
                                    return false;
                                }

                                // Rounded to two decimals, so the applied voltage matches the x
                                // value that UpdateCalCoeff builds.
                                calPoint = Math.Round(GetCalculationSetPoint(rangeArray, sampleIndex, eCalType.ePhoenixAM), 2);

                                // Set the DC Voltage
                                if (!MyParent.VoltageSourceInterface.SetDCVoltage(calPoint, 1000))
                                {
                                    // A failed source set is only logged, and sampling of this
                                    // point continues.
                                    UpdateProgress(string.Format("Failed to set voltage source to {0} volts", calPoint),
                                        "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                }

                                // Read samples
                                if (!ReadADCSamples(channelArray, out calVAverage))
                                {
                                    StandbyHardware();
                                    return false;
                                }

                                // Stored before the source check, so the diagnostic row shows the
                                // reading either way.
                                calSamples[sampleIndex, channelArray] = Statistics.GetAverage(calVAverage);
                                // The CSV header is written once per channel and range, before the
                                // first row.
                                if (sampleIndex == 0)
                                {
                                    UpdateDiagnostic("--------------------------------------------------------------------------------------------------------------");
                                    UpdateDiagnostic("Diagnostic data for calculations of new coefficents");
                                    UpdateDiagnostic("range,channel,Vcalibrator,Vaverage,Vsamples...");
                                }

                                dataEntries = string.Format("{0},{1},{2},{3}",
                                    FullScaleVoltages[rangeArray],
                                    channelArray + 1,
                                    calPoint,
                                    calSamples[sampleIndex, channelArray]);

                                foreach (double d in calVAverage)
                                {
                                    dataEntries += string.Format(",{0}", d);
                                }

                                UpdateDiagnostic(dataEntries);

                                // The source check uses SourceVoltageVerificationTolerance,
                                // separate from the output tolerance that VerifyCalibration
                                // applies. For example, 0.005 on the 10 V range gives 0.05 V.
                                dVolts = fabs(Args.SourceVoltageVerificationTolerance * FullScaleVoltages[rangeArray]);
                                dVolts = Math.Round(dVolts, 4);
                                toleranceMath = calSamples[sampleIndex, channelArray] - calPoint;

                                // A reading outside this window ends the whole run, with the
                                // hardware in standby.
                                if (fabs(Math.Round(toleranceMath, 4)) <= dVolts)
                                {
                                    UpdateProgress(string.Format("Source voltage [{0} volts] verification of Channel {1} Range {2} +/-{3}% [Threshold = {4:G4} volts] [Vavg = {5:G4} volts] [%FullScale = {6:P3}]",
                                        calPoint,
                                        channelArray + 1,
                                        FullScaleVoltages[rangeArray],
                                        Args.SourceVoltageVerificationTolerance * 100.0,
                                        dVolts,
                                        calSamples[sampleIndex, channelArray],
                                        toleranceMath / FullScaleVoltages[rangeArray]),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                }
                                else
                                {
                                    UpdateProgress(string.Format("Source voltage [{0} volts] verification of Channel {1} Range {2} FAILED +/-{3}%  [Threshold = {4:G4} volts] [Vavg = {5:G4} volts] [%FullScale = {6:P3}]",
                                        calPoint,
                                        channelArray + 1,
                                        FullScaleVoltages[rangeArray],
                                        Args.SourceVoltageVerificationTolerance * 100.0,
                                        dVolts,
                                        calSamples[sampleIndex, channelArray],
                                        toleranceMath / FullScaleVoltages[rangeArray]),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                    StandbyHardware();
                                    return false;
                                }

                                // Here outliers are counted around the average reading.
                                // VerifyCalibration and CheckLinearization count around the set
                                // point instead.
                                int outliers = Statistics.CountOutliersBeyondOneSigma(calSamples[sampleIndex, channelArray], calVAverage);

                                if (outliers == 0)
                                {
                                    UpdateProgress(
                                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6}]",
                                            channelArray + 1,
                                            FullScaleVoltages[rangeArray],
                                            calPoint,
                                            calSamples[sampleIndex, channelArray],
                                            Statistics.GetMaxValue(calVAverage),
                                            Statistics.GetMinValue(calVAverage),
                                            Statistics.GetStdDev(calVAverage)),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                }
                                else
                                {
                                    UpdateProgress(
                                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6} WARNING {7} Outliers detected]",
                                            channelArray + 1,
                                            FullScaleVoltages[rangeArray],
                                            calPoint,
                                            calSamples[sampleIndex, channelArray],
                                            Statistics.GetMaxValue(calVAverage),
                                            Statistics.GetMinValue(calVAverage),
                                            Statistics.GetStdDev(calVAverage),
                                            outliers),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                                    if (Args.bStopOnWarning)
                                    {
                                        StandbyHardware();
                                        return false;
                                    }
                                }
                            } // End sample index
                        } // End verify only

                        // Up to three update-and-verify passes. Each pass fits whatever the
                        // previous step left in calSamples: first the sampling pass, then the last
                        // verification.
                        for (int iLoop = 0; iLoop < 3; iLoop++)
                        {
                            if (!Args.bVerifyOnly)
                            {
                                // UpdateCalCoeff has already put the hardware in standby after a
                                // failed write.
                                if (!UpdateCalCoeff(channelArray, rangeArray, ref fCalibrationCoefficients, ref calSamples))
                                {
                                    return false;
                                }
                            }

                            // In a calibration run iLoop stays below 3 here, so the flag is false
                            // and failing points are logged as Out Of Range while retries
                            // continue. In a verify-only run it is true.
                            bool maxRetriesReached = (iLoop >= 3 || Args.bVerifyOnly) ? true : false;

                            if (Args.bCheckLinearization)
                            {
                                // A cancel, a range or read error, or outliers with stop-on-warning
                                // end the run; the check has already put the hardware to standby.
                                if (!CheckLinearization(Worker, Args, maxRetriesReached, channelArray, rangeArray, ref linSamples, eCalType.ePhoenixAM))
                                {
                                    return false;
                                }
                            }

                            // Verification refills calSamples, so a failed pass leaves fresh
                            // readings for the next pass to fit.
                            if (VerifyCalibration(Worker, Args, maxRetriesReached, channelArray, rangeArray, ref calSamples, ref coefficientsverified, ref VSDiagMatrix, ref results, eCalType.ePhoenixAM))
                            {
                                // The fourth slot gets the CSV result row: channel, volts, Passed,
                                // max error as a percent, its target and actual volts, then the
                                // gain and offset.
                                UpdateProgress(
                                string.Empty
                                , string.Empty
                                , string.Format("{0},{1},{2},{3:P3},{4:F2},{5:F6},{6:F2},{7:F2}",
                                    channelArray + 1, FullScaleVoltages[rangeArray]
                                    , "Passed"
                                    , results.MaxErrPercentage
                                    , results.TargetVolts
                                    , results.ActualVolts
                                    , fCalibrationCoefficients[channelArray, rangeArray, 0]
                                    , fCalibrationCoefficients[channelArray, rangeArray, 1])
                                , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                // A passing verification ends the retries for this range.
                                break;
                            }
                            else if (!Args.bVerifyOnly)
                            {
                                // After the third failed pass, the run fails with the hardware
                                // put to standby.
                                if (iLoop == 2)
                                {
                                    UpdateProgress(string.Format("Output voltage verification of Channel {0} Range {1} out of range... maximum iterations exceeded. Calibration has failed!!!",
                                        channelArray + 1,
                                        FullScaleVoltages[rangeArray]),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                    StandbyHardware();
                                    return false;
                                }
                                UpdateProgress(string.Format("Output voltage verification out of range... trying another iteration"),
                                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                continue;
                            }
                            else
                            {
                                UpdateProgress(string.Empty
                                , string.Empty
                                , string.Format("{0},{1},{2},{3:P3},{4:F2},{5:F6},{6:F2},{7:F2}",
                                    channelArray + 1, FullScaleVoltages[rangeArray], "Failed"
                                    , results.MaxErrPercentage
                                    , results.TargetVolts
                                    , results.ActualVolts
                                    , fCalibrationCoefficients[channelArray, rangeArray, 0]
                                    , fCalibrationCoefficients[channelArray, rangeArray, 1])
                                , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                                // A verify-only failure either ends the run at once under
                                // bStopOnError, or sets bError and moves on to the next range.
                                if (Args.bStopOnError)
                                {
                                    return false;
                                }

                                bError = true;
                                // Leaves only the retry loop; the range loop continues.
                                break;
                            }
                        }
                        // Between ranges the source returns to 0 V and the thread waits one
                        // second.
                        MyParent.VoltageSourceInterface.SetDCVoltage(0.0, 1000);
                        System.Threading.Thread.Sleep(1000);
                    }// end range
                }// end channel
            } // end get the data

            // Go through the data being kept track of
            UpdateDiagnostic("--------------------------------------------------------------------------------------------------------------");
            // Printed even after verification failures, because a failure only sets bError.
            LogVoltageSourceDiagnostics(Args, VSDiagMatrix);

            // Set the calibrators to standby and disconnect the channels
            StandbyHardware();

            DateTime Finished = DateTime.Now;
            TimeSpan TimeDifference = Finished - Started;
            bool bSuccessful = true;

            // Is current goal to complete a verification run or to apply coefficients
            if (!bError && !Args.bVerifyOnly)
            {
                // Only a calibration run with no failed range reaches the commit step.
                UpdateProgress(string.Format("Calibration passed verification on {0} at {1} completed in {2}h:{3}m:{4}s",
                              System.DateTime.Now.ToLongDateString()
                              , System.DateTime.Now.ToLongTimeString()
                              , TimeDifference.Hours
                              , TimeDifference.Minutes
                              , TimeDifference.Seconds), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                DialogResult dialogResult;

                // Without commit permission the answer is forced to No, which leads to a revert.
                if (Args.bAllowCommitOfCoefficients)
                {
                    dialogResult = ShowMessage("Verification of the calibration coefficients succeeded, would you like to apply the new coefficients?",
                    "Calibration Passed Verification",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                }
                else
                {
                    UpdateProgress("Committing calibration coefficients NOT allowed on", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                    dialogResult = DialogResult.No;
                }

                // Only No reverts; the YesNo box leaves Yes as the other answer.
                bool bRevert = (dialogResult == System.Windows.Forms.DialogResult.No) ? true : false;

                if (!bRevert)
                {
                    UpdateProgress(string.Format("Applying new calibration coefficients on {0} at {1}",
                                    System.DateTime.Now.ToLongDateString()
                                    , System.DateTime.Now.ToLongTimeString()),
                                    "Applying",
                                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
                else
                {
                    UpdateProgress(string.Format("Reverting calibration coefficients on {0} at {1}",
                                    System.DateTime.Now.ToLongDateString(),
                                    System.DateTime.Now.ToLongTimeString()),
                                    "Reverting",
                                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                }

                // Applies the selected channels' ranges. A revert returns true without writing
                // anything.
                if (ApplyCoefficients(bRevert, Args))
                {
                    if (!bRevert)
                    {
                        // Sign-off form, shown modally on the form's thread through Invoke. Its
                        // DialogResult is read after it closes.
                        CalibrationVerifiedForm verifiedForm = new CalibrationVerifiedForm();
                        MyParent.Invoke(new Func<DialogResult>(verifiedForm.ShowDialog));
                        if (verifiedForm.DialogResult == DialogResult.Yes)
                        {
                            CALIBRATION_INFO_DATA calibrationInfoData = verifiedForm.CalibrationInfoData;

                            // The sign-off is written before UpdateCalibrationChanges, which
                            // receives Args.bReboot.
                            if (MyParent.CalibrationInterface.WriteCalibrationSignoff(calibrationInfoData))
                            {
                                UpdateProgress(string.Format("Writing calibration signoff on {0} by {1}"
                                    , verifiedForm.CalibrationLongDateString
                                    , verifiedForm.CalibratorInitials)
                                  , "Signoff"
                                  , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                                if (MyParent.CalibrationInterface.UpdateCalibrationChanges(Args.bReboot))
                                {
                                    UpdateProgress(string.Format("Updated calibration changes on {0} at {1}", 
                                        System.DateTime.Now.ToLongDateString()
                                        , System.DateTime.Now.ToLongTimeString())
                                    , "Ready"
                                    , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                }
                                else
                                {
                                    UpdateProgress(string.Format("Error updating calibration changes on {0} at {1} : Error code: {2} Error Data : {3}",
                                        System.DateTime.Now.ToLongDateString()
                                        , System.DateTime.Now.ToLongTimeString()
                                        , MyParent.CalibrationInterface.LastParseErrorCode
                                        , MyParent.CalibrationInterface.LastParseErrorMessage),
                                    "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                    bSuccessful = false;
                                }
                            }
                            else
                            {
                                UpdateProgress(string.Format("Error writing calibration signoff on {0} at {1} : Error code: {2} Error Data : {3}",
                                System.DateTime.Now.ToLongDateString()
                                , System.DateTime.Now.ToLongTimeString()
                                , MyParent.CalibrationInterface.LastParseErrorCode
                                , MyParent.CalibrationInterface.LastParseErrorMessage),
                                "Failed"
                                , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                // A failed sign-off returns false at once, skipping the final
                                // result handling.
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    // Reports whether the apply or the revert failed, together with the device's
                    // last parse error.
                    string sErrorMessage;

                    if (!bRevert)
                    {
                        sErrorMessage = string.Format("Error applying calibration! on {0} at {1} : Error code: {2} Error Data : {3}",
                            System.DateTime.Now.ToLongDateString()
                            , System.DateTime.Now.ToLongTimeString()
                            , MyParent.CalibrationInterface.LastParseErrorCode
                            , MyParent.CalibrationInterface.LastParseErrorMessage);
                    }
                    else
                    {
                        sErrorMessage = string.Format("Error reverting calibration! on {0} at {1} : Error code: {2} Error Data : {3}",
                            System.DateTime.Now.ToLongDateString()
                            , System.DateTime.Now.ToLongTimeString()
                            , MyParent.CalibrationInterface.LastParseErrorCode
                            , MyParent.CalibrationInterface.LastParseErrorMessage);
                    }

                    UpdateProgress(sErrorMessage, "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    bSuccessful = false;
                }
            }
            else if (!bError)
            {
                // Verify-only run with every range passing.
                UpdateProgress(string.Format("Calibration passed verification on {0} at {1} completed in {2}h:{3}m:{4}s",
                              System.DateTime.Now.ToLongDateString()
                              , System.DateTime.Now.ToLongTimeString()
                              , TimeDifference.Hours
                              , TimeDifference.Minutes
                              , TimeDifference.Seconds), "Verification Passed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                ShowMessage("Verification of the calibration coefficients passed.", "Verification Passed", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            else
            {
                // Reached when a range failed in a verify-only run; in a calibration run a final
                // failure returns from inside the loop.
                ShowMessage("Verification of the calibration coefficients failed.", "Calibration Failed Verification", MessageBoxButtons.OK, MessageBoxIcon.Stop);

                UpdateProgress(string.Format("Calibration failed verification! on {0} at {1}",
                    System.DateTime.Now.ToLongDateString()
                    , System.DateTime.Now.ToLongTimeString()),
                    "Verification Failed",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);

                bSuccessful = false;
            }
            return bSuccessful;
        }

        /// <summary>
        /// This function is used to calibrate a working Falcon
        /// </summary>
        /// <returns>False on a bad test, otherwise a true.</returns>
        public bool RunFalcon(BackgroundWorker Worker, CALIBRATE_RUN_ARG Args)
        {
            // Same structure as RunPhoenix but without the retry loop. Each range gets one update,
            // an optional linearization sweep and one verification.
            double[,] calSamples = new double[NUMBER_OF_POINTS_TO_SAMPLE, 12];
            // Sized for the 191-point sweep that this method requests.
            double[,] linSamples = new double[C3_LINEARIZATION_POINTS_TO_SAMPLE, 12];
            int sampleIndex;
            int channelArray;
            DateTime Started = DateTime.Now;
            float[, ,] fCalibrationCoefficients;
            int rangeArray;
            double calPoint;
            double[] calVAverage;
            string dataEntries;
            double dVolts;
            double toleranceMath;
            VoltageSourceDiagnostics[, ,] VSDiagMatrix;
            bool bError = false;
            VerifyResults results;

            VSDiagMatrix = new VoltageSourceDiagnostics[FullScaleVoltages.Length, 12, NUMBER_OF_POINTS_TO_SAMPLE];
            results = new VerifyResults();

            bool[, , ,] coefficientsVerified = new bool[FullScaleVoltages.Length, NUMBER_OF_POINTS_TO_SAMPLE, 12, 1];

            fCalibrationCoefficients = new float[12, FullScaleVoltages.Length, POLYNOMIAL_ORDER_TO_SOLVE + 1];

            if (!CheckForValidSettings(Args.bVerifyComponentTolerance))
            {
                return false;
            }
            else if (!Args.bVerifyOnly)
            {
                UpdateProgress(string.Format("Preparing to calibrate on {0} at {1}", System.DateTime.Now.ToLongDateString(),
                    System.DateTime.Now.ToLongTimeString()), "Preparing", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                // Set the outputs from the external converter to be enabled
                if (!MyParent.VoltageSourceInterface.SetCalibratorOperational())
                {
                    UpdateProgress("Failed to set the voltage source operational", "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    StandbyHardware();
                    return false;
                }

                UpdateProgress("Reading coefficients...", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                // Read in the current calibration coefficients
                if (!ReadCalibrationCoefficients(
                    Args,
                    fCalibrationCoefficients))
                {
                    StandbyHardware();
                    return false;
                }

                // Prepare for calibration
                if (!MyParent.CalibrationInterface.PrepareForCalibration(Args.bVerifyComponentTolerance))
                {
                    // A LastParseErrorCode of 0xCA gets a message asking for the identity to be
                    // set; any other code gets the generic message.
                    if (MyParent.CalibrationInterface.LastParseErrorCode == 0xCA)
                    {
                        UpdateProgress("FAILED!  Please set C3-VI Identity before continuing"
                            , "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    }
                    else
                    {
                        UpdateProgress("Failed to prepare Phoenix for calibration!"
                            , "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    }

                    StandbyHardware();
                    return false;
                }

                // Reread into the arrays if we downloaded new default coefficients
                if (Args.bVerifyComponentTolerance)
                {
                    UpdateProgress("Reading default coefficients...", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                    if (!ReadCalibrationCoefficients(
                        Args,
                        fCalibrationCoefficients))
                    {
                        StandbyHardware();
                        return false;
                    }
                }
            }
            else
            {
                // Set the outputs from the external converter to be enabled
                if (!MyParent.VoltageSourceInterface.SetCalibratorOperational())
                {
                    UpdateProgress("Failed to set the voltage source operational", "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    StandbyHardware();
                    return false;
                }

                // Prepare for calibration
                if (!MyParent.CalibrationInterface.PrepareForCalibration(false))
                {
                    UpdateProgress("Failed to prepare Phoenix for calibration!"
                        , "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    StandbyHardware();
                    return false;
                }

                UpdateProgress("Reading coefficients...", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                // Read in the current calibration coefficients
                if (!ReadCalibrationCoefficients(
                    Args,
                    fCalibrationCoefficients))
                {
                    StandbyHardware();
                    return false;
                }
            }

            for (sampleIndex = 0; sampleIndex < NUMBER_OF_POINTS_TO_SAMPLE; sampleIndex++)
            {
                // Blank out all of the results
                for (channelArray = 0; channelArray < ProductionTest.number_of_channels; channelArray++)
                {
                    calSamples[sampleIndex, channelArray] = 0.0;

                    for (rangeArray = 0; rangeArray < FullScaleVoltages.Length; rangeArray++)
                    {
                        coefficientsVerified[rangeArray, sampleIndex, channelArray, 0] = false;
                    }
                }
            }

            // Unlike RunPhoenix, the channel loop stops at ProductionTest.number_of_channels.
            for (channelArray = 0; channelArray < ProductionTest.number_of_channels; channelArray++)   // go through all channels
            {
                if (Worker.CancellationPending)
                {
                    StandbyHardware();
                    return false;
                }
                else if (!Args.CalibrateThisChannelList[channelArray].Equals(false))
                {
                    // With ALL, the 2 V and 50 V ranges are skipped, and with bFalconMain every
                    // range except 10 V is skipped too. A single selected range is used as given.
                    for (rangeArray = 0; rangeArray < FullScaleVoltages.Length; rangeArray++)
                    {
                        if (Worker.CancellationPending)
                        {
                            StandbyHardware();
                            return false;
                        }
                        else if (((eCAL_RANGE.ALL != Args.CalibrateThisRange && FullScaleVoltages[rangeArray] != (int)Args.CalibrateThisRange)) ||
                            (eCAL_RANGE.ALL == Args.CalibrateThisRange &&
                            ((Args.bFalconMain && FullScaleVoltages[rangeArray] != 10) || FullScaleVoltages[rangeArray] == 2 ||
                            FullScaleVoltages[rangeArray] == 50)))
                        {
                            continue;
                        }
                        else if (!MyParent.CalibrationInterface.SetMeasuringRangeAndConnectChannel(FullScaleVoltages[rangeArray], channelArray))
                        {
                            UpdateProgress(string.Format("Failed to set Range to {0} volts : Error code: {1} Error Data : {2}",
                                FullScaleVoltages[rangeArray],
                                MyParent.CalibrationInterface.LastParseErrorCode,
                                MyParent.CalibrationInterface.LastParseErrorMessage),
                                "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);

                            StandbyHardware();
                            return false;
                        }

                        // Start with the calibration coefficients and calculate new ones
                        if (!Args.bVerifyOnly)
                        {
                            UpdateProgress("Calculating new calibration coefficients...", "Calculating", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                            for (sampleIndex = 0; sampleIndex < NUMBER_OF_POINTS_TO_SAMPLE; sampleIndex++)
                            {
                                if (Worker.CancellationPending)
                                {
                                    StandbyHardware();
                                    return false;
                                }

                                // Set the DC Voltage
                                if (Args.bFalconMain)
                                {
                                    // Both Falcon types use the plain grid, without the AM
                                    // end-point shift.
                                    calPoint = Math.Round(GetCalculationSetPoint(rangeArray, sampleIndex, eCalType.eFalconMain), 2);
                                }
                                else
                                {
                                    calPoint = Math.Round(GetCalculationSetPoint(rangeArray, sampleIndex, eCalType.eFalconLeia), 2);
                                }

                                // Recorded so that simulated readings follow this point.
                                CalibratorVoltage = calPoint;

                                if (!MyParent.VoltageSourceInterface.SetDCVoltage(calPoint, 1000))
                                {
                                    UpdateProgress(string.Format("Failed to set voltage source to {0} volts", calPoint),
                                        "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                }

                                // Read samples
                                if (!ReadADCSamples(channelArray, out calVAverage))
                                {
                                    StandbyHardware();
                                    return false;
                                }

                                calSamples[sampleIndex, channelArray] = Statistics.GetAverage(calVAverage);
                                if (sampleIndex == 0)
                                {
                                    UpdateDiagnostic("--------------------------------------------------------------------------------------------------------------");
                                    UpdateDiagnostic("Diagnostic data for calculations of new coefficents");
                                    UpdateDiagnostic("range,channel,Vcalibrator,Vaverage,Vsamples...");
                                }

                                dataEntries = string.Format("{0},{1},{2},{3}",
                                    FullScaleVoltages[rangeArray],
                                    channelArray + 1,
                                    calPoint,
                                    calSamples[sampleIndex, channelArray]);

                                foreach (double d in calVAverage)
                                {
                                    dataEntries += string.Format(",{0}", d);
                                }

                                UpdateDiagnostic(dataEntries);

                                dVolts = fabs(Args.SourceVoltageVerificationTolerance * FullScaleVoltages[rangeArray]);
                                dVolts = Math.Round(dVolts, 4);
                                toleranceMath = calSamples[sampleIndex, channelArray] - calPoint;

                                if (fabs(Math.Round(toleranceMath, 4)) <= dVolts)
                                {
                                    UpdateProgress(string.Format("Source voltage [{0} volts] verification of Channel {1} Range {2} +/-{3}% [Threshold = {4:G4} volts] [Vavg = {5:G4} volts] [%FullScale = {6:P3}]",
                                        calPoint,
                                        channelArray + 1,
                                        FullScaleVoltages[rangeArray],
                                        Args.SourceVoltageVerificationTolerance * 100.0,
                                        dVolts,
                                        calSamples[sampleIndex, channelArray],
                                        toleranceMath / FullScaleVoltages[rangeArray]),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                }
                                else
                                {
                                    UpdateProgress(string.Format("Source voltage [{0} volts] verification of Channel {1} Range {2} FAILED +/-{3}%  [Threshold = {4:G4} volts] [Vavg = {5:G4} volts] [%FullScale = {6:P3}]",
                                        calPoint,
                                        channelArray + 1,
                                        FullScaleVoltages[rangeArray],
                                        Args.SourceVoltageVerificationTolerance * 100.0,
                                        dVolts,
                                        calSamples[sampleIndex, channelArray],
                                        toleranceMath / FullScaleVoltages[rangeArray]),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                    StandbyHardware();
                                    return false;
                                }

                                int outliers = Statistics.CountOutliersBeyondOneSigma(calSamples[sampleIndex, channelArray], calVAverage);

                                if (outliers == 0)
                                {
                                    UpdateProgress(
                                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6}]",
                                            channelArray + 1,
                                            FullScaleVoltages[rangeArray],
                                            calPoint,
                                            calSamples[sampleIndex, channelArray],
                                            Statistics.GetMaxValue(calVAverage),
                                            Statistics.GetMinValue(calVAverage),
                                            Statistics.GetStdDev(calVAverage)),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                }
                                else
                                {
                                    UpdateProgress(
                                        string.Format("Sampling Channel {0} Range {1} Vcalibrator {2} volts [Vphoenix {3:G6} volts : Vmax {4:G6} volts : Vmin {5:G6} volts : Vsigma {6:G6} WARNING {7} Outliers detected]",
                                            channelArray + 1,
                                            FullScaleVoltages[rangeArray],
                                            calPoint,
                                            calSamples[sampleIndex, channelArray],
                                            Statistics.GetMaxValue(calVAverage),
                                            Statistics.GetMinValue(calVAverage),
                                            Statistics.GetStdDev(calVAverage),
                                            outliers),
                                        ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                                    if (Args.bStopOnWarning)
                                    {
                                        StandbyHardware();
                                        return false;
                                    }
                                }

                            } // End sample index
                        } // End verify only

                        // One coefficient update per range, with the type matching the
                        // verification below.
                        if (!Args.bVerifyOnly)
                        {
                            if (Args.bFalconMain)
                            {
                                if (!UpdateCalCoeff(channelArray, rangeArray, ref fCalibrationCoefficients, ref calSamples, eCalType.eFalconMain))
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                if (!UpdateCalCoeff(channelArray, rangeArray, ref fCalibrationCoefficients, ref calSamples, eCalType.eFalconLeia))
                                {
                                    return false;
                                }
                            }
                        }

                        if (Args.bCheckLinearization)
                        {
                            // The sweep uses the 191-point pattern for both Falcon types, matching
                            // the row count of linSamples.
                            if (!CheckLinearization(Worker, Args, !Args.bVerifyOnly, channelArray, rangeArray, ref linSamples, eCalType.eFalconLeia))
                            {
                                return false;
                            }
                        }

                        eCalType calType = Args.bFalconMain ? eCalType.eFalconMain : eCalType.eFalconLeia;

                        // bVerifyError is true in a calibration run, so a failing point is logged
                        // as FAILED and bStopOnError can end the run inside VerifyCalibration. In
                        // verify-only it is false, and failures are logged as Out Of Range.
                        if (VerifyCalibration(Worker, Args, !Args.bVerifyOnly, channelArray, rangeArray, ref calSamples, ref coefficientsVerified, ref VSDiagMatrix, ref results, calType))
                        {
                            UpdateProgress(
                                string.Empty
                                , string.Empty
                                , string.Format("{0},{1},{2},{3:P3},{4:F2},{5:F6},{6:F2},{7:F2}",
                                    channelArray + 1, FullScaleVoltages[rangeArray]
                                    , "Passed"
                                    , results.MaxErrPercentage
                                    , results.TargetVolts
                                    , results.ActualVolts
                                    , fCalibrationCoefficients[channelArray, rangeArray, 0]
                                    , fCalibrationCoefficients[channelArray, rangeArray, 1])
                                , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                        }
                        else
                        {
                            // A failure in either mode sets bError below, so a calibration run can
                            // also reach the final failure message.
                            UpdateProgress(
                                string.Empty
                                , string.Empty
                                , string.Format("{0},{1},{2},{3:P3},{4:F2},{5:F6},{6:F2},{7:F2}",
                                    channelArray + 1, FullScaleVoltages[rangeArray]
                                    , "Failed"
                                    , results.MaxErrPercentage
                                    , results.TargetVolts
                                    , results.ActualVolts
                                    , fCalibrationCoefficients[channelArray, rangeArray, 0]
                                    , fCalibrationCoefficients[channelArray, rangeArray, 1])
                                , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                            if (Args.bStopOnError)
                            {
                                return false;
                            }
                            bError = true;
                            // This break leaves the range loop, so this channel's remaining ranges
                            // and the return to 0 V below are skipped. The next channel still
                            // runs.
                            break;
                        }
                        // Returns the source to 0 V and waits one second between ranges.
                        MyParent.VoltageSourceInterface.SetDCVoltage(0.0, 1000);
                        System.Threading.Thread.Sleep(1000);

                    }// end range

                }// end channel

            }  // end get the data

            // Go through the data being kept track of
            UpdateDiagnostic("--------------------------------------------------------------------------------------------------------------");
            LogVoltageSourceDiagnostics(Args, VSDiagMatrix);

            // Set the calibrators to standby and disconnect the channels
            StandbyHardware();

            DateTime Finished = DateTime.Now;
            TimeSpan TimeDifference = Finished - Started;
            bool bSuccessful = true;

            // Is current goal to complete a verification run or to apply coefficients
            if (!bError && !Args.bVerifyOnly)
            {
                // Calibration run with no failed range.
                UpdateProgress(string.Format("Calibration passed verification on {0} at {1} completed in {2}h:{3}m:{4}s",
                              System.DateTime.Now.ToLongDateString()
                              , System.DateTime.Now.ToLongTimeString()
                              , TimeDifference.Hours
                              , TimeDifference.Minutes
                              , TimeDifference.Seconds), ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);

                DialogResult dialogResult;

                if (Args.bAllowCommitOfCoefficients)
                {
                    dialogResult = ShowMessage("Verification of the calibration coefficients succeeded, would you like to apply the new coefficients?",
                    "Calibration Passed Verification",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
                }
                else
                {
                    UpdateProgress("Committing calibration coefficients NOT allowed on", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                    dialogResult = DialogResult.No;
                }

                bool bRevert = (dialogResult == System.Windows.Forms.DialogResult.No) ? true : false;

                if (!bRevert)
                {
                    UpdateProgress(string.Format("Applying new calibration coefficients on {0} at {1}",
                                    System.DateTime.Now.ToLongDateString()
                                    , System.DateTime.Now.ToLongTimeString()),
                                    "Applying",
                                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                }
                else
                {
                    UpdateProgress(string.Format("Reverting calibration coefficients on {0} at {1}",
                                    System.DateTime.Now.ToLongDateString(),
                                    System.DateTime.Now.ToLongTimeString()),
                                    "Reverting",
                                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
                }

                if (ApplyCoefficients(bRevert, Args))
                {
                    if (!bRevert)
                    {
                        CalibrationVerifiedForm verifiedForm = new CalibrationVerifiedForm();
                        MyParent.Invoke(new Func<DialogResult>(verifiedForm.ShowDialog));
                        if (verifiedForm.DialogResult == DialogResult.Yes)
                        {
                            CALIBRATION_INFO_DATA calibrationInfoData = verifiedForm.CalibrationInfoData;
                            if (MyParent.CalibrationInterface.WriteCalibrationSignoff(calibrationInfoData))
                            {
                                UpdateProgress(string.Format("Writing calibration signoff on {0} by {1}"
                                    , verifiedForm.CalibrationLongDateString
                                    , verifiedForm.CalibratorInitials)
                                  , "Signoff"
                                  , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                if (MyParent.CalibrationInterface.UpdateCalibrationChanges(Args.bReboot))
                                {
                                    UpdateProgress(string.Format("Updated calibration changes on {0} at {1}", 
                                        System.DateTime.Now.ToLongDateString()
                                        , System.DateTime.Now.ToLongTimeString())
                                    , "Ready"
                                    , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                                }
                                else
                                {
                                    UpdateProgress(string.Format("Error updating calibration changes on {0} at {1} : Error code: {2} Error Data : {3}",
                                        System.DateTime.Now.ToLongDateString()
                                        , System.DateTime.Now.ToLongTimeString()
                                        , MyParent.CalibrationInterface.LastParseErrorCode
                                        , MyParent.CalibrationInterface.LastParseErrorMessage),
                                    "Failed"
                                    , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                    bSuccessful = false;
                                }
                            }
                            else
                            {
                                UpdateProgress(string.Format("Error writing calibration signoff on {0} at {1} : Error code: {2} Error Data : {3}",
                                System.DateTime.Now.ToLongDateString()
                                , System.DateTime.Now.ToLongTimeString()
                                , MyParent.CalibrationInterface.LastParseErrorCode
                                , MyParent.CalibrationInterface.LastParseErrorMessage),
                                "Failed"
                                , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // On a revert RunFalcon still calls UpdateCalibrationChanges, with false
                        // and without a sign-off.
                        if (MyParent.CalibrationInterface.UpdateCalibrationChanges(false))
                        {
                            UpdateProgress(string.Format("Reverted calibration changes on {0} at {1}", 
                                System.DateTime.Now.ToLongDateString()
                                , System.DateTime.Now.ToLongTimeString())
                            , "Ready"
                            , ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                        }
                    }
                }
                else
                {
                    string sErrorMessage;

                    if (!bRevert)
                    {
                        sErrorMessage = string.Format("Error applying calibration! on {0} at {1} : Error code: {2} Error Data : {3}",
                            System.DateTime.Now.ToLongDateString()
                            , System.DateTime.Now.ToLongTimeString()
                            , MyParent.CalibrationInterface.LastParseErrorCode
                            , MyParent.CalibrationInterface.LastParseErrorMessage);
                    }
                    else
                    {
                        sErrorMessage = string.Format("Error reverting calibration! on {0} at {1} : Error code: {2} Error Data : {3}",
                            System.DateTime.Now.ToLongDateString()
                            , System.DateTime.Now.ToLongTimeString()
                            , MyParent.CalibrationInterface.LastParseErrorCode
                            , MyParent.CalibrationInterface.LastParseErrorMessage);
                    }

                    UpdateProgress(sErrorMessage, "Failed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
                    bSuccessful = false;
                }
            }
            else if (!bError)
            {
                UpdateProgress(string.Format("Calibration passed verification on {0} at {1} completed in {2}h:{3}m:{4}s",
                              System.DateTime.Now.ToLongDateString()
                              , System.DateTime.Now.ToLongTimeString()
                              , TimeDifference.Hours
                              , TimeDifference.Minutes
                              , TimeDifference.Seconds), "Verification Passed", ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
                ShowMessage("Verification of the calibration coefficients passed.", "Verification Passed", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            else
            {
                // Reached after any failed range, in either mode.
                ShowMessage("Verification of the calibration coefficients failed.", "Calibration Failed Verification", MessageBoxButtons.OK, MessageBoxIcon.Stop);

                UpdateProgress(string.Format("Calibration failed verification! on {0} at {1}",
                    System.DateTime.Now.ToLongDateString()
                    , System.DateTime.Now.ToLongTimeString()),
                    "Verification Failed",
                    ProductionTestControlsLib.e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);

                bSuccessful = false;
            }

            return bSuccessful;
        }

        /// <summary>
        /// Builds a new revision value on each read from the four MIN_PHOENIX constants below.
        /// </summary>
        public static PHOENIX_REVISION MinimumCompatiblePhoenixRevison
        {
            get
            {
                PHOENIX_REVISION MinimumRevision = new PHOENIX_REVISION();

                MinimumRevision.Major = MIN_PHOENIX_MAJ;
                MinimumRevision.Minor = MIN_PHOENIX_MIN;
                MinimumRevision.Build = MIN_PHOENIX_BUILD;
                MinimumRevision.Development = MIN_PHOENIX_DEV;

                return MinimumRevision;
            }
        }

        /// <summary>Database</summary>
        /// <remarks>
        /// The parent form holding the calibration and voltage source interfaces
        /// </remarks>
        private ProductionTestForm MyParent;

        /// <summary>
        /// Minimum compatible Phoenix firmware revision
        /// </summary>
        private const int MIN_PHOENIX_MAJ = 2;
        /// <summary>
        /// Together with MIN_PHOENIX_MAJ, these make up the revision that
        /// MinimumCompatiblePhoenixRevison returns.
        /// </summary>
        private const int MIN_PHOENIX_MIN = 2;
        private const int MIN_PHOENIX_BUILD = 2;
        private const int MIN_PHOENIX_DEV = 4;

        /// <summary>Database</summary>
        /// <remarks>
        /// The test voltage currently set on the calibrator
        /// </remarks>
        private double CalibratorVoltage;

        /// <summary>Database</summary>
        /// <remarks>
        /// When set, the calibrator voltage is used in place of the ADC samples
        /// </remarks>
        private bool bSimulator;

        /// <summary>Database</summary>
        /// <remarks>
        /// The volate verification setpoints
        /// </remarks>
        private static int[] FullScaleVoltages = { 1, 2, 5, 10, 50 };
    }
}
