/*
 * Drives the tools form like a user would. It shows the form over a one-tool list, clicks Add, and
 * fills in the new row's name, path and parameters. It then closes the form, saves the list to a
 * temporary file, and checks that a fresh collection loads both tools back.
 */
using System.IO;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using QUATETRA.Tools;
using Xunit;

namespace Tools.Tests
{
	public class ToolsTests
	{
		/// <summary>
		/// A tool added in the form's grid reaches the list when the form closes, and the list
		/// comes back from Tools.xml.
		/// </summary>
		[Fact]
		public void ToolListRoundTrip()
		{
			CToolCollection tools = new CToolCollection();
			CTool editor = new CTool();
			editor.Name = "Editor";
			editor.Path = "/usr/bin/editor";
			tools.Add(editor);

			CToolsForm form = new CToolsForm(null, tools);
			// The form is shown first so that the Add button can take a click.
			form.Show();
			SheetView sheet = ((FpSpread)form.Controls.Find("fpTools", true)[0]).ActiveSheet;
			((Button)form.Controls.Find("btnAdd", true)[0]).PerformClick();
			// Row 1 is the row that Add created below the editor in row 0. Columns 0 to 2 hold
			// name, path and parameters.
			sheet.Cells[1, 0].Text = "Calc";
			ButtonCellType path = new ButtonCellType();
			path.Text = "/usr/bin/bc";
			// The path is read from the button cell's text, not from the cell value.
			sheet.Cells[1, 1].CellType = path;
			sheet.Cells[1, 2].Text = "-q";
			form.Close();

			string strFile = Path.GetTempPath() + "\\ToolsTest.xml";
			Assert.True(tools.Save(strFile));
			CToolCollection loaded = new CToolCollection();
			Assert.True(loaded.Load(strFile));
			Assert.Equal(2, loaded.Count);
			Assert.Equal("/usr/bin/editor", loaded.Find("Editor").Path);
			Assert.Equal("/usr/bin/bc", loaded.Find("Calc").Path);
			Assert.Equal("-q", loaded.Find("Calc").CommandLineParameters);
		}
	}
}
