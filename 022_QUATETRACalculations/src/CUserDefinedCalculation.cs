/*
 * Represents a user-defined calculation as a definition holding settings, a formula string and a
 * nested collection of calculations, plus a reference to a CCalculations component. The default
 * constructor starts with new settings, an empty formula and an empty collection, leaving the
 * component null. The copy constructor builds new settings and a new collection from the source
 * while taking the component passed in rather than copying one.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
    public class CUserDefinedCalculation:CDefinition
    {
        private CCalculationSettings m_settings = null;
        private String m_strFormula;
        private CCalculationCollection m_calculations = null;
        private CCalculations m_calculationsComponent = null;
        
        public CUserDefinedCalculation()
        {
            Settings = new CCalculationSettings();
            Formula = "";
            Calculations = new CCalculationCollection();
            
        }

        public CUserDefinedCalculation(CUserDefinedCalculation calculation, CCalculations calculationsComponent)
            : base(calculation)
        {
            CalculationsComponent = calculationsComponent;
            Settings = new CCalculationSettings(calculation.Settings);
            Formula = calculation.Formula;
            // The nested copies receive the component argument, not the source's own component, so
            // a copied tree follows whatever component the caller supplies.
            Calculations = new CCalculationCollection(calculation.Calculations, calculationsComponent);
        }

        public CCalculations CalculationsComponent
        {
            get
            {
                return m_calculationsComponent;
            }
            set
            {
                m_calculationsComponent = value;
            }
        }

        public CCalculationSettings Settings
        {
            get
            {
                return m_settings;
            }
            set
            {
                m_settings = value;
            }
        }

        public String Formula
        {
            get
            {
                return m_strFormula;
            }
            set
            {
                m_strFormula = value;
            }
        }

        public CCalculationCollection Calculations
        {
            get
            {
                return m_calculations;
            }
            set
            {
                m_calculations = value;
            }
        }
    }
}
