/*
 * Models an engine cylinder's crank geometry, valve settings and attached parts, and derives
 * stroke, swept volume and clearance volume from that geometry. CCylinder stores its settings as
 * XML attributes through WriteData and ReadData, and passes child nodes to its sampling, filter,
 * peak-and-rise and start-and-duration settings. CCylinderCollection builds cylinders from the
 * child nodes of its own element and gives each one an alias. It also orders them by BDCOffset to
 * produce a firing order and the gaps between firings. Stroke feeds swept volume, which feeds
 * clearance volume, so changing one formula moves every later result. Most methods catch their own
 * exceptions, show a modal dialog and fall back to null, zero or false.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using QUATETRA.Common;
using QUATETRA.FileIO;


namespace QUATETRA.Engine
{
    /// <summary>
    /// Summary description for Cylinders.
    /// </summary>
    public class CCylinder : CTestObject, ICloneable
    {
        #region members

        // these members hold the command and measurement dimensions and units
        private float m_fBore;
        /// <summary>
        /// Each dimension keeps a unit string beside its value, but no calculation in this class
        /// reads these strings. GetStroke and the volume methods work on the raw floats, so all
        /// lengths must already share one unit.
        /// </summary>
        private string m_strBoreUnits = "m";

        private float m_fConnectingRodLength;
        private string m_strConnectingRodLengthUnits = "m";

        private float m_fCrankRadius;
        private string m_strCrankRadiusUnits = "m";

        private float m_fWristPinOffset;
        private string m_strWristPinOffsetUnits = "m";

        private float m_fCrankOffset;
        private string m_strCrankOffsetUnits = "m";

        private float m_fCompressionRatio;
        /// <summary>
        /// The clearance volume itself is not stored, only its unit string. Its value is always
        /// derived from CompressionRatio by GetClearanceVolume.
        /// </summary>
        private string m_strClearanceVolumeUnits = "m3";

        /// <summary>
        /// The valve values are only stored, copied and persisted here. No calculation in this file
        /// reads them.
        /// </summary>
        private float m_fIntakeValveOpen;
        private float m_fIntakeValveClose;
        private float m_fExhaustValveOpen;
        private float m_fExhaustValveClose;

        /// <summary>
        /// Displaced volume likewise has only a unit string, and its value comes from
        /// GetSweptVolume.
        /// </summary>
        private string m_strDisplacedVolumeUnits = "m3";

        /// <summary>
        /// CCylinderCollection sorts cylinders by this value to build the firing order. The firing
        /// intervals are differences between these values.
        /// </summary>
        private float m_fBDCOffset;
        /// <summary>
        /// Stroke and total offset are computed by GetStroke and TotalOffset, so only their units
        /// are held.
        /// </summary>
        private string m_strStrokeUnits = "m";
        private string m_strTotalOffsetUnits = "m";

        /// <summary>
        /// These two values are stored, copied and persisted only. Nothing in this file calculates
        /// with them.
        /// </summary>
        private float m_fPolyC;
        private float m_fPolyE;

        // every cylinder is assumed to have an ignition coil
        private CIgnitionCoil m_ignitionCoil;

        // every cylinder has an injector
        private CInjector m_injector;

        // every cylinder has the possibility of having generic test objects connected to it
        private CGenericTestObjectCollection m_genericTestObjects;

        // every cylinder has a firing indicator (welsch plug)
        private CFiringIndicator m_firingIndicator;

        #endregion

        #region constructors/destructor
        public CCylinder() 
        {
            try
            {
                // These defaults equal the fallbacks in ReadData, so a missing XML attribute gives
                // the same value as a fresh cylinder. With TotalOffset at 0, GetStroke returns
                // 0.08 for both crank types.
                Bore = 0.09f; // meters
                ConnectingRodLength = 0.12f; // meters
                CrankRadius = 0.04f; // meters
                WristPinOffset = 0f; // meters
                CrankOffset = 0f; // meters
                CompressionRatio = 9f;
                BDCOffset = 0f;
                IntakeValveOpen = 355f;
                IntakeValveClose = -150f;
                ExhaustValveOpen = 150f;
                ExhaustValveClose = 365f;
                PolyC = 1.33f;
                PolyE = 1.37f;
                Type = TestObjectTypes.Cylinder;
                
                // The coil, injector and firing indicator start unset. They stay null until
                // assigned through their properties.
                IgnitionCoil = null;

                Injector = null;

                // cylinders are the only item with a generic test object collection
                GenericTestObjects = new CGenericTestObjectCollection();

                // a single firing indicator (welsch plug) for each cylinder
                FiringIndicator = null;

                XmlName = "Cylinder";
            }
            catch(Exception ex)
            {
                // Any exception is shown in a dialog, and the object is left with whatever
                // defaults were set before the failure.
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                 "\n" + ex.StackTrace, "Exception Caught.",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // copy constructor
        public CCylinder(CCylinder cylinder) : base(cylinder)
        {
            try
            {
                // Geometry, valve and BDCOffset values are floats, so they are copied by value and
                // the copy is independent of the source.
                Bore = cylinder.Bore;
                ConnectingRodLength = cylinder.ConnectingRodLength;
                CrankRadius = cylinder.CrankRadius;
                WristPinOffset = cylinder.WristPinOffset;
                CrankOffset = cylinder.CrankOffset;
                CompressionRatio = cylinder.CompressionRatio;
                BDCOffset = cylinder.BDCOffset;
                IntakeValveOpen = cylinder.IntakeValveOpen;
                IntakeValveClose = cylinder.IntakeValveClose;
                ExhaustValveOpen = cylinder.ExhaustValveOpen;
                ExhaustValveClose = cylinder.ExhaustValveClose;
                PolyC = cylinder.PolyC;
                PolyE = cylinder.PolyE;
                Type = TestObjectTypes.Cylinder;

                // Attached parts are not carried over. The copy gets a null coil, injector and
                // firing indicator and a new empty generic collection, so it never shares those
                // objects with its source.
                IgnitionCoil = null;

                Injector = null;

                // cylinders are the only item with a generic test object collection
                GenericTestObjects = new CGenericTestObjectCollection();

                // a single firing indicator (welsch plug) for each cylinder
                FiringIndicator = null;

                XmlName = "Cylinder";
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                 "\n" + ex.StackTrace, "Exception Caught.",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The finalizer goes through Dispose(false), so cleanup takes the same guarded path as an
        /// explicit dispose.
        /// </summary>
        ~CCylinder()
        {
            try
            {
                Dispose(false);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.ToString(),
                                 "Exception Caught!",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region base class methods

        // return a clone of this object
        public object Clone()
        {
            try
            {
                // Clone is the copy constructor, so a clone also starts without attached parts.
                return new CCylinder(this);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.ToString(),
                                 "Exception Caught!",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        // this method is called to perform final cleanup before object removal
        protected override void Dispose(bool bDisposing)
        {
            try
            {
                // m_bDisposed comes from the base class. The part references are cleared and the
                // base is called only while it is still false.
                if (!m_bDisposed)
                {
                    // These references are only dropped. No Dispose call is made on the coil,
                    // injector or firing indicator.
                    IgnitionCoil = null;
                    Injector = null;
                    FiringIndicator = null;
                    base.Dispose(bDisposing);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.ToString(),
                                 "Exception Caught!",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Read/Write block of formatted XML

        // read and write data to the specified nodes
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            // This starts true and is only ever lowered, so a single failing step is enough to
            // report false.
            bool bResult = true;

            try
            {
                // Each value is written beside its unit attribute. ReadData looks up these exact
                // attribute names, so renaming one here means saved files no longer load that
                // value unless ReadData changes too.
                AddAttribute(doc, node, "Name", Name);
                AddAttribute(doc, node, "Bore", Bore);
                AddAttribute(doc, node, "BoreUnits", BoreUnits);
                AddAttribute(doc, node, "ConnectingRodLength", ConnectingRodLength);
                AddAttribute(doc, node, "ConnectingRodLengthUnits", ConnectingRodLengthUnits);
                AddAttribute(doc, node, "CrankRadius", CrankRadius);
                AddAttribute(doc, node, "CrankRadiusUnits", CrankRadiusUnits);
                AddAttribute(doc, node, "WristPinOffset", WristPinOffset);
                AddAttribute(doc, node, "WristPinOffsetUnits", WristPinOffsetUnits);
                AddAttribute(doc, node, "CrankOffset", CrankOffset);
                AddAttribute(doc, node, "CrankOffsetUnits", CrankOffsetUnits);
                AddAttribute(doc, node, "CompressionRatio", CompressionRatio);
                AddAttribute(doc, node, "BDCOffset", BDCOffset);
                AddAttribute(doc, node, "IntakeValveOpen", IntakeValveOpen);
                AddAttribute(doc, node, "IntakeValveClose", IntakeValveClose);
                AddAttribute(doc, node, "ExhaustValveOpen", ExhaustValveOpen);
                AddAttribute(doc, node, "ExhaustValveClose", ExhaustValveClose);
                AddAttribute(doc, node, "PolyC", PolyC);
                AddAttribute(doc, node, "PolyE", PolyE);
                AddAttribute(doc, node, "StrokeUnits", StrokeUnits); 
                AddAttribute(doc, node, "TotalOffsetUnits", TotalOffsetUnits);

                // let all the sampling settings right themselves
                if(!Sampling.Write(doc, node)) 
                    bResult = false;

                // Each sub-writer runs even when an earlier one has failed. Any single failure
                // makes the whole write report false.
                if(!FilterAttributes.Write(doc, node))
                    bResult = false;

                if(!PeakAndRiseAttributes.Write(doc, node))
                    bResult = false;

                if(!StartAndDurationAttributes.Write(doc, node))
                    bResult = false;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.ToString(),
                    "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // An exception part way through leaves the node partly filled and reports false.
                bResult = false;
            }

            return bResult;
        }

        // read data from the specified node
        protected override bool ReadData(XmlNode node)
        {
            // The result starts true and is lowered only when the node has no name.
            bool bResult = true;

            try
            {
                // get the name attribute
                Name = GetAttribute(node, "Name", "");

                // if there is no name then there is no point in continuing
                // so return false
                if(Name == "")
                {
                    // A missing name only marks the result false. Reading still continues, so the
                    // cylinder is filled from the remaining attributes anyway.
                    bResult = false;
                }

                // get the rest of the attributes
                Bore = GetAttribute(node, "Bore", 0.09f);
                BoreUnits = GetAttribute(node, "BoreUnits", "m");
                // Each fallback equals the constructor default. For example, a node without
                // CrankRadius still yields 0.04.
                ConnectingRodLength = GetAttribute(node, "ConnectingRodLength", 0.12f);
                ConnectingRodLengthUnits = GetAttribute(node, "ConnectingRodLengthUnits", "m");
                CrankRadius = GetAttribute(node, "CrankRadius", 0.04f);
                CrankRadiusUnits = GetAttribute(node, "CrankRadiusUnits", "m");
                WristPinOffset = GetAttribute(node, "WristPinOffset", 0f);
                WristPinOffsetUnits = GetAttribute(node, "WristPinOffsetUnits", "m");
                CrankOffset = GetAttribute(node, "CrankOffset", 0f);
                CrankOffsetUnits = GetAttribute(node, "CrankOffsetUnits", "m");
                CompressionRatio = GetAttribute(node, "CompressionRatio", 9f);
                BDCOffset = GetAttribute(node, "BDCOffset", 0f);
                IntakeValveOpen = GetAttribute(node, "IntakeValveOpen", 355f);
                IntakeValveClose = GetAttribute(node, "IntakeValveClose", -150f);
                ExhaustValveOpen = GetAttribute(node, "ExhaustValveOpen", 150f);
                ExhaustValveClose = GetAttribute(node, "ExhaustValveClose", 365f);
                PolyC = GetAttribute(node, "PolyC", 1.33f);
                PolyE = GetAttribute(node, "PolyE", 1.37f);
                // The units for the computed stroke and total offset are read back as well, so the
                // file's units are restored.
                StrokeUnits = GetAttribute(node, "StrokeUnits", "m");
                TotalOffsetUnits = GetAttribute(node, "TotalOffsetUnits", "m");

                // read any subnodes there might be
                for(int i=0; i<node.ChildNodes.Count; i++)
                {
                    // let the sampling setting read themselves
                    Sampling.Read(node.ChildNodes[i]);
                    // Every child node is passed to all four readers, whatever its element name.
                    // No filtering by name happens here.
                    FilterAttributes.Read(node.ChildNodes[i]);
                    PeakAndRiseAttributes.Read(node.ChildNodes[i]);
                    StartAndDurationAttributes.Read(node.ChildNodes[i]);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.ToString(),
                    "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return bResult;
            }

            return bResult;
        }
        #endregion

        #region units properties
        // these properties specify the units of the various dimensions
        public string BoreUnits
        { 
            get
            {
                return m_strBoreUnits;
            }
            set
            {
                m_strBoreUnits = value;
            }
        }

        public string ClearanceVolumeUnits
        { 
            get
            {
                return m_strClearanceVolumeUnits;
            }
            set
            {
                m_strClearanceVolumeUnits = value;
            }
        }

        public string ConnectingRodLengthUnits
        { 
            get
            {
                return m_strConnectingRodLengthUnits;
            }
            set
            {
                m_strConnectingRodLengthUnits = value;
            }
        }

        public string CrankOffsetUnits
        { 
            get
            {
                return m_strCrankOffsetUnits;
            }
            set
            {
                m_strCrankOffsetUnits = value;
            }
        }

        public string CrankRadiusUnits
        { 
            get
            {
                return m_strCrankRadiusUnits;
            }
            set
            {
                m_strCrankRadiusUnits = value;
            }
        }

        public string DisplacedVolumeUnits
        { 
            get
            {
                return m_strDisplacedVolumeUnits;
            }
            set
            {
                m_strDisplacedVolumeUnits = value;
            }
        }

        public string StrokeUnits
        { 
            get
            {
                return m_strStrokeUnits;
            }
            set
            {
                m_strStrokeUnits = value;
            }
        }

        public string TotalOffsetUnits
        { 
            get
            {
                return m_strTotalOffsetUnits;
            }
            set
            {
                m_strTotalOffsetUnits = value;
            }
        }

        public string WristPinOffsetUnits
        { 
            get
            {
                return m_strWristPinOffsetUnits;
            }
            set
            {
                m_strWristPinOffsetUnits = value;
            }
        }
        #endregion

        #region items that can be changeable
        public float Bore
        {
            get
            {
                return m_fBore;
            }
			set
			{
				m_fBore = value;
			}
        }

        public float ConnectingRodLength
        {
            get
            {
                return m_fConnectingRodLength;
            }
			set
			{
				m_fConnectingRodLength = value;
			}
        }

        public float CrankRadius
        {
            get
            {
                return m_fCrankRadius;
            }
			set
			{
				m_fCrankRadius = value;
			}
        }

        public float WristPinOffset
        {
            get
            {
                return m_fWristPinOffset;
            }
			set
			{
				m_fWristPinOffset = value;
			}
        }
        
        public float CrankOffset
        {
            get
            {
                return m_fCrankOffset;
            }
			set
			{
				m_fCrankOffset = value;
			}
        }

        /// <summary>
        /// This value is derived, not stored. For example, WristPinOffset 0.01 and CrankOffset
        /// 0.004 give 0.006. GetStroke squares it, so its sign does not change the stroke.
        /// </summary>
        public float TotalOffset
        {
            get
            {
                return WristPinOffset - CrankOffset;
            }
        }

        public float CompressionRatio
        {
            get
            {
                return m_fCompressionRatio;
            }
			set
			{
				m_fCompressionRatio = value;
			}
        }

        public float IntakeValveOpen
        {
            get
            {
                return m_fIntakeValveOpen;
            }
			set
			{
				m_fIntakeValveOpen = value;
			}
        }

        public float IntakeValveClose
        {
            get
            {
                return m_fIntakeValveClose;
            }
			set
			{
				m_fIntakeValveClose = value;
			}
        }

        public float ExhaustValveOpen
        {
            get
            {
                return m_fExhaustValveOpen;
            }
			set
			{
				m_fExhaustValveOpen = value;
			}
        }

        public float ExhaustValveClose
        {
            get
            {
                return m_fExhaustValveClose;
            }
			set
			{
				m_fExhaustValveClose = value;
			}
        }

        public float BDCOffset
        {
            get
            {
                return m_fBDCOffset;
            }
			set
			{
				m_fBDCOffset = value;
			}
        }

        public float PolyC
        {
            get
            {
                return m_fPolyC;
            }
			set
			{
				m_fPolyC = value;
			}
        }

        public float PolyE
        {
            get
            {
                return m_fPolyE;
            }
			set
			{
				m_fPolyE = value;
			}
        }
        #endregion

        #region collection class pointers
        public CIgnitionCoil IgnitionCoil
        {
            get
            {
                return m_ignitionCoil;
            }
            set
            {
                m_ignitionCoil = value;
            }
        }

        public CInjector Injector
        {
            get
            {
                return m_injector;
            }
            set
            {
                m_injector = value;
            }
        }

        /// <summary>
        /// Both constructors create this collection, so it is non-null unless a caller assigns null
        /// through the setter.
        /// </summary>
        public CGenericTestObjectCollection GenericTestObjects
        {
            get
            {
                return m_genericTestObjects;
            }
            set
            {
                m_genericTestObjects = value;
            }
        }

        public CFiringIndicator FiringIndicator
        {
            get
            {
                return m_firingIndicator;
            }
            set
            {
                m_firingIndicator = value;
            }
        }
        #endregion
    
        #region methods
        // this method if passed to a slider crank cylinder, simply returns 2x the radius
        // as the stroke
        //
        // if passed a off-set crank cylinder, then the Stroke is calculated from the
        // motion of the wrist pin
        public float GetStroke(bool sliderCrank)
        {
            try
            {
                // For a slider crank the stroke is twice the crank radius: with the defaults, 2 ×
                // 0.04 = 0.08.
                if(sliderCrank)
                {
                    return 2*CrankRadius;
                }
                else
                {
                    // With an offset crank, x1 and x2 are the wrist pin's positions along the bore
                    // axis at the two dead centres, where rod and crank are in line (L+R) or
                    // folded (L−R). Each is sqrt(length² − offset²). For example, L 0.12, R 0.04
                    // and offset 0.01 give x1 = sqrt(0.0255) ≈ 0.15969 and x2 = sqrt(0.0063) ≈
                    // 0.07937, so the stroke is ≈ 0.08031, slightly more than 2R.
                    double x1 = Math.Sqrt((ConnectingRodLength+CrankRadius)*(ConnectingRodLength+CrankRadius) -
                        TotalOffset*TotalOffset);
                    // Both roots are real only while |TotalOffset| stays below ConnectingRodLength
                    // − CrankRadius. With an offset of 0 the result reduces to (L+R) − (L−R) = 2R,
                    // which matches the slider case.
                    double x2 = Math.Sqrt((ConnectingRodLength-CrankRadius)*(ConnectingRodLength-CrankRadius) -
                        TotalOffset*TotalOffset);

                    return (float)(x1-x2);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                "\n" + ex.StackTrace, "Exception Caught.",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This is reached only after an exception. The zero stroke then also makes the swept
            // and clearance volumes zero.
            return 0f;
        }

        // this method returns the swept volume of this cylinder
        public float GetSweptVolume(bool sliderCrank)
        {
            try
            {	
                // Swept volume is stroke × piston area (π·Bore²/4). With the defaults, 0.08 ×
                // 0.09² × π/4 ≈ 5.089e-4, in the cube of whatever length unit the inputs share.
                double dVolume = GetStroke(sliderCrank) * Bore * Bore * Math.PI / 4.0;
                return (float)dVolume;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                    "\n" + ex.StackTrace, "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return 0f;
        }

        // this method returns the clearance volume of this cylinder
        public float GetClearanceVolume(bool sliderCrank)
        {
            try
            {	
                // From CR = (Vs + Vc)/Vc it follows that Vc = Vs/(CR − 1). With the defaults,
                // 5.089e-4 / (9 − 1) ≈ 6.36e-5. CompressionRatio must be above 1: at exactly 1 the
                // float division gives infinity instead of throwing, and below 1 the volume turns
                // negative.
                double dVolume = GetSweptVolume(sliderCrank) / (CompressionRatio - 1f);
                return (float)dVolume;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.ToString(),
                    "Exception Caught!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return 0f;
        }
        #endregion
    }

    /// <summary>
    /// Summary description for CCylinderCollection.
    /// </summary>
    public class CCylinderCollection : CTestObjectCollection
    {
        #region members

        // unit holding members
        private string m_strBoreUnits = "m";
        /// <summary>
        /// These unit strings belong to the collection and are separate from each cylinder's own
        /// unit fields. Nothing here copies one set to the other.
        /// </summary>
        private string m_strClearanceVolumeUnits = "m3";
        private string m_strConnectingRodLengthUnits = "m";
        private string m_strCrankOffsetUnits = "m";
        private string m_strCrankRadiusUnits = "m";
        private string m_strDisplacedVolumeUnits = "m3";
        private string m_strStrokeUnits = "m";
        private string m_strTotalOffsetUnits = "m";
        private string m_strWristPinOffsetUnits = "m";

        #endregion

        #region constructors/destructor
        public CCylinderCollection()
        {
            try
            {
                XmlName = "Cylinders";
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                                "\n" + ex.StackTrace, "Exception Caught.",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public CCylinderCollection(CCylinderCollection collection)
        {
            try
            {
                // This constructor does not chain to a base copy constructor, so the element name
                // is set here. The items are duplicated through CCylinder's copy constructor, so
                // the copies have no attached parts.
                XmlName = "Cylinders";
            	
                // make copies of all the objects in the collection passed
                for(int i=0; i<collection.Count; i++)
                {
                    Add(new CCylinder(collection[i]));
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

        #region units properties
        // these properties specify the units of the various dimensions
        public string BoreUnits
        { 
            get
            {
                return m_strBoreUnits;
            }
            set
            {
                m_strBoreUnits = value;
            }
        }

        public string ClearanceVolumeUnits
        { 
            get
            {
                return m_strClearanceVolumeUnits;
            }
            set
            {
                m_strClearanceVolumeUnits = value;
            }
        }

        public string ConnectingRodLengthUnits
        { 
            get
            {
                return m_strConnectingRodLengthUnits;
            }
            set
            {
                m_strConnectingRodLengthUnits = value;
            }
        }

        public string CrankOffsetUnits
        { 
            get
            {
                return m_strCrankOffsetUnits;
            }
            set
            {
                m_strCrankOffsetUnits = value;
            }
        }

        public string CrankRadiusUnits
        { 
            get
            {
                return m_strCrankRadiusUnits;
            }
            set
            {
                m_strCrankRadiusUnits = value;
            }
        }

        public string DisplacedVolumeUnits
        { 
            get
            {
                return m_strDisplacedVolumeUnits;
            }
            set
            {
                m_strDisplacedVolumeUnits = value;
            }
        }

        public string StrokeUnits
        { 
            get
            {
                return m_strStrokeUnits;
            }
            set
            {
                m_strStrokeUnits = value;
            }
        }

        public string TotalOffsetUnits
        { 
            get
            {
                return m_strTotalOffsetUnits;
            }
            set
            {
                m_strTotalOffsetUnits = value;
            }
        }

        public string WristPinOffsetUnits
        { 
            get
            {
                return m_strWristPinOffsetUnits;
            }
            set
            {
                m_strWristPinOffsetUnits = value;
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Returns the cylinder numbers ordered by ascending BDCOffset, or null after an exception.
        /// </summary>
        public ArrayList GetFiringOrder()
        {
            try
            {
                ArrayList order = new ArrayList();

                // The method works on a copy, so deleting chosen cylinders leaves this collection
                // untouched.
                CCylinderCollection cylinders = new CCylinderCollection(this);
                // This is a selection sort: each pass takes the lowest remaining BDCOffset. For
                // example, Cylinder1 0, Cylinder2 540, Cylinder3 180 and Cylinder4 360 give the
                // order 1, 3, 4, 2.
                for(int i=0; i<Count; i++)
                {
                    double lowestBDCOffset = double.MaxValue;
                    int lowestIndex = 0;

                    for(int j=0; j<cylinders.Count; j++)
                    {
                        // The strict comparison keeps the earlier cylinder when two offsets are
                        // equal.
                        if(cylinders[j].BDCOffset < lowestBDCOffset)
                        {
                            lowestBDCOffset = cylinders[j].BDCOffset;
                            lowestIndex = j;
                        }
                    }
                    // Only the name without "Cylinder" is stored, so Cylinder3 becomes "3".
                    // GetFiringIntervals puts the prefix back to look cylinders up, so names must
                    // follow the Cylinder<n> pattern for that lookup to succeed.
                    order.Add(cylinders[lowestIndex].Name.Replace("Cylinder",""));
                    // Delete acts on the working copy only, leaving this collection's own items in
                    // place.
                    cylinders.Delete(lowestIndex);
                }
                return order;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                    "\n" + ex.StackTrace, "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        /// <summary>
        /// Returns the gaps between consecutive firings, in the order from GetFiringOrder, ending
        /// with the gap that closes the cycle.
        /// </summary>
        public ArrayList GetFiringIntervals(EngineStrokeTypes stroke)
        {
            try
            {
                ArrayList order = GetFiringOrder();
                ArrayList intervals = new ArrayList();

                double sum = 0;

                // With no cylinders there are no intervals and null is returned. Null is also
                // returned when any name lookup fails.
                if(order.Count <= 0)
                {
                    return null;
                }

                CCylinder cyl = Find("Cylinder"+order[0].ToString());
                if(cyl == null)
                {
                    return null;
                }

                // The first cylinder is the reference. Each later interval is measured from the
                // one before, and because the order is ascending every interval is zero or
                // positive.
                double nextOffset = cyl.BDCOffset;

                for(int i=1; i<order.Count; i++)
                {
                    cyl = Find("Cylinder"+order[i].ToString());
                    if(cyl == null)
                    {
                        return null;
                    }

                    double interval = (cyl.BDCOffset - nextOffset);
                    nextOffset = cyl.BDCOffset;

                    intervals.Add(interval);
                    // The sum therefore equals the last offset minus the first.
                    sum += interval;
                }

                // The closing gap from the last firing back to the first completes one cycle of
                // 360 or 720. With offsets 0, 180, 360 and 540 on a four-stroke, the intervals are
                // 180, 180, 180, then 720 − 540 = 180. For any other stroke value no closing gap
                // is added, so the list has one entry fewer than the cylinders.
                if(stroke == EngineStrokeTypes.TwoStroke)
                {
                    intervals.Add(360.0 - sum);
                }
                else if(stroke == EngineStrokeTypes.FourStroke)
                {
                    intervals.Add(720.0 - sum);
                }
                return intervals;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                    "\n" + ex.StackTrace, "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        // change this method to private since all cylinders have the same probe types item 1 -> max
        private void Add(CObject obj)
        {
            
        }

        // methods to add an item to the list, or to return an item from the list
        public void Add(CCylinder cylinder)
        {
            try
            {
                // Only CCylinder instances enter the list through this overload, which keeps the
                // casts in Find, FindAlias and the indexer valid.
                base.Add(cylinder);
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                    "\n" + ex.StackTrace, "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public CCylinder Find(string strName)
        {
            try
            {
                // A null base result stays null after the cast. A failed cast ends in the dialog
                // and the null below.
                return (CCylinder)(base.Find(strName));
            }
            catch(Exception ex)
            {
                MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                    "\n" + ex.StackTrace, "Exception Caught.",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

		public CCylinder FindAlias(string strAlias)
		{
			try
			{
				// Aliases of the form Cyl<n> are assigned in ReadData, so those are the strings
				// this lookup matches.
				return (CCylinder)(base.FindAlias(strAlias));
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
        /// Hides the base indexer with new, so code typed as CCylinderCollection receives CCylinder
        /// items.
        /// </summary>
        public new CCylinder this[int index]
        {
            get
            {
                try
                {
                    return (CCylinder)(base[index]);
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Please copy this information and report this incident to Contoso Ltd.\n\n" + ex.Message + 
                        "\n" + ex.StackTrace, "Exception Caught.",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }
        }
        #endregion

        // Read/Write block of formatted XML

// read data from the specified node
protected override bool ReadData(XmlNode node)
{
    // Only BoreUnits is read into the collection, and the other collection unit strings keep their
    // initial values. This method has no catch, so exceptions from it or from Read reach the
    // caller.
    BoreUnits = GetAttribute(node, "BoreUnits", "m");

    // loop through all the subnodes and read the data from them
    for(int i=0; i<node.ChildNodes.Count; i++)
    {
        // Each child node gets a fresh cylinder. Nodes whose Read reports false are discarded, and
        // the method returns true however many were rejected.
        CCylinder cylinder = new CCylinder();

        if(cylinder.Read(node.ChildNodes[i]))
        {
            // The alias is derived from the name, so Cylinder3 becomes Cyl3, which is what
            // FindAlias matches.
            cylinder.Alias = cylinder.Name.Replace("Cylinder", "Cyl");
            // Cylinders are appended to the existing contents; nothing here clears the collection
            // before adding.
            Add(cylinder);
        }
    }

    // return the result
    return true;
}
    }
}
