/*
 * Defines the crankshaft test object and a collection that holds only crankshafts, both thin
 * layers over CTestObject and CTestObjectCollection. The object sets its type tag and XML element
 * name, and nothing else. The collection narrows Add, Find, FindAlias and the indexer to
 * CCrankshaft by casting what the base returns. Every constructor and method catches its own
 * exceptions and shows them in a modal dialog with the message and stack trace. After that it
 * returns null or simply finishes, so callers see null instead of an exception.
 */
using System;
using System.Windows.Forms;
using QUATETRA.Common;

namespace QUATETRA.Engine
{
  /// <summary>
  /// Summary description for Crankshafts.
  /// </summary>
  public class CCrankshaft : CTestObject
  {
    public CCrankshaft()
    {
            try
            {
                // These run after the base constructor has finished, so they replace anything the
                // base assigned to Type or XmlName.
                Type = TestObjectTypes.Crankshaft;
                XmlName = "Crankshaft";
            }
            catch(Exception ex)
            {
                // Any exception is reported in a modal dialog and construction still completes,
                // keeping whatever was set before the failure.
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                    "\n" + ex.StackTrace, "Exception Caught.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
    }

    // copy constructor
    public CCrankshaft(CCrankshaft crankshaft) : base(crankshaft)
    {
            try
            {
                // The base copy constructor copies the shared state first. The type tag and
                // element name are then set here instead of being taken from the source.
                Type = TestObjectTypes.Crankshaft;
                XmlName = "Crankshaft";
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                    "\n" + ex.StackTrace, "Exception Caught.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
    }
  }

  /// <summary>
  /// Summary description for CCrankshaftCollection.
  /// </summary>
  public class CCrankshaftCollection : CTestObjectCollection
  {
    #region constructors/destructor
    public CCrankshaftCollection()
    {
    }

    /// <summary>
    /// Copies of each crankshaft are added here; the base copy constructor is not used, because it
    /// would add a plain CTestObject copy of every item as well.
    /// </summary>
    public CCrankshaftCollection(CCrankshaftCollection collection)
    {
            try
            {
                // make copies of all the objects in the collection passed
                for(int i=0; i<collection.Count; i++)
                {
                    // Each item is wrapped in a new CCrankshaft through the copy constructor, so
                    // the new collection holds separate objects and not references to the source's
                    // items. A null argument throws on Count, and the collection is left empty
                    // after the dialog.
                    Add(new CCrankshaft(collection[i]));
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                    "\n" + ex.StackTrace, "Exception Caught.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
    }
    #endregion

    #region methods
    // change this method to private since all cranks have the same probe types item 1 -> max
    private void Add(CTestObject testObject)
    {
        
    }

    // methods to add an item to the list, or to return an item from the list
    public void Add(CCrankshaft crankshaft)
    {
            try
            {
                // Only CCrankshaft instances reach the base list through this overload, which
                // keeps the casts in Find, FindAlias and the indexer valid.
                base.Add(crankshaft);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                    "\n" + ex.StackTrace, "Exception Caught.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
    }

    public CCrankshaft Find(string strName)
    {
            try
            {
                // A null result from the base passes through the cast as null. An item of another
                // type makes the cast throw, which ends in the dialog and the null return below.
                return (CCrankshaft)(base.Find(strName));
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                    "\n" + ex.StackTrace, "Exception Caught.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
    }

            public CCrankshaft FindAlias(string strAlias)
            {
                try
                {
                    // Follows the same casting rule as Find, but matches on the alias instead of
                    // the name.
                    return (CCrankshaft)(base.FindAlias(strAlias));
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                        "\n" + ex.StackTrace, "Exception Caught.",
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
    #endregion

    #region indexer
    /// <summary>
    /// Hides the base indexer with new, so code typed as CCrankshaftCollection gets CCrankshaft
    /// items. Code that holds a CTestObjectCollection reference still uses the base indexer.
    /// </summary>
    public new CCrankshaft this[int index]
    {
        get
        {
            try
            {
                return (CCrankshaft)(base[index]);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                    "\n" + ex.StackTrace, "Exception Caught.",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached only after an exception from the base indexer or the cast, so that failure
            // yields null here instead of propagating.
            return null;
        }
    }
    #endregion
  }
}
