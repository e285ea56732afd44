/*
 * Base class for the transducer kinds; it adds a relative flag and a unit type to CInstrument and
 * names the XML element "Transducer", which subclasses replace after this constructor runs.
 * UnitType depends on the inherited Type. For either pressure kind it reads and stores "PRESSURE"
 * whatever is assigned. For any other kind it passes the stored value through.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Instruments
{
    public class CTransducer : CInstrument
    {
        private bool m_bIsRelative;
        private string m_strUnitType;

        public CTransducer()
        {
	        IsRelative = false;
            XmlName = "Transducer";
        }

        public CTransducer(CTransducer transducer) : base(transducer)
        {
	        // The copy takes IsRelative from the source, so the subclass copy constructors don't
	        // set it.
	        IsRelative = transducer.IsRelative;
            XmlName = "Transducer";
        }

        public bool IsRelative
        {
            get { return m_bIsRelative; }
            set { m_bIsRelative = value; }
        }

        public string UnitType
        {
            get
            {
                string strResult = "";
                try
                {
                    // If an exception is caught, the empty string set above is what gets returned.
                    if ((Type == InstrumentTypes.AbsolutePressureTransducer) || (Type == InstrumentTypes.RelativePressureTransducer))
                        strResult = "PRESSURE";
                    else
                        strResult = m_strUnitType;
                }
                catch (Exception error)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + error.ToString(),
                        "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

                return strResult;
            }
            set
            {
                try
                {
                    // The check uses Type at the time of assignment. A value set before Type
                    // becomes a pressure kind stays in the field, though the getter then returns
                    // "PRESSURE".
                    if ((Type == InstrumentTypes.AbsolutePressureTransducer) || (Type == InstrumentTypes.RelativePressureTransducer))
                        m_strUnitType = "PRESSURE";
                    else
                        m_strUnitType = value;
                }
                catch (Exception error)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + error.ToString(),
                        "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                
            }
        }
    }
}
