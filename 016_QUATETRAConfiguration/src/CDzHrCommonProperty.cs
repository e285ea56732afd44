/*
 * Holds a reference-value setting and an angle-range setting. The write-only string properties
 * parse text into the same private fields that the typed properties read and write, so whichever
 * was set last wins.
 */
using System;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
   public class CDzHrCommonProperty
    {
        public String sUseReferenceValue
        {
            // Only the exact, case-sensitive text "Value" gives true; any other string, including
            // null, gives false.
            set { m_bUseReferenceValue = (value == "Value") ? true : false; }
        }

        public String sValue
        {
            // float.Parse uses the current culture and throws on null or non-numeric text, leaving
            // the field unchanged.
            set { m_fValue = float.Parse( value ); }
        }

        public String sUseAngleRange
        {
            // Only the exact text "Range" gives true, by the same rule as sUseReferenceValue.
            set { m_bUseAngleRange = (value == "Range") ? true : false; }
        }

        public String sRangeStart
        {
            set { m_fRangeStart = float.Parse( value ); }
        }

        public String sRangeEnd
        {
            set { m_fRangeEnd = float.Parse( value ); }
        }

        public bool UseReferenceValue
        {
            get { return m_bUseReferenceValue; }
            set { m_bUseReferenceValue = value; }
        }

        public String Signal
        {
            get { return m_strSignal; }
            set { m_strSignal = value; }
        }

        public float Value
        {
            get { return m_fValue; }
            set { m_fValue = value; }
        }

        public bool UseAngleRange
        {
            get { return m_bUseAngleRange; }
            set { m_bUseAngleRange = value; }
        }

        public float RangeStart
        {
            get { return m_fRangeStart; }
            set { m_fRangeStart = value; }
        }

        public float RangeEnd
        {
            get { return m_fRangeEnd; }
            set { m_fRangeEnd = value; }
        }

        public CDzHrCommonProperty ()
        {
            // By default the reference value of 10 is used, and the angle range is enabled with
            // both ends at 0.
            UseReferenceValue = true;
            Signal = "";
            Value = 10.0f;
            UseAngleRange = true;
            RangeStart = 0;
            RangeEnd = 0;
        }

        private bool m_bUseReferenceValue;
        private String m_strSignal;
        private float m_fValue;
        private bool m_bUseAngleRange;
        private float m_fRangeStart;
        private float m_fRangeEnd;
    }


}
