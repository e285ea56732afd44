/*
 * Defines the EncErrors parameter calculation. PreCalculate gives base.Data one empty row slot,
 * and CalculateEngineAverage then fills base.Data from the file EncErrors.EA.001 under base.Source
 * and marks the calculation done. Each method reports an exception through the display callback
 * and returns an error count of 0 or 1.
 */
using System;

using QUATETRA.FileIO;
using QUATETRA.Engine;
using QUATETRA.Common;

namespace QUATETRA.Calculations.Errors
{
	public class CEncErrors : CCalculation
	{
		public CEncErrors() : base()
		{
			base.Name = "EncErrors";
			base.Settings.Type = CalculationTypes.Parameter;
			base.Settings.Group = "Errors";
			base.Settings.EnableEngine = true;
		}


		
		protected override int PreCalculate(CTestObject testObj, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				// The single row is left null, and CalculateEngineAverage later replaces the whole
				// array.
				base.Data = new float[1][];
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			
			return iErrors;
		}

		protected override int CalculateEngineAverage(int iCurrentCycle, CCalculation.MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			try
			{
				CCASDataFile CASData = new CCASDataFile();
				CASData.Read(base.Source + "EncErrors.EA.001");

				// Each bin in the file becomes one output row holding only column 0, so a bin of
				// three values yields a one-element row.
				base.Data = new float[CASData.DataBin.Length][];

				for(int i = 0; i < base.Data.Length; i++)
				{
					base.Data[i] = new float[1];
					base.Data[i][0] = CASData.DataBin[i][0];
				}

				// Status becomes Done only if the read and the copy both succeed, and an exception
				// leaves it unchanged.
				base.Status = CalculationStatus.Done;
			}
			catch(Exception e)
			{
				display("*** ERROR *** Exception Caught!\n\nPlease copy this information and report this incident to Northwind Test Systems.\n\n" + e.ToString() + "\n", iIndentLevel);
				iErrors++;
			}
			
			return iErrors;
		}
	}
}
