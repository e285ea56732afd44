// ***************************************************************************
// CEngine.cs
// ***************************************************************************

using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using QUATETRA.Common;
using QUATETRA.FileIO;

namespace QUATETRA.Engine
{
    /// <summary>
    /// Engine configuration made of descriptive fields plus one collection per kind of test object,
    /// saved to and loaded from XML through the WriteData/ReadData overrides. After loading,
    /// Refresh re-points the cross-links between cylinders and their attached objects to instances
    /// in this engine's own collections.
    /// </summary>
    public class CEngine : CObject, ICloneable, IDisposable
    {
        #region Constants
        /// <summary>
        /// System names act as name prefixes for test objects. The code below builds names by
        /// appending a 1-based index (SlowInput1) and converts between kinds by string replacement
        /// (Cylinder3 becomes FiringIndicator3), so changing a value here changes every generated
        /// or matched name.
        /// </summary>
        public const string	CRANKSHAFT_SYSTEM_NAME	    = "Crankshaft";	// Associated with CCrankshaft
        public const string CYLINDER_SYSTEM_NAME		= "Cylinder";		// Associated with CCylinder
        public const string	ENCODER_SYSTEM_NAME		    = "Encoder";		// Associated with CEncoder
        public const string ENGINE_AVERAGE_SYSTEM_NAME  = "EA";				// Associated with CEngineAverage
        public const string EXHAUST_MANIFOLD_SYSTEM_NAME= "ExhaustManifold";// Associated with CExhaust
        public const string FIRING_INDICATOR_SYSTEM_NAME= "FiringIndicator";// Associated with CFiringIndicator
        public const string GENERIC_TEST_OBJECT_SYSTEM_NAME = "Generic";	// Associated with CGenericTestObject
        public const string	IGNITION_COIL_SYSTEM_NAME	= "IgnitionCoil";	// Associated with CIgnitionCoil
        public const string	INJECTOR_SYSTEM_NAME	= "Injector";		// Associated with CInjector
        public const string INTAKE_MANIFOLD_SYSTEM_NAME = "IntakeManifold";	// Associated with CIntakeManifold
        public const string KNOCK_SENSOR_SYSTEM_NAME    = "KnockSensor";    // Associated with CKnockSensor
        public const string	NEEDLE_LIFT_SYSTEM_NAME		= "Needle";		// Associated with CNeedleLift
        public const string SLOW_ANALOG_SYSTEM_NAME     = "SlowInput";	// Associated with CSlowInput

        /// <summary>
        /// Aliases given to newly created objects; Refresh builds a firing indicator alias by
        /// swapping the cylinder prefix for "Ind", so Cylinder3 gets alias Ind3.
        /// </summary>
        public const string CRANKSHAFT_DEFAULT_ALIAS		= "Timer";		// Default alias for CCrankshaft
        public const string CYLINDER_DEFAULT_ALIAS			= "Cyl";		// Default alias for CCylinder
        public const string ENCODER_DEFAULT_ALIAS			= "Enc";		// Default alias for CEncoder
        public const string ENGINE_AVERAGE_DEFAULT_ALIAS    = "EA";	        // Default alias for CEngineAverage
        public const string EXHAUST_MANIFOLD_DEFAULT_ALIAS  = "ExhMAP";	    // Default alias for CExhaustManifold
        public const string FIRING_INDICATOR_DEFAULT_ALIAS	= "Ind";		// Default alias for CFiringIndicator
        public const string GENERIC_TEST_OBJECT_DEFAULT_ALIAS = "Aux";	    // Default alias for CGenericTestObject
        public const string IGNITION_COIL_DEFAULT_ALIAS		= "Ign";		// Default alias for CIgnitionCoil
        public const string INJECTOR_DEFAULT_ALIAS			= "Inj";		// Default alias for CInjector
        public const string INTAKE_MANIFOLD_DEFAULT_ALIAS	= "MAP";		// Default alias for CIntakeManifold
        public const string KNOCK_SENSOR_DEFAULT_ALIAS      = "Knock";      // Default alias for CKnockSensor
        public const string NEEDLE_LIFT_DEFAULT_ALIAS		= "Lift";		// Default alias for CNeedleLift
        public const string SLOW_ANALOG_DEFAULT_ALIAS       = "Slow";       // Default alias for CSlowInput

        /// <summary>
        /// Maximum counts per kind of object; within this class only SLOW_ANALOGS_SUPPORTED is
        /// read, to decide how many slow inputs the default constructor creates.
        /// </summary>
        public const int	CRANKSHAFTS_SUPPORTED			= 1;	// Number supported
        public const int	CYLINDERS_SUPPORTED				= 16;	// Number supported
        public const int	ENCODERS_SUPPORTED				= 1;	// Number supported
        public const int	ENGINE_AVERAGES_SUPPORTED		= 1;	// Number supported
        public const int	EXHAUST_MANIFOLDS_SUPPORTED		= 8;	// Number supported
        public const int	FIRING_INDICATORS_SUPPORTED		= 16;	// Number supported
        public const int	GENERIC_TEST_OBJECTS_SUPPORTED	= 32;	// Number supported
        public const int	IGNITION_COILS_SUPPORTED		= 16;	// Number supported
        public const int	INJECTORS_SUPPORTED			    = 16;	// Number supported
        public const int	INTAKE_MANIFOLDS_SUPPORTED		= 8;	// Number supported
        public const int    KNOCK_SENSORS_SUPPORTED         = 16;   // Number supported
        public const int	NEEDLE_LIFTS_SUPPORTED			= 16;	// Number supported
        public const int    SLOW_ANALOGS_SUPPORTED          = 8;    // Number supported

        public const int INJECTOR_EVENTS_SUPPORTED          = 10;   // Number supported (for EA gain/offset/range parameters)
        public const int IGNITION_COIL_EVENTS_SUPPORTED     = 16;   // Number supported (for EA gain/offset/range parameters)

        /// <summary>
        /// IGNITION_EVENT_NAME also serves as the XML attribute name under which IgnitionType is
        /// written and read.
        /// </summary>
        public const string INJECTOR_EVENT_NAME = "Injection";
        public const string IGNITION_EVENT_NAME = "Ignition";
        public const string GENERIC_EVENT_NAME  = "Generic";
        #endregion // Constants

        #region Private Members
        private string              m_strManufacturer;
        private string              m_strTypeComments;
        private string              m_strSerialNumber;

        /// <summary>
        /// The ignition type is persisted as its enum name and the stroke type as a stroke count of
        /// 2, 4 or 0; see WriteData and ReadData.
        /// </summary>
        private EngineIgnitionTypes m_ignitionType;
        private EngineStrokeTypes   m_strokeType;

        /// <summary>
        /// Decides whether firing indicators are written to XML; Refresh creates them whether or
        /// not this is set.
        /// </summary>
        private bool                m_bUseFiringIndicators;
        private bool                m_bTwelveStrokeMode;

        private CCrankshaftCollection       m_crankshafts;
        private CCylinderCollection         m_cylinders;
        private CFiringIndicatorCollection  m_firingIndicators;
        private CIgnitionCoilCollection     m_ignitionCoils;
        private CIntakeManifoldCollection   m_intakeManifolds;
        private CExhaustManifoldCollection  m_exhaustManifolds;
        private CInjectorCollection         m_injectors;
        private CGenericTestObjectCollection m_genericTestObjects;
        private CNeedleLiftCollection       m_needleLifts;
        private CSlowInputCollection        m_slowInputs;
        private CEngineSettings             m_engineSettings;

        /// <summary>
        /// Set by Dispose(bool) so that the child collections are disposed at most once.
        /// </summary>
        private bool m_bDisposed;
        #endregion // Private Members

        #region Constructors & destructors
        /// <summary>
        /// Default engine is "SI Engine" with unknown ignition and stroke types, one crankshaft and
        /// a fixed set of slow inputs; every other collection starts empty. If any step throws, the
        /// message box reports it and every member assigned after that step stays null.
        /// </summary>
        public CEngine()
        {
            try
            {
                Name = "SI Engine";
                Manufacturer = "";
                TypeComments = "";
                SerialNumber = "";
                IgnitionType = EngineIgnitionTypes.Unknown;
                StrokeType = EngineStrokeTypes.Unknown;
                UseFiringIndicators = false;
                TwelveStrokeMode = false;
                Crankshafts = new CCrankshaftCollection();

                // The single crankshaft is named Crankshaft1 and gets the alias Timer, which
                // FindTestObjectAlias can resolve.
                CCrankshaft Crankshaft = new CCrankshaft();
                Crankshaft.Name = "Crankshaft1";
                Crankshaft.Alias = CRANKSHAFT_DEFAULT_ALIAS;
                Crankshaft.Sampling.BaseResolution = 0.1;
                Crankshafts.Add(Crankshaft);

                Cylinders = new CCylinderCollection();
                FiringIndicators = new CFiringIndicatorCollection();
                IgnitionCoils = new CIgnitionCoilCollection();
                IntakeManifolds = new CIntakeManifoldCollection();
                ExhaustManifolds = new CExhaustManifoldCollection();
                Injectors = new CInjectorCollection();
                GenericTestObjects = new CGenericTestObjectCollection();
                NeedleLifts = new CNeedleLiftCollection();
                SlowInputs = new CSlowInputCollection();
                // Creates SLOW_ANALOGS_SUPPORTED inputs with 1-based numbering, so eight inputs
                // named SlowInput1 to SlowInput8 with aliases Slow1 to Slow8.
                for (int i = 0; i < CEngine.SLOW_ANALOGS_SUPPORTED; i++)
                {
                    CSlowInput Slow = new CSlowInput();
                    Slow.Name = string.Format("{0}{1}", CEngine.SLOW_ANALOG_SYSTEM_NAME, i + 1);
                    Slow.Alias = string.Format("{0}{1}", CEngine.SLOW_ANALOG_DEFAULT_ALIAS, i + 1);
                    SlowInputs.Add(Slow);
                }
                Settings = new CEngineSettings();
                XmlName = "EngineConfiguration";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Constructs a new object as a copy of the specified object
        public CEngine(CEngine engine)
            : base(engine)
        {
            // Builds a new instance of every collection and of the settings through their copy
            // constructors, so adding or removing items on the copy leaves the source's
            // collections untouched. Refresh is not called here, so the links between the copied
            // objects are whatever those copy constructors produce. XmlName is reassigned rather
            // than taken from the source.
            try
            {
                Manufacturer = engine.Manufacturer;
                TypeComments = engine.TypeComments;
                SerialNumber = engine.SerialNumber;
                IgnitionType = engine.IgnitionType;
                StrokeType = engine.StrokeType;
                UseFiringIndicators = engine.UseFiringIndicators;
                TwelveStrokeMode = engine.TwelveStrokeMode;
                Crankshafts = new CCrankshaftCollection(engine.Crankshafts);
                Cylinders = new CCylinderCollection(engine.Cylinders);
                FiringIndicators = new CFiringIndicatorCollection(engine.FiringIndicators);
                IgnitionCoils = new CIgnitionCoilCollection(engine.IgnitionCoils);
                IntakeManifolds = new CIntakeManifoldCollection(engine.IntakeManifolds);
                ExhaustManifolds = new CExhaustManifoldCollection(engine.ExhaustManifolds);
                Injectors = new CInjectorCollection(engine.Injectors);
                GenericTestObjects = new CGenericTestObjectCollection(engine.GenericTestObjects);
                NeedleLifts = new CNeedleLiftCollection(engine.NeedleLifts);
                SlowInputs = new CSlowInputCollection(engine.SlowInputs);
                Settings = new CEngineSettings(engine.Settings);
                XmlName = "EngineConfiguration";
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.Message + "\n" + ex.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Class destructor
        ~CEngine()
        {
            // The finalizer passes false, which only marks the object as disposed; the child
            // collections are left alone because they may already have been finalized.
            try
            {
                // If we didn't already get destroyed, go ahead and do it
                Dispose(false);
            }
            catch (Exception ex)
            {

                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion // Constructors & destructors

        #region Public Methods

        #region IClonable
        // Creates a clone (copy) of the current object
        public object Clone()
        {
            try
            {
                // The copy constructor does the work; the null return below is reached only if
                // that call throws out to here, so callers that cast the result must allow for
                // null.
                return new CEngine(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
        #endregion // IClonable

        #region IDisposable
        // Disposes the current object
        public void Dispose()
        {
            // Dispose(true) releases the child collections; SuppressFinalize then keeps the
            // finalizer from making a second pass.
            try
            {
                // Cleanup managed & unmanaged resources
                Dispose(true);
                // Even though we've been destroyed stop the finalizer
                // method from being called.
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Private virtual helper that allow us to clean both managed
        // and unmanaged resources
        protected virtual void Dispose(bool bDisposing)
        {
            try
            {
                // If someone's already called us don't do it again
                if (!m_bDisposed)
                {
                    // Only an explicit Dispose reaches the eleven child objects. If one of them is
                    // null, the call throws, the catch shows the error, and the m_bDisposed
                    // assignment is skipped, so the flag stays false.
                    if (bDisposing)
                    {
                        // If we are truly disposing get rid of any managed objects
                        Crankshafts.Dispose();
                        Cylinders.Dispose();
                        FiringIndicators.Dispose();
                        ExhaustManifolds.Dispose();
                        GenericTestObjects.Dispose();
                        IgnitionCoils.Dispose();
                        Injectors.Dispose();
                        IntakeManifolds.Dispose();
                        NeedleLifts.Dispose();
                        SlowInputs.Dispose();
                        Settings.Dispose();
                    }
                }
                // Just let us know we've been destroyed so we don't do it again
                m_bDisposed = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion // IDisposable

        #region Public Properties

        /// <summary>
        /// The properties are plain field accessors with no validation. The collection setters
        /// replace the whole collection without disposing the old one or calling Refresh.
        /// </summary>
        public string Manufacturer
        {
            get { return m_strManufacturer; }
            set { m_strManufacturer = value; }
        }
        public string TypeComments
        {
            get { return m_strTypeComments; }
            set { m_strTypeComments = value; }
        }
        public string SerialNumber
        {
            get { return m_strSerialNumber; }
            set { m_strSerialNumber = value; }
        }
        public EngineIgnitionTypes IgnitionType
        {
            get { return m_ignitionType; }
            set { m_ignitionType = value; }
        }
        public EngineStrokeTypes StrokeType
        {
            get { return m_strokeType; }
            set { m_strokeType = value; }
        }
        public bool TwelveStrokeMode
        {
            get { return m_bTwelveStrokeMode; }
            set { m_bTwelveStrokeMode = value; }
        }
        public bool UseFiringIndicators
        {
            get { return m_bUseFiringIndicators; }
            set { m_bUseFiringIndicators = value; }
        }
        public CCrankshaftCollection Crankshafts
        {
            get { return m_crankshafts; }
            set { m_crankshafts = value; }
        }
        public CCylinderCollection Cylinders
        {
            get { return m_cylinders; }
            set { m_cylinders = value; }
        }
        public CFiringIndicatorCollection FiringIndicators
        {
            get { return m_firingIndicators; }
            set { m_firingIndicators = value; }
        }
        public CIgnitionCoilCollection IgnitionCoils
        {
            get { return m_ignitionCoils; }
            set { m_ignitionCoils = value; }
        }
        public CIntakeManifoldCollection IntakeManifolds
        {
            get { return m_intakeManifolds; }
            set { m_intakeManifolds = value; }
        }
        public CExhaustManifoldCollection ExhaustManifolds
        {
            get { return m_exhaustManifolds; }
            set { m_exhaustManifolds = value; }
        }
        public CInjectorCollection Injectors
        {
            get { return m_injectors; }
            set { m_injectors = value; }
        }
        public CGenericTestObjectCollection GenericTestObjects
        {
            get { return m_genericTestObjects; }
            set { m_genericTestObjects = value; }
        }
        public CNeedleLiftCollection NeedleLifts
        {
            get { return m_needleLifts; }
            set { m_needleLifts = value; }
        }
        public CSlowInputCollection SlowInputs
        {
            get { return m_slowInputs; }
            set { m_slowInputs = value; }
        }
        public CEngineSettings Settings
        {
            get { return m_engineSettings; }
            set { m_engineSettings = value; }
        }
        #endregion Public Properties

        #region Other Public Methods
        /// <summary>
        /// Searches by Name in a fixed order: cylinders, firing indicators, ignition coils, exhaust
        /// manifolds, intake manifolds, injectors, needle lifts, generic objects, then slow inputs.
        /// It returns the first match, so when two kinds share a name the earlier one wins, and it
        /// returns null when nothing matches.
        /// </summary>
        public CTestObject FindTestObject(string strName)
        {
            CTestObject testObject = null;
            testObject = Cylinders.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = FiringIndicators.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = IgnitionCoils.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = ExhaustManifolds.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = IntakeManifolds.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = Injectors.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = NeedleLifts.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = GenericTestObjects.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = SlowInputs.Find(strName);
            if (testObject != null)
            {
                return testObject;
            }
            return null;
        }
        /// <summary>
        /// Same first-match search, but by Alias and starting with the crankshafts. On a default
        /// engine, alias "Timer" resolves to Crankshaft1 before any other collection is checked.
        /// </summary>
        public CTestObject FindTestObjectAlias(string strAlias)
        {
            CTestObject testObject = null;
            testObject = Crankshafts.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = Cylinders.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = FiringIndicators.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = IgnitionCoils.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = ExhaustManifolds.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = IntakeManifolds.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = Injectors.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = NeedleLifts.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = GenericTestObjects.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            testObject = SlowInputs.FindAlias(strAlias);
            if (testObject != null)
            {
                return testObject;
            }
            return null;
        }
        /// <summary>
        /// Writes the engine fields as attributes of node, then lets each non-empty group append
        /// its own content; firing indicators are written only when UseFiringIndicators is set. A
        /// failing group sets success to false but later groups are still written, so the result is
        /// false if any part failed or an exception was caught.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool success = true;
            try
            {
                AddAttribute(doc, node, "EngineName", Name);
                AddAttribute(doc, node, "Manufacturer", Manufacturer);
                AddAttribute(doc, node, "TypeComments", TypeComments);
                AddAttribute(doc, node, "SerialNumber", SerialNumber);
                // The enum name is stored under the "Ignition" attribute; ReadData compares that
                // text against Compression and Spark.
                AddAttribute(doc, node, CEngine.IGNITION_EVENT_NAME, IgnitionType.ToString());

                // Example: FourStroke writes Strokes="4", TwoStroke writes "2", and Unknown or any
                // other value writes "0". ReadData maps 2 and 4 back and everything else to
                // Unknown, so these three values survive a round trip.
                int strokes;
                // Need to remap stroke type to expected file writing values
                if (StrokeType == EngineStrokeTypes.FourStroke)
                {
                    strokes = 4;
                }
                else if (StrokeType == EngineStrokeTypes.TwoStroke)
                {
                    strokes = 2;
                }
                else
                {
                    strokes = 0;
                }
                AddAttribute(doc, node, "Strokes", strokes);
                AddAttribute(doc, node, "UseFiringIndicators", UseFiringIndicators);
                AddAttribute(doc, node, "TwelveStrokeMode", TwelveStrokeMode);
                if (Cylinders.Count > 0 && !Cylinders.Write(doc, node))
                {
                    success = false;
                }
                if (UseFiringIndicators && FiringIndicators.Count > 0 && !FiringIndicators.Write(doc, node))
                {
                    success = false;
                }
                if (IgnitionCoils.Count > 0 && !IgnitionCoils.Write(doc, node))
                {
                    success = false;
                }
                if (ExhaustManifolds.Count > 0 && !ExhaustManifolds.Write(doc, node))
                {
                    success = false;
                }
                if (IntakeManifolds.Count > 0 && !IntakeManifolds.Write(doc, node))
                {
                    success = false;
                }
                if (GenericTestObjects.Count > 0 && !GenericTestObjects.Write(doc, node))
                {
                    success = false;
                }
                if (Injectors.Count > 0 && !Injectors.Write(doc, node))
                {
                    success = false;
                }
                if (NeedleLifts.Count > 0 && !NeedleLifts.Write(doc, node))
                {
                    success = false;
                }
                // Settings are written without a count check, so a null Settings throws into the
                // catch and the method returns false.
                if (!Settings.Write(doc, node))
                {
                    success = false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Reads the attributes, using a default for any that are missing, then offers every child
        /// element to every group reader; element order in the file does not matter, and each
        /// group's Read accepts or ignores the element. It finishes with Refresh so that references
        /// held by the loaded objects are resolved by name to this engine's instances.
        /// </summary>
        protected override bool ReadData(XmlNode node)
        {
            bool success = true;
            try
            {
                Name = GetAttribute(node, "EngineName", "SI Engine");
                Manufacturer = GetAttribute(node, "Manufacturer", "");
                TypeComments = GetAttribute(node, "TypeComments", "");
                SerialNumber = GetAttribute(node, "SerialNumber", "");
                // Any text other than the exact, case-sensitive names Compression or Spark,
                // including a missing attribute, gives Unknown.
                string temp = GetAttribute(node, CEngine.IGNITION_EVENT_NAME, EngineIgnitionTypes.Unknown.ToString());
                if (temp == EngineIgnitionTypes.Compression.ToString())
                {
                    IgnitionType = EngineIgnitionTypes.Compression;
                }
                else if (temp == EngineIgnitionTypes.Spark.ToString())
                {
                    IgnitionType = EngineIgnitionTypes.Spark;
                }
                else
                {
                    IgnitionType = EngineIgnitionTypes.Unknown;
                }
                // A missing Strokes attribute reads as 0 and becomes Unknown, as does any count
                // other than 2 or 4.
                int strokes = GetAttribute(node, "Strokes", 0);
                if (strokes == 2)
                {
                    StrokeType = EngineStrokeTypes.TwoStroke;
                }
                else if (strokes == 4)
                {
                    StrokeType = EngineStrokeTypes.FourStroke;
                }
                else
                {
                    StrokeType = EngineStrokeTypes.Unknown;
                }
                UseFiringIndicators = GetAttribute(node, "UseFiringIndicators", false);
                // A missing TwelveStrokeMode attribute keeps the current value, whereas a missing
                // UseFiringIndicators attribute on the line above resets that flag to false.
                TwelveStrokeMode = GetAttribute(node, "TwelveStrokeMode", TwelveStrokeMode);
                //
                // Firing indicators are read as well, which is needed for
                // engine configuration files that still hold them.
                //
                for (int n = 0; n < node.ChildNodes.Count; n++)
                {
                    // A failed read is not an error, the file might not define that group
                    Cylinders.Read(node.ChildNodes[n]);
                    FiringIndicators.Read(node.ChildNodes[n]);
                    IgnitionCoils.Read(node.ChildNodes[n]);
                    ExhaustManifolds.Read(node.ChildNodes[n]);
                    IntakeManifolds.Read(node.ChildNodes[n]);
                    GenericTestObjects.Read(node.ChildNodes[n]);
                    Injectors.Read(node.ChildNodes[n]);
                    NeedleLifts.Read(node.ChildNodes[n]);
                    Settings.Read(node.ChildNodes[n]);
                }
                //
                // Link the loaded objects and add any missing firing indicators
                //
                Refresh();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                success = false;
            }

            // Returns false only when an exception reached the catch; the results of the
            // individual group reads are ignored.
            return success;
        }

        // Refresh related objects
        public void Refresh()
        {
            // Each step re-points references by name to objects in this engine's collections. The
            // generic-object step clears its lists first, so Refresh can run repeatedly without
            // duplicating entries. An exception stops every step that follows it.
            try
            {
                //
                // Update Ignition Coils internal links to cylinders
                //
                for (int i = 0; i < this.IgnitionCoils.Count; i++)
                {
                    // For each coil, rebuilds AssociatedCylinders from this engine's cylinders
                    // matched by Name and points each matched cylinder's IgnitionCoil back at the
                    // coil. An associated cylinder with no name match is dropped. For example, a
                    // coil linked to Cylinder1 and Cylinder9 on an engine with Cylinder1 to
                    // Cylinder4 ends up linked only to Cylinder1.
                    CIgnitionCoil ignGroup = this.IgnitionCoils[i];
                    if (ignGroup != null)
                    {
                        CCylinderCollection cylinders = new CCylinderCollection();
                        for (int j = 0; j < ignGroup.AssociatedCylinders.Count; j++)
                        {
                            CCylinder cylinder = ignGroup.AssociatedCylinders[j];
                            if (cylinder != null)
                            {
                                CCylinder temp = this.Cylinders.Find(cylinder.Name);
                                if (temp != null)
                                {
                                    temp.IgnitionCoil = ignGroup;
                                    cylinders.Add(temp);
                                }
                            }
                        }
                        ignGroup.AssociatedCylinders = cylinders;
                    }
                }
                //
                // Add firing indicators for any new cylinders we fetched
                //
                for (int i = 0; i < this.Cylinders.Count; i++)
                {
                    // Derives the indicator name from the cylinder name by swapping the prefix, so
                    // Cylinder2 gives FiringIndicator2 with alias Ind2. A missing indicator is
                    // created and added whatever UseFiringIndicators says, so afterwards every
                    // cylinder and its indicator point at each other.
                    CFiringIndicator firing = this.FiringIndicators.Find(this.Cylinders[i].Name.Replace(CEngine.CYLINDER_SYSTEM_NAME, CEngine.FIRING_INDICATOR_SYSTEM_NAME));
                    if (firing == null)
                    {
                        firing = new CFiringIndicator();
                        firing.Name = this.Cylinders[i].Name.Replace(CEngine.CYLINDER_SYSTEM_NAME, CEngine.FIRING_INDICATOR_SYSTEM_NAME);
                        firing.Alias = this.Cylinders[i].Name.Replace(CEngine.CYLINDER_SYSTEM_NAME, CEngine.FIRING_INDICATOR_DEFAULT_ALIAS);
                        this.FiringIndicators.Add(firing);
                    }
                    this.Cylinders[i].FiringIndicator = firing;
                    firing.Cylinder = this.Cylinders[i];
                }
                //
                // Update the injectors to be linked to the correct cylinder
                //
                for (int i = 0; i < this.Injectors.Count; i++)
                {
                    CInjector injector = this.Injectors[i];
                    if (injector != null)
                    {
                        if (injector.AssociatedCylinder != null)
                        {
                            // Swaps the injector's cylinder reference for this engine's cylinder
                            // of the same name and points that cylinder back at the injector. When
                            // no cylinder has that name, the old reference is left in place.
                            CCylinder cylinder = this.Cylinders.Find(injector.AssociatedCylinder.Name);
                            if (cylinder != null)
                            {
                                cylinder.Injector = injector;
                                injector.AssociatedCylinder = cylinder;
                            }
                        }
                    }
                }
                //
                // Update the needles to be linked to the correct injector
                //
                for (int i = 0; i < this.Injectors.Count; i++)
                {
                    CInjector injector = this.Injectors[i];
                    if (injector != null)
                    {
                        // The injector number is whatever remains after removing "Injector" from
                        // its name, so Injector3 gives 3 and the lookup is for Needle3. A
                        // remainder that is not an integer makes int.Parse throw; Refresh then
                        // ends in the catch and skips the generic-object and manifold steps.
                        int cylNum = int.Parse(injector.Name.Replace(CEngine.INJECTOR_SYSTEM_NAME, ""));
                        CNeedleLift needle = this.NeedleLifts.Find(CEngine.NEEDLE_LIFT_SYSTEM_NAME + cylNum);
                        if (needle != null)
                        {
                            needle.Injector = injector;
                            injector.Needle = needle;
                        }
                    }
                }
                //
                // Update the Generic Test Objects to be linked to the correct cylinder, if set
                // (Necessary because there are two pointers for generic objects)
                //
                for (int i = 0; i < this.Cylinders.Count; i++)
                {
                    // The link is stored on both sides, so each cylinder's generic list is cleared
                    // first and then refilled from each generic object's AssociatedCylinder.
                    // Without the clear, every Refresh would add the same objects again.
                    this.Cylinders[i].GenericTestObjects.Clear();
                }
                for (int i = 0; i < this.GenericTestObjects.Count; i++)
                {
                    CGenericTestObject generic = this.GenericTestObjects[i];
                    if(generic != null)
                    {
                        if(generic.AssociatedCylinder != null)
                        {
                            // A generic object whose cylinder name has no match keeps its old
                            // reference but is added to no cylinder's list.
                            CCylinder cylinder = this.Cylinders.Find(generic.AssociatedCylinder.Name);
                            if(cylinder != null)
                            {
                                generic.AssociatedCylinder = cylinder;
                                cylinder.GenericTestObjects.Add(generic);
                            }
                        }
                    }
                }
                //
                // Update the Exhaust & Intake Manifolds to point to the correct cylinder
                //
                for (int i = 0; i < this.ExhaustManifolds.Count; i++)
                {
                    // Replaces each manifold's cylinder with this engine's cylinder of the same
                    // name; when Find returns null, the manifold is left with no cylinder.
                    if (this.ExhaustManifolds[i].AssociatedCylinder != null)
                    {
                        this.ExhaustManifolds[i].AssociatedCylinder = this.Cylinders.Find(this.ExhaustManifolds[i].AssociatedCylinder.Name);
                    }
                }
                // Same replacement for intake manifolds.
                for (int i = 0; i < this.IntakeManifolds.Count; i++)
                {
                    if (this.IntakeManifolds[i].AssociatedCylinder != null)
                    {
                        this.IntakeManifolds[i].AssociatedCylinder = this.Cylinders.Find(this.IntakeManifolds[i].AssociatedCylinder.Name);
                    }
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion // Other Public Methods
        #endregion // Public Methods

        #region Private Methods
        #endregion // Private Methods

    }
}
