using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace QUATETRA.Reports
{
	/// <summary>
	/// Prints text reports on the default printer, one line of fixed-width text after another.
	/// </summary>
	public class CReports
	{
		#region Private Members *******************************************************
		/// <summary>
		/// The report being printed; each PrintPage goes on where the last page stopped.
		/// </summary>
		private StringReader m_stringReader;
		#endregion

		#region Public Methods ********************************************************
		/// <summary>
		/// Prints the report on the default printer under the given document name. An empty
		/// report prints nothing.
		/// </summary>
		/// <param name="strReportName">The document name of the print job.</param>
		/// <param name="strReport">The text of the report.</param>
		public void PrintReport(string strReportName, string strReport)
		{
			try
			{
				if (strReport == "")
					return;

				m_stringReader = new StringReader(strReport);
				PrintDocument printDocument = new PrintDocument();
				printDocument.DocumentName = strReportName;
				printDocument.PrintPage += new PrintPageEventHandler(this.printDocument_PrintPage);
				printDocument.Print();
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					"Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region Event Handlers ********************************************************
		/// <summary>
		/// Draws as many whole lines as fit between the margins in 10-point Courier New, and asks
		/// for another page while lines are left.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			using (Font font = new Font("Courier New", 10))
			{
				float fLineHeight	= font.GetHeight(e.Graphics);
				float fLinesPerPage	= e.MarginBounds.Height / fLineHeight;
				int iLine			= 0;
				string strLine		= null;

				while (iLine < fLinesPerPage && (strLine = m_stringReader.ReadLine()) != null)
				{
					e.Graphics.DrawString(strLine, font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top + iLine * fLineHeight);
					iLine++;
				}

				e.HasMorePages = (strLine != null && m_stringReader.Peek() >= 0);
			}
		}
		#endregion
	}
}
