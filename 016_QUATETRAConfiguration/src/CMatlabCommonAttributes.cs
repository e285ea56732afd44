/*
 * Holds a class name, a function name, a unit type, an output count and up to five typed input
 * slots, and saves them to and restores them from XML attributes. The copy constructor and Clone
 * produce copies with their own inputs array. WriteData and ReadData turn each used slot into text
 * and back through the paired helpers WriteInputType and ReadInputType, which share one set of
 * text names so that a written input type reads back as the same enum value. Only the first
 * NumberOfInputs slots, five at most, are written or read; the others are skipped.
 */
namespace QUATETRA.Configuration
{
	using System;
	using QUATETRA.FileIO;
	using System.Xml;

	/// <summary>
	/// Summary description for CMatlabCommonAttributes.
	/// </summary>
	public class CMatlabCommonAttributes : CXmlSerialize, ICloneable
	{
		#region Constants

		/// <summary>
		/// Sizes the inputs array. WriteData and ReadData handle at most this many slots, one
		/// if-step per slot, so raising it also needs more steps there and more attribute names in
		/// the two input-type helpers.
		/// </summary>
		public const int MaximumNumberOfInputs = 5;
		public const int MaximumNumberOfOutputs = 32;

		#endregion

		#region Members

		private string m_strClassName;

		private string m_strFunctionName;

		/// <summary>
		/// Five slots, while m_iNumberOfInputs says how many are in use. For example, a count of 2
		/// serializes slots 0 and 1 as Input1Type and Input2Type and ignores slots 2 to 4.
		/// </summary>
		private CMatlabCommonAttributes.InputTypes[] m_aeInputs;
		private int m_iNumberOfInputs;

		private int m_iNumberOfOutputs;

		private string m_strUnitType;

		#endregion

		#region Constructor

		public CMatlabCommonAttributes()
		{
			try
			{
				m_strClassName      = "Matlab.Matlabclass.1_0";
		
				m_strFunctionName   = "Matlab";
				// A new enum array starts all zero, so every slot begins as Angle and one slot is
				// counted as used.
				m_aeInputs          = new InputTypes[MaximumNumberOfInputs];
				m_iNumberOfInputs   = 1;
				m_iNumberOfOutputs  = 0;
				m_strUnitType       = "PRESSURE";

				XmlName = "MatlabCommonAttributes";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}
		/// <summary>
		/// The inputs array is copied, so changing an element through one object leaves the other
		/// as it was.
		/// </summary>
		public CMatlabCommonAttributes(CMatlabCommonAttributes attributes)
		{
			try
			{
				m_strClassName      = attributes.m_strClassName;
		
				m_strFunctionName   = attributes.m_strFunctionName;
				// Array Clone gives the copy its own array, and that is enough because the
				// elements are enum values. A null inputs array throws here; the catch shows a
				// message, and the count, output and unit-type fields of the new object are never
				// assigned.
				m_aeInputs          = (InputTypes[])attributes.m_aeInputs.Clone();
				m_iNumberOfInputs   = attributes.m_iNumberOfInputs;
				m_iNumberOfOutputs  = attributes.m_iNumberOfOutputs;
				m_strUnitType       = attributes.m_strUnitType;

				XmlName = "MatlabCommonAttributes";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}

		#endregion

		#region Overloaded Operators
		#endregion

		#region ICloneable

		/// <summary>
		/// Returns a new copy built by the copy constructor; null comes back only when that
		/// construction throws out to the handler below.
		/// </summary>
		public object Clone()
		{
			try
			{
				return new CMatlabCommonAttributes(this);
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
			return null;
		}

		#endregion


		public string ClassName
		{
			get
			{
				return m_strClassName;
			}
			set
			{
				m_strClassName = value;
			}
		}

		public string FunctionName
		{
			get
			{
				return m_strFunctionName;
			}
			set
			{
				m_strFunctionName = value;
			}
		}

		/// <summary>
		/// The setter stores the given array itself, not a copy, so the caller and this object
		/// share it. WriteData indexes it up to NumberOfInputs-1, and never past index 4.
		/// </summary>
		public CMatlabCommonAttributes.InputTypes[] Inputs
		{
			get
			{
				return m_aeInputs;
			}
			set
			{
				m_aeInputs = value;
			}
		}

		/// <summary>
		/// Not checked against the length of Inputs. A value above five is saved as it is, but only
		/// five slots are serialized; zero or a negative value serializes no input types.
		/// </summary>
		public int NumberOfInputs
		{
			get
			{
				return m_iNumberOfInputs;
			}
			set
			{
				m_iNumberOfInputs = value;
			}
		}

		public int NumberOfOutputs
		{
			get
			{
				return m_iNumberOfOutputs;
			}
			set
			{
				m_iNumberOfOutputs = value;
			}
		}

		public string UnitType
		{
			get
			{
				return m_strUnitType;
			}
			set
			{
				m_strUnitType = value;
			}
		}

		/// <summary>
		/// The numeric values are used in memory only. The XML carries the text names chosen in
		/// WriteInputType, which are neither these numbers nor the enum member names.
		/// </summary>
		public enum InputTypes
		{
			Angle=0, Ignition=1, Raw=2, RPM=3, Volume=4, Injector=5, HeatRelease=6
		}


		#region XML serialization

		/// <summary>
		/// Each type is written under the name ReadInputType reads back. Any input number other
		/// than 1 to 4 is written as Input5Type.
		/// </summary>
		private void WriteInputType(XmlDocument doc, XmlNode node, int iNum, InputTypes type)
		{
			// Maps the type to its XML text. Raw, and any value outside the named members, both
			// become RawData.
			string text;
			if(type == InputTypes.Ignition)
				text = "CAIGN";
			else if(type == InputTypes.RPM)
				text = "RPM";
			else if(type == InputTypes.Volume)
				text = "VolumeData";
			else if(type == InputTypes.Angle)
				text = "AngleData";
			else if(type == InputTypes.Injector)
				text = "InjectorData";
			else if(type == InputTypes.HeatRelease)
				text = "HeatReleaseData";
			else 
				text = "RawData";

			if(iNum == 1)
				AddAttribute(doc, node, "Input1Type", text);
			else if(iNum == 2)
				AddAttribute(doc, node, "Input2Type", text);
			else if(iNum == 3)
				AddAttribute(doc, node, "Input3Type", text);
			else if(iNum == 4)
				AddAttribute(doc, node, "Input4Type", text);
			else
				AddAttribute(doc, node, "Input5Type", text);
		}
		///	<summary>
		///	This function is used to complete function specific output to stream
		///	</summary>
		///	<param name="document">
		///	The reference to the XML document.
		///	</param>
		///	<param name="parentNode">
		///	The parent node in the document tree.
		///	</param>
		///	<returns>
		///	A boolean variable stating whether the write succeeded.
		///	</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bSuccess = true;
			try
			{
				AddAttribute(doc, node, "UnitType", m_strUnitType);
				AddAttribute(doc, node, "ClassName", m_strClassName);
				AddAttribute(doc, node, "FunctionName", m_strFunctionName);
				AddAttribute(doc, node, "NumberOfFunctionOutputs", m_iNumberOfOutputs);
				AddAttribute(doc, node, "NumberOfFunctionInputs", m_iNumberOfInputs);

				// The chained checks write one attribute per used slot. With NumberOfInputs 3,
				// Input1Type to Input3Type are written from slots 0 to 2, and slots 3 and 4 are
				// skipped. An array shorter than the count throws; the exception is caught below
				// and the method returns false, with the earlier attributes already added.
				if(m_iNumberOfInputs > 0)
					WriteInputType(doc, node, 1, m_aeInputs[0]);
				if(m_iNumberOfInputs > 1)
					WriteInputType(doc, node, 2, m_aeInputs[1]);
				if(m_iNumberOfInputs > 2)
					WriteInputType(doc, node, 3, m_aeInputs[2]);
				if(m_iNumberOfInputs > 3)
					WriteInputType(doc, node, 4, m_aeInputs[3]);
				if(m_iNumberOfInputs > 4)
					WriteInputType(doc, node, 5, m_aeInputs[4]);
			}
			#region Exception
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				bSuccess = false;
			}
			#endregion

			return bSuccess;
		}


		/// <summary>
		/// A missing or unrecognised attribute becomes Raw.
		/// </summary>
		private InputTypes ReadInputType(XmlNode node, int iNum)
		{
			string text;
			if(iNum == 1)
				text = GetAttribute(node, "Input1Type", "RawData");
			else if(iNum == 2)
				text = GetAttribute(node, "Input2Type", "RawData");
			else if(iNum == 3)
				text = GetAttribute(node, "Input3Type", "RawData");
			else if(iNum == 4)
				text = GetAttribute(node, "Input4Type", "RawData");
			else
				text = GetAttribute(node, "Input5Type", "RawData");
			
			// Exact, case-sensitive match against the names WriteInputType writes, so for example
			// "rpm" falls through to Raw.
			if(text.CompareTo("CAIGN") == 0)
				return InputTypes.Ignition;
			else if(text.CompareTo("RPM") == 0)
				return InputTypes.RPM;
			else if(text.CompareTo("VolumeData") == 0)
				return InputTypes.Volume;
			else if(text.CompareTo("AngleData") == 0)
				return InputTypes.Angle;
			else if(text.CompareTo("InjectorData") == 0)
				return InputTypes.Injector;
			else if(text.CompareTo("HeatReleaseData") == 0)
				return InputTypes.HeatRelease;
			else 
				return InputTypes.Raw;
		}

		///	<summary>
		///	This function is used to complete function specific input from stream
		///	</summary>
		///	<param name="document">
		///	The reference to the XML document.
		///	</param>
		///	<param name="parentNode">
		///	The parent node in the document tree.
		///	</param>
		///	<returns>
		///	A boolean variable stating whether the read succeeded.
		///	</returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bSuccess = true;
			try
			{
				// Replaces the array and resets the fields before reading. Slots beyond the stored
				// count therefore become Angle, the zero value, rather than keeping what the
				// object held before.
				m_aeInputs = new InputTypes[5];
				m_iNumberOfInputs = 1;
				m_iNumberOfOutputs = 0;
				m_strUnitType = "PRESSURE";
				XmlName = "MatlabCommonAttributes";

				m_strUnitType       = GetAttribute(node, "UnitType",    "PRESSURE");
				m_strClassName      = GetAttribute(node, "ClassName",   "Matlab.Matlabclass.1_0");
				m_strFunctionName   = GetAttribute(node, "FunctionName","Matlab");
				// The fallback passed here is 1, whereas the constructor and the reset above use
				// 0.
				m_iNumberOfOutputs  = GetAttribute(node, "NumberOfFunctionOutputs", 1);
				m_iNumberOfInputs   = GetAttribute(node, "NumberOfFunctionInputs", 1);
				// Reads as many input types as the stored count asks for, up to five. A stored
				// count of 7 keeps 7 in NumberOfInputs but fills only slots 0 to 4.
				if(m_iNumberOfInputs > 0)
					m_aeInputs[0] = ReadInputType(node, 1);
				if(m_iNumberOfInputs > 1)
					m_aeInputs[1] = ReadInputType(node, 2);
				if(m_iNumberOfInputs > 2)
					m_aeInputs[2] = ReadInputType(node, 3);
				if(m_iNumberOfInputs > 3)
					m_aeInputs[3] = ReadInputType(node, 4);
				if(m_iNumberOfInputs > 4)
					m_aeInputs[4] = ReadInputType(node, 5);
			}
			#region Exception
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				bSuccess = false;
			}
			#endregion

			return bSuccess;
		}
		#endregion
	}
}
