/*
 * Keeps a collection of user-defined calculations along with the CCalculations component they
 * belong to. It hides the base Add, Find and indexer with versions typed to
 * CUserDefinedCalculation.
 */
using System;
using QUATETRA.Common;
using System.Windows.Forms;


namespace QUATETRA.Calculations
{
    public class CUserDefinedCalculationCollection : CDefinitionCollection
    {
        private CCalculations m_calculationsComponent = null;
        
        public CUserDefinedCalculationCollection()
        {
            
        }

        /// <summary>
        /// CalculationsComponent is taken from the source collection before copying, so each copied
        /// calculation receives the source's component.
        /// </summary>
        public CUserDefinedCalculationCollection(CUserDefinedCalculationCollection collection)
        {
            m_calculationsComponent = collection.CalculationsComponent;
            for (int i = 0; i < collection.Count; i++)
            {
                // Resolves to the public typed Add, an exact match for the argument type, which
                // stores the copy through base.Add.
                Add(new CUserDefinedCalculation(collection[i],CalculationsComponent));
            }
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

        private void Add(CObject obj)
        {

        }

        public new void Add(CUserDefinedCalculation calc)
        {
            base.Add(calc);
        }

        public new CUserDefinedCalculation Find(String strName)
        {
            // A null result from base.Find stays null through the cast, while an item of another
            // type throws InvalidCastException; the indexer casts the same way.
            return (CUserDefinedCalculation)base.Find(strName);
        }

        public new CUserDefinedCalculation this[int index]
        {
            get{ return (CUserDefinedCalculation)base[index];}
        }
    }
}
