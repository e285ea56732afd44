/*
 * Represents a named, ordered list of actions that can be run, written to and read from XML, and
 * printed as a text report. On reading, the Name attribute of each Action child node is looked up
 * in ActionReferences. That collection creates the concrete action, which then reads its own
 * settings from the node, so ActionReferences must be assigned before reading. Process passes the
 * same inputs to each action in turn and adds up the warnings they return. GenerateReport lays out
 * the set's name, description and each action's properties as fixed-width text.
 */
using System;
using System.Text;
using System.Xml;
using System.Windows;
using System.Windows.Forms;
using System.IO;

using QUATETRA.Common;
using QUATETRA.Units;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.FileIO;
using QUATETRA.Configuration;

namespace QUATETRA.ActionSets
{
    public class CActionSet : CDefinition
    {
        private CActionCollection m_actions;
        /// <summary>
        /// Neither constructor sets this; the owner assigns it, and ReadData needs it to turn
        /// action names into instances.
        /// </summary>
        private CActionReferenceCollection m_actionReferences;

        private static int MAX_REPORT_WIDTH = 80;
        public static String REPORT_TITLE = "ActionSet Report";
        /// <summary>
        /// Shows one progress message at an indent level; Process uses its own level for the set's
        /// line and one level deeper for each action.
        /// </summary>
        public delegate void MessageDisplayer2(String strMessage, int iIndentLevel);

        public CActionSet()
        {
            try
            {
                Actions = new CActionCollection();
                XmlName = "ActionSet";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Actions are copied by CActionCollection using the given references, while the
        /// ActionReferences property is left unset on the copy.
        /// </summary>
        public CActionSet(CActionSet actionSet, CActionReferenceCollection references)
            : base(actionSet)
        {
            try
            {
                Actions = new CActionCollection(actionSet.Actions, references);
                XmlName = "ActionSet";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public CActionReferenceCollection ActionReferences
        {
            get { return m_actionReferences; }
            set { m_actionReferences = value; }
        }

        public CActionCollection Actions
        {
            get { return m_actions; }
            set { m_actions = value; }
        }

        /// <summary>
        /// The result is the sum of the warnings each action returns; for example, three actions
        /// returning 0, 2 and 1 give 3. An exception reaching this method stops the remaining
        /// actions, is reported one level deeper, and adds one warning.
        /// </summary>
        public int Process(String strSource, String strConfiguration, String strCalculationSet, CFilterCollection calculationSets,
			String strDestination, CCalculations calculations, CUnits units, CActionSet.MessageDisplayer2 display, int iIndentLevel)
        {
            int iWarnings = 0;

            try
            {
                display("Processing ActionSet: " + Name, iIndentLevel);

				for (int iAction = 0; iAction < Actions.Count; iAction++)
                {
					// The set's delegate is wrapped in CAction's delegate type so actions report
					// through the same displayer, indented one level below the set.
					iWarnings += Actions[iAction].Process(strSource, strConfiguration, strCalculationSet, calculationSets, strDestination,
						calculations, units, new CAction.MessageDisplayer2(display), iIndentLevel + 1);
                }
            }
            catch (Exception ex)
            {
                display("ERROR: Exception caught!\n\nPlease copy this information and " +
                    "report this incident to Example Systems, Inc.\n\n" +
                    ex.Message + "\n" + ex.StackTrace + "\n", iIndentLevel + 1);
				iWarnings++;
            }
            return iWarnings;
        }

        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool bResult = true;

            try
            {
                if (!(base.WriteData(doc, node))) { bResult = false; }
                // Actions are written under the same node after the base data; a false return from
                // either step makes the result false without skipping the other.
                if (!(Actions.Write(doc, node))) { bResult = false; }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bResult = false;
            }
            return bResult;
        }

        public override bool Load(String strFileName)
        {
            try
            {
                FileInfo info = new FileInfo(strFileName);
                // A missing file counts as success and leaves the set unchanged, so having no
                // saved file yet is not reported as an error.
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
            // Reached only after an exception has been shown.
            return false;
        }

        protected override bool ReadData(XmlNode node)
        {
            bool bResult = true;
            try
            {
                if (!(base.ReadData(node))) { bResult = false; }

                for (int iChild = 0; iChild < node.ChildNodes.Count; iChild++)
                {
                    // Only children named Action are used; one with an empty Name, a name not
                    // found in ActionReferences, or a failed read is skipped without making the
                    // result false.
                    if (node.ChildNodes[iChild].Name == "Action")
                    {
                        String strName = GetAttribute(node.ChildNodes[iChild], "Name", "");
                        if (strName != "")
                        {
                            CAction action = ActionReferences.CreateAction(strName);
                            if (action != null)
                            {
                                if (action.Read(node.ChildNodes[iChild])) { Actions.Add(action); }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bResult = false;
            }
            return bResult;
        }

        public static String GenerateReport(CActionSet actionSet, bool bCreateHeader)
        {
            StringBuilder sb = new StringBuilder();

            try
            {
                if (bCreateHeader == true)
                {
                    sb.Append(String.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=')));
                    // Right-aligning the title in a width of 40 plus half its length centres it on
                    // an 80-character line; the 16-character title gets width 48, so 32 spaces
                    // come before it.
                    sb.Append(String.Format("{0}\n", REPORT_TITLE.PadLeft((MAX_REPORT_WIDTH / 2) + (REPORT_TITLE.Length / 2), ' ')));
                    sb.Append(String.Format("{0}\n", "".PadLeft(MAX_REPORT_WIDTH, '=')));
                    sb.Append("\n");
                }

                sb.Append(String.Format("Name:        {0}\n", actionSet.Name));
                sb.Append(String.Format("Description: {0}\n", actionSet.Description));
                // The rule under the description is 60 dashes, shorter than the 80-character
                // header rules.
                sb.Append(("".PadLeft(60, '-')));
                sb.Append("\n");

                for (int iAction = 0; iAction < actionSet.Actions.Count; iAction++)
                {
                    CAction action = actionSet.Actions[iAction];
                    sb.Append(String.Format("    {0}\n", action.Name));
                    for (int iProperty = 0; iProperty < action.Properties.Count; iProperty++)
                    {
                        CActionProperty property = action.Properties[iProperty];
                        // Names are padded to 40 characters after an eight-space indent so the
                        // values line up in one column.
                        sb.Append(String.Format("        {0}", property.Name.PadRight(40, ' ')));
                        
                        switch (property.Type)
                        {
                            case ActionPropertyType.Form: break;
                            case ActionPropertyType.Bool:
                                // "1" or any casing of "true" prints Yes, as the actions read it;
                                // every other value, including an empty one, prints No.
                                sb.Append(String.Format("{0}\n", ((property.Value == "1" || property.Value.ToLower() == "true") ? "Yes" : "No")));
                                break;
                            default:
                                sb.Append(String.Format("{0}\n", property.Value));
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // If an exception interrupts the report, the text built so far is still returned after
            // the message box.
            return sb.ToString();
        }
    }
}
