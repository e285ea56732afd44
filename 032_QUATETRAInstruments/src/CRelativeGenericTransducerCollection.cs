/*
 * Collects relative generic transducers on top of the shared instrument collection and exposes
 * them with their concrete type. Copying a collection builds a new transducer from each source
 * element instead of sharing them. The typed Add, Find and indexer delegate to the base and cast
 * what comes back, and they turn any exception into a message box.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;

namespace QUATETRA.Instruments
{
    public class CRelativeGenericTransducerCollection : CInstrumentCollection
    {
        public CRelativeGenericTransducerCollection()
        {
        }

        public CRelativeGenericTransducerCollection(CRelativeGenericTransducerCollection collection)
        {
            try
            {
                // The typed public Add is chosen because it matches the argument more closely. A
                // null source or a failing copy shows the error and keeps whatever was already
                // added.
                for (int index = 0; index < collection.Count; index++)
                    this.Add(new CRelativeGenericTransducer(collection[index]));
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void Add(CInstrument instrument)
        {
        }

        public void Add(CRelativeGenericTransducer xducr)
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

        public new CRelativeGenericTransducer Find(string strName)
        {
            try
            {
                // A null result passes through the cast unchanged. A stored instrument of another
                // kind makes the cast throw, and the method then returns null after the message
                // box.
                return ((CRelativeGenericTransducer)base.Find(strName));
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Corp.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return null;
        }

        public new CRelativeGenericTransducer this[int index]
        {
            get
            {
                try
                {
                    // Whether the base indexer or the cast throws, the caller sees null after the
                    // message box.
                    return ((CRelativeGenericTransducer)base[index]);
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
