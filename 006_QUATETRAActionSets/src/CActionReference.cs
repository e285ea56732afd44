/*
 * Holds a reference to one loadable action type: a name kept in the base object, the path of the
 * assembly that contains the type, and the full type name used to create it. Values come either
 * from the three-argument constructor during an assembly scan or from the Assembly and Type
 * attributes of an XML node, with empty strings as defaults.
 */
using System;
using System.Xml;
using System.Reflection;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.Units;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.FileIO;
using QUATETRA.Configuration;

namespace QUATETRA.ActionSets
{
    public class CActionReference : CObject
    {
        private String m_strAssembly;
        private String m_strType;

        public CActionReference()
        {
            Assembly = "";
            Type = "";
        }

        public CActionReference(CActionReference actionReference)
            : base(actionReference)
        {
            Assembly = actionReference.Assembly;
            Type = actionReference.Type;
        }

        /// <summary>
        /// The arguments are ordered name, type, assembly, which differs from the order of the
        /// properties below.
        /// </summary>
        public CActionReference(String strName, String strType, String strAssembly)
        {
            Name = strName;
            Type = strType;
            Assembly = strAssembly;
        }

        public String Assembly
        {
            get { return m_strAssembly; }
            set { m_strAssembly = value; }
        }

        public String Type
        {
            get { return m_strType; }
            set { m_strType = value; }
        }

        protected override bool ReadData(XmlNode node)
        {
            bool bResult = true;
            try
            {
                // The base read runs first; if it returns false, Assembly and Type are still read
                // but the result stays false, and missing attributes become empty strings.
                if (!(base.ReadData(node))) { bResult = false; }
                Assembly = GetAttribute(node, "Assembly", "");
                Type = GetAttribute(node, "Type", "");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Systems, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                bResult = false;
            }
            return bResult;
        }
    }
}
