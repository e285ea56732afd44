/*
 * Keeps the set of CDataset definitions, typed on top of the CDefinitionCollection base, and
 * stores them in a file named QUATETRA.DataSets.xml in the folder given by CPPPSystem32Path.
 * ReadData turns each DataSet child element into a CDataset through its own Read. GenerateReport
 * strings the per-dataset reports together under one header. Public members catch any exception,
 * show it in a message box and then return null, false or the text built so far instead of
 * throwing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Datasets
{
	/// <summary>
	/// Summary description for CDatasetCollection.
	/// </summary>
	public class CDatasetCollection : CDefinitionCollection
	{
		#region Constructors
		public CDatasetCollection() 
		{
			try	
			{
				XmlName=@"DataSets";
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}

		}

		/// <summary>
		/// Each item is copied with the CDataset copy constructor, so the new collection shares no
		/// dataset objects with the source.
		/// </summary>
		public CDatasetCollection(CDatasetCollection collection)
		{
			try	
			{
				for(int x=0;x<collection.Count;x++) this.Add(new CDataset(collection[x]));
				XmlName=@"DataSets";
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}
		#endregion

		/// <summary>
		/// These members hide the base ones with new rather than overriding them. A call through a
		/// CDefinitionCollection reference therefore reaches the base member, without this cast or
		/// message box.
		/// </summary>
		new public void Add(CDataset dataset)
		{
			try	
			{
				base.Add(dataset);
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
		}

		new public CDataset Find(string strName)
		{
			try	
			{
				return(CDataset)base.Find(strName);
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}

			return(null);
		}

		new public CDataset this[int index]
		{
			get	
			{
				try	
				{
					return((CDataset)base[index]);
				}
				catch(Exception exc)
				{ 
					MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
				}

				return(null);
			}
		}

		/// <summary>
		/// A file that does not exist counts as success and leaves the collection as it is, so a
		/// run with no saved file starts empty without an error.
		/// </summary>
		public override bool Load(string strFileName)
		{
			try	
			{
				FileInfo fi = new FileInfo(strFileName);
				if(!fi.Exists) return(true);
				else return(base.Load(strFileName));
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}

			return(false);
		}

		new public bool Load()
		{
			try	
			{
				// The folder path and file name are joined by plain concatenation, so Path must
				// already end with any separator it needs. Save uses the same name.
				return(this.Load(new CPPPSystem32Path().Path + @"QUATETRA.DataSets.xml"));
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}

			return(false);
		}
		
		public new bool Save()
		{
			// Starts false, so an exception caught during the save returns false.
			bool bResult=false;
			
			try	
			{
				bResult=base.Save(new CPPPSystem32Path().Path + @"QUATETRA.DataSets.xml");
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}

			return(bResult);
		}

		/// <summary>
		/// Only children named DataSet are read. One whose Read returns false is dropped, and the
		/// rest are still added.
		/// </summary>
		protected override bool ReadData(XmlNode node) 
		{
			for(int x=0;x<node.ChildNodes.Count;x++)
			{
				if(node.ChildNodes[x].Name=="DataSet")
				{
					CDataset ds = new CDataset();
					if(ds.Read(node.ChildNodes[x])) this.Add(ds);
				}
			}
			return(true);
		}
		
		public static string GenerateReport(CDatasetCollection dataSets)
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				// output the report header
				sb.Append(string.Format("{0}\n","".PadLeft(CDatasetCollection.MAX_REPORT_WIDTH,'=')));
				// (80 + 15) / 2 truncates to 47, so the 15-character title gets 32 leading spaces.
				sb.Append(string.Format("{0}\n",CDatasetCollection.REPORT_TITLE.PadLeft((CDatasetCollection.MAX_REPORT_WIDTH+CDatasetCollection.REPORT_TITLE.Length)/2,' ')));
				sb.Append(string.Format("{0}\n","".PadLeft(CDatasetCollection.MAX_REPORT_WIDTH,'=')));
				sb.Append("\n");

				// output the data set for this datset collection
				for(int d=0;d<dataSets.Count;d++)
				{
					sb.Append(CDataset.GenerateReport(dataSets[d],false));
					// Blank-line separators go only between datasets: three datasets get two of
					// them, and none follows the last.
					if(d<dataSets.Count-1) sb.Append("\n\n");
				}
			
			}
			catch(Exception exc)
			{ 
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
			return(sb.ToString());
		}


		#region Constant(s)
		public static int MAX_REPORT_WIDTH=80;
		public static string REPORT_TITLE="DataSets Report";
		#endregion

	}
}
