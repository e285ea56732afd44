/*
 * Typed collection of injectors on CTestObjectCollection. Add, Find, FindAlias and the indexer
 * hide the base members and cast to CInjector. The copy constructor copies each injector through
 * the injector copy constructor, and ReadData builds one injector per child node. Writing the
 * collection element uses the inherited base WriteData unchanged.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    public class CInjectorCollection : CTestObjectCollection
    {
        public CInjectorCollection()
        {
            try
            {
                XmlName = "Injectors";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Each source injector is copied through the CInjector copy constructor, so the
        /// collections share no injector objects, and each copy starts without cylinder or needle
        /// links.
        /// </summary>
        public CInjectorCollection(CInjectorCollection collection)
        {
            try
            {
                for (int i = 0; i < collection.Count; i++)
                    Add(new CInjector(collection[i]));
                XmlName = "Injectors";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Inside this class, a call with a plain CTestObject binds to this empty method and stores
        /// nothing.
        /// </summary>
        new void Add(CTestObject testObject) { }
        public void Add(CInjector injector)
        {
            try
            {
                // Failures are shown and swallowed, so the caller cannot tell whether the injector
                // was stored.
                base.Add(injector);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        new public CInjector Find(string strName)
        {
            try
            {
                // A non-injector result makes the cast throw, which is caught, and null is
                // returned.
                return (CInjector)base.Find(strName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }

        new public CInjector FindAlias(string strAlias)
        {
            try
            {
                // Same rule as Find: a base exception or failed cast comes back as null.
                return (CInjector)base.FindAlias(strAlias);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }

        new public CInjector this[int index]
        {
            get 
            {
                try
                {
                    // Any exception from the base indexer or the cast is shown and becomes a null
                    // result.
                    return (CInjector)base[index];
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                return null;
            }
        }

        protected override bool ReadData(XmlNode node)
        {
            // Unlike the coil collection, this reads no collection attributes and sets no alias;
            // each child injector is added with the name it read.
            try
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    CInjector injector = new CInjector();
                    // A child whose Read returns false is discarded.
                    if (injector.Read(node.ChildNodes[i]))
                        Add(injector);
                }

                // True even when children were skipped; false only when an exception reaches the
                // catch.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return false;
        }
    }
}
