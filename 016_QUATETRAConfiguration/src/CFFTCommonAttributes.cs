/*
 * Holds two integer window settings, a start and a length, and saves them to XML through
 * CXmlSerialize. The parameterless constructor sets them to -170 and 720, and the copy
 * constructor, which Clone uses, copies them. WriteData writes both as attributes, and ReadData
 * reads them with the fixed fallbacks -180 and 720. Failures are shown in a message box.
 */
using System;
using System.Xml;
using QUATETRA.FileIO;
using System.Windows.Forms;

namespace QUATETRA.Configuration
{
	/// <summary>
	/// Summary description for CFFTCommonAttributes.
	/// </summary>
	public class CFFTCommonAttributes : CXmlSerialize, ICloneable
	{
		#region  Data

		/// <summary>
		/// Each trailing comment gives the XML attribute name for the field.
		/// </summary>
		private int						m_iWindowStart;	// WindowStart
		private int						m_iWindowLength;// WindowLength

		#endregion	// Data

		#region	  Construction

		public CFFTCommonAttributes()
		{
			try
			{
				// The default window starts at -170 and is 720 long.
				WindowStart				= -170;		// WindowStart
				WindowLength			= 720;		// WindowLength

				XmlName					= "FftCommonAttributes";
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		public CFFTCommonAttributes(CFFTCommonAttributes attributes)
		{
			try
			{
				// A null attributes throws here, and the catch shows the message, leaving both
				// fields zero and XmlName unset.
				WindowStart				= attributes.WindowStart;	// WindowStart
				WindowLength			= attributes.WindowLength;	// WindowLength

				XmlName					= "FftCommonAttributes";
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		#endregion	// Construction

		#region ICloneable Members

		public object Clone()
		{
			try
			{
				CFFTCommonAttributes fftCommonAttributes = new CFFTCommonAttributes(this);

				return fftCommonAttributes;
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			// Reached only if an exception escapes the copy constructor, so callers should allow
			// for null.
			return null;
		}
		#endregion

		#region Data Access
		
		public int		WindowStart
		{
			get		{	return m_iWindowStart;			}
			set		{	m_iWindowStart = value;			}
		}

		public int		WindowLength
		{
			get		{	return m_iWindowLength;			}
			set		{	m_iWindowLength = value;		}
		}

		#endregion	// Data Access

		#region Overridable functions
		/// <summary>
		/// Override this method - write the node for this object, and write all attributes
		/// </summary>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool	bReturn = true;

			try
			{
				AddAttribute(doc, node, "WindowStart", WindowStart);
				AddAttribute(doc, node, "WindowLength", WindowLength);
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bReturn = false;
			}

			return bReturn;
		}


		/// <summary>
		/// Override this method - read the node for this object, and read all attributes
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			bool	bReturn = true;

			try
			{
				// The fallbacks are fixed literals, -180 and 720, not the current values, and -180
				// is not the constructor's -170.
				WindowStart = GetAttribute(node, "WindowStart", -180);
				WindowLength = GetAttribute(node, "WindowLength", 720);
			}
			catch (Exception e)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Instruments, Inc.\n\n"+e.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				bReturn = false;
			}

			return bReturn;
		}

		#endregion // Overridable functions
	}
}
