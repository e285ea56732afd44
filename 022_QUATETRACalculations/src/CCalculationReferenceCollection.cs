/*
 * Keeps a list of calculation references, looked up by name, beside a list of calculation
 * assemblies (`Assemblies`); `Refresh` rebuilds the references from that assembly list.
 * `CreateCalculation` loads a reference's assembly file with reflection and creates its type by
 * name, optionally copying input signal names and matching property values from an existing
 * calculation. `GetCalculations` narrows the references by type, group, signal and filter flag and
 * returns their sorted names, and `GetCalculationGroups` lists the distinct groups. Only the
 * assembly list is saved and loaded as XML, so after `ReadData` the references stay empty until
 * `Refresh` runs. Most failures are caught, shown in a message box and turned into a null or false
 * result.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.Engine;
using System.Windows.Forms;

namespace QUATETRA.Calculations
{
	public class CCalculationReferenceCollection: CObjectCollection, ICloneable
	{
		/// <summary>
		/// Assembly list that `WriteData` and `ReadData` persist and that `Refresh` turns into
		/// references; the references themselves are never written to XML.
		/// </summary>
		private CCalculationAssemblyCollection m_assemblies;

		public CCalculationReferenceCollection()
		{
			try
			{
				this.Assemblies = new CCalculationAssemblyCollection();
				this.XmlName = "References";
			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs..\n\n" +
					e.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		public CCalculationReferenceCollection(CCalculationReferenceCollection calculationReferenceCollection)
		{
			try
			{
				// Only the assembly list is cloned here; this constructor adds no references, so a
				// copy has none until `Refresh` is called on it.
				this.Assemblies = (CCalculationAssemblyCollection) calculationReferenceCollection.Assemblies.Clone();
				this.XmlName = "References";
			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs..\n\n" +
					e.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		#region ICloneable Members

		/// <summary>
		/// Delegates to the copy constructor; null is returned only if that constructor throws.
		/// </summary>
		public object Clone()
		{
			try
			{
				return new CCalculationReferenceCollection(this);
			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs..\n\n" +
					e.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
			return null;
		}

		#endregion

		public CCalculationAssemblyCollection Assemblies
		{
			get { return m_assemblies; }
			set { m_assemblies = value; }
		}

		public void Add(CCalculationReference calculationReference)
		{
			try
			{
				base.Add((CObject)calculationReference);
			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs..\n\n" +
					e.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Typed wrapper over the base lookup; if the base returns an item that is not a
		/// `CCalculationReference`, the cast throws, the error is shown and null is returned.
		/// </summary>
		public new CCalculationReference Find(string strName)
		{
			try
			{
				return (CCalculationReference) base.Find(strName);
			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs..\n\n" +
					e.ToString(),
					"Exception Caught!",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
			return null;
		}

		/// <summary>
		/// An out-of-range index or a wrong item type is reported in a message box and yields null
		/// instead of throwing to the caller.
		/// </summary>
		public new CCalculationReference this[int index]
		{
			get
			{
				try
				{
					return (CCalculationReference) base[index];
				}
				catch(Exception e)
				{
					MessageBox.Show(
						"Please copy this information and report this incident to Northwind Labs..\n\n" +
						e.ToString(),
						"Exception Caught!",
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);
				}
				return null;
			}
		}

		/// <summary>
		/// Returns null for an unknown name; otherwise loads the file path in the reference's
		/// `Assembly` and creates the named type with its parameterless constructor. Exceptions
		/// from loading or construction are not caught here and reach the caller.
		/// </summary>
		public CCalculation CreateCalculation(string strName)
		{
			CCalculationReference calculationReference = Find(strName);
			if(calculationReference == null)
			{
				return null;
			}
			Assembly calculationAssembly = System.Reflection.Assembly.LoadFrom(calculationReference.Assembly);
			return (CCalculation) calculationAssembly.CreateInstance(calculationReference.Type);
		}

		/// <summary>
		/// Builds a fresh instance for `calculation.Name`, then copies that calculation's state
		/// onto it, so the result has the new type's code but the old settings.
		/// </summary>
		public CCalculation CreateCalculation(CCalculation calculation)
		{
			CCalculationReference calculationReference = Find(calculation.Name);
			if(calculationReference == null)
			{
				return null;
			}
			Assembly calculationAssembly = System.Reflection.Assembly.LoadFrom(calculationReference.Assembly);
			CCalculation calc1 = (CCalculation) calculationAssembly.CreateInstance(calculationReference.Type);
			if(calc1 == null)
			{
				return null;
			}

			// Each input signal is recreated as a new `CTestObject` that carries only the name,
			// appended after any signals the new instance already has.
			for(int i = 0; i < calculation.InputSignals.Count; i++)
			{
				CTestObject inputSignal = new CTestObject();
				inputSignal.Name = calculation.InputSignals[i].Name;
				calc1.InputSignals.Add(inputSignal);			
			}
			// calculation properties
			CCalculationProperty found;
			// Properties are matched by name; only those the new instance already defines receive
			// Value, Source and DisplayUnit, and any others are dropped.
			for(int i = 0; i < calculation.SpecificProperties.Count; i++)
			{
				found = calc1.SpecificProperties.Find(calculation.SpecificProperties[i].Name);
				if(found != null)
				{
					found.Value = calculation.SpecificProperties[i].Value;
					found.Source = calculation.SpecificProperties[i].Source;
					found.DisplayUnit = calculation.SpecificProperties[i].DisplayUnit;
				}
			}

			for(int i = 0; i < calculation.GlobalProperties.Count; i++)
			{
				found = calc1.GlobalProperties.Find(calculation.GlobalProperties[i].Name);
				if(found != null)
				{
					found.Value = calculation.GlobalProperties[i].Value;
					found.Source = calculation.GlobalProperties[i].Source;
					found.DisplayUnit = calculation.GlobalProperties[i].DisplayUnit;
				}
			}

			return calc1;
		}

		/// <summary>
		/// Filters in three stages (type, group, signal), where an "All…" value passes a stage
		/// through unchanged, then optionally keeps only filter-enabled references and returns
		/// their names sorted. Example: ("Parameter", "All Groups", "Cylinder", false) returns the
		/// names of Parameter references whose `EnableCylinder` is true.
		/// </summary>
		public ArrayList GetCalculations(string strType, string strGroup, string strSignal, bool bFilter)
		{
			CCalculationReferenceCollection referencesType = new CCalculationReferenceCollection();
			if(strType == "All" || strType == "All Types")
			{
				for(int i = 0; i < this.Count; i++)
				{
					referencesType.Add(this[i]);
				}
			}
			else
			{
				// A type string that matches neither Parameter nor Envelope is treated as Trace.
				CalculationTypes curType = GetCalculationType(strType);
				for(int i = 0; i < this.Count; i++)
				{
					if(this[i].CalculationSettings.Type == curType)
					{
						referencesType.Add(this[i]);
					}
				}
			}

			CCalculationReferenceCollection referencesGroup = new CCalculationReferenceCollection();
			if(strGroup == "All" || strGroup == "All Groups")
			{
				// Passes the previous stage's collection itself on, not a copy.
				referencesGroup = referencesType;
			}
			else
			{
				for(int i = 0; i < referencesType.Count; i++)
				{
					if(referencesType[i].CalculationSettings.Group == strGroup)
					{
						referencesGroup.Add(referencesType[i]);
					}
				}
			}

			CCalculationReferenceCollection referencesSignal = new CCalculationReferenceCollection();
			if(strSignal == "All" || strSignal == "All Signals")
			{
				referencesSignal = referencesGroup;
			}
			else
			{
				for(int i = 0; i < referencesGroup.Count; i++)
				{
					bool bEnabled = false;
					// An unrecognised signal string leaves `bEnabled` false, so no reference
					// passes this stage. Note that "EA" maps to `EnableEngine`.
					switch(strSignal)
					{
						case "Crankshaft":
							bEnabled = referencesGroup[i].CalculationSettings.EnableCrankshaft;
							break;
						case "Cylinder":
							bEnabled = referencesGroup[i].CalculationSettings.EnableCylinder;
							break;
						case "Encoder":
							bEnabled = referencesGroup[i].CalculationSettings.EnableEncoder;
							break;
						case "EA":
							bEnabled = referencesGroup[i].CalculationSettings.EnableEngine;
							break;
						case "FiringIndicator":
							bEnabled = referencesGroup[i].CalculationSettings.EnableFiringIndicator;
							break;
						case "IntakeManifold":
							bEnabled = referencesGroup[i].CalculationSettings.EnableIntakeManifold;
							break;
						case "ExhaustManifold":
							bEnabled = referencesGroup[i].CalculationSettings.EnableExhaustManifold;
							break;
						case "Generic":
							bEnabled = referencesGroup[i].CalculationSettings.EnableGenericTestObject;
							break;
						case "IgnitionCoil":
							bEnabled = referencesGroup[i].CalculationSettings.EnableIgnition;
							break;
						case "Injector":
							bEnabled = referencesGroup[i].CalculationSettings.EnableInjection;
							break;
						case "SlowInput":
							bEnabled = referencesGroup[i].CalculationSettings.EnableSlowAnalog;
							break;
						default:
							break;
					}
					if(bEnabled)
					{
						referencesSignal.Add(referencesGroup[i]);
					}
				}
			}

			ArrayList calculations = new ArrayList();

			if(bFilter)
			{
				for(int i = 0; i < referencesSignal.Count; i++)
				{
					if(referencesSignal[i].CalculationSettings.EnableFilter)
					{
						calculations.Add(referencesSignal[i].Name);
					}
				}
			}
			else
			{
				for(int i = 0; i < referencesSignal.Count; i++)
				{
					calculations.Add(referencesSignal[i].Name);
				}
			}
			calculations.Sort();
			return calculations;
		}

		/// <summary>
		/// Matches the enum names exactly and case-sensitively; every other string, including
		/// "Trace", returns Trace.
		/// </summary>
		private CalculationTypes GetCalculationType(string strType)
		{
			if(strType == CalculationTypes.Parameter.ToString())
			{
				return CalculationTypes.Parameter;
			}
			else if(strType == CalculationTypes.Envelope.ToString())
			{
				return CalculationTypes.Envelope;
			}
			else
			{
				return CalculationTypes.Trace; // default
			}
		}

		/// <summary>
		/// Returns "All Groups" plus each distinct group name, with duplicates skipped through
		/// Contains. Because the list is sorted after "All Groups" is added, that entry is not
		/// guaranteed to come first: groups "Pressure" and "Flow" give ["All Groups", "Flow",
		/// "Pressure"].
		/// </summary>
		public ArrayList GetCalculationGroups()
		{
			ArrayList groups = new ArrayList();
			groups.Add("All Groups");
			for(int i = 0; i < this.Count; i++)
			{
				if(!groups.Contains(this[i].CalculationSettings.Group))
				{
					groups.Add(this[i].CalculationSettings.Group);
				}
			}
			groups.Sort();
			return groups;
		}

		/// <summary>
		/// Writes one Reference element per assembly, with Path and Checked, in list order.
		/// Assemblies that IsQUATETRAAssembly accepts are not written; ReadData calls LoadDefaults
		/// after reading instead.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bSuccess = true;
			try
			{
				string strAssembly;
				for(int i = 0; i < this.Assemblies.Count; i++)
				{
					strAssembly = this.Assemblies[i].Name;
					if(!AssemblyDll.IsQUATETRAAssembly(strAssembly))
					{
						XmlNode childNode = doc.CreateElement("Reference");
						this.AddAttribute(doc, childNode, "Path", strAssembly);
						// If an exception occurs partway through, the elements already appended
						// stay in `node` and the method returns false.
						this.AddAttribute(doc, childNode, "Checked", this.Assemblies[i].Checked);
						node.AppendChild(childNode);
					}
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					e.ToString(), 
					"Exception Caught!", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				bSuccess = false;
			}
			return bSuccess;
		}

		/// <summary>
		/// Clears both the assemblies and the references, then rebuilds only the assemblies from
		/// the Reference children. Elements with any other name are ignored.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bSuccess = true;
			try
			{
				this.Assemblies.Clear();
				this.Clear();
				for(int i = 0; i < node.ChildNodes.Count; i++)
				{
					if(node.ChildNodes[i].Name == "Reference")
					{
						if(!AssemblyDll.IsQUATETRAAssembly(this.GetAttribute(node.ChildNodes[i], "Path", "")))
						{
							CCalculationAssembly calculationAssembly = new CCalculationAssembly();
							calculationAssembly.Name = this.GetAttribute(node.ChildNodes[i], "Path", "");
							// An empty or missing Path makes the result false, but the remaining
							// elements are still read.
							if(calculationAssembly.Name == "")
							{
								bSuccess = false;
							}
							else
							{
								// Checked defaults to true when the attribute is absent.
								calculationAssembly.Checked = this.GetAttribute(node.ChildNodes[i], "Checked", true);
								this.Assemblies.Add(calculationAssembly);
							}
						}
					}
				}

			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					e.ToString(), 
					"Exception Caught!", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
				bSuccess = false;
			}

			// Runs outside the try block, so the default assemblies are loaded even after a read
			// error.
			this.Assemblies.LoadDefaults();
			return bSuccess;
		}

		/// <summary>
		/// `LoadReferences` builds a new collection from the assembly list. If it throws, `Clear`
		/// is never reached and the current references are kept.
		/// </summary>
		public void Refresh()
		{
			try
			{
				CCalculationReferenceCollection references = this.Assemblies.LoadReferences();
				this.Clear();
				for(int i = 0; i < references.Count; i++)
				{
					this.Add(references[i]);
				}
			}
			catch(Exception e)
			{
				MessageBox.Show(
					"Please copy this information and report this incident to Northwind Labs.\n\n" + 
					e.ToString(), 
					"Exception Caught!", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Error);
			}
		}
	}
}
