// Stands in for IPAddressControlLib.IPAddressControl, the IPv4 address entry box: a text box that
// takes digits and dots only and holds at most four fields of up to three digits.
using System.ComponentModel;
using System.Windows.Forms;

namespace IPAddressControlLib
{
	public class IPAddressControl : TextBox
	{
		public IPAddressControl()
		{
			MaxLength = 15;
		}

		/// <summary>
		/// Whether Tab moves between the four fields; a single text box has one field to tab out of.
		/// </summary>
		[DefaultValue(false)]
		public bool AllowInternalTab { get; set; }

		/// <summary>
		/// Whether the height follows the font, as a one-line text box does anyway.
		/// </summary>
		[DefaultValue(true)]
		public bool AutoHeight { get; set; }

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.KeyChar.ToString());
			string[] fields = text.Split('.');
			bool fits = fields.Length <= 4 && System.Array.TrueForAll(fields, f => f.Length <= 3);
			if (!char.IsControl(e.KeyChar) && !((char.IsDigit(e.KeyChar) || e.KeyChar == '.') && fits))
			{
				e.Handled = true;
			}
			base.OnKeyPress(e);
		}
	}
}
