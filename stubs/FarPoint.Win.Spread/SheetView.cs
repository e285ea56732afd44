// Stands in for FarPoint.Win.Spread.SheetView with its cells, rows, columns, headers and skin
// (FarPoint Spread for Windows Forms). Only the members the QUATETRA forms call; the sheet keeps
// its cells in a DataGridView, which shows and edits them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;

namespace FarPoint.Win.Spread
{
	/// <summary>
	/// One sheet: the cells, rows and columns, the active cell, and the events of the user's edits,
	/// raised on the spread that shows the sheet.
	/// </summary>
	public class SheetView : ISupportInitialize
	{
		#region Member Variables
		private DataGridView m_grid;
		private int m_iActiveRow;
		private int m_iActiveColumn;
		private bool m_bEditing;
		private object m_oEditValue;
		private ComboBox m_combo;
		private int m_iComboRow;
		private int m_iComboColumn;
		private int m_iSilent;
		private SheetSkin m_skin;
		#endregion

		public SheetView()
		{
			m_grid = new DataGridView();
			// Its own binding context keeps Mono's grid from rebinding, and so moving to the first
			// cell, whenever a list control (a combo box) is added to the form.
			m_grid.BindingContext = new BindingContext();
			m_grid.AllowUserToAddRows = false;
			m_grid.AllowUserToDeleteRows = false;
			m_grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
			m_grid.MultiSelect = false;
			m_grid.CellBeginEdit += Grid_CellBeginEdit;
			m_grid.CellEndEdit += delegate { m_bEditing = false; };
			m_grid.CellValueChanged += Grid_CellValueChanged;
			m_grid.CellContentClick += Grid_CellContentClick;
			m_grid.CellEnter += Grid_CellEnter;
			m_grid.CellClick += delegate { if (Spread != null) Spread.OnCellClick(); };
			m_grid.EditingControlShowing += Grid_EditingControlShowing;
			m_grid.CellFormatting += Grid_CellFormatting;
			m_grid.DataError += delegate(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; };
		}

		#region Properties
		internal DataGridView Grid { get { return m_grid; } }

		internal FpSpread Spread { get; set; }

		public string SheetName { get; set; }

		public ReferenceStyle ReferenceStyle { get; set; }

		public int ColumnCount
		{
			get { return m_grid.ColumnCount; }
			set { Silently(delegate { m_grid.ColumnCount = value; }); }
		}

		public int RowCount
		{
			get { return m_grid.RowCount; }
			set { Silently(delegate { m_grid.RowCount = value; }); }
		}

		public Cells Cells { get { return new Cells(this, false); } }

		public Rows Rows { get { return new Rows(this); } }

		public Columns Columns { get { return new Columns(this); } }

		public ColumnHeader ColumnHeader { get { return new ColumnHeader(this); } }

		public RowHeader RowHeader { get { return new RowHeader(this); } }

		public bool RowHeaderVisible
		{
			get { return m_grid.RowHeadersVisible; }
			set { m_grid.RowHeadersVisible = value; }
		}

		/// <summary>
		/// Row 0 takes the first style, row 1 the second, and so on alternately.
		/// </summary>
		public AlternatingRows AlternatingRows { get { return new AlternatingRows(this); } }

		public SheetSkin ActiveSkin
		{
			get { return m_skin; }
			set { m_skin = value; m_skin.Apply(m_grid); }
		}

		/// <summary>
		/// Null when the active row is past the last row (an empty sheet).
		/// </summary>
		public Row ActiveRow { get { return m_iActiveRow < RowCount ? new Row(this, m_iActiveRow) : null; } }

		public Column ActiveColumn { get { return m_iActiveColumn < ColumnCount ? new Column(this, m_iActiveColumn) : null; } }

		public Cell ActiveCell { get { return ActiveRow != null && ActiveColumn != null ? new Cell(this, m_iActiveRow, m_iActiveColumn) : null; } }
		#endregion

		#region Methods
		/// <summary>
		/// Clears the sheet: no rows, no columns, the first cell active.
		/// </summary>
		public void Reset()
		{
			Silently(delegate
			{
				m_grid.Rows.Clear();
				m_grid.Columns.Clear();
				m_iActiveRow = 0;
				m_iActiveColumn = 0;
			});
		}

		public void SetActiveCell(int row, int column)
		{
			m_iActiveRow = row;
			m_iActiveColumn = column;
			if (row >= 0 && row < RowCount && column >= 0 && column < ColumnCount)
				Silently(delegate { m_grid.CurrentCell = m_grid[column, row]; });
		}

		public void RemoveRows(int row, int count)
		{
			Silently(delegate
			{
				for (int i = 0; i < count; i++)
					m_grid.Rows.RemoveAt(row);
			});
		}

		/// <summary>
		/// Runs a change made by code without raising the user's cell events.
		/// </summary>
		internal void Silently(MethodInvoker change)
		{
			m_iSilent++;
			try
			{
				change();
			}
			finally
			{
				m_iSilent--;
			}
		}

		public void BeginInit() { }
		public void EndInit() { }
		#endregion

		#region Grid Handlers
		/// <summary>
		/// A combo box cell is edited in the sheet's own list, dropped at once as the spread's
		/// combo box does (Mono's grid editor opens its list from the keyboard only); the other
		/// cells in the grid's editor.
		/// </summary>
		private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			DataGridViewCell cell = m_grid[e.ColumnIndex, e.RowIndex];
			ComboBoxCellType type = cell.Tag as ComboBoxCellType;
			m_bEditing = type == null;
			m_oEditValue = cell.Value;
			if (type == null)
				return;

			e.Cancel = true;
			if (m_combo == null)
			{
				m_combo = new ComboBox();
				m_combo.DropDownStyle = ComboBoxStyle.DropDownList;
				m_combo.DropDownClosed += delegate { CloseCombo(); };
				m_combo.Leave += delegate { CloseCombo(); };
				m_grid.Controls.Add(m_combo);
			}
			m_iComboRow = e.RowIndex;
			m_iComboColumn = e.ColumnIndex;
			m_combo.Items.Clear();
			m_combo.Items.AddRange(type.Items);
			m_combo.SelectedItem = cell.Value;
			m_combo.Bounds = m_grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
			m_combo.Visible = true;
			m_combo.Focus();
			m_combo.DroppedDown = true;
		}

		/// <summary>
		/// The chosen item is taken into the cell (raising Change) before ComboCloseUp is raised.
		/// </summary>
		private void CloseCombo()
		{
			if (!m_combo.Visible)
				return;
			m_combo.Visible = false;
			m_grid.Focus();
			if (m_combo.SelectedItem != null && !m_combo.SelectedItem.Equals(m_oEditValue))
			{
				Silently(delegate { m_grid[m_iComboColumn, m_iComboRow].Value = m_combo.SelectedItem; });
				Spread.OnChange(m_iComboRow, m_iComboColumn);
			}
			Spread.OnComboCloseUp(m_iComboRow, m_iComboColumn);
		}

		/// <summary>
		/// Change is raised once for each new value the user gives a cell.
		/// </summary>
		private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			object value = m_grid[e.ColumnIndex, e.RowIndex].Value;
			if (m_bEditing && m_iSilent == 0 && Spread != null && !Equals(value, m_oEditValue))
			{
				m_oEditValue = value;
				Spread.OnChange(e.RowIndex, e.ColumnIndex);
			}
		}

		/// <summary>
		/// A check box takes its new value at the click, before ButtonClicked is raised.
		/// </summary>
		private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || Spread == null)
				return;
			DataGridViewCell cell = m_grid[e.ColumnIndex, e.RowIndex];
			if (cell is DataGridViewCheckBoxCell)
				m_grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			if (cell is DataGridViewButtonCell || cell is DataGridViewCheckBoxCell)
				Spread.OnButtonClicked(e.RowIndex, e.ColumnIndex);
		}

		/// <summary>
		/// Moving to another cell first raises LeaveCell for the cell left; when a handler cancels
		/// it, that cell is made active again. Otherwise EnterCell follows.
		/// </summary>
		private void Grid_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (m_iSilent > 0 || Spread == null)
				return;
			int iRow = m_iActiveRow;
			int iColumn = m_iActiveColumn;
			if ((iRow != e.RowIndex || iColumn != e.ColumnIndex) && iRow < RowCount && iColumn < ColumnCount
				&& Spread.OnLeaveCell(iRow, iColumn))
			{
				m_grid.BeginInvoke(new MethodInvoker(delegate { SetActiveCell(iRow, iColumn); }));
				return;
			}
			m_iActiveRow = e.RowIndex;
			m_iActiveColumn = e.ColumnIndex;
			Spread.OnEnterCell();
		}

		private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control == null)
				return;
			e.Control.KeyPress -= EditingControl_KeyPress;
			e.Control.KeyPress += EditingControl_KeyPress;
		}

		/// <summary>
		/// A text cell of the Numeric character set takes only the characters of a number.
		/// </summary>
		private void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			TextCellType type = m_grid.CurrentCell == null ? null : m_grid.CurrentCell.Tag as TextCellType;
			if (type != null && type.CharacterSet == CharacterSet.Numeric
				&& !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && "+-.,eE".IndexOf(e.KeyChar) < 0)
				e.Handled = true;
		}

		/// <summary>
		/// A button cell shows its cell type's text as the caption.
		/// </summary>
		private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			ButtonCellType type = e.RowIndex < 0 ? null : m_grid[e.ColumnIndex, e.RowIndex].Tag as ButtonCellType;
			if (type != null)
			{
				e.Value = type.Text;
				e.FormattingApplied = true;
			}
		}
		#endregion
	}

	/// <summary>
	/// The cells of a sheet, or of its column header.
	/// </summary>
	public class Cells
	{
		private SheetView m_sheet;
		private bool m_bHeader;

		internal Cells(SheetView sheet, bool bHeader) { m_sheet = sheet; m_bHeader = bHeader; }

		public Cell this[int row, int column] { get { return new Cell(m_sheet, m_bHeader ? -1 : row, column); } }

		public Cell Get(int row, int column) { return this[row, column]; }
	}

	/// <summary>
	/// One cell; row -1 is the column header's cell.
	/// </summary>
	public class Cell
	{
		private SheetView m_sheet;
		private int m_iRow;
		private int m_iColumn;

		internal Cell(SheetView sheet, int row, int column) { m_sheet = sheet; m_iRow = row; m_iColumn = column; }

		private DataGridViewCell GridCell
		{
			get { return m_iRow < 0 ? m_sheet.Grid.Columns[m_iColumn].HeaderCell : m_sheet.Grid[m_iColumn, m_iRow]; }
		}

		public object Value
		{
			get { return GridCell.Value; }
			set { m_sheet.Silently(delegate { GridCell.Value = value; }); }
		}

		public string Text
		{
			get { return Convert.ToString(Value); }
			set { Value = value; }
		}

		public bool Locked
		{
			get { return GridCell.ReadOnly; }
			set { GridCell.ReadOnly = value; }
		}

		public CellHorizontalAlignment HorizontalAlignment
		{
			set { GridCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter; }
		}

		public Column Column { get { return new Column(m_sheet, m_iColumn); } }

		/// <summary>
		/// The cell's own type, null when it has none; the grid cell is replaced by one that
		/// edits that type, keeping the value.
		/// </summary>
		public BaseCellType CellType
		{
			get { return GridCell.Tag as BaseCellType; }
			set
			{
				DataGridViewCell old = GridCell;
				DataGridViewCell cell = value.CreateCell();
				// A button given a new caption keeps its grid cell: Mono's grid goes on pointing at a
				// replaced cell it is hovering, and throws at the next mouse move.
				if (value is ButtonCellType && old is DataGridViewButtonCell)
				{
					old.Tag = value;
					m_sheet.Grid.InvalidateCell(old);
					return;
				}
				// Mono's grid keeps the replaced cell as its current cell: the current cell is let go first.
				bool bCurrent = m_sheet.Grid.CurrentCell == old;
				if (bCurrent)
					m_sheet.Grid.CurrentCell = null;
				cell.Tag = value;
				cell.Value = old.Value;
				DataGridViewCellCollection cells = m_sheet.Grid.Rows[m_iRow].Cells;
				cells[m_iColumn] = cell;
				// Mono's grid inserts the cell where .NET's replaces it: the old one then follows.
				if (cells.Count > m_sheet.ColumnCount)
					cells.RemoveAt(m_iColumn + 1);
				TextCellType text = value as TextCellType;
				cell.ReadOnly = old.ReadOnly || (text != null && text.ReadOnly);
				if (bCurrent)
					m_sheet.Grid.CurrentCell = cell;
			}
		}
	}

	/// <summary>
	/// The rows of a sheet.
	/// </summary>
	public class Rows
	{
		private SheetView m_sheet;

		internal Rows(SheetView sheet) { m_sheet = sheet; }

		public int Count
		{
			get { return m_sheet.RowCount; }
			set { m_sheet.RowCount = value; }
		}

		/// <summary>
		/// The settings of every row.
		/// </summary>
		public Row Default { get { return new Row(m_sheet, -1); } }
	}

	/// <summary>
	/// One row; index -1 stands for every row.
	/// </summary>
	public class Row
	{
		private SheetView m_sheet;
		private int m_iIndex;

		internal Row(SheetView sheet, int index) { m_sheet = sheet; m_iIndex = index; }

		public int Index { get { return m_iIndex; } }

		public bool Resizable
		{
			set { m_sheet.Grid.AllowUserToResizeRows = value; }
		}
	}

	/// <summary>
	/// The columns of a sheet.
	/// </summary>
	public class Columns
	{
		private SheetView m_sheet;

		internal Columns(SheetView sheet) { m_sheet = sheet; }

		public int Count { get { return m_sheet.ColumnCount; } }

		public Column this[int index] { get { return new Column(m_sheet, index); } }

		public Column Get(int index) { return this[index]; }
	}

	/// <summary>
	/// One column: its header label, width, lock and look.
	/// </summary>
	public class Column
	{
		private SheetView m_sheet;
		private int m_iIndex;

		internal Column(SheetView sheet, int index) { m_sheet = sheet; m_iIndex = index; }

		private DataGridViewColumn GridColumn { get { return m_sheet.Grid.Columns[m_iIndex]; } }

		public int Index { get { return m_iIndex; } }

		public string Label
		{
			get { return GridColumn.HeaderText; }
			set { GridColumn.HeaderText = value; }
		}

		public float Width
		{
			get { return GridColumn.Width; }
			set { GridColumn.Width = (int)value; }
		}

		public bool Locked
		{
			get { return GridColumn.ReadOnly; }
			set { GridColumn.ReadOnly = value; }
		}

		public Color BackColor
		{
			get { return GridColumn.DefaultCellStyle.BackColor; }
			set { GridColumn.DefaultCellStyle.BackColor = value; }
		}

		public Font Font
		{
			get { return GridColumn.DefaultCellStyle.Font; }
			set { GridColumn.DefaultCellStyle.Font = value; }
		}

		public CellHorizontalAlignment HorizontalAlignment
		{
			set { GridColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter; }
		}
	}

	/// <summary>
	/// The column header: its cells and default style.
	/// </summary>
	public class ColumnHeader
	{
		private SheetView m_sheet;

		internal ColumnHeader(SheetView sheet) { m_sheet = sheet; }

		public Cells Cells { get { return new Cells(m_sheet, true); } }

		public StyleInfo DefaultStyle { get { return new StyleInfo(m_sheet.Grid.ColumnHeadersDefaultCellStyle); } }
	}

	/// <summary>
	/// The row header.
	/// </summary>
	public class RowHeader
	{
		private SheetView m_sheet;

		internal RowHeader(SheetView sheet) { m_sheet = sheet; }

		public bool Visible
		{
			get { return m_sheet.RowHeaderVisible; }
			set { m_sheet.RowHeaderVisible = value; }
		}
	}

	/// <summary>
	/// A named style: the font it sets and the style it is based on.
	/// </summary>
	public class StyleInfo
	{
		private DataGridViewCellStyle m_style;

		internal StyleInfo(DataGridViewCellStyle style) { m_style = style; }

		public Font Font
		{
			get { return m_style.Font; }
			set { m_style.Font = value; }
		}

		public string Parent { get; set; }
	}

	/// <summary>
	/// The alternating row styles: style 0 for even rows, style 1 for odd rows.
	/// </summary>
	public class AlternatingRows
	{
		private SheetView m_sheet;

		internal AlternatingRows(SheetView sheet) { m_sheet = sheet; }

		public DataGridViewCellStyle Get(int index)
		{
			return index % 2 == 0 ? m_sheet.Grid.RowsDefaultCellStyle : m_sheet.Grid.AlternatingRowsDefaultCellStyle;
		}
	}

	/// <summary>
	/// A sheet's colours, grid lines and headers; Color.Empty leaves a colour as it is.
	/// </summary>
	public class SheetSkin
	{
		private Color m_backColor, m_cellBackColor, m_cellForeColor, m_gridLineColor, m_headerBackColor, m_headerForeColor;
		private Color m_selectionBackColor, m_selectionForeColor, m_evenRowBackColor, m_oddRowBackColor;
		private bool m_bShowColumnHeader, m_bShowRowHeader;

		public SheetSkin(string name, Color backColor, Color cellBackColor, Color cellForeColor, Color gridLineColor,
			GridLines gridLines, Color headerBackColor, Color headerForeColor, Color selectionBackColor,
			Color selectionForeColor, Color evenRowBackColor, Color oddRowBackColor, bool flatColumnHeader,
			bool flatRowHeader, bool headerFontBold, bool showColumnHeader, bool showRowHeader)
		{
			Name = name;
			m_backColor = backColor;
			m_cellBackColor = cellBackColor;
			m_cellForeColor = cellForeColor;
			m_gridLineColor = gridLineColor;
			m_headerBackColor = headerBackColor;
			m_headerForeColor = headerForeColor;
			m_selectionBackColor = selectionBackColor;
			m_selectionForeColor = selectionForeColor;
			m_evenRowBackColor = evenRowBackColor;
			m_oddRowBackColor = oddRowBackColor;
			m_bShowColumnHeader = showColumnHeader;
			m_bShowRowHeader = showRowHeader;
		}

		public string Name { get; private set; }

		internal void Apply(DataGridView grid)
		{
			grid.CellBorderStyle = DataGridViewCellBorderStyle.Single;
			grid.ColumnHeadersVisible = m_bShowColumnHeader;
			grid.RowHeadersVisible = m_bShowRowHeader;
			if (!m_backColor.IsEmpty) grid.BackgroundColor = m_backColor;
			if (!m_gridLineColor.IsEmpty) grid.GridColor = m_gridLineColor;
			if (!m_cellBackColor.IsEmpty) grid.DefaultCellStyle.BackColor = m_cellBackColor;
			if (!m_cellForeColor.IsEmpty) grid.DefaultCellStyle.ForeColor = m_cellForeColor;
			if (!m_headerBackColor.IsEmpty) grid.ColumnHeadersDefaultCellStyle.BackColor = m_headerBackColor;
			if (!m_headerForeColor.IsEmpty) grid.ColumnHeadersDefaultCellStyle.ForeColor = m_headerForeColor;
			if (!m_selectionBackColor.IsEmpty) grid.DefaultCellStyle.SelectionBackColor = m_selectionBackColor;
			if (!m_selectionForeColor.IsEmpty) grid.DefaultCellStyle.SelectionForeColor = m_selectionForeColor;
			if (!m_evenRowBackColor.IsEmpty) grid.RowsDefaultCellStyle.BackColor = m_evenRowBackColor;
			if (!m_evenRowBackColor.IsEmpty || !m_oddRowBackColor.IsEmpty)
				grid.AlternatingRowsDefaultCellStyle.BackColor = m_oddRowBackColor.IsEmpty ? grid.DefaultCellStyle.BackColor : m_oddRowBackColor;
		}
	}
}
