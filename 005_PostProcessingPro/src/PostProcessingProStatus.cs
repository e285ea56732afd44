/*
 * Turns on the TRACE symbol for this file and declares a three-value status enum whose members
 * take the default values 0, 1 and 2 in order.
 */
#define TRACE
using System.Runtime;
using System.Windows.Forms;
using QUATETRA.ActionSets;
using QUATETRA.Application;
using QUATETRA.Calculations;
using QUATETRA.Datasets;
using QUATETRA.FileIO;
using QUATETRA.Filters;
using QUATETRA.Process;
using QUATETRA.Tools;
using QUATETRA.Units;

namespace PostProcessingPro
{
	public enum PostProcessingProStatus
	{
		ProcessingActions,
		Processing,
		Ready
	}
}
