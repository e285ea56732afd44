/*
 * Keeps instruments of this transducer kind in the shared instrument collection and gives typed
 * access to them. The copy constructor clones each element through the transducer copy
 * constructor, so the new collection holds its own objects. Add, Find and the indexer pass through
 * to the base and cast the results, and any exception becomes a message box.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Instruments
{
    public class CNegativeSensitivityTransducerCollection : CInstrumentCollection
    {
        public CNegativeSensitivityTransducerCollection()
        {
        }

        public CNegativeSensitivityTransducerCollection(CNegativeSensitivityTransducerCollection collection)
        {
            try
            {
                // Add resolves to the public typed overload because it is the more specific match.
                // If collection is null or a copy throws, the error is shown and the elements
                // copied so far stay.
                for(int index = 0; index < collection.Count; index++)
                    this.Add(new CNegativeSensitivityTransducer(collection[index]));
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void Add(CInstrument instrument)
        {
        }

        public void Add(CNegativeSensitivityTransducer xducr)
        {
            try
            {
                base.Add(xducr);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public new CNegativeSensitivityTransducer Find(string strName)
        {
            try
            {
                // A null from the base stays null through the cast. An element of another type
                // makes the cast throw, which is shown and answered with null.
                return ((CNegativeSensitivityTransducer)base.Find(strName));
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return null;
        }

        public new CNegativeSensitivityTransducer this[int index]
        {
            get
            {
                try
                {
                    // Any exception from the base indexer or the cast is shown, and null is
                    // returned instead.
                    return ((CNegativeSensitivityTransducer)base[index]);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }

                return null;
            }
        }
    }
}
