/*
 * Stores relative pressure transducers in the shared instrument collection with typed access. The
 * copy constructor creates a new transducer for each element of the source, so edits to the copy
 * leave the original untouched. Add, Find and the indexer hand work to the base class, cast the
 * result to this kind, and report exceptions in a message box.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Instruments
{
    public class CRelativePressureTransducerCollection : CInstrumentCollection
    {
        public CRelativePressureTransducerCollection()
        {
        }

        public CRelativePressureTransducerCollection(CRelativePressureTransducerCollection collection)
        {
            try
            {
                // This call binds to the public typed Add, the closest overload for the argument.
                // If the source is null or an element copy throws, the message box appears and the
                // partial copy remains.
                for (int index = 0; index < collection.Count; index++)
                    this.Add(new CRelativePressureTransducer(collection[index]));
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void Add(CInstrument instrument)
        {
        }

        public void Add(CRelativePressureTransducer xducr)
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

        public new CRelativePressureTransducer Find(string strName)
        {
            try
            {
                // Null from the base lookup survives the cast. Any other instrument kind throws on
                // the cast, which is caught and answered with null.
                return ((CRelativePressureTransducer)base.Find(strName));
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return null;
        }

        public new CRelativePressureTransducer this[int index]
        {
            get
            {
                try
                {
                    // A failure in the base indexer or in the cast is reported, and null is
                    // returned.
                    return ((CRelativePressureTransducer)base[index]);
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
