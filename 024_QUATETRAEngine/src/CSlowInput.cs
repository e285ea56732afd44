/*
 * Marks a CTestObject as a slow input by setting its Type to TestObjectTypes.SlowInput and its
 * element name to SlowInput, without adding any state of its own.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Engine
{
	public class CSlowInput : CTestObject
	{
		public CSlowInput()
		{
			try
			{
				Type = TestObjectTypes.SlowInput;
				XmlName = "SlowInput";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}


		/// <summary>
		/// Type and XmlName are set again after the base copy, so the copy is a SlowInput with that
		/// element name whatever the base copy leaves in them.
		/// </summary>
		public CSlowInput(CSlowInput slowInput) : base(slowInput)
		{
			try
			{
				Type = TestObjectTypes.SlowInput;
				XmlName = "SlowInput";
			}
			catch (Exception exc)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Co.\n\n" + exc.Message + "\n" + exc.StackTrace, "Exception Caught.",System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);	
			}
		}



	}

}
