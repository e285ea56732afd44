/*
 * Keeps a list of action references and turns a reference back into a live action by loading its
 * assembly and creating its type by name. Refresh builds the list by scanning three fixed
 * assemblies in the startup folder. It creates one instance of each matching type only to learn
 * its Name, then records that name with the type and assembly path. ReadData can instead fill the
 * list from XML child nodes. CreateAction looks names up with Find, so references must be loaded
 * before actions can be created from names.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;
using QUATETRA.Units;
using QUATETRA.Filters;
using QUATETRA.Calculations;
using QUATETRA.FileIO;

namespace QUATETRA.ActionSets
{
    public class CActionReferenceCollection : CObjectCollection
    {

        public CActionReferenceCollection()
        {
        }

        public CActionReferenceCollection(CActionReferenceCollection collection)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                Add(new CActionReference(collection[i]));
            }
        }

        public void Refresh()
        {
            Clear();
            // Each path is the startup folder joined with a backslash and the file name;
            // LoadAssembly skips an assembly that fails to load or list its types, so a missing
            // DLL only yields fewer references.
            LoadAssembly(Application.StartupPath + "\\QUATETRA.ActionSets.DataConversion.dll");
            LoadAssembly(Application.StartupPath + "\\QUATETRA.ActionSets.Programs.dll");
            LoadAssembly(Application.StartupPath + "\\QUATETRA.ActionSets.Reports.dll");
        }

        private void LoadAssembly(string strAssembly)
        {
            try
            {
                Assembly assembly = Assembly.LoadFrom(strAssembly);
                Type[] atypTypes = assembly.GetTypes();
                for (int i = 0; i < atypTypes.Length; i++)
                {
                    // Only direct subclasses match; a type derived from a subclass of CAction has
                    // a different BaseType and is not listed.
                    if (atypTypes[i].BaseType == typeof(CAction))
                    {
                        try
                        {
                            // A type that cannot be created or cast is skipped without stopping
                            // the scan of the remaining types.
                            CAction action = (CAction)assembly.CreateInstance(atypTypes[i].ToString());
                            Add(new CActionReference(action.Name, atypTypes[i].ToString(), strAssembly));
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            { }
        }

        public CAction CreateAction(String strName)
        {
            CActionReference reference = Find(strName);
            if (reference == null) { return null; }
            Assembly assembly = Assembly.LoadFrom(reference.Assembly);
            CAction action = (CAction)assembly.CreateInstance(reference.Type);
            return action;
        }

        /// <summary>
        /// Creates a fresh instance of the same named action and copies property values across by
        /// property name. A property the new instance lacks is dropped, and one the source lacks
        /// keeps the new instance's own value.
        /// </summary>
        public CAction CreateAction(CAction action)
        {
            CActionReference reference = Find(action.Name);
            if (reference == null) { return null; }
            Assembly assembly = Assembly.LoadFrom(reference.Assembly);
            CAction actionN = (CAction)assembly.CreateInstance(reference.Type);

            for (int i = 0; i < action.Properties.Count; i++)
            {
                CActionProperty property = actionN.Properties.Find(action.Properties[i].Name);
                if (property != null) { property.Value = action.Properties[i].Value; }
            }

            return actionN;
        }

        public void Add(CActionReference reference)
        {
            base.Add(reference);
        }

        public new CActionReference Find(String strName)
        {
            return (CActionReference)base.Find(strName);
        }

        public new CActionReference this[int index]
        {
            get { return (CActionReference)base[index]; }
        }

        protected override bool ReadData(XmlNode node)
        {
            bool bResult = true;

            try
            {
                // Existing references are cleared first, and a child node that fails to read is
                // left out instead of stopping the load.
                Clear();

                for (int iChild = 0; iChild < node.ChildNodes.Count; iChild++)
                {
                    CActionReference reference = new CActionReference();
                    if (reference.Read(node.ChildNodes[iChild])) { Add(reference); }
                }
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
