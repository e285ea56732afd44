using System;
using System.Reflection;
using System.Windows.Forms;

namespace QuadaLio
{
	/// <summary>
	/// Shows the program's name, version and copyright, taken from the assembly.
	/// </summary>
	public class AboutBox : Form
	{
		public AboutBox()
		{
			Assembly ThisAssembly = Assembly.GetExecutingAssembly();
			AssemblyCopyrightAttribute Copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(ThisAssembly, typeof(AssemblyCopyrightAttribute));
			Text = "About " + Application.ProductName;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new System.Drawing.Size(320, 110);
			Controls.Add(new Label
			{
				Text = string.Format("{0}\nVersion {1}\n{2}", Application.ProductName, ThisAssembly.GetName().Version,
					Copyright == null ? string.Empty : Copyright.Copyright),
				Left = 12, Top = 12, Width = 296, Height = 55
			});
			Button OkButton = new Button { Text = "OK", Left = 233, Top = 75, DialogResult = DialogResult.OK };
			Controls.Add(OkButton);
			AcceptButton = OkButton;
		}
	}
}
