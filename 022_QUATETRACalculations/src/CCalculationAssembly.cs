/*
 * Keeps the list of calculation plug-in DLLs and turns the checked ones into calculation
 * references. CCalculationAssembly stores a DLL path in Name with Checked and Removable flags,
 * saves the path and Checked as XML attributes, and loads the DLL by reflection to build one
 * CCalculationReference per type that derives directly from CCalculation.
 * CCalculationAssemblyCollection holds these entries and adds a fixed set of default DLLs from the
 * application folder as checked and non-removable. It also merges the references from every
 * checked DLL into one collection keyed by calculation name. Most members catch their own
 * exceptions, show a message box and return null, false or a partly filled collection.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using QUATETRA.FileIO;
using QUATETRA.Common;

namespace QUATETRA.Calculations
{
	#region CCalculationAssembly

	public class CCalculationAssembly : CObject, ICloneable
	{
		#region Local variables

		private bool m_bChecked;
		private bool m_bRemovable;

		#endregion

		/// <summary>
		/// New entries start checked and removable; ReadData later overwrites Checked, while
		/// Removable keeps this default because it is never written.
		/// </summary>
		public CCalculationAssembly()
		{
			try
			{
				Checked = true;
				Removable = true;

				XmlName = "Reference";
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public CCalculationAssembly(CCalculationAssembly assembly) : base(assembly)
		{
			try
			{
				Checked = assembly.Checked;
				Removable     = assembly.Removable;
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		public CCalculationAssembly(string strPath, bool bChecked, bool bRemovable)
		{
			try
			{
				Name = strPath;
				Checked = bChecked;
				Removable     = bRemovable;
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Returns null instead of throwing if the copy fails, after showing the error.
		/// </summary>
		public object Clone()
		{
			try
			{
				return new CCalculationAssembly(this);
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

		public bool Checked
		{
			get{return m_bChecked;}
			set{m_bChecked = value;}
		}
		public bool Removable
		{
			get{return m_bRemovable;}
			set{m_bRemovable = value;}
		}

		/// <summary>
		/// Only Path and Checked are written; Removable is not saved, so after a read it is true
		/// unless LoadDefault clears it.
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bResult = true;

			try
			{
				AddAttribute(doc, node, "Path", Name);
				AddAttribute(doc, node, "Checked", Checked);
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// A missing Checked attribute reads as true. A failed base read makes the result false,
		/// but Checked is still read.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bResult = true;

			try
			{
				if(!base.ReadData(node))bResult = false;
			
				Checked = GetAttribute(node, "Checked", true);
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// When the file is missing, an empty collection is returned and the entry is unchecked, so
		/// the collection's LoadReferences skips it on later calls.
		/// </summary>
		public CCalculationReferenceCollection LoadReferences()
		{
			CCalculationReferenceCollection references = new CCalculationReferenceCollection();

			try
			{
				FileInfo fi = new FileInfo(Name);

				if(!fi.Exists)
				{
					MessageBox.Show("The referenced DLL \n\n " + Name + "\n\nDoes not exist and will be removed from the references.", 
						"Referenced DLL Does Not Exist", 
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					Checked = false;
					return references;
				}

				Assembly asm = System.Reflection.Assembly.LoadFrom(Name);
	
				Type[] types = asm.GetTypes();

				string strName;

				for(int x = 0; x < types.Length; x++)
				{
					// A throwaway CCalculation supplies the Type to compare against; the test is
					// on the direct base type, so classes deriving from a CCalculation subclass
					// are not picked up.
					CCalculation prototype = new CCalculation();
			
					if(types[x].BaseType == prototype.GetType())
					{
						strName     = types[x].ToString();
						// An instance is created by full type name only to read its Name and
						// Settings for the reference; the type name is stored alongside.
						prototype = (CCalculation)asm.CreateInstance(strName);

						references.Add(new CCalculationReference(prototype.Name, Name, types[x].ToString(), prototype.Settings));
					}
				}
			}
			catch(Exception ex)
			{
                // An exception ends the scan of the types, but the references found before it are
                // still returned.
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return references;
		}		
	}

	#endregion

	#region CCalculationAssemblyCollection

	public class CCalculationAssemblyCollection : CObjectCollection, ICloneable
	{
		public CCalculationAssemblyCollection() 
		{
			try
			{
				XmlName = "Assemblies";
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Deep copy through Clone, so flags changed on the copy do not affect the source entries.
		/// </summary>
		public CCalculationAssemblyCollection(CCalculationAssemblyCollection collection)
		{
			try
			{
				XmlName = "Assemblies";

				for(int x  = 0; x < collection.Count; x++)
					Add((CCalculationAssembly)collection[x].Clone());	
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public object Clone()
		{
			try
			{
				return new CCalculationAssemblyCollection(this);
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}
		public void Add(CCalculationAssembly assembly)
		{
			try
			{
				base.Add(assembly);
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		public CCalculationAssembly Find(string strPath)
		{
			try
			{
				return (CCalculationAssembly)base.Find(strPath);
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}
		/// <summary>
		/// A bad index in the getter shows the error and returns null, so callers receive null
		/// rather than an exception.
		/// </summary>
		public new CCalculationAssembly this[int index]
		{
			get
			{
				try
				{
					return (CCalculationAssembly)base[index];
				}
				catch(Exception ex)
				{
                    MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				return null;
			}
			set
			{
				try
				{
					base[index] = value;
				}
				catch(Exception ex)
				{
                    MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Children are appended to any existing entries; a child whose Read returns false is
		/// dropped.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool bResult = true;

			try
			{
				if(!base.ReadData(node))bResult = false;
			
				for(int x = 0; x < node.ChildNodes.Count; x++)
				{
					CCalculationAssembly reference = new CCalculationAssembly();

					if(reference.Read(node.ChildNodes[x]))
					{
						Add(reference);
					}
				}	
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// Registers the bundled plug-ins in the executable's folder; each one is forced to checked
		/// and non-removable, whether or not it was already listed. Missing files are not detected
		/// here, and the references load reports them later.
		/// </summary>
		public void LoadDefaults()
		{
			try
			{
				string strPath = Application.StartupPath;

				LoadDefault(strPath + "\\QUATETRA.Calculations.Burn.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.Envelopes.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.Errors.dll");
                LoadDefault(strPath + "\\QUATETRA.Calculations.HeatRelease.dll");
                LoadDefault(strPath + "\\Calculations.DualZoneHR.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.Knock.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.Measure.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.MEP.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.NVH.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.PeakAndRiseRate.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.Polytropic.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.Raw.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.RPM.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.Standard.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.StartAndDuration.dll");
				LoadDefault(strPath + "\\QUATETRA.Calculations.UnitInjection.dll");
                LoadDefault(strPath + "\\Calculations.FFTKnock.dll");
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		private void LoadDefault(string strPath)
		{
			try
			{
				// Mono looks for a plug-in's native libraries in the folder of its path, which it cuts at '/' only.
				strPath = strPath.Replace('\\', Path.DirectorySeparatorChar);
				// The lookup uses the converted path, so an existing entry matches only if it was
				// stored with the same separators.
				CCalculationAssembly reference = Find(strPath);

				if(reference == null)
				{
					reference = new CCalculationAssembly(strPath, true, false);
					Add(reference);
				}	
				else
				{
					reference.Checked      = true;
					reference.Removable = false;
				}
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc..\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Entries are walked from last to first, and each checked entry's references are merged by
		/// deleting any earlier reference with the same name before adding the new one. The entry
		/// nearest the start of the list therefore wins. If entries 0 and 1 both define "Peak",
		/// entry 1's reference is added first and then replaced by entry 0's.
		/// </summary>
		public CCalculationReferenceCollection LoadReferences()
		{
			CCalculationReferenceCollection references = new CCalculationReferenceCollection();
			
			try
			{
				for(int y = Count-1;  y >= 0; y--)
				{
					if(this[y].Checked)
					{
						CCalculationReferenceCollection temp = this[y].LoadReferences();

						for(int x = 0; x < temp.Count; x++)
						{
							if(references.Exists(temp[x].Name))references.Delete(temp[x].Name);
							references.Add(temp[x]);
						}
					}
				}
			}
			catch(Exception ex)
			{
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return references;
		}
	}

	#endregion
}
