/*
 * Shows a scrolling log of text lines colored by severity and lets the user jump between error and
 * warning lines from a right-click menu. AddItem appends each line to the owner-drawn list box and
 * its brush to LineBrushes at the same index, and OutputListBox_DrawItem reads that brush back
 * when painting the line. The context menu is rebuilt on every opening, and its item captions are
 * matched by text in the click handler. Navigation starts from the current selection and walks
 * LineBrushes, comparing each stored brush with the brush for the requested level.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ProductionTestControlsLib
{
    public partial class OutputListBoxControl : UserControl
    {
        /// <summary>
        /// Holds one Brush per list item, kept index-aligned with OutputListBox.Items by adding,
        /// removing and clearing both together; the search and the drawing rely on this alignment.
        /// </summary>
        ArrayList LineBrushes;
        /// <summary>
        /// Upper bound on retained lines; once reached, each new line evicts the oldest one.
        /// </summary>
        private const int MAX_ITEMS = 2000;

        private enum eSEACH_DIRECTION
        { 
            FOWARD,
            BACKWARD
        
        }

        public OutputListBoxControl()
        {
            InitializeComponent();
            LineBrushes = new ArrayList();
        }

        /// <summary>
        /// Callable from any thread: off the UI thread it re-enters itself through Invoke, so the
        /// list changes only on the UI thread.
        /// </summary>
        public void AddItem(string strItem, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            if (this.OutputListBox.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => this.AddItem(strItem, Level)));
            }
            else
            {
                // With 2000 lines already present, 2000 + 1 > 2000, so index 0 is dropped from
                // both lists before the add and the count stays at 2000.
                if (OutputListBox.Items.Count + 1 > MAX_ITEMS)
                {
                    OutputListBox.Items.RemoveAt(0);
                    LineBrushes.RemoveAt(0);
                }

                // The item is added before its brush, so a repaint in between finds no brush for
                // the new index and the draw handler falls back to black.
                OutputListBox.Items.Add(strItem);
                LineBrushes.Add(GetHighlightBrush(Level));

                // Selecting the newest line scrolls it into view and makes it the starting point
                // for the next search.
                OutputListBox.SetSelected(OutputListBox.Items.Count - 1, true);
            }
        }

        /// <summary>
        /// Called for each visible line because the designer sets the list box to owner draw.
        /// </summary>
        private void OutputListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            
            // A negative index means there is no item to paint, such as when the list is empty;
            // only the background and focus rectangle are drawn then.
            if (e.Index >= 0)
            {
                Brush b = Brushes.Black;
                
                //Check if line has been added to the brush list yet
                if (e.Index < LineBrushes.Count)
                {
                    b = (Brush)LineBrushes[e.Index];
                }

                e.Graphics.DrawString(((ListBox)sender).Items[e.Index].ToString(), e.Font, b, e.Bounds, StringFormat.GenericDefault);
            }

            e.DrawFocusRectangle();
        }

        private void OutputListBoxContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Items are rebuilt each time, so an empty log shows no entries.
            OutputListBoxContextMenuStrip.Items.Clear();
            
            if (OutputListBox.Items.Count > 0)
            {

                // These captions must stay identical to the strings compared in
                // OutputListBoxContextMenuStrip_ItemClicked.
                OutputListBoxContextMenuStrip.Items.Add("Clear All", OutputBoxImageList.Images["cross"]);
                OutputListBoxContextMenuStrip.Items.Add("-");
                OutputListBoxContextMenuStrip.Items.Add("Goto Next Error", OutputBoxImageList.Images["arrow down"]);
                OutputListBoxContextMenuStrip.Items.Add("Goto Previous Error", OutputBoxImageList.Images["arrow up"]);
                OutputListBoxContextMenuStrip.Items.Add("-");
                OutputListBoxContextMenuStrip.Items.Add("Goto Next Warning", OutputBoxImageList.Images["arrow down"]);
                OutputListBoxContextMenuStrip.Items.Add("Goto Previous Warning", OutputBoxImageList.Images["arrow up"]);
            }
        }

        private void OutputListBoxContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text.Equals("Clear All"))
            {
                // Both lists are cleared together to keep the brush indexes aligned with the
                // items.
                OutputListBox.Items.Clear();
                LineBrushes.Clear();
            }
            else if (e.ClickedItem.Text.Equals("Goto Next Error"))
            {
                int iFoundIndex = FindNextInOutputListBox(e_OUTPUT_HIGHLIGHT_LEVEL.ERROR, eSEACH_DIRECTION.FOWARD);

                // A result of -1 means no matching line exists, and the selection is left
                // unchanged.
                if (iFoundIndex >= 0)
                {
                    OutputListBox.SetSelected(iFoundIndex, true);
                }
            }
            else if (e.ClickedItem.Text.Equals("Goto Previous Error"))
            {
                int iFoundIndex = FindNextInOutputListBox(e_OUTPUT_HIGHLIGHT_LEVEL.ERROR, eSEACH_DIRECTION.BACKWARD);

                if (iFoundIndex >= 0)
                {
                    OutputListBox.SetSelected(iFoundIndex, true);
                }
            }
            else if (e.ClickedItem.Text.Equals("Goto Next Warning"))
            {
                int iFoundIndex = FindNextInOutputListBox(e_OUTPUT_HIGHLIGHT_LEVEL.WARNING, eSEACH_DIRECTION.FOWARD);

                if (iFoundIndex >= 0)
                {
                    OutputListBox.SetSelected(iFoundIndex, true);
                }
            }
            else if (e.ClickedItem.Text.Equals("Goto Previous Warning"))
            {
                int iFoundIndex = FindNextInOutputListBox(e_OUTPUT_HIGHLIGHT_LEVEL.WARNING, eSEACH_DIRECTION.BACKWARD);

                if (iFoundIndex >= 0)
                {
                    OutputListBox.SetSelected(iFoundIndex, true);
                }
            }
        }

        /// <summary>
        /// Maps WARNING to blue, ERROR to red and any other level to black.
        /// </summary>
        private Brush GetHighlightBrush(e_OUTPUT_HIGHLIGHT_LEVEL Level)
        {
            Brush bPerLinebrush;

            //Determine Brush
            if (Level == e_OUTPUT_HIGHLIGHT_LEVEL.WARNING)
            {
                bPerLinebrush = Brushes.Blue;
            }
            else if (Level == e_OUTPUT_HIGHLIGHT_LEVEL.ERROR)
            {
                bPerLinebrush = Brushes.Red;
            }
            else
            {
                bPerLinebrush = Brushes.Black;
            }

            return bPerLinebrush;
        }

        /// <summary>
        /// Uses the same mapping as GetHighlightBrush and compares by reference, so a match depends
        /// on the Brushes properties returning the same instance that was stored in LineBrushes.
        /// </summary>
        private Boolean DoesBrushMatchLevel(Brush bMatch, e_OUTPUT_HIGHLIGHT_LEVEL Level)
        { 
            Brush bPerLinebrush;

            //Determine Brush
            if (Level == e_OUTPUT_HIGHLIGHT_LEVEL.WARNING)
            {
                bPerLinebrush = Brushes.Blue;
            }
            else if (Level == e_OUTPUT_HIGHLIGHT_LEVEL.ERROR)
            {
                bPerLinebrush = Brushes.Red;
            }
            else
            {
                bPerLinebrush = Brushes.Black;
            }

            if (bMatch != bPerLinebrush)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private int FindNextInOutputListBox(e_OUTPUT_HIGHLIGHT_LEVEL Level, eSEACH_DIRECTION Direction)
        {
            int iStartIndex = OutputListBox.SelectedIndex;
            int iCurrentIndex = iStartIndex;

                if (Direction == eSEACH_DIRECTION.FOWARD)
                {
                    do
                    {
                        iCurrentIndex++;

                        //Check past the end
                        if (iCurrentIndex >= LineBrushes.Count)
                        {
                            // Wraps past the last line back to the first.
                            iCurrentIndex = 0;
                        }

                        if (DoesBrushMatchLevel((Brush)LineBrushes[iCurrentIndex], Level))
                        {
                            return iCurrentIndex;
                        }

                    } while (iStartIndex != iCurrentIndex);
                }
                else //Search backward
                {
                    do 
                    {
                        iCurrentIndex--;

                        //Check past the beginning
                        if (iCurrentIndex < 0)
                        {
                            // Wraps before the first line to the last; a starting SelectedIndex of
                            // -1 also lands here.
                            iCurrentIndex = LineBrushes.Count - 1;
                        }

                        if (DoesBrushMatchLevel((Brush)LineBrushes[iCurrentIndex], Level))
                        {
                            return iCurrentIndex;
                        }

                    } while (iStartIndex != iCurrentIndex);
                }

            // Reached after a full loop with no match.
            return -1;
        }
    }
}
