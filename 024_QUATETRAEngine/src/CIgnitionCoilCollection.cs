/*
 * Typed collection of ignition coils on CTestObjectCollection, with a multifire flag and a
 * cylinders-per-coil count. Add, Find, FindAlias and the indexer hide the base members and cast to
 * CIgnitionCoil, so code gets coils directly. The copy constructor copies each coil through the
 * coil copy constructor. WriteData writes the base data and then the two collection attributes.
 * ReadData reads those attributes and builds one coil per child node, deriving each coil's alias
 * from its name.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    public class CIgnitionCoilCollection : CTestObjectCollection
    {
        bool m_bMultifire;
        /// <summary>
        /// This value is stored and persisted only; nothing here checks it against the number of
        /// coils. It defaults to 0.
        /// </summary>
        int m_iCylindersPerCoil;

        public CIgnitionCoilCollection()
        {
            try
            {
                Multifire = false;
                CylindersPerCoil = 0;
                XmlName = "IgnitionCoils";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Adds a new CIgnitionCoil for each source coil, so the two collections share no coil
        /// objects, and each copied coil starts with no associated cylinders.
        /// </summary>
        public CIgnitionCoilCollection(CIgnitionCoilCollection collection)
        {
            try
            {
                Multifire = collection.Multifire;
                CylindersPerCoil = collection.CylindersPerCoil;
                for (int i = 0; i < collection.Count; i++)
                    Add(new CIgnitionCoil(collection[i]));
                XmlName = "IgnitionCoils";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public bool Multifire
        {
            get { return m_bMultifire; }
            set { m_bMultifire = value; }
        }

        public int CylindersPerCoil
        {
            get { return m_iCylindersPerCoil; }
            set { m_iCylindersPerCoil = value; }
        }

        /// <summary>
        /// Inside this class, a call with a plain CTestObject binds to this empty method and adds
        /// nothing. Coils go through the typed overload below.
        /// </summary>
        new void Add(CTestObject testObject) { }
        public void Add(CIgnitionCoil coil)
        {
            try
            {
                // Failures are shown and swallowed, so the caller cannot tell whether the coil was
                // stored.
                base.Add(coil);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        new public CIgnitionCoil Find(string strName)
        {
            try
            {
                // If the base returns a non-coil, the cast throws, which is caught, and the caller
                // gets null.
                return (CIgnitionCoil)base.Find(strName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }

        new public CIgnitionCoil FindAlias(string strAlias)
        {
            try
            {
                // Same rule as Find: a failed cast or base exception comes back as null.
                return (CIgnitionCoil)base.FindAlias(strAlias);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return null;
        }

        new public CIgnitionCoil this[int index]
        {
            get 
            {
                try
                {
                    // Any exception from the base indexer or the cast is shown and becomes a null
                    // result instead of propagating.
                    return (CIgnitionCoil)base[index];
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                return null;
            }
        }

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            try
            {
                // If the base write fails, this returns false at once without the collection
                // attributes, whereas the coil's WriteData keeps writing.
                if (base.WriteData(doc, node) == false)
                    return false;

                // Write this node.
                AddAttribute(doc, node, "Multifire", this.Multifire);
                AddAttribute(doc, node, "CylindersPerCoil", this.CylindersPerCoil);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Westbrook Instruments Ltd.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            return false;
        }

        protected override bool ReadData(XmlNode node)
        {
            // Read this node.
            Multifire = GetAttribute(node, "Multifire", false);
            CylindersPerCoil = GetAttribute(node, "CylindersPerCoil", 0);

            // Each child node is offered to a fresh coil. When coil.Read returns false, that coil
            // is dropped and not added.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                CIgnitionCoil coil = new CIgnitionCoil();
                if (coil.Read(node.ChildNodes[i]))
                {
                    // Every "Coil_" in the name becomes "Ign", so Coil_2 gets alias Ign2. A name
                    // without "Coil_" becomes the alias unchanged.
                    coil.Alias = coil.Name.Replace("Coil_", "Ign");
                    Add(coil);
                }
            }
            // Returns true even when some children were skipped.
            return true;
        }
    }
}
