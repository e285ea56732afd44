/*
 * Models one test object as a named, aliased item with identity strings (manufacturer, model,
 * serial number), a type, a wired flag and five owned settings objects: sampling, trace storage,
 * peak and rise, filtering, and start and duration. The parameterless constructor builds fresh
 * defaults, while the copy constructor gives the copy its own instance of every settings object.
 * WriteData and ReadData put the identity strings in XML attributes on one node and hand each
 * settings object that same node for its own content. Every method catches its own exceptions,
 * shows them in a message box and carries on, so callers get a false return or a partly built
 * object instead of an exception.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace QUATETRA.Engine
{
    /// <summary>
    /// Unknown is the value a test object from the parameterless constructor starts with until a
    /// caller sets Type.
    /// </summary>
    public enum TestObjectTypes { Crankshaft, Cylinder, ExhaustManifold, FiringIndicator, Generic, IgnitionCoil, Injector, IntakeManifold, Needle, SlowInput, Unknown };

    public class CTestObject : QUATETRA.Common.CAliasedObject, IDisposable
    {
        private string m_strManufacturer;
        private string m_strModel;
        private string m_strSerialNumber;
        private TestObjectTypes m_eType;
        private bool m_bIsWired;

		/// <summary>
		/// Both constructors give these fields new instances, so a copy never shares them with its
		/// source; the public setters can still replace them afterwards.
		/// </summary>
		private CSampling m_sampling;
        private CTraceDataStorage m_traceDataStorage;

        private CPeakAndRiseAttributes m_peakAndRiseAttributes;
        private CFilterAttributes m_filterAttributes;
        private CStartAndDurationAttributes m_startAndDurationAttributes;

		/// <summary>
		/// Set once Dispose(bool) has done its cleanup, so later calls from Dispose or the
		/// finalizer do nothing more.
		/// </summary>
		protected bool m_bDisposed;

        public CTestObject()
        {
            // If an assignment here throws, the catch shows the message and the later fields keep
            // their defaults: null references, and Type stays Crankshaft because that is the
            // enum's zero value.
            try
            {
                Manufacturer = "";
                Model = "";
                SerialNumber = "";
                Type = TestObjectTypes.Unknown;
                Sampling = new CSampling();
                TraceDataStorage = new CTraceDataStorage();
                PeakAndRiseAttributes = new CPeakAndRiseAttributes();
                FilterAttributes = new CFilterAttributes();
                StartAndDurationAttributes = new CStartAndDurationAttributes();
                IsWired = false;
                XmlName = "TestObject";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Deep copy: Sampling and the three attribute objects go through their copy constructors,
        /// and trace storage through Clone, whose object result has to be cast back.
        /// </summary>
        public CTestObject(CTestObject testObject) : base(testObject)
        {
            try
            {
                Manufacturer = testObject.Manufacturer;
                Model = testObject.Model;
                SerialNumber = testObject.SerialNumber;
                Type = testObject.Type;
                Sampling = new CSampling(testObject.Sampling);
                TraceDataStorage = (CTraceDataStorage)testObject.TraceDataStorage.Clone();
                PeakAndRiseAttributes = new CPeakAndRiseAttributes(testObject.PeakAndRiseAttributes);
                FilterAttributes = new CFilterAttributes(testObject.FilterAttributes);
                StartAndDurationAttributes = new CStartAndDurationAttributes(testObject.StartAndDurationAttributes);
				IsWired = testObject.IsWired;
				XmlName = "TestObject";
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.Message + "\n" + e.StackTrace, "Exception Caught.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		/// <summary>
		/// The finalizer passes false, so Sampling is not disposed from here; only the three
		/// attribute references are cleared.
		/// </summary>
		~CTestObject()
		{ 
            try
            {
                //object destructors are not guaranteed to be run if were shutting down.
                Dispose(false);
            }
            catch(Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		public void Dispose()
		{
            try
            {
                //dispose objects that live get disposed of when destructed, but reside in collections may not get destructed when expected. 
                //This allows us to eliminate them at a deterministic time.
                Dispose(true);

                //tell the GC not to finalize this object because we have cleaned up already
                GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

		/// <summary>
		/// Both paths set the three attribute objects to null; only an explicit Dispose (bDisposing
		/// true) also disposes Sampling. After this the three attribute properties return null, and
		/// the m_bDisposed check turns any second call into a no-op.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
            try
            {
                if(!m_bDisposed)
                {
                    if(bDisposing)
                    {
						this.Sampling.Dispose();
                    }

                    PeakAndRiseAttributes = null;
                    FilterAttributes = null;
                    StartAndDurationAttributes = null;

                    m_bDisposed = true;
                }
            }
            catch (Exception e)
            {
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}

        public String Manufacturer
        {
            get
            {
                return m_strManufacturer;
            }
            set
            {
                m_strManufacturer = value;
            }
        }

        public String Model
        {
            get
            {
                return m_strModel;
            }
            set
            {
                m_strModel = value;
            }
        }

        public String SerialNumber
        {
            get
            {
                return m_strSerialNumber;
            }
            set
            {
                m_strSerialNumber = value;
            }
        }

        public TestObjectTypes Type
        {
            get
            {
                return m_eType;
            }
            set
            {
                m_eType = value;
            }
        }

        public bool IsWired
        {
            get
            {
                return m_bIsWired;
            }
            set
            {
                m_bIsWired = value;
            }
        }

		public CSampling Sampling
		{
			get
			{
				return m_sampling;
			}
			set
			{
				m_sampling = value;
			}
		}

        public CTraceDataStorage TraceDataStorage
        {
            get
            {
                return m_traceDataStorage;
            }
            set
            {
                m_traceDataStorage = value;
            }
        }

        public CPeakAndRiseAttributes PeakAndRiseAttributes
        {
            get
            {
                return m_peakAndRiseAttributes;
            }
            set
            {
                m_peakAndRiseAttributes = value;
            }
        }

        public CFilterAttributes FilterAttributes
        {
            get
            {
                return m_filterAttributes;
            }
            set
            {
                m_filterAttributes = value;
            }
        }

        public CStartAndDurationAttributes StartAndDurationAttributes
        {
            get
            {
                return m_startAndDurationAttributes;
            }
            set
            {
                m_startAndDurationAttributes = value;
            }
        }

        /// <summary>
        /// A part that fails only clears retVal; the parts after it are still written. Example: if
        /// Sampling.Write returns false and the rest return true, all four later sections are still
        /// written and the method returns false.
        /// </summary>
        protected override bool WriteData(XmlDocument doc, XmlNode node)
        {
            bool retVal = true;
            try
            {
                AddAttribute(doc, node, "Name", Name);
                AddAttribute(doc, node, "Manufacturer", Manufacturer);
                AddAttribute(doc, node, "Model", Model);
                AddAttribute(doc, node, "SerialNumber", SerialNumber);

                if (!Sampling.Write(doc, node)) retVal = false;
                if (!TraceDataStorage.Write(doc, node)) retVal = false;
                if (!FilterAttributes.Write(doc, node)) retVal = false;
                if (!PeakAndRiseAttributes.Write(doc, node)) retVal = false;
                if (!StartAndDurationAttributes.Write(doc, node)) retVal = false;
            }
            catch(Exception e)
            {
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                retVal = false;
            }
            return retVal;
        }

        /// <summary>
        /// Only an empty or absent Name (GetAttribute falls back to "") or an exception makes this
        /// return false; the other strings become "" when absent, and the Read results of the
        /// settings objects are not checked.
        /// </summary>
        protected override bool ReadData(XmlNode node)
        {
            bool retVal = true;

            try
            {
                Name = GetAttribute(node, "Name", "");
                if (Name == "") retVal = false;
                Manufacturer = GetAttribute(node, "Manufacturer", "");
                Model = GetAttribute(node, "Model", "");
                SerialNumber = GetAttribute(node, "SerialNumber", "");

                // Every child node goes to all five settings readers in turn, and their Read
                // methods decide which node each one takes, so this loop does not depend on the
                // order of the child nodes.
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    Sampling.Read(node.ChildNodes[i]);
                    TraceDataStorage.Read(node.ChildNodes[i]);

                    StartAndDurationAttributes.Read(node.ChildNodes[i]);
                    PeakAndRiseAttributes.Read(node.ChildNodes[i]);
                    FilterAttributes.Read(node.ChildNodes[i]);
                }
            }
            catch (Exception e)
            {
				MessageBox.Show("Please copy this information and report this incident to Northwind Instruments Ltd.\n\n" + e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                retVal = false;
            }
            return retVal;
        }
    }
}
