using System;
using System.Reflection;
using System.Windows.Forms;

namespace QuadaLio
{
	/// <summary>
	/// Shows the program's name, version and copyright, taken from the assembly.
	/// </summary>
	public partial class AboutBox : Form
	{
		public AboutBox()
		{
			InitializeComponent();
			Assembly ThisAssembly = Assembly.GetExecutingAssembly();
			AssemblyCopyrightAttribute Copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(ThisAssembly, typeof(AssemblyCopyrightAttribute));
			Text = "About " + Application.ProductName;
			label1.Text = string.Format("{0}\nVersion {1}\n{2}", Application.ProductName, ThisAssembly.GetName().Version,
				Copyright == null ? string.Empty : Copyright.Copyright);
		}
	}
}
