/*
 * Holds a set of actions as a typed collection over CObjectCollection, adding casts to CAction for
 * lookup and indexing, and a write that serializes each action in turn. Its copy constructor
 * rebuilds actions through a CActionReferenceCollection's CreateAction instead of copying them
 * directly. Add, Find, Write and the constructors catch exceptions and show a message box rather
 * than throwing.
 */
using System;
using System.Windows.Forms;

using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.ActionSets
{
    public class CActionCollection : CObjectCollection
    {
        private CActionReferenceCollection m_actionReferences;

        public CActionCollection()
        {
            try
            {
                ActionReferences = new CActionReferenceCollection();
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Each source action is passed to references.CreateAction, and only non-null results are
        /// added, so actions the references cannot create are left out without any message.
        /// Example: three source actions, one of which CreateAction returns null for, give a
        /// collection of two.
        /// </summary>
        public CActionCollection( CActionCollection collection, CActionReferenceCollection references )
        {
            try
            {
                for ( int i = 0; i < collection.Count; i++ )
                {
                    CAction tmp = references.CreateAction( collection[i] );

                    if ( tmp != null )
                    {
                        // tmp is typed CAction, so this call resolves to the public Add(CAction)
                        // overload.
                        Add( tmp );
                    }
                }
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        public CActionReferenceCollection ActionReferences
        {
            get
            {
                return m_actionReferences;
            }
            set
            {
                m_actionReferences = value;
            }
        }

        private void Add( CObject obj )
        {

        }

        public void Add( CAction action )
        {
            try
            {
                base.Add( action );
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        private void Delete( String strName )
        {

        }

        /// <summary>
        /// Casts the base lookup result to CAction. If the lookup or cast throws, the error is
        /// shown and null is returned to the caller.
        /// </summary>
        public CAction Find( String strName )
        {
            try
            {
                return (CAction)base.Find( strName );
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            return null;
        }

        /// <summary>
        /// Hides the base indexer so callers get a CAction directly. An element of another type
        /// would throw InvalidCastException, and nothing here catches it.
        /// </summary>
        public new CAction this[int index]
        {
            get
            {
                return (CAction)base[index];
            }
        }

        /// <summary>
        /// Writes the actions in order into the same parent and stops at the first action whose
        /// Write returns false. Example: if the second of four actions fails, the result is false
        /// and the third and fourth are never written.
        /// </summary>
        public override bool Write( System.Xml.XmlDocument doc, System.Xml.XmlNode parent )
        {
            try
            {
                for ( int i = 0; i < Count; i++ )
                {
                    if ( this[i].Write( doc, parent ) == false )
                    {
                        return false;
                    }
                }

                return true;
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            return false;
        }
    }
}
