using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QUATETRA.Engine;
using QUATETRA.FileIO;
using QUATETRA.Configuration;

namespace QUATETRA.Calculations.Standard
{
	/// <summary>
	/// Summary description for CMatlab.
	/// </summary>
	public class CMatlab : CCalculation
	{
		/// <summary>Maximum number of inputs to the Matlab function.</summary>
		private const int MAX_INPUTS = 5;

		// The following are locations to hold all the input signals

		private CCalculation m_tqca;
		/// <summary>
		/// Only calculation number 1 resolves these input traces and calls the routine; other
		/// numbers leave them unset and read results from the shared "Matlab1" calculation.
		/// </summary>
		private CCalculation m_rpm;
		private CCalculation m_raw;
		private CCalculation m_vol;
		private CCalculation m_inj;
		private CCalculation m_hr;

		// Pointer to current matlab function
		private CMatlab m_matlab;

		// Matlab calculation number
		private int m_iCalculationNumber;

		// Array to store output of matlab functions
		private float[][] CalcData;

		// Functions to interface with the Matlab DLL
		[DllImport("MatlabInterface.dll")]
		static extern int SetupMatlab
				(	String p_szClassName,
					String p_szInterfaceName,
					int iNumInputs,
					int iNumOutputs,
					int[] piValsPerInput);

		/// <summary>
		/// Each native call returns zero on success; any other value means the message is read
		/// through GetMatlabError.
		/// </summary>
		[DllImport("MatlabInterface.dll")]
		static extern int SetMatlabInput(int iInput, int iNumVals, float[] pInputVals);
		[DllImport("MatlabInterface.dll")]
		static extern int GetMatlabValues(float[] pValues);
		[DllImport("MatlabInterface.dll")]
		static extern IntPtr GetMatlabError();

		/// <summary>Matlab interface properties</summary>
		private MatlabProperties m_properties = new MatlabProperties();

		/// <summary>
		/// Constructor
		/// </summary>
		public CMatlab()
		{
			Name = "Matlab";
			// Set calculation type
			Settings.Type = CalculationTypes.Parameter;
			Settings.Group = "Matlab";
			Settings.EnableCylinder = true;
			Settings.EnableExhaustManifold = true;
			Settings.EnableGenericTestObject = true;
			Settings.EnableIgnition = true;
			Settings.EnableInjection = true;
			Settings.EnableIntakeManifold = true;

			// Global properties

			// Global matlab dll interface properties
			CCalculationProperty p = new CMatlabProperties();
			// Every global property is added by name, which lets a second calculation on the same
			// test object find and share the same property instances.
			base.GlobalProperties.Add(p);

			// Class name
			p = new CMatlabClassNameProperty();
			base.GlobalProperties.Add(p);

			// Function name
			p = new CMatlabFunctionNameProperty();
			base.GlobalProperties.Add(p);

			// Units
			p = new CMatlabUnitsProperty();
			base.GlobalProperties.Add(p);

			// Number of outputs
			p = new CMatlabNumberOfOutputsProperty();
			base.GlobalProperties.Add(p);

			// Number of inputs
			p = new CMatlabNumberOfInputsProperty();
			base.GlobalProperties.Add(p);

			// Specified inputs
			for (int i = 0; i < MAX_INPUTS; i++)
			{
				p = new CMatlabInputTypeProperty();
				// Input type properties are numbered from one, so their names run from "Input
				// Type1" to "Input Type5".
				p.Name = p.Name + (i + 1).ToString();
				base.GlobalProperties.Add(p);
			}

			// Object specific properties

			// Calculation number
			p = new CMatlabCalculationNumberProperty();
			// Calculation number is per object: it selects which output of the shared routine run
			// this channel reports.
			base.SpecificProperties.Add(p);
		}

		/// <summary>
		/// Return the alias for this calculation.
		/// </summary>
		override public string Alias
		{
			get
			{
				string str = base.Alias;

				CCalculationProperty p = base.SpecificProperties.Find("CalculationNumber");

				if (p != null)
				{
					// Appending the number makes each channel's alias unique, so number 1 becomes
					// "...Matlab1", the alias the other channels search for.
					str += p.Value.ToString();
				}

				return(str);
			}
		}

		/// <summary>
		/// Get the requested calculation values
		/// </summary>
		/// <param name="iCycle">Cycle</param>
		/// <param name="iCalcNumber">Calculation number</param>
		/// <returns>Matlab calculation value</returns>
		public float GetMatlabCalcValue(int iCycle, int iCalcNumber)
		{
			// Calculation numbers start at 1 while the output arrays start at 0, so number 3 reads
			// CalcData[cycle][2].
			return(CalcData[iCycle][iCalcNumber - 1]);
		}

		/// <summary>
		/// Let the user enter the needed calculation properties.
		/// </summary>
		/// <returns>True if the properties were successfully entered. False otherwise.</returns>
		override public bool GetProperties()
		{
			CMatlabPropertiesForm1 f = new CMatlabPropertiesForm1();

			if (f.ShowDialog() == DialogResult.OK)
			{
				CCalculationProperty Property = base.SpecificProperties.Find("CalculationNumber");
				
				if ( Property != null )
					Property.Value = f.CalculationNumber;

				return(true);
			}
			else
			{
				return(false);
			}
		}

		/// <summary>
		/// See comments in "Calculation.cs".
		/// </summary>
		override public int AddDependencies(CTestObject testObj, CCalculationCollection calcList, CCalculations calculations, CCalculationPropertyCollection globalProperties, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			// Get the calculation number
			CCalculationProperty p = base.SpecificProperties.Find("CalculationNumber");

			if ( p == null )
			{
				display("*** ERROR *** Unable to find calculation number property ", iIndentLevel + 1);
				iError++;
				base.CancelProcessing(display, iIndentLevel);
				return(iError);
			}

			// Get the Matlab dll properties
			m_properties.FromCalculation(this);

			// Check to make sure that the Matlab function is defined for
			// the specified calculation.
			if ( int.Parse(p.Calculate()) > m_properties.NumberOfOutputs )
			{
				display("*** ERROR *** Not enough outputs from Matlab function ", iIndentLevel + 1);
				iError++;
				base.CancelProcessing(display, iIndentLevel);
				return(iError);
			}

			// See if this is the first time Matlab is called
			if ( int.Parse(p.Calculate()) == 1 )
			{
				for ( int i = 0; i < m_properties.NumberOfInputs; i++ )
				{
					// Get the required inputs
					switch ( m_properties.Inputs[i] )
					{
						case CMatlabCommonAttributes.InputTypes.Angle :
							iError += base.AddDependency(testObj, "tqca", calcList, calculations, globalProperties, display, iIndentLevel);
							break;

						case CMatlabCommonAttributes.InputTypes.Ignition :
							iError += base.AddIgnitionDependencies(testObj, calcList, calculations, globalProperties, display, iIndentLevel);
							break;
						
						case CMatlabCommonAttributes.InputTypes.Raw :
							iError += base.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
							break;

						case CMatlabCommonAttributes.InputTypes.RPM :
							iError += base.AddDependency(testObj, "trtime", calcList, calculations, globalProperties, display, iIndentLevel);
							break;

						case CMatlabCommonAttributes.InputTypes.Volume:
							iError += base.AddDependency(testObj, "vol", calcList, calculations, globalProperties, display, iIndentLevel);
							break;

						case CMatlabCommonAttributes.InputTypes.Injector:
						{
							// A cylinder's injection signal is the RAW trace of its injector, so
							// the dependency is added on the injector rather than the cylinder.
							if ( testObj.Type == TestObjectTypes.Cylinder )
							{
								CCylinder cyl;
								CInjector inject;
								cyl = (CCylinder) testObj;
								inject = cyl.Injector;
							
								if ( inject == null )
								{
									display("*** ERROR *** Injector undefined for " + testObj.Alias, iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}

								iError += base.AddDependency(inject, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);
							}
							else if ( testObj.Type == TestObjectTypes.Injector)
							{
								iError += base.AddDependency(testObj, "RAW", calcList, calculations, globalProperties, display, iIndentLevel);							
							}
							else
							{
								display("*** ERROR *** Injector data not supported for " + testObj.Alias + ", type = " + testObj.Type + ".", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							break;
						}
						
						case CMatlabCommonAttributes.InputTypes.HeatRelease:
						{
							if ( testObj.Type == TestObjectTypes.Cylinder )
							{
								// Heat release belongs to the cylinder; an injector uses the HR
								// trace of its associated cylinder.
								iError += base.AddDependency(testObj, "HR", calcList, calculations, globalProperties, display, iIndentLevel);
							}
							else if ( testObj.Type == TestObjectTypes.Injector)
							{
								CInjector inject;
								inject = (CInjector) testObj;
								CCylinder cyl = inject.AssociatedCylinder;

								if ( cyl == null )
								{
									display("*** ERROR *** Associated cylinder undefined for " + testObj.Alias, iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}

								iError += base.AddDependency(cyl, "HR", calcList, calculations, globalProperties, display, iIndentLevel);
							}
							else
							{
								display("*** ERROR *** Heat Release data not supported for " + testObj.Alias + ", type = " + testObj.Type + ".", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}
							break;
						}
					}
				}
			}

			// Otherwise, you are looking for another defined calculation
			else
			{
				// Check to see if the trace has already been created
				m_matlab = (CMatlab)base.Parents.FindAlias("Matlab1", testObj);

				// When no "Matlab1" exists yet, one is built here so that every other output
				// channel has a single shared routine run to read from.
				if ( m_matlab == null )
				{
					// Create a new calculation of same type and add it to the list of
					// Matlab calculations

					// Create a CMatlab calculation
					m_matlab = (CMatlab)calculations.Create("Matlab");

					if ( m_matlab == null )
					{
						display("*** ERROR *** Unable to create dependency calculation: " + testObj.Alias + "Matlab1.", iIndentLevel + 1);
						iError++;
						return(iError);
					}

					// Need to set the calulation number to 1. The first 
					// Matlab calculation property can always to evaluated.
					CCalculationProperty pCalculationNumber = m_matlab.SpecificProperties.Find("CalculationNumber");
					// Calculation 1 always passes the output count check, because the properties
					// form accepts only values of 1 or more.
					if ( pCalculationNumber != null )
						pCalculationNumber.Value = "1";

					// Make sure we have the correct signal
					m_matlab.InputSignals.Add(testObj);
							
					// Copy the old configuration
					m_matlab.Configuration = this.Configuration;
					// Where the shared configuration already holds a property of the same name, it
					// is used; otherwise this calculation's copy is added, and both calculations
					// end up referring to that same instance.
					m_matlab.OldConfiguration = this.OldConfiguration;

					// Refer to the same properties
					for ( int i = 0; i < m_matlab.GlobalProperties.Count; i++ )
					{
						CCalculationProperty tmpP;

						tmpP = globalProperties.Find(m_matlab.GlobalProperties[i].Name);
						if (tmpP == null) 
						{
							tmpP = m_matlab.GlobalProperties[i];
							this.GlobalProperties.Add(tmpP);
							tmpP = this.GlobalProperties.Find(m_matlab.GlobalProperties[i].Name);
						}

						m_matlab.GlobalProperties[i] = tmpP;
					}

					// Add that calculation to the calculation list
					calcList.Add(m_matlab);
				}

				// Tell the main loop to ensure that all the dependencies for the matlab calculation are taken care of
				iError += base.AddDependency(testObj, "Matlab1", calcList, calculations, globalProperties, display, iIndentLevel);
			}

			return(iError);
		}

		/// <summary>
		/// See comments in "Calculation.cs".
		/// </summary>
		override protected int PreCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			// Get the calculation number
			CCalculationProperty p = base.SpecificProperties.Find("CalculationNumber");

			if ( p == null )
			{
				display("*** ERROR *** Unable to find calculation number property ", iIndentLevel + 1);
				iError++;
				base.CancelProcessing(display, iIndentLevel);
				return(iError);
			}

			CCylinder cyl;
			CInjector inject;

			m_iCalculationNumber = int.Parse(p.Calculate());

			// Check to make sure that the Matlab function is defined for
			// the specified calculation.
			if ( this.m_iCalculationNumber > m_properties.NumberOfOutputs )
			{
				display("*** ERROR *** Not enough outputs from Matlab function ", iIndentLevel + 1);
				iError++;
				base.CancelProcessing(display, iIndentLevel);
				return(iError);
			}

			// Get the maximum trace size
			if ( this.Parents.Count > 0 )
			{
				// The output holds one row for each cycle of the longest parent trace, and each
				// row holds a single value.
				int size = this.Parents[0].Data.Length;

				// Find the max size
				for ( int i = 1; i < this.Parents.Count; i++ )
				{
					if ( this.Parents[i].Data.Length > size )
						size = this.Parents[i].Data.Length;
				}

				// Create memory to hold output data
				// 1 output value per cycle for all designated cycles
				this.Data = new float[size][];

				for (int i = 0; i < this.Data.Length; i++)
				{
					this.Data[i] = new float[1];
				}
			}
			else
			{
				display("*** ERROR *** Unable to find parent trace: " + testObj.Alias + "Matlab1.", iIndentLevel + 1);
				iError++;
				base.CancelProcessing(display, iIndentLevel);
				return(iError);
			}

			if ( this.m_iCalculationNumber != 1 )
			{
				this.m_matlab = (CMatlab)this.Parents.FindAlias("Matlab1", testObj);

				if ( this.m_matlab == null )
				{
					display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "Matlab1.", iIndentLevel + 1);
					iError++;
					base.CancelProcessing(display, iIndentLevel);
					return(iError);
				}
			}
			else
			{
				// Determine the size of the input vectors
				int[] deltas = new int[m_properties.NumberOfInputs];

				for ( int i = 0; i < m_properties.NumberOfInputs; i++ )
				{
					// Get the required inputs
					switch ( m_properties.Inputs[i] )
					{
						case CMatlabCommonAttributes.InputTypes.Angle :
							this.m_tqca = this.Parents.Find("tqca", testObj);
				
							if ( this.m_tqca == null )
							{
								display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "tqca.", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							// The crank angles are row 0 of the angle table tqca, the same on every
							// cycle, so their length is fixed at that row's length.
							deltas[i] = this.m_tqca.Data[0].Length;

							break;

						case CMatlabCommonAttributes.InputTypes.Raw :
							this.m_raw = this.Parents.Find("RAW", testObj);
				
							if ( this.m_raw == null )
							{
								display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							deltas[i] = this.m_raw.Data[0].Length;
							break;

						case CMatlabCommonAttributes.InputTypes.RPM :
							this.m_rpm = this.Parents.Find("trtime", testObj);
				
							if ( this.m_rpm == null )
							{
								display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "trtime.", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							// Speed goes to the routine as one scalar for each cycle rather than a
							// vector.
							deltas[i] = 1;
							break;

						case CMatlabCommonAttributes.InputTypes.Volume:
							this.m_vol = this.Parents.Find("vol", testObj);
				
							if ( this.m_vol == null )
							{
								display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "vol.", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							deltas[i] = this.m_vol.Data[0].Length;
							break;

						case CMatlabCommonAttributes.InputTypes.Injector:
						{
							if ( testObj.Type == TestObjectTypes.Cylinder )
							{
								cyl = (CCylinder) testObj;
								inject = cyl.Injector;
					
								if ( inject == null )
								{
									display("*** ERROR *** Injector undefined for " + testObj.Alias, iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}

								this.m_inj = this.Parents.Find("RAW", inject);
				
								if ( this.m_inj == null )
								{
									display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}
							}
							else if ( testObj.Type == TestObjectTypes.Injector )
							{
								this.m_inj = this.Parents.Find("RAW", testObj);
				
								if ( this.m_inj == null )
								{
									display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "RAW.", iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}
							}
							else
							{
								display("*** ERROR *** Injector data not supported for " + testObj.Alias + ", type = " + testObj.Type + ".", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);							
							}

							deltas[i] = this.m_inj.Data[0].Length;
							break;
						}
						
						case CMatlabCommonAttributes.InputTypes.HeatRelease:
						{
							if ( testObj.Type == TestObjectTypes.Cylinder )
							{
								this.m_hr = this.Parents.Find("HR", testObj);
				
								if ( this.m_hr == null )
								{
									display("*** ERROR *** Unable to find calculation: " + testObj.Alias + "HR.", iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}
							}
							else if ( testObj.Type == TestObjectTypes.Injector)
							{
								inject = (CInjector) testObj;
								cyl = inject.AssociatedCylinder;

								if ( cyl == null )
								{
									display("*** ERROR *** Associated cylinder undefined for " + testObj.Alias, iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}

								this.m_hr = this.Parents.Find("HR", cyl);
				
								if ( this.m_hr == null )
								{
									display("*** ERROR *** Unable to find calculation: " + cyl.Alias + "HR.", iIndentLevel + 1);
									iError++;
									base.CancelProcessing(display, iIndentLevel);
									return(iError);
								}
							}
							else
							{
								display("*** ERROR *** Heat Release data not supported for " + testObj.Alias + ", type = " + testObj.Type + ".", iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							deltas[i] = this.m_hr.Data[0].Length;
							break;
						}
					}
				}

				// Tell Matlab to get ready for the designated input
				if ( SetupMatlab(m_properties.ClassName, m_properties.FunctionName, m_properties.NumberOfInputs, m_properties.NumberOfOutputs, deltas ) != 0 )
				{
					display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
					iError++;
					base.CancelProcessing(display, iIndentLevel);
					return(iError);
				}

				// Create memory for the storage of the calculation values
				this.CalcData = new float[this.Data.Length][];

				for (int i = 0; i < this.CalcData.Length; i++)
				{
					this.CalcData[i] = new float[m_properties.NumberOfOutputs];
				}
			}

			return iError;
		}

		/// <summary>
		/// See comments in "Calculation.cs".
		/// </summary>
		override protected int Calculate(int iCurrentCycle, CTestObject testObject, MessageDisplayer2 display, int iIndentLevel)
		{
			int iError = 0;

			// Use the first calculation to execute the matlab instance
			if ( m_iCalculationNumber == 1 )
			{
				for ( int i = 0; i < m_properties.NumberOfInputs; i++ )
				{
					// Get the required inputs
					switch ( m_properties.Inputs[i] )
					{
						case CMatlabCommonAttributes.InputTypes.Angle :
							// The angle table's row 0 holds the crank angles, sent on every cycle.
							if ( SetMatlabInput(i, m_tqca.Data[0].Length, m_tqca.Data[0]) != 0 )
							{
								display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							break;

						case CMatlabCommonAttributes.InputTypes.Raw :
							if ( SetMatlabInput(i, m_raw.Data[iCurrentCycle].Length, m_raw.Data[iCurrentCycle]) != 0 )
							{
								display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							break;

						case CMatlabCommonAttributes.InputTypes.RPM :
						{
							float[] val = new float[1];
							// The formula is (n-1)/n * 120 / (t_last - t_first). For example, with
							// n = 361 and a span of 0.04: 360/361 * 120 / 0.04 ≈ 2992.
							val[0] = ((float)(m_rpm.Data[iCurrentCycle].Length - 1)) / ((float)m_rpm.Data[iCurrentCycle].Length) * 120.0f / ((float)(m_rpm.Data[iCurrentCycle][m_rpm.Data[iCurrentCycle].Length - 1] - m_rpm.Data[iCurrentCycle][0]));

							if ( SetMatlabInput(i, 1, val) != 0 )
							{
								display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							break;
						}

						case CMatlabCommonAttributes.InputTypes.Volume:
							if ( SetMatlabInput(i, m_vol.Data[0].Length, m_vol.Data[0]) != 0 )
							{
								display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							break;

						case CMatlabCommonAttributes.InputTypes.Injector:
							if ( SetMatlabInput(i, m_inj.Data[iCurrentCycle].Length, m_inj.Data[iCurrentCycle]) != 0 )
							{
								display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							break;

						case CMatlabCommonAttributes.InputTypes.HeatRelease:
							if ( SetMatlabInput(i, m_hr.Data[iCurrentCycle].Length, m_hr.Data[iCurrentCycle]) != 0 )
							{
								display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
								iError++;
								base.CancelProcessing(display, iIndentLevel);
								return(iError);
							}

							break;
					}
				}
			
				// The routine runs once for each cycle after all of that cycle's inputs have been
				// set, and writes NumberOfOutputs values into this cycle's row.
				if ( GetMatlabValues(this.CalcData[iCurrentCycle]) != 0 )
				{
					display("*** ERROR *** " + Marshal.PtrToStringAnsi(GetMatlabError()), iIndentLevel + 1);
					iError++;
					base.CancelProcessing(display, iIndentLevel);
					return(iError);
				}

				// Store the output of matlab in this calculation object
				this.Data[iCurrentCycle][0] = this.CalcData[iCurrentCycle][0];
			}
			// Otherwise, get the matlab data
			else
			{
				// This works only if "Matlab1" has already calculated the current cycle, which the
				// dependency added earlier arranges.
				this.Data[iCurrentCycle][0] = this.m_matlab.GetMatlabCalcValue(iCurrentCycle, m_iCalculationNumber);
			}

			return(iError);
		}

		/// <summary>
		/// See comments in "Calculation.cs".
		/// </summary>
		override protected int PostCalculate(CTestObject testObj, MessageDisplayer2 display, int iIndentLevel)
		{
			// Remove all the references
			this.m_tqca = null;
			this.m_raw = null;
			this.m_rpm = null;
			this.m_vol = null;
			this.m_matlab = null;
		
			// The references are cleared so the traces of finished calculations are not held by
			// this object.
			return base.PostCalculate (testObj, display, iIndentLevel);
		}
	}
}
