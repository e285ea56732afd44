using System;
using System.ComponentModel;
using System.Windows.Forms;
using ProductionTestControlsLib;

namespace QuadaLio
{
	/// <summary>
	/// Calibrates the digital input comparators. For each threshold of the comparator table (0.5 V
	/// steps, the rows of the DICAL coefficient grid) the voltage source drives the inputs at that
	/// threshold and the board reports the comparator compensation of every input on the rising
	/// and on the falling edge; the values are written back under the table index, then signed
	/// off and committed.
	/// </summary>
	public class DigitalCalibration
	{
		#region Members
		private const int PHOENIX_INPUTS = 8;
		private const int PHOENIX_THRESHOLDS = 29;
		private const float PHOENIX_START_VOLTAGE = -8;
		private const int FALCON_INPUTS = 4;
		private const int FALCON_THRESHOLDS = 20;
		private const float FALCON_START_VOLTAGE = -5;
		private const float THRESHOLD_STEP = 0.5f;

		private ProductionTestForm MyParent;
		#endregion

		public DigitalCalibration(ProductionTestForm Parent)
		{
			MyParent = Parent;
		}

		#region Minimum revisions
		/// <summary>
		/// The main DSP firmware must also carry the analog calibration commands.
		/// </summary>
		public static PHOENIX_REVISION MinimumCompatiblePhoenixRevison
		{
			get { return Calibration.MinimumCompatiblePhoenixRevison; }
		}

		/// <summary>
		/// Any released encoder DSP revision (1.0.0.0 on) holds the digital input comparators.
		/// </summary>
		public static PHOENIX_REVISION MinimumCompatibleEncoderRevison
		{
			get { return Revision(1, 0, 0, 0); }
		}

		/// <summary>
		/// Any released FPGA revision (1.0.0.0 on) holds the comparator registers.
		/// </summary>
		public static PHOENIX_REVISION MinimumCompatibleFpgaRevison
		{
			get { return Revision(1, 0, 0, 0); }
		}
		#endregion

		public bool RunPhoenix(BackgroundWorker Worker, DIGCAL_RUN_ARG Args)
		{
			return Run(Worker, Args, PHOENIX_INPUTS, PHOENIX_THRESHOLDS, PHOENIX_START_VOLTAGE);
		}

		public bool RunFalcon(BackgroundWorker Worker, DIGCAL_RUN_ARG Args)
		{
			return Run(Worker, Args, FALCON_INPUTS, FALCON_THRESHOLDS, FALCON_START_VOLTAGE);
		}

		/// <summary>
		/// Returns true when every threshold was calibrated, signed off and committed.
		/// </summary>
		private bool Run(BackgroundWorker Worker, DIGCAL_RUN_ARG Args, int Inputs, int Thresholds, float StartVoltage)
		{
			IDigitalCalibration DigCal = MyParent.DigitalCalInterface;
			IVoltageSource Source = MyParent.VoltageSourceInterface;

			if (Source == null || !Source.SetCalibratorOperational())
			{
				Report("Failed to set the voltage source operational", "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
				return false;
			}

			bool bDone = true;
			for (int Index = 0; Index < Thresholds && bDone; Index++)
			{
				float Threshold = StartVoltage + Index * THRESHOLD_STEP;
				int[] PosCompValues = new int[Inputs];
				int[] NegCompValues = new int[Inputs];
				uint Counter = 0;

				if (Worker.CancellationPending)
				{
					Report("Digital calibration cancelled", "Cancelled", e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
					bDone = false;
				}
				else if (!Source.SetDCVoltage(Threshold)
					|| DigCal.DigCalRegister(eREAD_REGISTER_COMMAND.READ_DICSR_POS_EDGE, Threshold, ref Counter, ref PosCompValues) < Inputs
					|| DigCal.DigCalRegister(eREAD_REGISTER_COMMAND.READ_DICSR_NEG_EDGE, Threshold, ref Counter, ref NegCompValues) < Inputs
					|| !DigCal.WriteDigCalCompValues(Inputs, Index, PosCompValues, NegCompValues))
				{
					Report(string.Format("Digital calibration failed at threshold {0} volts : Error code: {1} Error Data : {2}",
						Threshold, DigCal.LastParseErrorCode, DigCal.LastParseErrorMessage), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
					bDone = false;
				}
				else
				{
					Report(string.Format("Threshold {0} volts: rising [{1}] falling [{2}]", Threshold,
						HexValues(PosCompValues), HexValues(NegCompValues)),
						"Calibrating", e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
				}
			}

			Source.SetDCVoltage(0.0);
			Source.SetCalibratorStandby();
			return bDone && SignOff(DigCal, Args.bReboot);
		}

		/// <summary>
		/// Asks the operator to sign off, then writes the sign-off and commits the values.
		/// </summary>
		private bool SignOff(IDigitalCalibration DigCal, bool bReboot)
		{
			CalibrationVerifiedForm VerifiedForm = new CalibrationVerifiedForm();
			if ((DialogResult)MyParent.Invoke(new Func<DialogResult>(VerifiedForm.ShowDialog)) != DialogResult.Yes)
			{
				Report("Digital calibration not signed off, the new values are not committed", "Ready", e_OUTPUT_HIGHLIGHT_LEVEL.WARNING);
				return false;
			}
			if (!DigCal.WriteDigCalibrationSignoff(VerifiedForm.CalibrationInfoData) || !DigCal.UpdateDigCalibrationChanges(bReboot))
			{
				Report(string.Format("Error committing the digital calibration : Error code: {0} Error Data : {1}",
					DigCal.LastParseErrorCode, DigCal.LastParseErrorMessage), "Failed", e_OUTPUT_HIGHLIGHT_LEVEL.ERROR);
				return false;
			}
			Report(string.Format("Digital calibration signed off by {0} and committed on {1} at {2}", VerifiedForm.CalibratorInitials,
				DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString()), "Ready", e_OUTPUT_HIGHLIGHT_LEVEL.INFORMATIONAL);
			return true;
		}

		private void Report(string strProgress, string strStatus, e_OUTPUT_HIGHLIGHT_LEVEL Level)
		{
			MyParent.ReportProgressItem(strProgress, strStatus, Level);
		}

		private static PHOENIX_REVISION Revision(ushort Major, ushort Minor, ushort Build, ushort Development)
		{
			PHOENIX_REVISION Rev = new PHOENIX_REVISION();
			Rev.Major = Major;
			Rev.Minor = Minor;
			Rev.Build = Build;
			Rev.Development = Development;
			return Rev;
		}

		/// <summary>
		/// The values in two-digit hexadecimal, separated by spaces.
		/// </summary>
		private static string HexValues(int[] Values)
		{
			string strValues = "";
			for (int i = 0; i < Values.Length; i++)
			{
				if (i > 0)
				{
					strValues += " ";
				}
				strValues += Values[i].ToString("X2");
			}
			return strValues;
		}
	}
}
