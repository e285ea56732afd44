// Stands in for the cell types of FarPoint.Win.Spread.CellType (FarPoint Spread for Windows
// Forms): text, combo box, button and check box cells. Only the members the QUATETRA forms call;
// each type makes the DataGridView cell that shows and edits it.
using System.Windows.Forms;

namespace FarPoint.Win.Spread.CellType
{
	public enum CharacterSet { Unicode, Numeric }

	/// <summary>
	/// The base of the cell types.
	/// </summary>
	public abstract class BaseCellType
	{
		internal abstract DataGridViewCell CreateCell();
	}

	/// <summary>
	/// Free text; Numeric takes only the characters of a number, ReadOnly takes no edits.
	/// </summary>
	public class TextCellType : BaseCellType
	{
		public CharacterSet CharacterSet { get; set; }
		public bool ReadOnly { get; set; }
		internal override DataGridViewCell CreateCell() { return new DataGridViewTextBoxCell(); }
	}

	/// <summary>
	/// A drop-down list of Items; the grid's list takes only its items, as with Editable false.
	/// </summary>
	public class ComboBoxCellType : BaseCellType
	{
		private string[] m_astrItems = new string[0];

		public string[] Items
		{
			get { return m_astrItems; }
			set { m_astrItems = value; }
		}

		public bool Editable { get; set; }

		internal override DataGridViewCell CreateCell()
		{
			DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
			cell.Items.AddRange(m_astrItems);
			return cell;
		}
	}

	/// <summary>
	/// A push button showing Text; a click raises the spread's ButtonClicked.
	/// </summary>
	public class ButtonCellType : BaseCellType
	{
		public string Text { get; set; }
		internal override DataGridViewCell CreateCell() { return new DataGridViewButtonCell(); }
	}

	/// <summary>
	/// A check box holding true or false; a click raises the spread's ButtonClicked.
	/// </summary>
	public class CheckBoxCellType : BaseCellType
	{
		internal override DataGridViewCell CreateCell() { return new DataGridViewCheckBoxCell(); }
	}
}
