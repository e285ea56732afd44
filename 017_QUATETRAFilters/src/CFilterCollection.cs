/*
 * Holds the calculation sets that are read from and written to one XML file. It wraps the base
 * collection's add, find, index, load and save calls so that any exception is shown in a message
 * box and then null or false is returned. Loading builds each set from a CalcSet element and hands
 * it the collection's shared calculation references before it reads, so CalculationReferences must
 * already hold the intended object when Load runs. The static report joins each set's own report
 * under a centered title banner.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;

using QUATETRA.Calculations;
using QUATETRA.FileIO;
using QUATETRA.Common;

namespace QUATETRA.Filters
{
	public class CFilterCollection : CDefinitionCollection
	{
		#region Fields //(in alphabetical order)

		/// <summary>
		/// Width in characters of the report banner lines; the title is centered within this width.
		/// </summary>
		private const int MAX_REPORT_WIDTH										= 80;

		//This is the report file title that shows up on the report summary printout
		public const string REPORT_TITLE = "CalcSets Report";
		
		private QUATETRA.Calculations.CCalculations m_calculations = null;

		#endregion //Fields

		#region Initialization

		public CFilterCollection()
		{
			try
			{
				CalculationReferences = new QUATETRA.Calculations.CCalculations();
				XmlName = "CalcSets";
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show( "Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error );
			}
		}
		public CFilterCollection(CFilterCollection collection, QUATETRA.Calculations.CCalculations calculations)
		{
			try
			{
				XmlName = "CalcSets";
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		#endregion //Initialization

		#region Properties

		public QUATETRA.Calculations.CCalculations CalculationReferences
		{
			get { return m_calculations; }
			set 
			{ 
				m_calculations = value;
			}
		}

		#endregion //Properties

		#region Methods
 		/// <summary>
		/// Add the filter to the filters collection
		/// </summary>
		/// <param name="filter">filter to add in</param>
		public void Add(CFilter filter)
		{
			try
			{
				base.Add(filter);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Find a filter in the collection by its name
		/// </summary>
		/// <param name="strName">name of the filter</param>
		public CFilter Find(string strName)
		{
			try
			{
				// If the stored item is not a CFilter, the cast throws, the error is shown and
				// null is returned.
				return (CFilter)base.Find(strName);
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			return null;
		}
		/// <summary>
		/// Index procedure to the filter collection
		/// </summary>
		public new CFilter this[int index]
		{
			get 
			{
				try
				{
					// An index out of range is caught, shown in a message box and answered with
					// null instead of being thrown to the caller.
					return (CFilter)base[index]; 
				}
				catch(Exception ex)
				{
					MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
						"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				return null;
			}
		}

		/// <summary>
		/// Load the filters' file. A missing file is not an error.
		/// </summary>
		/// <param name="strFileName"></param>
		/// <returns></returns>
		public override bool Load(string strFileName)
		{
			// Check if the file exists
			FileInfo file = new FileInfo( strFileName );
			// A missing file leaves the collection unchanged and counts as success.
			if(file.Exists == false)
			{
				return true;
			}
			return base.Load( strFileName );
		}

		/// <summary>
		/// The file name is joined to CPPPSystem32Path's Path by plain concatenation, so that Path
		/// needs a trailing separator; an exception yields false.
		/// </summary>
		public bool Load()
		{
			bool bReturn = false;
			try
			{
				// Read from the file
				bReturn = Load(new CPPPSystem32Path().Path + "QUATETRA.CalcSets.xml");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			return bReturn;
		}

		public bool Save()
		{
			// Starts false, so an exception while saving reports failure.
			bool bReturn = false;
			try
			{
				// Write to the file
				bReturn = base.Save(new CPPPSystem32Path().Path + "QUATETRA.CalcSets.xml");
			}
			catch(Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			return bReturn;
		}

		/// <summary>
		/// Only CalcSet children become filters. A set whose Read returns false is dropped instead
		/// of failing the load, so this always returns true.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			for(int i = 0; i < node.ChildNodes.Count; i++)
			{
				if(node.ChildNodes[i].Name == "CalcSet")
				{
					CFilter filter = new CFilter();
					filter.CalculationReferences = CalculationReferences;
					bool bReturn = filter.Read(node.ChildNodes[i]);
					if (bReturn) Add(filter);
				}
			}
			return true;
		}

		public static string GenerateReport(CFilterCollection filters)
		{
			StringBuilder sb = new StringBuilder();
			
			try
			{
				sb.Append( string.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=') ) );
				// With a width of 80 and a 15-character title, (80 + 15) / 2 = 47, so 32 spaces
				// come before the title and it sits in the middle of the banner.
				sb.Append( string.Format("{0}\n", REPORT_TITLE.PadLeft((MAX_REPORT_WIDTH + REPORT_TITLE.Length)/2 , ' ') ) );
				sb.Append( string.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=') ) );
				sb.Append("\n");

				for(int i=0;i < filters.Count;i++)
				{
					sb.Append( CFilter.GenerateReport(filters[i], false) );
					
					// No separator follows the last set; an empty collection yields only the
					// banner and one blank line.
					if(i < filters.Count - 1)
					{
						sb.Append("\n\n"); // two blank lines between filters
					}
				}

			}
			catch(Exception ex)
			{
				// The text built before the exception is still returned.
				MessageBox.Show("Please copy this information and report this incident to WelreNor, Inc.\n\n" + ex.ToString(), 
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return sb.ToString();
		}

		#endregion //Methods
	}
}
