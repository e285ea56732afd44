/*
 * Groups eighteen per-feature common-attribute objects under one node and moves them as a unit
 * through CXmlSerialize. The default constructor creates each member with its own defaults. The
 * copy constructor deep-copies each member by calling its Clone, and Clone wraps that copy
 * constructor. WriteData asks each member in a fixed order to write itself with this node as
 * parent, while ReadData walks the node's children and offers each one to every member. A new
 * member has to be added to both constructors, a property, WriteData and ReadData, or it is left
 * out of copies or of the XML.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Summary description for CCommonAttributes.
	/// </summary>
	public class CCommonAttributes : CXmlSerialize, ICloneable
	{
        /// <summary>
        /// Backing fields for the eighteen members. Each is filled by a constructor and afterwards
        /// replaced only through its property setter.
        /// </summary>
        private CBurnCommonAttributes m_burnCommonAttributes;
        private CDzHrCommonAttributes m_dzhrCommonAttributes;
        private CKnockCommonAttributes m_knockCommonAttributes;
        private CLowCommonAttributes m_lowCommonAttributes;
        private CMisfireCommonAttributes m_misfireCommonAttributes;
        private CBeginningOfPumpingCommonAttributes m_beginningOfPumpingCommonAttributes;
        private CInjectorCommonAttributes m_injectorCommonAttributes;
        private CStatCommonAttributes m_statCommonAttributes;
        private CEngGlobalCommonAttributes m_engGlobalCommonAttributes;
        private CCAIGNCommonAttributes m_caignCommonAttributes;
        private CIRPMCommonAttributes m_irpmCommonAttributes;
        private CMSRCommonAttributes m_msrCommonAttributes;
        private CAEAPCommonAttributes m_aeapCommonAttributes;
        private CIgnitionCommonAttributes m_ignitionCommonAttributes;
        private CFFTCommonAttributes m_fftCommonAttributes;
        private CMatlabCommonAttributes m_matlabCommonAttributes;
        private CDilParCommonAttributes m_dilParCommonAttributes;
        /// <summary>
        /// Backs the CombustionNoiseCommonAttributes property, which is declared outside the
        /// Properties region below.
        /// </summary>
        private CCombustionNoiseCommonAttributes m_cnlCommonAttributes;

		/// <summary>
		/// Creates a default instance for every member so that the getters return non-null objects
		/// and WriteData and ReadData can call into each one without checks. If a construction
		/// throws partway, the later members stay null.
		/// </summary>
		public CCommonAttributes()
		{
			try
			{
                this.BurnCommonAttributes = new CBurnCommonAttributes();
                this.DzHrCommonAttributes = new CDzHrCommonAttributes();
                this.KnockCommonAttributes = new CKnockCommonAttributes();
                this.LowCommonAttributes = new CLowCommonAttributes();
                this.MisfireCommonAttributes = new CMisfireCommonAttributes();
                this.BeginningOfPumpingCommonAttributes = new CBeginningOfPumpingCommonAttributes();
                this.InjectorCommonAttributes = new CInjectorCommonAttributes();
                this.StatCommonAttributes = new CStatCommonAttributes();
                this.EngGlobalCommonAttributes = new CEngGlobalCommonAttributes();
                this.CAIGNCommonAttributes = new CCAIGNCommonAttributes();
                this.IRPMCommonAttributes = new CIRPMCommonAttributes();
                this.MSRCommonAttributes = new CMSRCommonAttributes();
                this.AEAPCommonAttributes = new CAEAPCommonAttributes();
                this.IgnitionCommonAttributes = new CIgnitionCommonAttributes();
                this.FFTCommonAttributes = new CFFTCommonAttributes();
                this.MatlabCommonAttributes = new CMatlabCommonAttributes();
                this.DilParCommonAttributes = new CDilParCommonAttributes();
                this.CombustionNoiseCommonAttributes = new CCombustionNoiseCommonAttributes();

				// XmlName is assigned after all members, so an exception in any member's
				// constructor leaves this object without its XmlName.
				this.XmlName = "CommonAttributes";
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Deep-copies each member through its own Clone, so later edits to the copy do not reach
		/// the source's members. Each cast expects Clone to return that member's type; a different
		/// type throws InvalidCastException, which the catch reports. A null argument, or a null
		/// member in the source, stops the copy at that point and leaves the remaining members
		/// null.
		/// </summary>
		public CCommonAttributes( CCommonAttributes attributes )
		{
			try
			{
                this.BurnCommonAttributes = (CBurnCommonAttributes)attributes.BurnCommonAttributes.Clone();
                this.DzHrCommonAttributes = (CDzHrCommonAttributes)attributes.DzHrCommonAttributes.Clone();
                this.KnockCommonAttributes = (CKnockCommonAttributes)attributes.KnockCommonAttributes.Clone();
                this.LowCommonAttributes = (CLowCommonAttributes)attributes.LowCommonAttributes.Clone();
                this.MisfireCommonAttributes = (CMisfireCommonAttributes)attributes.MisfireCommonAttributes.Clone();
                this.BeginningOfPumpingCommonAttributes = (CBeginningOfPumpingCommonAttributes)attributes.BeginningOfPumpingCommonAttributes.Clone();
                this.InjectorCommonAttributes = (CInjectorCommonAttributes)attributes.InjectorCommonAttributes.Clone();
                this.StatCommonAttributes = (CStatCommonAttributes)attributes.StatCommonAttributes.Clone();
                this.EngGlobalCommonAttributes = (CEngGlobalCommonAttributes)attributes.EngGlobalCommonAttributes.Clone();
                this.CAIGNCommonAttributes = (CCAIGNCommonAttributes)attributes.CAIGNCommonAttributes.Clone();
                this.IRPMCommonAttributes = (CIRPMCommonAttributes)attributes.IRPMCommonAttributes.Clone();
                this.MSRCommonAttributes = (CMSRCommonAttributes)attributes.MSRCommonAttributes.Clone();
                this.AEAPCommonAttributes = (CAEAPCommonAttributes)attributes.AEAPCommonAttributes.Clone();
                this.IgnitionCommonAttributes = (CIgnitionCommonAttributes)attributes.IgnitionCommonAttributes.Clone();
                this.FFTCommonAttributes = (CFFTCommonAttributes)attributes.FFTCommonAttributes.Clone();
                this.MatlabCommonAttributes = (CMatlabCommonAttributes)attributes.MatlabCommonAttributes.Clone();
                this.DilParCommonAttributes = (CDilParCommonAttributes)attributes.DilParCommonAttributes.Clone();
                this.CombustionNoiseCommonAttributes = (CCombustionNoiseCommonAttributes)attributes.CombustionNoiseCommonAttributes.Clone();

                this.XmlName = "CommonAttributes";
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Returns the deep copy built by the copy constructor. Because that constructor handles
		/// its own exceptions, a partly copied object can come back instead of null.
		/// </summary>
		public Object Clone()
		{
			try
			{
				return new CCommonAttributes( this );
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return null;
		}

        /// <summary>
        /// The setter stores the reference as given, so the caller and this object then share one
        /// CCombustionNoiseCommonAttributes. Assigning null makes WriteData and ReadData throw when
        /// they reach this member, which they report and turn into false.
        /// </summary>
        public CCombustionNoiseCommonAttributes CombustionNoiseCommonAttributes
        {
            get { return m_cnlCommonAttributes; }
            set { m_cnlCommonAttributes = value; }
        }
        
        #region Properties!
        /// <summary>
        /// Like the setter above, each setter in this region keeps exactly the value it is given,
        /// with no copy and no null check.
        /// </summary>
        public CBurnCommonAttributes BurnCommonAttributes
        {
            get { return m_burnCommonAttributes; }
            set { m_burnCommonAttributes = value; }
        }

        public CDzHrCommonAttributes DzHrCommonAttributes
        {
            get { return m_dzhrCommonAttributes; }
            set { m_dzhrCommonAttributes = value; }
        }

        public CKnockCommonAttributes KnockCommonAttributes
        {
            get { return m_knockCommonAttributes; }
            set { m_knockCommonAttributes = value; }
        }

        public CLowCommonAttributes LowCommonAttributes
        {
            get { return m_lowCommonAttributes; }
            set { m_lowCommonAttributes = value; }
        }

        public CMisfireCommonAttributes MisfireCommonAttributes
        {
            get { return m_misfireCommonAttributes; }
            set { m_misfireCommonAttributes = value; }
        }

        public CBeginningOfPumpingCommonAttributes BeginningOfPumpingCommonAttributes
        {
            get { return m_beginningOfPumpingCommonAttributes; }
            set { m_beginningOfPumpingCommonAttributes = value; }
        }

        public CInjectorCommonAttributes InjectorCommonAttributes
        {
            get { return m_injectorCommonAttributes; }
            set { m_injectorCommonAttributes = value; }
        }

        public CStatCommonAttributes StatCommonAttributes
        {
            get { return m_statCommonAttributes; }
            set { m_statCommonAttributes = value; }
        }

        public CEngGlobalCommonAttributes EngGlobalCommonAttributes
        {
            get { return m_engGlobalCommonAttributes; }
            set { m_engGlobalCommonAttributes = value; }
        }

        public CCAIGNCommonAttributes CAIGNCommonAttributes
        {
            get { return m_caignCommonAttributes; }
            set { m_caignCommonAttributes = value; }
        }

        public CIRPMCommonAttributes IRPMCommonAttributes
        {
            get { return m_irpmCommonAttributes; }
            set { m_irpmCommonAttributes = value; }
        }

        public CMSRCommonAttributes MSRCommonAttributes
        {
            get { return m_msrCommonAttributes; }
            set { m_msrCommonAttributes = value; }
        }

        public CAEAPCommonAttributes AEAPCommonAttributes
        {
            get { return m_aeapCommonAttributes; }
            set { m_aeapCommonAttributes = value; }
        }

        public CIgnitionCommonAttributes IgnitionCommonAttributes
        {
            get { return m_ignitionCommonAttributes; }
            set { m_ignitionCommonAttributes = value; }
        }
    
        public CFFTCommonAttributes FFTCommonAttributes
        {
            get { return m_fftCommonAttributes; }
            set { m_fftCommonAttributes = value; }
        }

        public CMatlabCommonAttributes MatlabCommonAttributes
        {
            get { return m_matlabCommonAttributes; }
            set { m_matlabCommonAttributes = value; }
        }

        public CDilParCommonAttributes DilParCommonAttributes
        {
            get { return m_dilParCommonAttributes; }
            set { m_dilParCommonAttributes = value; }
        }
        #endregion

		/// <summary>
		/// Calls Write on each member with this node as parent. It keeps going after a false result
		/// so that every member gets written, and bSuccess ends false if any Write reports false.
		/// The order here sets the order in which members add their output, but ReadData does not
		/// depend on that order.
		/// </summary>
		protected override bool WriteData( XmlDocument doc, XmlNode node )
		{
			bool bSuccess = true;

			try
			{
                // A null member throws at its call. That skips every member after it and ends in
                // the catch below.
                if (!BurnCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!DzHrCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!KnockCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!LowCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!MisfireCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!BeginningOfPumpingCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!InjectorCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!StatCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!EngGlobalCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!CAIGNCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!IRPMCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!MSRCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!AEAPCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!IgnitionCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!FFTCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!MatlabCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!DilParCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

                if (!CombustionNoiseCommonAttributes.Write(doc, node))
                {
                    bSuccess = false;
                }

			}
			catch( Exception ex )
			{
				// Any exception, for example from a null member, skips all later members. The
				// dialog shows the details and the method returns false.
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				
				bSuccess = false;
			}

			return bSuccess;
		}

		/// <summary>
		/// Fills the members from this node's child elements. There is no filtering here: each
		/// child is handed to all eighteen members, so whether a member takes a given child is
		/// decided inside that member's Read.
		/// </summary>
		protected override bool ReadData( XmlNode node )
		{
			bool bSuccess = true;

			try
			{
				// With no children the body never runs and every member keeps its current values.
				// With n children, Read is called 18 × n times; for example, 18 children give 324
				// calls.
				for( int i = 0; i < node.ChildNodes.Count; i++ )
				{
                    // The return value of each Read is ignored, so bSuccess turns false here only
                    // when an exception escapes a member's Read.
                    this.BurnCommonAttributes.Read(node.ChildNodes[i]);
                    this.DzHrCommonAttributes.Read(node.ChildNodes[i]);
                    this.KnockCommonAttributes.Read(node.ChildNodes[i]);
                    this.LowCommonAttributes.Read(node.ChildNodes[i]);
                    this.MisfireCommonAttributes.Read(node.ChildNodes[i]);
                    this.BeginningOfPumpingCommonAttributes.Read(node.ChildNodes[i]);
                    this.InjectorCommonAttributes.Read(node.ChildNodes[i]);
                    this.StatCommonAttributes.Read(node.ChildNodes[i]);
                    this.EngGlobalCommonAttributes.Read(node.ChildNodes[i]);
                    this.CAIGNCommonAttributes.Read(node.ChildNodes[i]);
                    this.IRPMCommonAttributes.Read(node.ChildNodes[i]);
                    this.MSRCommonAttributes.Read(node.ChildNodes[i]);
                    this.AEAPCommonAttributes.Read(node.ChildNodes[i]);
                    this.IgnitionCommonAttributes.Read(node.ChildNodes[i]);
                    this.FFTCommonAttributes.Read(node.ChildNodes[i]);
                    this.MatlabCommonAttributes.Read(node.ChildNodes[i]);
                    this.DilParCommonAttributes.Read(node.ChildNodes[i]);
                    // The combustion-noise member is offered each child last, after the other
                    // seventeen.
                    this.CombustionNoiseCommonAttributes.Read(node.ChildNodes[i]);
				}
			}
			catch( Exception ex )
			{
				// An exception skips the rest of the current child and all later children. Members
				// that were already read keep their new values.
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );

				bSuccess = false;
			}

			return bSuccess;
		}
	}
}
