/*
 * Tells whether an assembly name refers to one of fourteen calculation libraries. It searches the
 * lowercased name for each library's file name in turn and returns true at the first hit.
 */
using System;

namespace QUATETRA.Calculations
{
	public class AssemblyDll
	{
		public static bool IsQUATETRAAssembly(string strAssemblyName)
		{
			bool bIsQUATETRA = false;
			// Lowering the name makes the test case-insensitive. A null name throws here.
			string strAssembly = strAssemblyName.ToLower();

			// IndexOf tests for a substring, so a full path such as
			// "C:\Bin\QUATETRA.Calculations.Knock.dll" also matches once it is lowercased.
			if (-1 != strAssembly.IndexOf("quatetra.calculations.burn.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.envelopes.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.errors.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.heatrelease.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.knock.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.measure.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.mep.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.nvh.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.peakandriserate.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.polytropic.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.raw.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.rpm.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.standard.dll"))
				return true;
			else if (-1 != strAssembly.IndexOf("quatetra.calculations.startandduration.dll"))
				return true;
			
			// Still false here, since every match returns early.
			return bIsQUATETRA;
		}
	}
}
