/*
 * Defines the Location property, a burn share in percent that defaults to 10. It rejects any value
 * that fails base validation, does not parse as a number, or lies outside 0 to 100.
 */
using System;
using QUATETRA.Common;

namespace QUATETRA.Calculations.Burn
{
    public class CCALocationProperty : CCalculationProperty
    {
        #region Methods

        #region Constructors
        public CCALocationProperty()
        {
            this.Name = "Location";
            this.Value = "10";
            this.UnitType = "PERCENTAGE";
        }
        #endregion

        #region Virtual Method Overrides

        /// <summary>
        /// Every failure is raised as an exception, so one catch shows the warning and returns
        /// false. Both 0 and 100 are accepted.
        /// </summary>
        protected override bool ValidateValue(string strValue)
        {
            try
            {
                if (base.ValidateValue(strValue) == false)
                    throw new InvalidCastException();

                double dValue = (double)double.Parse(strValue);
                if (dValue < 0 || dValue > 100)
                    throw new IndexOutOfRangeException();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("CA location must be a number between 0 and 100.", "Invalid Property", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            return true;

        }
        #endregion
        #endregion
    }
}
