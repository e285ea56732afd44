/*
 * Holds one input setting: its type, the fixed value, a signal name and its calculation, and a
 * range start and end with matching start and end indices. A new instance is of type FixedValue
 * with an empty signal, a range of -180 to 0, no signal calculation and both indices 0.
 */
using QUATETRA.Calculations;

namespace Calculations.DualZoneHR
{
	public class CDZHRProperty
	{
		/// <summary>
		/// Defaults the constructor assigns to RangeStart and RangeEnd.
		/// </summary>
		public const float g_rDefaultRangeStart = -180.0f;
		public const float g_rDefaultRangeEnd = 0.0f;
		public const float g_rInvalidRangeLocation = -9999.0f;

		private DZHRPropertyTypes m_Type;

		private string m_strSignal;
		private float[] m_Range;
		private int[] m_Indices;
		private float m_rFixedValue;
		private CCalculation m_SignalCalc;

		public DZHRPropertyTypes Type
		{
			get
			{
				return m_Type;
			}
			set
			{
				m_Type = value;
			}
		}

		public float FixedValue
		{
			get
			{
				return m_rFixedValue;
			}
			set
			{
				m_rFixedValue = value;
			}
		}

		public float RangeStart
		{
			get
			{
				return m_Range[0];
			}
			set
			{
				m_Range[0] = value;
			}
		}

		public float RangeEnd
		{
			get
			{
				return m_Range[1];
			}
			set
			{
				m_Range[1] = value;
			}
		}

		public int StartIndex
		{
			get
			{
				return m_Indices[0];
			}
			set
			{
				m_Indices[0] = value;
			}

		}

		public int EndIndex
		{
			get
			{
				return m_Indices[1];
			}
			set
			{
				m_Indices[1] = value;
			}
		}

		public string Signal
		{
			get
			{
				return m_strSignal;
			}
			set
			{
				m_strSignal = value;
			}
		}
		public CCalculation SignalCalc
		{
			get
			{
				return m_SignalCalc;
			}
			set
			{
				m_SignalCalc = value;
			}
		}

		public CDZHRProperty()
		{
			// Both arrays are allocated before the range and index setters run, because those
			// setters write into them.
			this.m_Range = new float[2];
			this.m_Indices = new int[2];
			this.Type = DZHRPropertyTypes.FixedValue;
			this.Signal = "";
			this.RangeStart = g_rDefaultRangeStart;
			this.RangeEnd = g_rDefaultRangeEnd;
			this.SignalCalc = null;
			this.StartIndex = 0;
			this.EndIndex = 0;
		}
	}
}
