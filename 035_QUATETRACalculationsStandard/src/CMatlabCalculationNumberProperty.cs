using System;
using System.Windows.Forms;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlabCalculationNumberProperty.
	/// </summary>
	public class CMatlabCalculationNumberProperty : CCalculationProperty
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlabCalculationNumberProperty()
		{
			base.Name = "CalculationNumber";
			base.Value = 1.ToString();	
		}


		/// <summary>
		/// Make sure that the property value is valid. Overridden by
		/// derived classes which need to perform value validation.
		/// </summary>
		/// <returns>True if the value is valid. False otherwise.</returns>
		override protected bool ValidateValue(string strValue)
		{
			try
			{
				// Every failure, including a parse error, goes to the catch below and shows the
				// same message.
				if ( !base.ValidateValue(strValue) )
				{
					throw new InvalidCastException();
				}

				double dV = double.Parse(strValue);

				// This must be changed if Matlab will return more then 20 values.
				if ( dV < (double) 0x1 || dV > (double) 0x14 )
				{
					throw new IndexOutOfRangeException();
				}
			}
			catch
			{
				MessageBox.Show("Calculation number must be a number between 1 and 20.", "Invalid Property", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			return true;
		}
	}
}
