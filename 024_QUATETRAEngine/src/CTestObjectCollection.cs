/*
 * Keeps an ordered list of test objects on top of the shared aliased-object collection, with typed
 * wrappers for Add, Find, FindAlias and the indexer that cast the base results to CTestObject. The
 * copy constructor deep-copies each element, and ReadData rebuilds the list from one XML child per
 * item. Dispose disposes each item before clearing the list. As in the item class, each member
 * catches its own exceptions, shows them in a message box and returns null or false instead of
 * throwing.
 */
using System;
using System.Windows.Forms;

namespace QUATETRA.Engine
{
    public class CTestObjectCollection : QUATETRA.Common.CAliasedObjectCollection, IDisposable
    {
		public CTestObjectCollection()
		{
		}

        public CTestObjectCollection(CTestObjectCollection collection)
        {
            try
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    // Each element is copied through the CTestObject copy constructor, so the two
                    // collections hold separate objects with separate settings.
                    Add(new CTestObject(collection[i]));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        ~CTestObjectCollection()
        {
            try
            {
                //object destructors are not guaranteed to be run if were shutting down.
                Dispose(false);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// An explicit Dispose first disposes every item, then clears the list and lets the base
        /// collection clean up; from the finalizer the items are only removed, not disposed. The
        /// private m_bDisposed flag at the end of the class stops a second call from repeating
        /// this.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            try
            {
                if (!m_bDisposed)
                {
                    if (bDisposing)
                    {
                        for (int i = 0; i < Count; i++)
                        {
							this[i].Dispose();
                        }
                    }
                    Clear();

                    base.Dispose(bDisposing);
                    m_bDisposed = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// This private overload accepts any aliased object and does nothing. A call inside this
		/// class whose argument is typed as the base item type binds here, while CTestObject
		/// arguments bind to the public overload below.
		/// </summary>
		private void Add(QUATETRA.Common.CAliasedObject aliasedObject)
		{ 
			; //do nothing, suppress bad cast compiler error
		}

		public void Add(CTestObject testObject)
        {
            try
            {
                base.Add(testObject);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public CTestObject Find(String strName)
        {
            try
            {
                // A null match stays null through the cast; an item of another type makes the cast
                // throw, which shows the message box and returns null.
                return (CTestObject)base.Find(strName);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }


        public CTestObject FindAlias(String strAlias)
		{
			try
			{
				return (CTestObject)base.FindAlias(strAlias);
			}
			catch(Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return null;
		}

        public CTestObject this[int index]
        {
            get
            {
                // If the base indexer throws, the getter shows the message box and returns null
                // instead of rethrowing.
                try
                {
                    return (CTestObject)base[index];
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
            set
            {
                try
                {
                    // The setter silently ignores indexes outside 0 to Count-1 and writes straight
                    // into Objects without going through Add. Example: with 3 items, setting index
                    // 3 leaves the collection unchanged.
                    if (index >= 0 && index < base.Count)
                    {
                        Objects[index] = value;
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Replaces the whole contents: the list is cleared, then one CTestObject is built per
        /// child node and kept only when its Read returns true. The method returns true even if
        /// every child was rejected, so an empty result does not count as a failure here.
        /// </summary>
        protected override bool ReadData(System.Xml.XmlNode node)
        {
            try
            {
                Clear();
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    CTestObject testObject = new CTestObject();
                    if (testObject.Read(node.ChildNodes[i])) Add(testObject);
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

		/// <summary>
		/// Separate from the item class's flag; only this class's Dispose override reads and sets
		/// it.
		/// </summary>
		private bool m_bDisposed;
    }
}
