/*
 * Holds six combustion-noise settings and moves them to and from XML attributes through the
 * CXmlSerialize base: the A-weighting flag, the CNL correction flags and offset, and UseSafFile
 * with SafFileName. The default constructor sets the same values that ReadData falls back on when
 * an attribute is missing, so a new object and one read from a node without those attributes
 * agree. The copy constructor backs Clone. WriteData and ReadData use the same attribute names,
 * and these must stay in step for a round trip to work.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.FileIO;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Summary description for CCombustionNoiseCommonAttributes.
	/// </summary>
	public class CCombustionNoiseCommonAttributes : CXmlSerialize, ICloneable
	{
		public CCombustionNoiseCommonAttributes()
		{
			try
			{
                this.AWeighting = true;
                this.CNLCorrection = false;
                this.CNLOffset = 1;
                this.StandardCNLCorrection = true;
                this.UseSafFile = false;
                this.SafFileName = "";

                this.XmlName = "CombustionNoiseCommonAttributes";
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Copies every setting field by field. A null argument throws at the first read, and the
		/// catch shows it in an error dialog. The object is then left with the language defaults
		/// (false, 0, null) and XmlName is never set.
		/// </summary>
		public CCombustionNoiseCommonAttributes( CCombustionNoiseCommonAttributes attributes )
		{
			try
			{
                this.AWeighting = attributes.AWeighting;
                this.CNLCorrection = attributes.CNLCorrection;
                this.CNLOffset = attributes.CNLOffset;
                this.StandardCNLCorrection = attributes.StandardCNLCorrection;
                this.UseSafFile = attributes.UseSafFile;
                this.SafFileName = attributes.SafFileName;

                this.XmlName = "CombustionNoiseCommonAttributes";
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}

		/// <summary>
		/// Returns a new object built by the copy constructor. That constructor catches its own
		/// exceptions, so a failed copy still comes back as an object. Null is returned only if the
		/// catch here runs.
		/// </summary>
		public Object Clone()
		{
			try
			{
				return new CCombustionNoiseCommonAttributes( this );
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return null;
		}

        /// <summary>
        /// Public fields with no checks, so CNLOffset can hold any int, including zero or a
        /// negative value.
        /// </summary>
        public bool AWeighting;
        public bool CNLCorrection;
        public int CNLOffset;
        public bool StandardCNLCorrection;
        public bool UseSafFile;
        public string SafFileName;

		/// <summary>
		/// Writes each field as an attribute on node under the same name ReadData looks for. An
		/// exception shows a dialog and returns false, and any attributes already added stay on the
		/// node.
		/// </summary>
		protected override bool WriteData( XmlDocument doc, XmlNode node )
		{
			bool bSuccess = true;

			try
			{
                base.AddAttribute(doc, node, "AWeighting", this.AWeighting);
                base.AddAttribute(doc, node, "CNLCorrection", this.CNLCorrection);
                base.AddAttribute(doc, node, "CNLOffset", this.CNLOffset);
                base.AddAttribute(doc, node, "StandardCNLCorrection", this.StandardCNLCorrection);
                base.AddAttribute(doc, node, "UseSafFile", this.UseSafFile);
                base.AddAttribute(doc, node, "SafFileName", this.SafFileName);
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );
				
				bSuccess = false;
			}

			return bSuccess;
		}

		protected override bool ReadData( XmlNode node )
		{
			bool bSuccess = true;

			try
			{
                // Each missing attribute falls back to the same value the default constructor
                // sets.
                this.AWeighting = base.GetAttribute(node, "AWeighting", true);
                this.CNLCorrection = base.GetAttribute(node, "CNLCorrection", false);
                // The offset is read through the overload with a double default and then cast to
                // int, so a stored value such as 2.7 becomes 2. A missing attribute gives 1.
                this.CNLOffset = (int)base.GetAttribute(node, "CNLOffset", 1d);
                this.StandardCNLCorrection = base.GetAttribute(node, "StandardCNLCorrection", true);
                this.UseSafFile = base.GetAttribute(node, "UseSafFile", false);
                this.SafFileName = base.GetAttribute(node, "SafFileName", "");
			}
			catch( Exception ex )
			{
				MessageBox.Show( "Please copy this information and report this incident to Northwind Systems Ltd.\n\n" + ex.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error );

				bSuccess = false;
			}

			return bSuccess;
		}
	}
}
