// Stands in for FarPoint.Win.Spread.FpSpread, its sheet collection, event arguments and enums
// (FarPoint Spread for Windows Forms). Only the members the QUATETRA forms call; each sheet is
// shown and edited in a Windows Forms DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win.Spread
{
	#region Enums
	public enum ScrollBarPolicy { AsNeeded, Never }
	public enum GridLines { Both }
	public enum CellHorizontalAlignment { Center }
	[Flags]
	public enum ClipboardOptions { NoHeaders = 1 }
	#endregion

	#region Events
	public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);
	public delegate void EnterCellEventHandler(object sender, EnterCellEventArgs e);
	public delegate void LeaveCellEventHandler(object sender, LeaveCellEventArgs e);
	public delegate void EditorNotifyEventHandler(object sender, EditorNotifyEventArgs e);
	public delegate void CellClickEventHandler(object sender, CellClickEventArgs e);

	/// <summary>
	/// The cell the user changed.
	/// </summary>
	public class ChangeEventArgs : EventArgs
	{
		public ChangeEventArgs(int row, int column) { Row = row; Column = column; }
		public int Row { get; private set; }
		public int Column { get; private set; }
	}

	/// <summary>
	/// The cell an editor (button, check box, combo box) notified about.
	/// </summary>
	public class EditorNotifyEventArgs : EventArgs
	{
		public EditorNotifyEventArgs(int row, int column) { Row = row; Column = column; }
		public int Row { get; private set; }
		public int Column { get; private set; }
	}

	/// <summary>
	/// The cell being left; Cancel keeps it active.
	/// </summary>
	public class LeaveCellEventArgs : CancelEventArgs
	{
		public LeaveCellEventArgs(int row, int column) { Row = row; Column = column; }
		public int Row { get; private set; }
		public int Column { get; private set; }
	}

	public class EnterCellEventArgs : EventArgs { }
	public class CellClickEventArgs : EventArgs { }
	#endregion

	/// <summary>
	/// The look of the text tips (kept; the replacement shows no tips).
	/// </summary>
	public class TipAppearance
	{
		public Color BackColor { get; set; }
		public Color ForeColor { get; set; }
		public Font Font { get; set; }
	}

	/// <summary>
	/// The sheets of a spread; the first one is the one shown.
	/// </summary>
	public class SheetViewCollection : List<SheetView>
	{
		private FpSpread m_spread;

		internal SheetViewCollection(FpSpread spread) { m_spread = spread; }

		public new void AddRange(IEnumerable<SheetView> sheets)
		{
			base.AddRange(sheets);
			m_spread.ShowActiveSheet();
		}
	}

	/// <summary>
	/// The spread control: shows its active sheet and raises the cell events of the user's edits.
	/// </summary>
	public class FpSpread : Control, ISupportInitialize
	{
		#region Member Variables
		private SheetViewCollection m_sheets;
		private ScrollBarPolicy m_horizontalPolicy;
		private ScrollBarPolicy m_verticalPolicy;
		private bool m_bEditModePermanent;
		#endregion

		public FpSpread()
		{
			m_sheets = new SheetViewCollection(this);
		}

		#region Events
		public event ChangeEventHandler Change;
		public event EnterCellEventHandler EnterCell;
		public event LeaveCellEventHandler LeaveCell;
		public event EditorNotifyEventHandler ButtonClicked;
		public event EditorNotifyEventHandler ComboCloseUp;
		public event CellClickEventHandler CellClick;

		internal void OnChange(int row, int column) { if (Change != null) Change(this, new ChangeEventArgs(row, column)); }
		internal void OnEnterCell() { if (EnterCell != null) EnterCell(this, new EnterCellEventArgs()); }
		internal void OnButtonClicked(int row, int column) { if (ButtonClicked != null) ButtonClicked(this, new EditorNotifyEventArgs(row, column)); }
		internal void OnComboCloseUp(int row, int column) { if (ComboCloseUp != null) ComboCloseUp(this, new EditorNotifyEventArgs(row, column)); }
		internal void OnCellClick() { if (CellClick != null) CellClick(this, new CellClickEventArgs()); }

		/// <summary>
		/// Returns true when a handler cancelled leaving the cell.
		/// </summary>
		internal bool OnLeaveCell(int row, int column)
		{
			LeaveCellEventArgs e = new LeaveCellEventArgs(row, column);
			if (LeaveCell != null)
				LeaveCell(this, e);
			return e.Cancel;
		}
		#endregion

		#region Properties
		public SheetViewCollection Sheets { get { return m_sheets; } }

		public SheetView ActiveSheet { get { return m_sheets.Count == 0 ? null : m_sheets[0]; } }

		public ScrollBarPolicy HorizontalScrollBarPolicy
		{
			get { return m_horizontalPolicy; }
			set { m_horizontalPolicy = value; ShowActiveSheet(); }
		}

		public ScrollBarPolicy VerticalScrollBarPolicy
		{
			get { return m_verticalPolicy; }
			set { m_verticalPolicy = value; ShowActiveSheet(); }
		}

		/// <summary>
		/// True puts a cell in edit mode as soon as it becomes active.
		/// </summary>
		public bool EditModePermanent
		{
			get { return m_bEditModePermanent; }
			set { m_bEditModePermanent = value; ShowActiveSheet(); }
		}

		/// <summary>
		/// Typing into a cell replaces its text, as the grid's editor does.
		/// </summary>
		public bool EditModeReplace { get; set; }

		public ClipboardOptions ClipboardOptions { get; set; }

		public TipAppearance TextTipAppearance { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Puts the active sheet's grid in the control with the spread's settings.
		/// </summary>
		internal void ShowActiveSheet()
		{
			SheetView sheet = ActiveSheet;
			if (sheet == null)
				return;

			sheet.Spread = this;
			DataGridView grid = sheet.Grid;
			grid.ScrollBars = (m_horizontalPolicy == ScrollBarPolicy.Never ? ScrollBars.None : ScrollBars.Horizontal)
				| (m_verticalPolicy == ScrollBarPolicy.Never ? ScrollBars.None : ScrollBars.Vertical);
			grid.EditMode = m_bEditModePermanent ? DataGridViewEditMode.EditOnEnter : DataGridViewEditMode.EditOnKeystrokeOrF2;
			if (grid.Parent != this)
			{
				grid.Dock = DockStyle.Fill;
				Controls.Add(grid);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (ActiveSheet != null)
				ActiveSheet.Grid.Focus();
		}

		/// <summary>
		/// Ends an open cell edit and commits its text to the cell.
		/// </summary>
		public void StopCellEditing()
		{
			if (ActiveSheet != null)
				ActiveSheet.Grid.EndEdit();
		}

		public void BeginInit() { }
		public void EndInit() { }
		#endregion
	}
}
