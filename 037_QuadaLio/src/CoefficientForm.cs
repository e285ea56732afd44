/*
 * Shows a snapshot of calibration values in a grid: analog slope and offset coefficients or
 * digital timing and level compensation values, chosen by grid type when the form loads. Each
 * constructor stores only the interface it is given, so the grid type passed in must match it;
 * Load calls through whichever interface the type selects. Load also records a timestamp that
 * feeds the window title, the default save file name and the printed grid header. Toolstrip
 * buttons save the grid as CSV, print a screen capture of the form, or preview and print the grid.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace QuadaLio
{
    public partial class CoefficientForm : Form
    {
        //=================
        // Private Members
        //=================
        private ICalibration MyCalInterface;
        private IDigitalCalibration MyDigCalInterface;
        private string BaseDirectory;
        private DateTime TimeStamp;
        private uint BoardNum;
        private ProductionTestControlsLib.eGridType MyGridType;

        //=================
        // Public Interface
        //=================

        //
        // Constructor Requires the "Analog" calibrator interface as well as configuration settings
        //
        public CoefficientForm(ICalibration CalInterface, ConfigurationSettings ConfigSettings, ProductionTestControlsLib.eGridType GridType, uint board = 0)
        {
            MyCalInterface = CalInterface;
            // Turns a one-based board number into a zero-based index, with 0 also mapping to index
            // 0; for example board 3 gives 2.
            BoardNum = (board > 0) ? (board - 1) : 0;
            BaseDirectory = ConfigSettings.LogFileDirectory;
            
            InitializeComponent();
            TheCoeffGrid.InitializeCoefficientGrid(GridType);
            MyGridType = GridType;
        }

        //
        // Constructor Requires the "Digital" calibration interface as well as configuration settings
        //
        public CoefficientForm(IDigitalCalibration CalInterface, ConfigurationSettings ConfigSettings, ProductionTestControlsLib.eGridType GridType, uint board = 0)
        {
            MyDigCalInterface = CalInterface;
            // Subtracts one to get a zero-based board index, so board 3 gives 2.
            BoardNum = (board - 1);
            BaseDirectory = ConfigSettings.LogFileDirectory;

            InitializeComponent();
            TheCoeffGrid.InitializeCoefficientGrid(GridType);
            MyGridType = GridType;
        }

        //==================
        // Private Methods
        //==================
        private void InitializeCoefficients(out float[] SlopeCoeffs, out float[] OffsetCoeffs)
        {
            SlopeCoeffs = new float[5];
            OffsetCoeffs = new float[5];
            
            for (int channel=0; channel < 5; channel++)
            {
                SlopeCoeffs[channel] = 1.0F;
                OffsetCoeffs[channel] = 0.0F;
            }
        }

        private void LoadAnalogCoeff()
        {
            int AOChannel;
            float[] ActiveSlopeCoeffs, ActiveOffsetCoeffs;

            // Get Current Coefficients
            for (AOChannel = 0; AOChannel < 12; AOChannel++)
            {
                // Reads channels 0 to 11 one by one; a channel whose read fails is skipped and its
                // current-coefficient row keeps whatever the grid already held.
                if (MyCalInterface.GetActiveCalibrationCoefficients(BoardNum, AOChannel, out ActiveSlopeCoeffs, out ActiveOffsetCoeffs))
                    TheCoeffGrid.SetCurrentCoefficients(AOChannel, ActiveSlopeCoeffs, ActiveOffsetCoeffs);
            }

            // Get Factory Default Coefficients
            if (MyCalInterface.GetTheoreticalCalibrationCoefficients(out ActiveSlopeCoeffs, out ActiveOffsetCoeffs))
            {
                // The theoretical coefficients are fetched once and the same arrays are written to
                // all 12 channels, only if that single fetch succeeded.
                for (AOChannel = 0; AOChannel < 12; AOChannel++)
                {
                    TheCoeffGrid.SetTheoreticalCoefficients(AOChannel, ActiveSlopeCoeffs, ActiveOffsetCoeffs);
                }
            }
        }

        private void LoadDigitalComp()
        {
            int DIOPort;
            // These 32-entry buffers are reused for every port and passed by ref, so each
            // successful read overwrites the previous port's values before they go to the grid.
            int[] DIOTimingComp = new int[32];
            int[] DIOLevelComp  = new int[32];

            // The port count is half the grid's MAX_CHANNELS.
            for (DIOPort = 0; DIOPort < (TheCoeffGrid.MAX_CHANNELS / 2); DIOPort++)
            {
                if (MyDigCalInterface.ReadDigCalCompValues(DIOPort, ref DIOTimingComp, ref DIOLevelComp)) 
                {
                    TheCoeffGrid.SetCurrentCoefficients(DIOPort, DIOTimingComp, DIOLevelComp);
                }
            }
        }

        //
        // Window Messages
        //        
        private void CoefficientForm_Load(object sender, EventArgs e)
        {
            ProductionTestControlsLib.eGridType type = MyGridType;
            if ((type == ProductionTestControlsLib.eGridType.PHOENIX_DICAL) || (type == ProductionTestControlsLib.eGridType.FALCON_DICAL))
                LoadDigitalComp();
            else
                LoadAnalogCoeff();

            // The timestamp is taken after the values are loaded and stays fixed for the form's
            // lifetime, so later saves and prints carry the load time.
            TimeStamp = DateTime.Now;
            this.Text = string.Format("Coefficient Snapshot {0} {1}", TimeStamp.ToLongDateString(), TimeStamp.ToLongTimeString());
        }

        //
        // Toolstrip Window Buttons
        //
        private void SaveButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog SaveDialog = new SaveFileDialog();
            SaveDialog.CheckPathExists = true;

            SaveDialog.InitialDirectory = BaseDirectory;

            // Builds a default name from the load timestamp as month.day.year_hour.minute.second,
            // with no zero padding; DefaultExt supplies the .csv extension.
            SaveDialog.FileName = string.Format("Coefficient Snapshot {0}.{1}.{2}_{3}.{4}.{5}",
               TimeStamp.Month, TimeStamp.Day, TimeStamp.Year,
               TimeStamp.Hour, TimeStamp.Minute, TimeStamp.Second);

            SaveDialog.DefaultExt = "csv";
            SaveDialog.Filter = "CSV files (*.csv)|*.csv";

            if (DialogResult.OK == SaveDialog.ShowDialog())
            {
                StreamWriter SaveFile = new StreamWriter(SaveDialog.FileName);
                if (SaveFile != null)
                {
                    // The grid writes its own CSV content; the writer is closed right after so the
                    // file is flushed before the success message appears.
                    TheCoeffGrid.PrintGridToFile(SaveFile);
                    SaveFile.Close();
                    MessageBox.Show(string.Format("File {0} successfully saved", SaveDialog.FileName), "Save Coefficients To File");
                }
                else
                {
                    MessageBox.Show(string.Format("There was an error opening file {0}", SaveDialog.FileName), "Save Coefficients To File");
                }
            }
        }

        //
        // Print the window
        //
        private void PrintButton_Click(object sender, EventArgs e)
        {
            PrintDialog PrintDialog = new PrintDialog();

            PrintDialog.AllowSomePages = true;
            PrintDialog.ShowHelp = true;
            PrintDialog.Document = ThePrintScreenDocument;

            if (PrintDialog.ShowDialog() == DialogResult.OK)
            {
                ThePrintScreenDocument.Print();
            }
        }

        //
        // Callback for the PrintDocument object requesting a print of the window
        //
        private void ThePrintDocument_OnPrintScreen(object sender, System.Drawing.Printing.PrintPageEventArgs args)
        {
            // Captures the whole form, borders and title bar included, by copying screen pixels at
            // the form's location, so any window covering it at print time also appears on the
            // page.
            Bitmap PrintScreenBitmap = new Bitmap(this.Size.Width, this.Size.Height, this.CreateGraphics());
            Graphics MyGraphics = Graphics.FromImage(PrintScreenBitmap);
            MyGraphics.CopyFromScreen(this.Location.X, this.Location.Y, 0, 0, this.Size);

            args.Graphics.DrawImage(PrintScreenBitmap, 0, 0);
        }

        private void PrintGridButton_Click(object sender, EventArgs e)
        {
            // The preview dialog is bound to the grid print document in the designer, so
            // previewing and printing from it both run the PrintPage handler below.
            ThePrintDataGridPreviewDialog.ShowDialog();
        }

        private void ThePrintDataGridDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Passes the window title, which holds the load timestamp, for the grid's page header.
            TheCoeffGrid.PrintCoefficentGrid(this.Text, e);
        }
    }
}
