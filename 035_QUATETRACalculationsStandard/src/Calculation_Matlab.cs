using System;
using QUATETRA.Common;
using QUATETRA.Configuration;
using QUATETRA.Engine;
using QUATETRA.Units;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// FIR filter type values. Only BandPass = 0 is defined.
	/// </summary>
	public enum FilteredFIRFilterType
	{
		BandPass = 0,
	}

	/// <summary>
	/// Collects all the global calculation properties associated with MATLAB and presents them
	/// in a single class for MATLAB implementation.
	/// </summary>
	public class MatlabProperties
	{
		/// <summary>
		/// Maximum # of inputs
		/// </summary>
		public const int MaximumNumberOfInputs = 5;
		/// <summary>
		/// Maximum # of outputs
		/// </summary>
		public const int MaximumNumberOfOutputs = 32;

		private string m_strClassName = "Matlab.Matlabclass.1_0";
		private string m_strFunctionName = "Matlab";
		private CMatlabCommonAttributes.InputTypes[] m_aeInputs	= new CMatlabCommonAttributes.InputTypes[MaximumNumberOfInputs];
		private int m_iNumberOfInputs = 1;
		private int m_iNumberOfOutputs;
		private string m_strUnitType = "PRESSURE";

		/// <summary>
		/// Every input slot starts as Raw, and one input is enabled by default.
		/// </summary>
		public MatlabProperties()
		{
			for (int ii = 0; ii < MaximumNumberOfInputs; ii++)
			{
				this.Inputs[ii] = CMatlabCommonAttributes.InputTypes.Raw;
			}
		}

		public string ClassName
		{
			get { return m_strClassName; }
			set { m_strClassName = value; }
		}
		public string FunctionName
		{
			get { return m_strFunctionName; }
			set { m_strFunctionName = value; }
		}
		/// <summary>
		/// The setter replaces the whole array. Both copy loops index up to MaximumNumberOfInputs,
		/// so a shorter array throws.
		/// </summary>
		public CMatlabCommonAttributes.InputTypes[] Inputs
		{
			get { return m_aeInputs; }
			set { m_aeInputs = value; }
		}
		/// <summary>
		/// Number of inputs currently enabled
		/// </summary>
		public int NumberOfInputs
		{
			get { return m_iNumberOfInputs; }
			set { m_iNumberOfInputs = value; }
		}
		public int NumberOfOutputs
		{
			get { return m_iNumberOfOutputs; }
			set { m_iNumberOfOutputs = value; }
		}
		public string UnitType
		{
			get { return m_strUnitType; }
			set { m_strUnitType = value; }
		}

		/// <summary>
		/// Extracts properties from the given MATLAB calculation and 
		/// sets its correspoding local member variable
		/// </summary>
		/// <param name="matlab"></param>
		public void FromCalculation(CCalculation matlab)
		{
			//Class Name
			CCalculationProperty pProperty = matlab.GlobalProperties.Find(new CMatlabClassNameProperty().Name);
			if (null != pProperty)
				this.ClassName = pProperty.Value;

			//Function Name
			pProperty = matlab.GlobalProperties.Find(new CMatlabFunctionNameProperty().Name);
			if (null != pProperty)
				this.FunctionName = pProperty.Value;

			//Matlab Units
			pProperty = matlab.GlobalProperties.Find(new CMatlabUnitsProperty().Name);
			if (null != pProperty)
				this.UnitType = pProperty.Value;

			//Number of inputs
			pProperty = matlab.GlobalProperties.Find(new CMatlabNumberOfInputsProperty().Name);
			if (null != pProperty)
				this.NumberOfInputs = Int32.Parse(pProperty.Value);

			//Number of outputs
			pProperty = matlab.GlobalProperties.Find(new CMatlabNumberOfOutputsProperty().Name);
			if (null != pProperty)
				this.NumberOfOutputs = Int32.Parse(pProperty.Value);

			MatlabPropertiesInputTypeConverter inputConverter = new MatlabPropertiesInputTypeConverter();
			for (int index = 0; index < MaximumNumberOfInputs; index++)
			{
				// Input type properties are named with a 1-based suffix, so the name plus "1" maps
				// to Inputs[0] and the name plus "5" maps to Inputs[4].
				pProperty = matlab.GlobalProperties.Find(new CMatlabInputTypeProperty().Name + (index+1));
				if (null != pProperty)
					this.Inputs[index] = (CMatlabCommonAttributes.InputTypes)inputConverter.ConvertFromString(pProperty.Value);
			}

		}
		/// <summary>
		/// Sets the given MATLAB calculation properties to the corresponding local member variables.
		/// </summary>
		/// <param name="matlab"></param>
		public void ToCalculation(CCalculation matlab)
		{
			//Class Name
			CCalculationProperty pProperty = matlab.GlobalProperties.Find(new CMatlabClassNameProperty().Name);
			if (null != pProperty)
				pProperty.Value = this.ClassName;

			//Function Name
			pProperty = matlab.GlobalProperties.Find(new CMatlabFunctionNameProperty().Name);
			if (null != pProperty)
				pProperty.Value = this.FunctionName;

			//MATLAB UNITS
			pProperty = matlab.GlobalProperties.Find(new CMatlabUnitsProperty().Name);
			if (null != pProperty)
				pProperty.Value = this.UnitType;

			//NUMBER OF INPUTS
			pProperty = matlab.GlobalProperties.Find(new CMatlabNumberOfInputsProperty().Name);
			if (null != pProperty)
				pProperty.Value = this.NumberOfInputs.ToString();

			//NUMBER OF OUTPUTS
			pProperty = matlab.GlobalProperties.Find(new CMatlabNumberOfOutputsProperty().Name);
			if (null != pProperty)
				pProperty.Value = this.NumberOfOutputs.ToString();

			MatlabPropertiesInputTypeConverter inputConverter = new MatlabPropertiesInputTypeConverter();
			for (int index = 0; index < MaximumNumberOfInputs; index++)
			{
				pProperty = matlab.GlobalProperties.Find(new CMatlabInputTypeProperty().Name + (index + 1));
				if (null != pProperty)
					pProperty.Value = inputConverter.ConvertToString(this.Inputs[index]);
			}

		}
	}
}
