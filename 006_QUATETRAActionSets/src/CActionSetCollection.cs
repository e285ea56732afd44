/*
 * Holds the list of action sets and stores them in a single XML file, QUATETRA.ActionSets.xml, in
 * the folder given by CPPPSystem32Path. When reading, each ActionSet child is given this
 * collection's ActionReferences before it reads itself, so ActionReferences must be set before
 * Load for any actions to be created. The typed Add, Find and indexer wrap the base collection,
 * show exceptions in a message box and do not rethrow them. GenerateReport prints one shared
 * header and then each set's report without its own header.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Text;

using QUATETRA.Common;
using QUATETRA.FileIO;
using QUATETRA.Configuration;

namespace QUATETRA.ActionSets
{
    public class CActionSetCollection : CDefinitionCollection
    {
        /// <summary>
        /// Every set created in ReadData is handed this same object; each set does not get its own
        /// copy.
        /// </summary>
        private CActionReferenceCollection m_actionReferences;

        private static int MAX_REPORT_WIDTH = 80;
        public static String REPORT_TITLE = "ActionSets Report";

        public CActionSetCollection()
        {
            try { XmlName = "ActionSets"; }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sets are copied using the given references, but ActionReferences on the new collection
        /// stays unset.
        /// </summary>
        public CActionSetCollection(CActionSetCollection collection, CActionReferenceCollection references)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                Add(new CActionSet(collection[i], references));
            }
            XmlName = "ActionSets";
        }

        public CActionReferenceCollection ActionReferences
        {
            get { return m_actionReferences; }
            set { m_actionReferences = value; }
        }

        public void Add(CActionSet actionSet)
        {
            try { base.Add(actionSet); }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public new CActionSet Find(String strName)
        {
            // An exception, such as an item that is not a CActionSet, is shown in a message box
            // and results in null.
            try { return (CActionSet)base.Find(strName); }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        public new CActionSet this[int index]
        {
            get
            {
                // Any exception from the base indexer or the cast is shown and yields null instead
                // of propagating.
                try { return (CActionSet)base[index]; }
                catch (Exception ex)
                {
                    MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
        }

        public override bool Load(String strFileName)
        {
            try
            {
                FileInfo info = new FileInfo(strFileName);
                // A missing file counts as success and leaves the collection unchanged.
                if (!(info.Exists))
                { // If the file doesn't exist.. return a default value.
                    return true;
                }
                return base.Load(strFileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        public bool Load()
        {
            try
            {
                CPPPSystem32Path system32Path = new CPPPSystem32Path();
                // The file name is appended with no separator added, so Path must supply its own
                // trailing one for the file to land inside that folder.
                return (Load(system32Path.Path + "QUATETRA.ActionSets.xml"));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        public bool Save()
        {
            try
            {
                CPPPSystem32Path system32Path = new CPPPSystem32Path();
                // Save uses the same path as Load, so a Save followed by a Load reads back the
                // same file.
                return (Save(system32Path.Path + "QUATETRA.ActionSets.xml"));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false; 
        }

        protected override bool ReadData(XmlNode node)
        {
            // No Clear call is made here, and there is no try block, so exceptions reach the
            // caller. Other children are ignored, sets that fail to read are left out, and the
            // result is true.
            for (int iChild = 0; iChild < node.ChildNodes.Count; iChild++)
            {
                if (node.ChildNodes[iChild].Name == "ActionSet")
                {
                    CActionSet actionSet = new CActionSet();
                    // This must be assigned before Read, because the set's ReadData uses it to
                    // create each action.
                    actionSet.ActionReferences = ActionReferences;
                    if (actionSet.Read(node.ChildNodes[iChild])) { Add(actionSet); }
                }
            }

            return true;
        }

        public static String GenerateReport(CActionSetCollection actionSets)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                sb.Append(String.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=')));
                // Centring uses the same formula as CActionSet; the 17-character title is padded
                // to width 48, giving 31 leading spaces.
                sb.Append(String.Format("{0}\n", REPORT_TITLE.PadLeft((MAX_REPORT_WIDTH / 2) + (REPORT_TITLE.Length / 2), ' ')));
                sb.Append(String.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=')));
                sb.Append("\n");

                for (int iActionSet = 0; iActionSet < actionSets.Count; iActionSet++)
                {
                    sb.Append(CActionSet.GenerateReport(actionSets[iActionSet], false));
                    // Two extra line breaks separate consecutive sets, and none follow the last
                    // one.
                    if (iActionSet < (actionSets.Count - 1)) { sb.Append("\n\n"); }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
                // Text built before an exception is still returned.
                return sb.ToString();
        }
    }
}
