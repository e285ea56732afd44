using System;

using QUATETRA.Engine;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.Burn
{
	/**
		*	@class CDilPar
		*	@brief Provides a dilution parameter calculation.
		*/
	public class CDilPar : CCalculation
	{
		private CCalculation m_volume;
		private CCalculation m_tqca;
		private CCalculation m_pressure;
		private float m_fAngle1;
		private float m_fAngle2;
		private float m_fAngle3;
		private float m_fVolume1;
		private float m_fVolume2;
		private float m_fVolume3;
		private double m_dPM2Constant;
		private double m_dPM3Constant;

		/** Constructor
			*	@brief Default 
			*/
		public CDilPar()
		{
			this.Name = "DilPar";

			this.Settings.EnableCylinder = true;
			this.Settings.Group = "Burn";
			this.Settings.Type = CalculationTypes.Parameter;
			this.Settings.UnitType = "UNITLESS";

			this.SpecificProperties.Add(new CDilParRelativeAngle1Property());
			this.SpecificProperties.Add(new CDilParRelativeAngle2Property());
			this.SpecificProperties.Add(new CDilParRelativeAngle3Property());
		}

		/** AddDependencies
			*	@brief Adds the dependencies for this calculation.
			*
			*	@param testObj the test object.
			*	@param calcList the list of calculations
			*	@param calculations the calculations.
			*	@param display the message display delegate.
			*	@param iIndentLevel the indentation level for the messages.
			*
			*	@return the number of errors encountered while processing.
			*/
		public override int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			// RAW, vol and tqca are all needed; the error counts from each call are summed.
			return 0 +
				this.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel) +
				this.AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel) +
				this.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
		}

		/** PreCalculate
			*	@brief Performs the pre-calculate functions.
			*
			*	@param testObj the test object.
			*	@param display the message display delegate.
			*	@param iIndentLevel the indentation level of the message.
			*
			*	@return the number of errors encountered while performing pre-calculate
			*		functions.
			*/
		protected override int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			m_pressure = this.Parents.Find("RAW", testObj);
			if (m_pressure == null)
			{
				display("*** ERROR *** Unable to find calculation: " + testObj.Name + "RAW.", iIndentLevel + 1);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
				return iErrors;
			}

			m_tqca = this.Parents.Find("tqca", testObj);
			if (m_tqca == null)
			{
				display("*** ERROR *** Unable ton find calculation: " + testObj.Name + "tqca.", iIndentLevel + 1);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
				return iErrors;
			}

			m_volume = this.Parents.Find("vol", testObj);
			if (m_volume == null)
			{
				display("*** ERROR *** Unable to find calculation: " + testObj.Name + "vol.", iIndentLevel + 1);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
				return iErrors;
			}

			string strProperty = (new CDilParRelativeAngle1Property()).Name;
			CCalculationProperty prop = this.SpecificProperties.Find(strProperty);
			if (prop == null)
			{
				display("*** ERROR *** Unable to find property: " + strProperty, iIndentLevel + 1);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
				return iErrors;
			}

			m_fAngle1 = float.Parse(prop.Calculate());
			// The stored angle is the adjusted one, so the volume lookups here and the pressure
			// lookups in Calculate use the same positions.
			m_fAngle1 = this.GetAdjustedCA(m_fAngle1, m_tqca);
			// Volumes are taken once from row 0 of the volume data and reused for every cycle.
			// Angle lookups here and in Calculate use row 1 of tqca.
			m_fVolume1 = CCalculation.GetAtCA(m_fAngle1, m_volume.Data[0], m_tqca.Data[1]);

			strProperty = (new CDilParRelativeAngle2Property()).Name;
			prop = this.SpecificProperties.Find(strProperty);
			if (prop == null)
			{
				display("*** ERROR *** Unable to find property: " + strProperty, iIndentLevel + 1);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
				return iErrors;
			}

			m_fAngle2 = float.Parse(prop.Calculate());
			m_fAngle2 = this.GetAdjustedCA(m_fAngle2, m_tqca);
			m_fVolume2 = CCalculation.GetAtCA(m_fAngle2, m_volume.Data[0], m_tqca.Data[1]);

			strProperty = (new CDilParRelativeAngle3Property()).Name;
			prop = this.SpecificProperties.Find(strProperty);
			if (prop == null)
			{
				display("*** ERROR *** Unable to find property: " + strProperty, iIndentLevel + 1);
				iErrors++;
				this.CancelProcessing(display, iIndentLevel);
				return iErrors;
			}

			m_fAngle3 = float.Parse(prop.Calculate());
			m_fAngle3 = this.GetAdjustedCA(m_fAngle3, m_tqca);
			m_fVolume3 = CCalculation.GetAtCA(m_fAngle3, m_volume.Data[0], m_tqca.Data[1]);

			this.SetDataSize(m_pressure);

			// These constants are the pressure rise expected from angle 1 under a polytropic
			// exponent of 1.30. A volume ratio of 2 gives 2^1.3, which is about 2.46.
			m_dPM2Constant = Math.Pow(m_fVolume1 / m_fVolume2, 1.30);
			m_dPM3Constant = Math.Pow(m_fVolume1 / m_fVolume3, 1.30);

			return iErrors;
		}


		/** Calculate
			*	@brief Performs the calculation for the current cycle.
			*
			*	@param iCurrentCycle the current engine cycle.
			*	@param testObject the test object.
			*	@param display the message display delegate.
			*	@param iIndentLevel the indentation level for messages.
			*
			*	@return the number of errors encountered while performing
			*		the calculation.
			*/
		protected override int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			// Calculate uses the references and constants set by PreCalculate, so it must run
			// after PreCalculate and before PostCalculate.
			float[] fPressure = m_pressure.Data[iCurrentCycle];

			float fEMP_PRM = CCalculation.GetAtCA(m_fAngle1, fPressure, m_tqca.Data[1]);
			float fPM2 = CCalculation.GetAtCA(m_fAngle2, fPressure, m_tqca.Data[1]);
			float fPM3 = CCalculation.GetAtCA(m_fAngle3, fPressure, m_tqca.Data[1]);

			// Each ratio is the measured pressure over the pressure predicted from angle 1. A
			// value of 1 means that step followed the 1.30 polytropic exactly.
			double dRatio2 = (fPM2 / (fEMP_PRM * m_dPM2Constant));
			double dRatio3 = (fPM3 / (fEMP_PRM * m_dPM3Constant));

			// dDil compares the excess at angle 2 with the excess at angle 3. For example, ratios
			// of 1.1 and 1.5 give 0.1 / 0.5 = 0.2.
			double dDil = ((dRatio2 - 1.0) / (dRatio3 - 1.0));

			// Continuing the example, 1.5 + 0.5·0.2 - 1.275 gives 0.325.
			double dPar = (dRatio3 + 0.50 * dDil - 1.275);

			this.Data[iCurrentCycle][0] = (float)dPar;

			return iErrors;
		}

		/** PostCalculate
			*	@brief Performs the post calculation routines.
			*
			*	@param testObj the test object.
			*	@param display the message display delegate.
			*	@param iIndentLevel the indentation level for messages.
			*
			*	@return the number of errors encountered while performing
			*		the post calculation functionality.
			*/
		protected override int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iErrors = 0;

			// The parent references are dropped after the run. PreCalculate must run again before
			// the next Calculate.
			m_pressure = null;
			m_volume = null;
			m_tqca = null;

			return iErrors;
		}
	}


	#region CDilParRelativeAngle1Property class
	/**
		*	@class CDilParRelativeAngle1Property
		*	@brief Provides property class for the dilution parameter relative
		*		angle 1.
		*/
	public class CDilParRelativeAngle1Property : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CDilParRelativeAngl1Property.
			*/
		public CDilParRelativeAngle1Property()
		{
			this.Name = "PRM Relative Angle 1";
			this.Type = CalculationPropertyTypes.Float;
			// The default angles are -35, 10 and 55 degrees. Angle 1 is the base the other two are
			// compared against.
			this.Value = "-35";
			this.DisplayUnit = "degrees";
		}
	}
	#endregion

	#region CDilParRelativeAngle2Property class
	/**
		*	@class CDilParRelativeAngle2Property
		*	@brief Provides property class for the dilution parameter relative
		*		angle 2.
		*/
	public class CDilParRelativeAngle2Property : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CDilParRelativeAngl2Property.
			*/
		public CDilParRelativeAngle2Property()
		{
			this.Name = "PRM Relative Angle 2";
			this.Type = CalculationPropertyTypes.Float;
			this.Value = "10";
			this.DisplayUnit = "degrees";
		}
	}
	#endregion

	#region CDilParRelativeAngle3Property class
	/**
		*	@class CDilParRelativeAngle3Property
		*	@brief Provides property class for the dilution parameter relative
		*		angle 3.
		*/
	public class CDilParRelativeAngle3Property : CCalculationProperty
	{
		/** Constructor
			*	@brief Default constructor for CDilParRelativeAngl3Property.
			*/
		public CDilParRelativeAngle3Property()
		{
			this.Name = "PRM Relative Angle 3";
			this.Type = CalculationPropertyTypes.Float;
			this.Value = "55";
			this.DisplayUnit = "degrees";
		}
	}
	#endregion
}
