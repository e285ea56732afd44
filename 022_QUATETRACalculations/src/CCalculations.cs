/*
 * Joins the calculation reference, alias and user-defined collections and answers what a
 * calculation picker needs. It lists the type names, signal family names and concrete signal
 * names, says whether a named calculation may run on a given signal, and names each calculation it
 * creates. The family strings appear in three places: GetSignalTypes, the switch cases in
 * GetSignal and the prefixes in IsValid, so a new family must be added to all three plus a
 * generator. Load passes the file to the base class, then loads default assemblies and runs
 * Refresh so each reference has an alias. WriteData and ReadData move references and aliases to
 * and from XML nodes.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Calculations;

namespace QUATETRA.Calculations
{
	public class CCalculations : CObjectCollection
	{
		private CCalculationReferenceCollection m_calculationReferences;
		private CCalculationAliasCollection m_calculationAlias;
		private CUserDefinedCalculationCollection m_userDefinedCalculations;

		public CCalculations() 
		{
			References = new CCalculationReferenceCollection();
			Alias = new CCalculationAliasCollection();
			UserDefined = new CUserDefinedCalculationCollection();
			XmlName = "CalculationsComponent";
		}

		public CCalculationAliasCollection Alias
		{
			get{return m_calculationAlias;}
			set{m_calculationAlias = value;}
		}

		public CCalculationReferenceCollection References
		{
			get{return m_calculationReferences;}
			set{m_calculationReferences = value;}
		}

		public CUserDefinedCalculationCollection UserDefined
		{
			get{return m_userDefinedCalculations;}
			set{m_userDefinedCalculations = value;}
		}

		#region Global Types

		/// <summary>
		/// Returns All Types together with every CalculationTypes name, sorted as one list. The
		/// catch-all entry therefore goes wherever alphabetical order puts it, not necessarily
		/// first; it sorts ahead of Parameter, for example.
		/// </summary>
		public ArrayList GetCalculationTypes()
		{
			ArrayList types = new ArrayList();
			try
			{
				types.Add("All Types");
				types.AddRange(Enum.GetNames(typeof(CalculationTypes)));
				types.Sort();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return types;
		}

		/// <summary>
		/// Returns All Signals followed by 13 family names in a fixed order; the catch-all stays
		/// first because this list is not sorted. Each family string must match a case in GetSignal
		/// and a prefix in IsValid.
		/// </summary>
		public ArrayList GetSignalTypes()
		{
			ArrayList types = new ArrayList();
			try
			{
				types.Add("All Signals");
				types.Add("Crankshaft");
				types.Add("Cylinder");
				types.Add("Encoder");
				types.Add("EA");
				types.Add("ExhaustManifold");
				types.Add("FiringIndicator");
				types.Add("Generic");
				types.Add("IgnitionCoil");
				types.Add("Injector");
				types.Add("IntakeManifold");
				types.Add("KnockSensor");
				types.Add("Needle");
				types.Add("SlowInput");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return types;
		}

		public ArrayList GetSignal(string strSignalType)
		{
			ArrayList signals = new ArrayList();
			try
			{
				// Any string with no case of its own falls to the default branch and gets every
				// signal. This includes All Signals, an empty string and null, since a switch on a
				// null string takes the default branch.
				switch(strSignalType)
				{
					case "Crankshaft":
						signals = GetCrankshaftSignals();
						break;
					case "Cylinder":
						signals = GetCylinderSignals();
						break;
					case "Encoder":
						signals = GetEncoderSignals();
						break;
					case "EA":
						signals = GetEngineSignals();
						break;
					case "ExhaustManifold":
						signals = GetExhaustManifoldSignals();
						break;
					case "FiringIndicator":
						signals = GetFiringIndicatorSignals();
						break;
					case "Generic":
						signals = GetGenericSignals();
						break;
					case "IgnitionCoil":
						signals = GetIgnitionSignals();
						break;
					case "Injector":
						signals = GetInjectionSignals();
						break;
					case "IntakeManifold":
						signals = GetIntakeManifoldSignals();
						break;
					case "KnockSensor":
						signals = GetKnockSensorSignals();
						break;
					case "Needle":
						signals = GetNeedleLiftSignals();
						break;
					case "SlowInput":
						signals = GetSlowAnalogSignals();
						break;
					default:
						signals = GetAllSignals();
						break;
				}

			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		/// <summary>
		/// Each generator returns its family name with a 1-based number appended. Here the loop
		/// runs once, so the only result is Crankshaft1.
		/// </summary>
		private ArrayList GetCrankshaftSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=1; idx++)
				{
					signals.Add("Crankshaft"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetCylinderSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				// Gives Cylinder1 through Cylinder16, because the upper bound is inclusive.
				for(idx=1; idx<=16; idx++)
				{
					signals.Add("Cylinder"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetEncoderSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=1; idx++)
				{
					signals.Add("Encoder"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		/// <summary>
		/// The engine family has one signal named exactly EA, with no number, which IsValid matches
		/// by its EA prefix.
		/// </summary>
		private ArrayList GetEngineSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				signals.Add("EA");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetFiringIndicatorSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=16; idx++)
				{
					signals.Add("FiringIndicator"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		/// <summary>
		/// Joins the exhaust (8), intake (8) and generic (32) signals, in that order, into one list
		/// of 48.
		/// </summary>
		private ArrayList GetGeneralSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				ArrayList com = new ArrayList();

				com = GetExhaustManifoldSignals();
				signals.AddRange(com);

				com = GetIntakeManifoldSignals();
				signals.AddRange(com);

				com = GetGenericSignals();
				signals.AddRange(com);
				
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetKnockSensorSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=16; idx++)
				{
					signals.Add("KnockSensor"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetExhaustManifoldSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=8; idx++)
				{
					signals.Add("ExhaustManifold"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetIntakeManifoldSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=8; idx++)
				{
					signals.Add("IntakeManifold"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetGenericSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				// The largest family: Generic1 through Generic32.
				for(idx=1; idx<=32; idx++)
				{
					signals.Add("Generic"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetIgnitionSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=16; idx++)
				{
					signals.Add("IgnitionCoil"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetInjectionSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=16; idx++)
				{
					signals.Add("Injector"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetNeedleLiftSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=16; idx++)
				{
					signals.Add("Needle"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		private ArrayList GetSlowAnalogSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				int idx;
				for(idx=1; idx<=8; idx++)
				{
					signals.Add("SlowInput"+idx.ToString());
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}

		/// <summary>
		/// Joins all 13 families in the same order as GetSignalTypes: 1 + 16 + 1 + 1 + 8 + 16 + 32
		/// + 16 + 16 + 8 + 16 + 16 + 8 = 155 names. Each generator handles its own exceptions, so a
		/// failure in one still lets the later families be added.
		/// </summary>
		private ArrayList GetAllSignals()
		{
			ArrayList signals = new ArrayList();
			try
			{
				ArrayList com = new ArrayList();

				com = GetCrankshaftSignals();
				signals.AddRange(com);

				com = GetCylinderSignals();
				signals.AddRange(com);

				com = GetEncoderSignals();
				signals.AddRange(com);

				com = GetEngineSignals();
				signals.AddRange(com);

				com = GetExhaustManifoldSignals();
				signals.AddRange(com);

				com = GetFiringIndicatorSignals();
				signals.AddRange(com);

				com = GetGenericSignals();
				signals.AddRange(com);

				com = GetIgnitionSignals();
				signals.AddRange(com);

				com = GetInjectionSignals();
				signals.AddRange(com);

				com = GetIntakeManifoldSignals();
				signals.AddRange(com);

				com = GetKnockSensorSignals();
				signals.AddRange(com);

				com = GetNeedleLiftSignals();
				signals.AddRange(com);

				com = GetSlowAnalogSignals();
				signals.AddRange(com);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return signals;
		}
		#endregion

		/// <summary>
		/// Returns false when no reference has this name or when the signal matches no known
		/// prefix. Otherwise it returns the settings flag for the signal's family, found by prefix,
		/// so Cylinder7 reads EnableCylinder. strSignal must not be null, because StartsWith is
		/// called on it with no try block around it.
		/// </summary>
		public bool IsValid(string strName, string strSignal)
		{
			CCalculationReference reference = (CCalculationReference)References.Find(strName);
			if(reference == null)
			{
				return false;
			}

			// Prefixes are tested in order and the first match wins. No current prefix is the
			// start of another, so the order does not change any result. A new prefix that extends
			// an existing one would need to be tested before it.
			if(strSignal.StartsWith("Crankshaft"))
			{
				return reference.CalculationSettings.EnableCrankshaft;
			}
			else if(strSignal.StartsWith("Cylinder"))
			{
				return reference.CalculationSettings.EnableCylinder;
			}
			else if(strSignal.StartsWith("Encoder"))
			{
				return reference.CalculationSettings.EnableEncoder;
			}
			else if(strSignal.StartsWith("EA"))
			{
				return reference.CalculationSettings.EnableEngine;
			}
			else if(strSignal.StartsWith("FiringIndicator"))
			{
				return reference.CalculationSettings.EnableFiringIndicator;
			}
			else if(strSignal.StartsWith("ExhaustManifold"))
			{
				return reference.CalculationSettings.EnableExhaustManifold;
			}
			else if(strSignal.StartsWith("IntakeManifold"))
			{
				return reference.CalculationSettings.EnableIntakeManifold;
			}
			else if(strSignal.StartsWith("Generic"))
			{
 				return reference.CalculationSettings.EnableGenericTestObject;
			}
			else if(strSignal.StartsWith("IgnitionCoil"))
			{
				return reference.CalculationSettings.EnableIgnition;
			}
			else if(strSignal.StartsWith("Injector"))
			{
				return reference.CalculationSettings.EnableInjection;
			}
			else if(strSignal.StartsWith("Needle"))
			{
				return reference.CalculationSettings.EnableNeedleLift;
			}
			else if(strSignal.StartsWith("SlowInput"))
			{
				return reference.CalculationSettings.EnableSlowAnalog;
			}
			return false;
		}

		/// <summary>
		/// Returns null when References cannot build a calculation for the name. Otherwise the
		/// alias comes from the alias collection, looked up by the built calculation's Name, or
		/// falls back to that name itself. A calculation that is returned therefore always has its
		/// Alias set.
		/// </summary>
		public CCalculation Create(string strName)
		{
			CCalculation calc = References.CreateCalculation(strName);
			if(calc == null)
			{
				return null;
			}

			CCalculationAlias calculationAlias = Alias.Find(calc.Name);
			if(calculationAlias != null)
			{
				calc.Alias = calculationAlias.Alias;
			}
			else
			{
				calc.Alias = calc.Name;
			}
			return calc;
		}

		/// <summary>
		/// After References.Refresh, adds an alias equal to the name for each reference that has
		/// none, and leaves existing aliases as they are. For example, a reference named X with no
		/// alias gains the pair (X, X), while one whose alias already exists gets nothing new.
		/// </summary>
		public void Refresh()
		{
			References.Refresh();
			for(int idx=0; idx<References.Count; idx++)
			{
				string strTmp = References[idx].Name;
				if(!Alias.Exists(strTmp))
				{
					Alias.Add(new CCalculationAlias(strTmp, strTmp));
				}
			}
		}

		public ArrayList GetCalculations(string strType, string strGroup, string strSignal, bool bFilter)
		{
			return References.GetCalculations(strType, strGroup, strSignal, bFilter);
		}

		public ArrayList GetCalculationGroups()
		{
			return References.GetCalculationGroups();
		}

		/// <summary>
		/// Writes references first, then aliases, into the same node. It returns false at the first
		/// collection that reports failure, and in that case the alias data is not written.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			if(!References.Write(doc, node))
			{
				return false;
			}

			if(!Alias.Write(doc, node))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Every child node goes to both the reference and the alias collection. The results of
		/// Read are not checked, and the method returns true.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			for(int idxNode=0; idxNode<node.ChildNodes.Count; idxNode++)
			{
				References.Read(node.ChildNodes[idxNode]);
				Alias.Read(node.ChildNodes[idxNode]);
			}
			return true;
		}

		/// <summary>
		/// The steps run in order: the file is loaded, then the default assemblies, then Refresh
		/// fills in missing aliases for the references now present. The base Load result is not
		/// used, so the method returns false only when one of the three steps throws.
		/// </summary>
		public override bool Load(string strFileName) 
		{
			bool bReturn = true;
			try
			{
				base.Load(strFileName);
				References.Assemblies.LoadDefaults();
				Refresh();
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bReturn = false;
			}
			return bReturn;
		}

		/// <summary>
		/// bReturn starts true and the catch leaves it unchanged, so the result is false only when
		/// Load(string) returns false.
		/// </summary>
		public bool Load() 
		{
			bool bReturn = true;
			try
			{
				// The fixed settings file is QUATETRA.Calculations.xml, under the path given by
				// CPPPSystem32Path. Save writes to the same place.
				bReturn = Load(new CPPPSystem32Path().Path + "QUATETRA.Calculations.xml");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to QUATETRA.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return bReturn;
		}

		/// <summary>
		/// bReturn starts false, so an exception while building the path or saving gives false.
		/// Otherwise the result of Save(string) is returned.
		/// </summary>
		public bool Save() 
		{
			bool bReturn = false;
			try
			{
				bReturn = Save(new CPPPSystem32Path().Path + "QUATETRA.Calculations.xml");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Vendor Ltd.\n\n" +
					ex, "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return bReturn;
		}
	}
}
