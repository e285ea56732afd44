/*
 * Holds a named dataset definition whose Directories list keeps directory paths in order.
 * WriteData and ReadData move it to and from an XML element with Name and Description attributes
 * and one Path child per directory, so a written dataset reads back with the same name,
 * description and path order. GenerateReport formats the same data as plain text, either on its
 * own with a header or as one section of the collection's report.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Drawing = System.Drawing;

namespace QUATETRA.Datasets
{
	/// <summary>
	/// Summary description for CDataset.
	/// </summary>
	public class CDataset : QUATETRA.Common.CDefinition
	{
		#region Constructors
		public CDataset()
		{
			this.Directories = new ArrayList();
			this.XmlName=@"DataSet";
		}

		/// <summary>
		/// Builds a new list and copies each entry as a string, so adding or removing directories
		/// on the copy leaves the source's list untouched.
		/// </summary>
		public CDataset(CDataset dataset) : base(dataset)
		{
			this.Directories = new ArrayList();
			for(int x=0;x<dataset.Directories.Count;x++)
			{
				this.Directories.Add(dataset.Directories[x].ToString());
			}
			this.XmlName=@"DataSet";
		}
		#endregion

		#region Public Variable(s)
		public ArrayList Directories
		{
			set {m_directories=value;}
			get {return m_directories;}
		}

		private ArrayList m_directories;
		#endregion

		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			this.AddAttribute(doc,node,"Name",this.Name);
			this.AddAttribute(doc,node,"Description",this.Description);
			for(int x=0;x<this.Directories.Count;x++)
			{
				XmlNode path = doc.CreateElement("Path");
				this.AddAttribute(doc,path,"Path",this.Directories[x].ToString());
				node.AppendChild(path);
			}
			return(true);
		}
		/// <summary>
		/// Directories is appended to, not cleared. Children with another element name, and Path
		/// attributes that are empty or missing, are skipped.
		/// </summary>
		protected override bool ReadData(XmlNode node) 
		{
			this.Name=this.GetAttribute(node,"Name","");
			// An empty or missing Name fails the read before any path is added.
			if(this.Name=="") return(false);
			this.Description=this.GetAttribute(node,"Description","");
			for(int x=0;x<node.ChildNodes.Count;x++)
			{
				if(node.ChildNodes[x].Name=="Path")
				{
					string path = this.GetAttribute(node.ChildNodes[x],"Path","");
					if(path!="") 
					{
						this.Directories.Add(path);
					}
				}
			}
			return(true);
		}
		
		public static string GenerateReport(CDataset dataSet, bool bIncludeHeader)
		{
			StringBuilder sb = new StringBuilder();
			try
			{
				if(bIncludeHeader)
				{
					// output the report header
					sb.Append(string.Format("{0}\n","".PadLeft(CDataset.MAX_REPORT_WIDTH,'=')));
					// Centres the title by padding it to (width + title length) / 2. For 80 and
					// the 14-character title that is 47, so 33 spaces come before it.
					sb.Append(string.Format("{0}\n",CDataset.REPORT_TITLE.PadLeft((CDataset.MAX_REPORT_WIDTH+CDataset.REPORT_TITLE.Length)/2,' ')));
					sb.Append(string.Format("{0}\n","".PadLeft(CDataset.MAX_REPORT_WIDTH,'=')));
					sb.Append("\n");
				}

				// output the dataset information
				sb.Append(string.Format("Name:       {0}\n",dataSet.Name));
				sb.Append(string.Format("Descrption: {0}\n",dataSet.Description));
				sb.Append("".PadLeft(60,'-'));
				sb.Append("\n");
				for(int d=0;d<dataSet.Directories.Count;d++) sb.Append(string.Format("    {0}\n",dataSet.Directories[d].ToString()));
				
			}
			catch(Exception exc)
			{ 
				// After the message box, the text built so far is still returned.
				MessageBox.Show ("Please copy this information and report this incident to Bluefield Software Co.\n\n" + exc.ToString(),"Exception Caught!",MessageBoxButtons.OK,MessageBoxIcon.Hand); 
			}
			return(sb.ToString());
		}

		#region Constant(s)
		private static int MAX_REPORT_WIDTH=80;
		private static string REPORT_TITLE="DataSet Report";
		#endregion
	}
}
