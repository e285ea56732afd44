/*
 * Defines a base action that carries a named set of properties, plus the configuration, units,
 * filters, calculations and destination used when it runs. The constructors, the dispose path and
 * the working methods catch exceptions themselves and report them in a message box, or through the
 * display callback in Process, instead of throwing. Property values move to and from XML through
 * the WriteData and ReadData overrides of CObject, and on read only properties already in the
 * collection receive values. Process and Execute are virtual entry points whose base versions only
 * report or return success.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

using QUATETRA.FileIO;
using QUATETRA.Common;
using QUATETRA.Filters;
using QUATETRA.Configuration;
using QUATETRA.Calculations;
using QUATETRA.Units;

namespace QUATETRA.ActionSets
{
    /// <summary>
    /// Base class for actions; Process and Execute are virtual, so subclasses can supply the actual
    /// work while reusing the property handling and XML persistence here.
    /// </summary>
    public class CAction : CObject, IDisposable
    {
        // Member Variables
        private bool m_bAllowMultiple;
        private CActionPropertyCollection m_properties;
        private string m_strLastError;
        private CCASConfiguration m_config;
        private CUnits m_units;
        private string m_strDestination;
        private CFilterCollection m_filters;
        private CCalculations m_calculations;
        /// <summary>
        /// Guards Dispose(bool) so that its cleanup runs at most once, whether it is reached
        /// through Dispose() or through the finalizer.
        /// </summary>
        private bool m_bDisposed = false;

        /// <summary>
        /// Starts with AllowMultiple off, an empty property collection, empty LastError and
        /// Destination, new configuration and units objects, and the XML element name "Action".
        /// Filters and CalculationsComponent stay null until they are assigned.
        /// </summary>
        public CAction()
        {
            try
            {
                AllowMultiple = false;
                Properties = new CActionPropertyCollection();
                LastError = "";
                CASConfiguration = new CCASConfiguration();
                Destination = "";
                Units = new CUnits();
                XmlName = "Action";
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// Copies the base state, AllowMultiple and LastError. Property values are copied by name
        /// into the newly created collection, so a source property only carries over when Find
        /// locates a property with the same name there.
        /// </summary>
        public CAction( CAction action ) : base( action )
        {
            try
            {
                AllowMultiple = action.AllowMultiple;
                Properties = new CActionPropertyCollection();

                for ( int i = 0; i < action.Properties.Count; i++ )
                {
                    // Lookup is by name rather than index, so differences in order between the two
                    // collections do not matter and unmatched names are skipped.
                    CActionProperty tmp = Properties.Find( action.Properties[i].Name );

                    if ( tmp != null )
                    {
                        tmp.Value = action.Properties[i].Value;
                    }
                }

                LastError = action.LastError;
                XmlName = "Action";
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        /// <summary>
        /// The finalizer passes false so the Properties collection is not disposed, because managed
        /// objects it refers to may already have been finalized.
        /// </summary>
        ~CAction()
        {
            try
            {
                Dispose( false );
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        public void Dispose()
        {
            try
            {
                Dispose( true );
                // Dispose(true) has already done the cleanup, so suppressing the finalizer avoids
                // a second pass.
                GC.SuppressFinalize( this );
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        protected virtual void Dispose( bool bDisposing )
        {
            try
            {
                // Any call after the first does nothing.
                if ( m_bDisposed == false )
                {
                    // Only the explicit Dispose() call releases the Properties collection.
                    if ( bDisposing == true )
                    {
                        Properties.Dispose();
                    }

                    // References are dropped on both paths, so these objects are no longer
                    // reachable through this action.
                    CASConfiguration = null;
                    CalculationsComponent = null;
                    Filters = null;
                    Units = null;

                    m_bDisposed = true;
                }
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
        }

        // Properties
        public CActionPropertyCollection Properties
        {
            get
            {
                return m_properties;
            }
            set
            {
                m_properties = value;
            }
        }

        public bool AllowMultiple
        {
            get
            {
                return m_bAllowMultiple;
            }
            set
            {
                m_bAllowMultiple = value;
            }
        }

        public string LastError
        {
            get
            {
                return m_strLastError;
            }
            set
            {
                m_strLastError = value;
            }
        }

        public CCASConfiguration CASConfiguration
        {
            get
            {
                return m_config;
            }
            set
            {
                m_config = value;
            }
        }

        public string Destination
        {
            get
            {
                return m_strDestination;
            }
            set
            {
                m_strDestination = value;

            }
        }

        public CUnits Units
        {
            get
            {
                return m_units;
            }
            set
            {
                m_units = value;
            }
        }

        public CCalculations CalculationsComponent
        {
            get
            {
                return m_calculations;
            }
            set
            {
                m_calculations = value;
            }
        }

        public CFilterCollection Filters
        {
            get
            {
                return m_filters;
            }
            set
            {
                m_filters = value;
            }
        }

        /// <summary>
        /// Callback that receives a progress or error message and the indent level at which to show
        /// it.
        /// </summary>
        public delegate void MessageDisplayer2( String strMessage, int iIndentLevel );

        /// <summary>
        /// The base version only reports the action's name at the given indent level. It returns
        /// the number of errors encountered, which here can only be 0 or 1.
        /// </summary>
        public virtual int Process( string strSource, string strConfiguration, string strCalcualtionSet, 
                                    CFilterCollection calculationSets, string strDestination, CCalculations calcualtions,
                                    CUnits units, MessageDisplayer2 display, int iIndentLevel )
        {
            // Error count returned to the caller; it goes up once if reporting through display
            // throws.
            int iErrors = 0;

            try
            {
                display( "Processing action: " + Name, iIndentLevel );
            }
            catch ( Exception exc )
            {
                display( "Exception Caught!\n\nPlease copy this information and report this incident to Contoso Systems.\n\n" + exc.ToString(), iIndentLevel );
                iErrors++;
            }

            return iErrors;
        }

        /// <summary>
        /// The base version does no work and returns true on every path.
        /// </summary>
        public virtual bool Execute()
        {
            try
            {
                return true;
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" +
                                 exc.Message + "\n" + exc.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error );
            }

            return true;
        }

        /// <summary>
        /// Writes the Name attribute onto the given node, then has each property write itself into
        /// the same node.
        /// </summary>
        protected override bool WriteData( System.Xml.XmlDocument doc, System.Xml.XmlNode node)
        {
            bool bReturn = true;

            try
            {
                AddAttribute( doc, node, "Name", Name );

                // A failing property does not stop the loop, so the remaining properties are still
                // written and false is returned at the end. Example: with three properties where
                // the second fails, all three are attempted and the result is false.
                for ( int i = 0; i < Properties.Count; i++ )
                {
                    if ( Properties[i].Write( doc, node ) == false )
                    {
                        bReturn = false;
                    }
                }
            }
            catch ( Exception exc )
            {
                MessageBox.Show( "Please copy this information and report this incident to Contoso Systems.\n\n" + exc.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
                // An exception makes the whole write report failure.
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Restores Name from its attribute and fills in the values of existing properties from
        /// child ActionProperty elements. Returns false if Name comes back empty or if an exception
        /// occurs, and true otherwise.
        /// </summary>
        protected override bool ReadData( System.Xml.XmlNode node)
        {
            try
            {
                Name = GetAttribute( node, "Name", "" );

                // An empty Name rejects the whole element before any property is read.
                if ( Name == "" )
                {
                    return false;
                }

                // Child nodes with any other name are ignored.
                for ( int i = 0; i < node.ChildNodes.Count; i++ )
                {
                    if ( node.ChildNodes[i].Name == "ActionProperty" )
                    {
                        CActionProperty prop = new CActionProperty();

                        // A property element that fails to read is skipped rather than failing the
                        // whole action.
                        if ( prop.Read( node.ChildNodes[i] ) == true )
                        {
                            // Values are applied only to properties already in the collection, and
                            // names not found there are dropped. The set of properties is
                            // therefore fixed by the collection, not by the XML.
                            CActionProperty tmp = Properties.Find( prop.Name );

                            if ( tmp != null )
                            {
                                tmp.Value = prop.Value;
                            }
                        }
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
