/*
 * Provides a Windows Forms grid control for calibration coefficients and a numeric-entry text box.
 * CoefficientGrid must be set up with InitializeCoefficientGrid first: it picks channel, range and
 * column counts from the grid type, builds the columns and rows, and fills the row headers and
 * first column. The SetCurrentCoefficients and SetTheoreticalCoefficients overloads then write
 * formatted text into rows computed from those same counts. PrintGridToFile writes the grid as
 * comma-separated text, and PrintCoefficentGrid draws it across printed pages, keeping its place
 * in m_LastRowPrinted between PrintPage calls. NumericTextBox filters keystrokes by numeric base
 * and sign setting, converts its text to unsigned or double values, and raises ValueChanged
 * whenever its text changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace ProductionTestControlsLib
{
    public partial class CoefficientGrid : UserControl  
    {
        /// <summary>
        /// EDGE_SWITCH, MAX_INPUTS and START_VOLTAGE are set only for the two threshold grid types
        /// and otherwise keep 0, so with MAX_INPUTS at 0 the integer SetCurrentCoefficients
        /// overload writes no cells.
        /// </summary>
        private int EDGE_SWITCH;
        private int MAX_INPUTS;
        private float START_VOLTAGE;

        /// <summary>
        /// Public; the default of 12 matches PHOENIX_AM and is overwritten by
        /// InitializeCoefficientGrid, and it bounds the channel and row arguments of the setters.
        /// </summary>
        public int MAX_CHANNELS = 12;
        /// <summary>
        /// Rows per channel; the range column reads RangeText[iRange], which has five entries, so
        /// this must not exceed 5.
        /// </summary>
        private int MAX_RANGES = 5;
        /// <summary>
        /// Width in pixels of each data column when printed; the row header column uses the grid's
        /// own header width instead.
        /// </summary>
        private int COLUMN_WIDTH = 120;

        //Data grid column indices
        private const int RANGE_COLUMN_IDX = 0;
        private const int CURRENT_SLOPE_COLUMN_IDX = 1;
        private const int CURRENT_OFFSET_COLUMN_IDX = 2;
        private const int THEORETICAL_SLOPE_COLUMN_IDX = 3;
        private const int THEORETICAL_OFFSET_COLUMN_IDX = 4;

        /// <summary>
        /// Next row to print; it survives between PrintPage calls so a new page resumes where the
        /// last stopped.
        /// </summary>
        int m_LastRowPrinted;
        const int STARTING_TITLE_POSITION_X = 40;
        const int STARTING_TITLE_POSITION_Y = 10;
        const int STARTING_COL_POSITION = 40;
        const int STARTING_ROW_POSITION = 30;
        /// <summary>
        /// Y position past which PrintCoefficentGrid asks for another page; it is fixed and not
        /// read from e.MarginBounds.
        /// </summary>
        const int MARGIN_BOUND_HEIGHT = 1050;

        /// <summary>
        /// Used both as the grid's column header text and as the CSV header line; the threshold
        /// grid types replace it.
        /// </summary>
        string[] ColumnHeaderText = new string[] { "Range", "Current Slope", "Current Offset", "Theoretical Slope", "Theoretical Offset" };
        string[] RangeText = new string[] { "+/- 1.0 V", "+/- 2.0 V", "+/- 5.0 V", "+/- 10.0 V", "+/- 50.0 V" };


        public CoefficientGrid()
        {
            InitializeComponent();
            
            // Starting at 0 makes the first printed page begin with the first row.
            m_LastRowPrinted = 0;
        }

        public void SetCurrentCoefficients( int Channel, float[] Slope, float[] Offset)
        {
            if (Channel >= 0 && Channel < MAX_CHANNELS)
            {
                // This equals Channel * MAX_RANGES, the first row of the channel's block: Channel
                // 2 with 5 ranges gives rows 10 to 14.
                int TargetRow = Channel + (Channel * (MAX_RANGES - 1));
                // If the grid has too few rows (for example before initialization) nothing is
                // written; Slope and Offset need at least MAX_RANGES entries.
                if (TargetRow + MAX_RANGES <= TheDataGrid.Rows.Count)
                {
                    for (int iRange = 0; iRange < MAX_RANGES; iRange++)
                    {
                        // Values are stored as strings with two decimals in the current culture;
                        // because they are strings, the "N2" format in the cell style does not
                        // reformat them.
                        TheDataGrid.Rows[TargetRow + iRange].Cells[CURRENT_SLOPE_COLUMN_IDX].Value = string.Format("{0:f}",
                            Slope[iRange]);
                        TheDataGrid.Rows[TargetRow + iRange].Cells[CURRENT_OFFSET_COLUMN_IDX].Value = string.Format("{0:f}",
                            Offset[iRange]);
                    }
                }
            }
        }

        public void SetCurrentCoefficients(int Row, int[] PosCompValue, int[] NegCompValue)
        {
            // Row is a rising-edge row and its falling-edge partner is Row + EDGE_SWITCH. For
            // FALCON_DICAL (EDGE_SWITCH 20, MAX_CHANNELS 40) Rows 0 to 19 pass, and Row 5 writes
            // rows 5 and 25.
            if (Row >= 0 && Row + EDGE_SWITCH < MAX_CHANNELS && Row <= TheDataGrid.Rows.Count)
            {
                for (int i = 0; i < MAX_INPUTS; i++)
                {
                    // Columns 1 to MAX_INPUTS follow the threshold voltage column; values become
                    // at least two uppercase hex digits, so 10 gives "0A".
                    TheDataGrid.Rows[Row].Cells[1 + i].Value = string.Format("{0:X2}", PosCompValue[i]);
                    TheDataGrid.Rows[Row + EDGE_SWITCH].Cells[1 + i].Value = string.Format("{0:X2}", NegCompValue[i]);
                }
            }
        }

        /// <summary>
        /// Uses the same row layout as the float SetCurrentCoefficients but fills columns 3 and 4,
        /// so the two calls touch different cells and can run in either order.
        /// </summary>
        public void SetTheoreticalCoefficients(int Channel, float[] Slope, float[] Offset)
        {
            if (Channel >= 0 && Channel < MAX_CHANNELS)
            {
                int TargetRow = Channel + (Channel * (MAX_RANGES - 1));
                if (TargetRow + MAX_RANGES <= TheDataGrid.Rows.Count)
                {
                    for (int iRange = 0; iRange < MAX_RANGES; iRange++)
                    {
                        TheDataGrid.Rows[TargetRow + iRange].Cells[THEORETICAL_SLOPE_COLUMN_IDX].Value = string.Format("{0:f}",
                            Slope[iRange]);
                        TheDataGrid.Rows[TargetRow + iRange].Cells[THEORETICAL_OFFSET_COLUMN_IDX].Value = string.Format("{0:f}",
                            Offset[iRange]);
                    }
                }
            }
        }

        /// <summary>
        /// The header line comes from ColumnHeaderText, not from the grid columns, so it matches
        /// the grid only once InitializeCoefficientGrid has run; lines end with "\n" alone.
        /// </summary>
        public void PrintGridToFile(System.IO.StreamWriter fs)
        {
            fs.Write("Channel,");
            for (int Count = 0; Count < ColumnHeaderText.Length; Count++)
            {
                string PrintString;
                if (Count < ColumnHeaderText.Length - 1)
                {
                    PrintString = string.Format("{0},", ColumnHeaderText[Count]);
                }
                else
                {
                    PrintString = string.Format("{0}", ColumnHeaderText[Count]);
                }
                fs.Write(PrintString);
            }
            fs.Write("\n");

            foreach (DataGridViewRow Row in TheDataGrid.Rows)
            {
                // The first field is the row header, such as "Ch 3" or "Rising Edge", under the
                // "Channel" heading.
                fs.Write(string.Format("{0},", Row.HeaderCell.Value));

                for (int count = 0; count < Row.Cells.Count; count++)
                {
                    // Cells with an empty size are left out entirely, comma included.
                    if (!Row.Cells[count].Size.IsEmpty)
                    {
                        string PrintString;
                        // Only the last cell of a row gets no trailing comma.
                        if (count < Row.Cells.Count - 1)
                        {
                            PrintString = string.Format("{0},", Row.Cells[count].Value);
                        }
                        else
                        {
                            PrintString = string.Format("{0}", Row.Cells[count].Value);
                        }
                        fs.Write(PrintString);
                    }
                }
                fs.Write("\n");
            }
        }

        /// <summary>
        /// Call from a PrintPage handler once per page. Each call redraws the title and column
        /// header row, then draws rows from m_LastRowPrinted until Y passes MARGIN_BOUND_HEIGHT,
        /// sets HasMorePages and returns so the framework calls again. Reading Rows[0] needs at
        /// least one row.
        /// </summary>
        public void PrintCoefficentGrid(string strTitle, PrintPageEventArgs e)
        {
            int count;
            int Xpos, Ypos;
            int Xsize, Ysize;

            string PrintString;
            StringFormat Strc_Format = new StringFormat();
            Strc_Format.Alignment = StringAlignment.Center;
            Strc_Format.LineAlignment = StringAlignment.Center;
            Strc_Format.Trimming = StringTrimming.EllipsisCharacter;

            e.Graphics.DrawString(strTitle, TheDataGrid.Font, Brushes.Black, STARTING_TITLE_POSITION_X, STARTING_TITLE_POSITION_Y);

            Xpos = STARTING_COL_POSITION;
            Ypos = STARTING_ROW_POSITION;
            // The blank top-left box takes the first row header's width so the header cells line
            // up with the data cells drawn after each row header.
            Xsize = TheDataGrid.Rows[0].HeaderCell.Size.Width;
            Ysize = TheDataGrid.ColumnHeadersHeight;
            PrintString = "";
            e.Graphics.DrawRectangle(Pens.Black, Xpos, Ypos, Xsize, Ysize);
            e.Graphics.FillRectangle(Brushes.LightGray, new System.Drawing.Rectangle(Xpos, Ypos, Xsize, Ysize));
            e.Graphics.DrawString(PrintString, TheDataGrid.Font, Brushes.Black, new System.Drawing.Rectangle(Xpos, Ypos, Xsize, Ysize), Strc_Format);

            for (count = 0; count < TheDataGrid.Columns.Count; count++)
            {
                // Xpos moves by the previous width, first the header width and then COLUMN_WIDTH:
                // with a header 80 wide, columns start at 120, 240, 360.
                Xpos += Xsize;
                Xsize = COLUMN_WIDTH;

                PrintString = TheDataGrid.Columns[count].HeaderText;
                // Header cells starting beyond the margin width are skipped; data cells below are
                // drawn without this check.
                if (Xpos < e.MarginBounds.Width)
                {
                    e.Graphics.DrawRectangle(Pens.Black, Xpos, Ypos, Xsize, Ysize);
                    e.Graphics.FillRectangle(Brushes.LightGray, new System.Drawing.Rectangle(Xpos, Ypos, Xsize, Ysize));
                    e.Graphics.DrawString(PrintString, TheDataGrid.Font, Brushes.Black, new System.Drawing.Rectangle(Xpos, Ypos, Xsize, Ysize), Strc_Format);
                }
            }

            Ypos = Ypos + Ysize;
            while (m_LastRowPrinted < TheDataGrid.Rows.Count)
            {
                // Checked before drawing, so a row that would start past the limit goes to the
                // next page with m_LastRowPrinted still pointing at it.
                if (Ypos > MARGIN_BOUND_HEIGHT)
                {
                    e.HasMorePages = true;
                    return;
                }
                Xpos = STARTING_COL_POSITION;

                //print row headder
                Xsize = TheDataGrid.Rows[m_LastRowPrinted].HeaderCell.Size.Width;
                Ysize = TheDataGrid.Rows[m_LastRowPrinted].Height;
                // FormattedValue gives the text as displayed rather than the raw value.
                PrintString = TheDataGrid.Rows[m_LastRowPrinted].HeaderCell.FormattedValue.ToString();
                e.Graphics.DrawRectangle(Pens.Black, Xpos, Ypos, Xsize, Ysize);
                e.Graphics.FillRectangle(Brushes.LightGray, new System.Drawing.Rectangle(Xpos, Ypos, Xsize, Ysize));
                e.Graphics.DrawString(PrintString, TheDataGrid.Font, Brushes.Black, new System.Drawing.Rectangle(Xpos, Ypos, Xsize, Ysize), Strc_Format);

                //print cells

                for (count = 0; count < TheDataGrid.Columns.Count; count++)
                {
                    Xpos = Xpos + Xsize;
                    Xsize = COLUMN_WIDTH;
                    Ysize = TheDataGrid.Rows[m_LastRowPrinted].Height;
                    PrintString = TheDataGrid.Rows[m_LastRowPrinted].Cells[count].FormattedValue.ToString();
                    e.Graphics.DrawRectangle(Pens.Black, Xpos, Ypos, Xsize, Ysize);
                    e.Graphics.DrawString(PrintString, TheDataGrid.Font, Brushes.Black,
                                          new System.Drawing.Rectangle(Xpos, Ypos, Xsize, Ysize),
                                          Strc_Format);
                }
                // Each row's own height is used, so rows of differing heights stack without gaps.
                Ypos = Ypos + TheDataGrid.Rows[m_LastRowPrinted].Height;
                m_LastRowPrinted++;
            }
            // Reached only after every row is drawn; resetting lets the next print job start from
            // the first row.
            m_LastRowPrinted = 0;
        }

        /// <summary>
        /// Call once after construction and before the setters or printing. The type's settings are
        /// chosen first because the column count, row count and row text all depend on them.
        /// Rows.Add appends MAX_CHANNELS * MAX_RANGES rows and the loop fills them from row 0.
        /// </summary>
        public void InitializeCoefficientGrid(eGridType GridType)
        {
            switch (GridType)
            {
                // These three types change only the channel count, keeping five ranges and the
                // standard headers.
                case eGridType.PHOENIX_AM:
                    MAX_CHANNELS = 12;
                    break;
                case eGridType.FALCON_LEIA:
                    MAX_CHANNELS = 4;
                    break;
                case eGridType.FALCON_MAIN:
                    MAX_CHANNELS = 2;
                    break;
                // Threshold grid: one row per channel, the first EDGE_SWITCH rows for rising edges
                // and the rest for falling edges, with EDGE_SWITCH half of MAX_CHANNELS.
                case eGridType.FALCON_DICAL:
                    {
                        string[] NewColumnHeaderText = new string[] { "Threshold Voltage", "Input 1", "Input 2", "Input 3", "Input 4" };
                        ColumnHeaderText = NewColumnHeaderText;
                        MAX_CHANNELS = 40;
                        MAX_RANGES = 1;
                        EDGE_SWITCH = 20;
                        MAX_INPUTS = 4;
                        START_VOLTAGE = -5;
                        COLUMN_WIDTH = 60;
                    }
                    break;
                case eGridType.PHOENIX_DICAL:
                    {
                        string[] NewColumnHeaderText = new string[] { "Threshold Voltage", "Input 1", "Input 2", "Input 3", "Input 4", "Input 5", "Input 6", "Input 7", "Input 8" };
                        ColumnHeaderText = NewColumnHeaderText;
                        MAX_CHANNELS = 58;
                        MAX_RANGES = 1;
                        EDGE_SWITCH = 29;
                        MAX_INPUTS = 8;
                        START_VOLTAGE = -8;
                        COLUMN_WIDTH = 60;
                    }
                    break;
            }

            // The header array sets the column count: five for the standard types and
            // FALCON_DICAL, nine for PHOENIX_DICAL.
            for (int count = 0; count < ColumnHeaderText.Length; count++)
            {
                if (TheDataGrid.Columns.Count < count + 1)
                {
                    // The designer adds one column. Each extra column is cloned from column 0 so
                    // it has the same style, width mode and sort mode, and gets a header cell and
                    // place of its own (Mono's Clone shares column 0's header cell, so every header
                    // showed the last text, and shows the clones in reverse order).
                    TheDataGrid.Columns.Add((DataGridViewColumn)TheDataGrid.Columns[0].Clone());
                    TheDataGrid.Columns[count].HeaderCell = new DataGridViewColumnHeaderCell();
                    TheDataGrid.Columns[count].DisplayIndex = count;
                }
                // This also replaces the designer's "Column1" header on column 0.
                TheDataGrid.Columns[count].HeaderText = string.Format("{0}", ColumnHeaderText[count]);
            }

            // Voltage grows by 0.5 per row through the for-increment, for every type, but is shown
            // only by the threshold types.
            float Voltage = START_VOLTAGE;
            bool First = true;
            TheDataGrid.Rows.Add(MAX_CHANNELS * MAX_RANGES);

            // Row counts across all channels, so it always equals Chan * MAX_RANGES + iRange.
            for (int Chan = 0, Row = 0; Chan < MAX_CHANNELS; Chan++)
            {
                for (int iRange = 0; iRange < MAX_RANGES; ++iRange, ++Row, Voltage += 0.5f)
                {
                    switch (GridType)
                    {
                        // For the Channel and Dical grids, the numbers and "channels" run differently
                        case eGridType.PHOENIX_AM:
                        case eGridType.FALCON_LEIA:
                        case eGridType.FALCON_MAIN:
                            TheDataGrid.Rows[Row].HeaderCell.Value = string.Format("Ch {0}", Chan + 1);
                            break;
                        case eGridType.FALCON_DICAL:
                        case eGridType.PHOENIX_DICAL:
                            {
                                if (Chan < EDGE_SWITCH)
                                {
                                    TheDataGrid.Rows[Row].HeaderCell.Value = string.Format("Rising Edge");
                                }
                                else
                                {
                                    if (First)
                                    {
                                        First = false;
                                        // Resetting on the first falling-edge row makes both
                                        // halves repeat one voltage sequence: FALCON_DICAL rows 0
                                        // to 19 and 20 to 39 both run -5.00 to 4.50, PHOENIX_DICAL
                                        // halves run -8.00 to 6.00.
                                        Voltage = START_VOLTAGE;
                                    }

                                    TheDataGrid.Rows[Row].HeaderCell.Value = string.Format("Falling Edge");
                                }
                            }
                            break;
                    }
                    // Each row starts black so only the type-specific case below can gray it.
                    TheDataGrid.Rows[Row].DefaultCellStyle.ForeColor = Color.Black;
                    // For the threshold types this text is overwritten with the voltage below.
                    TheDataGrid.Rows[Row].Cells[RANGE_COLUMN_IDX].Value = RangeText[iRange];

                    // With five rows per channel this is (iRange + 1) % 5, so ranges 0 to 4 give
                    // 1, 2, 3, 4, 0.
                    int column = ((Row + 1) % 5);
                    switch (GridType)
                    {
                        case eGridType.FALCON_DICAL:
                        case eGridType.PHOENIX_DICAL:
                            TheDataGrid.Rows[Row].Cells[RANGE_COLUMN_IDX].Value = string.Format("{0:0.00}", Voltage);
                            // Here continue and break have the same effect, since the switch is
                            // the last statement of the loop body.
                            continue;

                        case eGridType.PHOENIX_AM:
                            continue;

                        // Columns 1, 3 and 4 map to ranges 0, 2 and 3 (±1.0, ±5.0, ±10.0 V), which
                        // stay black; ±2.0 V and ±50.0 V rows turn gray.
                        case eGridType.FALCON_LEIA:
                            // Only enable the data values for the ones we are interested in!
                            if (column == THEORETICAL_OFFSET_COLUMN_IDX || column == CURRENT_SLOPE_COLUMN_IDX || column == THEORETICAL_SLOPE_COLUMN_IDX)
                            {
                            }
                            else
                            {
                                TheDataGrid.Rows[Row].DefaultCellStyle.ForeColor = Color.Gray;
                            }
                            continue;

                        // Only column 4, range 3 (±10.0 V), stays black; the other four rows of
                        // each channel turn gray.
                        case eGridType.FALCON_MAIN:
                            // Only enable the data values for the ones we are interested in!
                            if (column == THEORETICAL_OFFSET_COLUMN_IDX)
                            {
                            }
                            else
                            {
                                TheDataGrid.Rows[Row].DefaultCellStyle.ForeColor = Color.Gray;
                            }
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// A TextBox limited by key to digits, hex letters in hex mode, minus and period, whose text is
    /// read and written as numbers.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private string DefaultText;
        private bool SignedAllowed;
        /// <summary>
        /// Chooses both the parse base and the output format, and non-decimal bases also turn off
        /// signed input.
        /// </summary>
        private NumericBases Base;

        [Category("Property Changed")]
        [Description("Event raised when the value of the text box has changed")]
        public event EventHandler ValueChanged;

        /// <summary>
        /// Setting Text runs OnTextChanged here, but no ValueChanged handler can be attached yet.
        /// </summary>
        public NumericTextBox()
        {
            DefaultText = "0";
            Base = NumericBases.DECIMAL_BASE;
            SignedAllowed = true;
            TextAlign = HorizontalAlignment.Right;
            Text = DefaultText;
        }

        /// <summary>
        /// Convert throws on text not valid in the base or too large for the type; the Value
        /// getters catch this.
        /// </summary>
        private uint ConvertTextToValue(string Text)
        {
            int BaseVal;
            if (Base == NumericBases.HEXADECIMAL_BASE)
            {
                BaseVal = 16;
            }
            else
            {
                BaseVal = 10;
            }
            return Convert.ToUInt32(Text, BaseVal);
        }

        private UInt64 ConvertTextToValue64(string Text)
        {
            int BaseVal;
            if (Base == NumericBases.HEXADECIMAL_BASE)
            {
                BaseVal = 16;
            }
            else
            {
                BaseVal = 10;
            }
            return Convert.ToUInt64(Text, BaseVal);
        }
        /// <summary>
        /// "X" gives uppercase hex without padding and "D" plain decimal, so 255 shows as "FF" or
        /// "255".
        /// </summary>
        private string ConvertValueToString(uint Value)
        {
            string FormatString;
            if (Base == NumericBases.HEXADECIMAL_BASE)
            {
                FormatString = "{0:X}";
            }
            else
            {
                FormatString = "{0:D}";
            }
            return string.Format(FormatString, Value);
        }

        private string ConvertValue64ToString(UInt64 Value)
        {
            string FormatString;
            if (Base == NumericBases.HEXADECIMAL_BASE)
            {
                FormatString = "{0:X}";
            }
            else
            {
                FormatString = "{0:D}";
            }
            return string.Format(FormatString, Value);
        }

        [DefaultValue(NumericBases.DECIMAL_BASE)]
        [Category("Behavior")]
        [Browsable(true)]
        public NumericBases NumericBase
        {
            get { return Base; }
            // A non-decimal base clears SignedAllowed and going back to decimal does not restore
            // it, so set AllowSignedNumber after NumericBase.
            set
            {
                if (Base != value)
                {
                    Base = value;
                }
                if (Base != NumericBases.DECIMAL_BASE)
                {
                    SignedAllowed = false;
                }
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        [Browsable(true)]
        public bool AllowSignedNumber
        {
            get { return SignedAllowed; }
            set
            {
                // Changes are ignored unless the base is decimal.
                if ((SignedAllowed != value) && (Base == NumericBases.DECIMAL_BASE))
                {
                    SignedAllowed = value;
                }
            }
        }

        [DefaultValue(0)]
        [Category("Appearance")]
        [Browsable(true)]
        public uint Value
        {
            // On a parse failure UInt32.MaxValue comes back, which reads the same as text holding
            // that maximum.
            get
            {
                try
                {
                    return ConvertTextToValue(Text);
                }
                catch (Exception)
                {
                    return UInt32.MaxValue;
                }
            }
            set
            {
                // Setting Text raises ValueChanged through OnTextChanged.
                Text = ConvertValueToString(value);
            }
        }

        [DefaultValue(0)]
        [Category("Appearance")]
        [Browsable(false)]
        public UInt64 Value64
        {
            get
            {
                try
                {
                    return ConvertTextToValue64(Text);
                }
                catch (Exception)
                {
                    // As with Value, UInt64.MaxValue stands for failed parsing.
                    return UInt64.MaxValue;
                }
            }
            set
            {
                Text = ConvertValue64ToString(value);
            }
        }

        [DefaultValue(0d)]
        [Category("Appearance")]
        [Browsable(false)]
        public double ValueDouble
        {
            get
            {
                try
                {
                    // Parsed with the current culture regardless of NumericBase; a failure returns
                    // double.MaxValue.
                    return Convert.ToDouble(Text);
                }
                catch (Exception)
                {
                    return double.MaxValue;
                }
            }
            set
            {
                // Formats with the current culture, matching what the getter parses.
                Text = value.ToString();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        /// <summary>
        /// Raised for every text change, whether typed, pasted or set through the value properties.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Keys are filtered by key code before any character is made; SuppressKeyPress stops the
        /// KeyPress, so rejected keys insert nothing. Ctrl+V passes, so pasted text is not checked
        /// here.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Shift is excluded because Shift with a digit types a symbol.
            bool IsNumber = ((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) ||
                             (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)) && (e.Modifiers != Keys.Shift);
            bool IsAllow = (e.KeyCode == Keys.A) && (e.Modifiers == Keys.Control);
            bool IsOther = (e.KeyCode == Keys.Z && e.Modifiers == Keys.Control || e.KeyCode == Keys.X && e.Modifiers == Keys.Control || e.KeyCode == Keys.C && e.Modifiers == Keys.Control || e.KeyCode == Keys.V && e.Modifiers == Keys.Control || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back);
            bool IsKeys = (e.KeyCode == Keys.Up || e.KeyCode == Keys.Right || e.KeyCode == Keys.Down || e.KeyCode == Keys.Left || e.KeyCode == Keys.Home || e.KeyCode == Keys.End);
            bool IsHex = (e.KeyCode == Keys.A || e.KeyCode == Keys.B || e.KeyCode == Keys.C || e.KeyCode == Keys.D || e.KeyCode == Keys.E || e.KeyCode == Keys.F);
            bool IsNeg = SignedAllowed && (e.KeyCode == Keys.OemMinus);
            bool IsDec = (e.KeyCode == Keys.OemPeriod);

            bool IsHexOk = (Base == NumericBases.HEXADECIMAL_BASE) && (IsHex) && (!IsNeg || !IsDec);

            if (IsNumber || IsOther || IsKeys || IsHexOk || IsNeg || IsDec)
            {
                // A period is eaten when the text already has one after its first character; a
                // minus is eaten when the text has one anywhere.
                if ((IsDec) && (Text.IndexOfAny(new Char[] { '.' }) > 0))
                {
                    // "Eat" the key:
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    return;
                }
                else if ((IsNeg) && (Text.IndexOfAny(new Char[] { '-' }) >= 0))
                {
                    // "Eat" the key:
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                    return;
                }
                // ValueChanged is raised from OnTextChanged, after the text has actually changed.
                base.OnKeyDown(e);
            }
            else
            {
                e.SuppressKeyPress = true;
                e.Handled = true;

                // In hex mode Ctrl+A matches IsHexOk and goes to the base class, so this
                // select-all runs only in other bases.
                if (IsAllow)
                {
                    SelectAll();
                }
            }
        }
    }

}
