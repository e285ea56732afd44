/*
 * Wraps the wire collection as the Wiring XML element. WriteData and ReadData pass their node
 * straight to the collection, so the wires are stored as children of that element.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.FileIO;

namespace QUATETRA.Wiring
{
	public class CWiring : CXmlSerialize
	{
		private CWireCollection m_wires;

		public CWiring()
		{
			try
			{
				Wires = new CWireCollection();

				XmlName = "Wiring";
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Each wire is copied one by one into the new collection, so changes to the copy's wires
		/// do not reach the source.
		/// </summary>
		public CWiring(CWiring wiring)
		{
			try
			{
				// Create the Wires member as a new collection using the wires
				Wires = new CWireCollection(wiring.Wires);

				XmlName = "Wiring";
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Wires Property
		/// </summary>
		public CWireCollection Wires
		{
			get { return m_wires; }
			set { m_wires = value; }
		}

		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			try
			{
				if (!Wires.Write(doc, node))
					return false;

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}

		/// <summary>
		/// Wires.Read appends, so reading into a CWiring that already holds wires keeps the old
		/// ones. False comes back only when an exception is reported.
		/// </summary>
		protected override bool ReadData(XmlNode node)
		{
			try
			{
				if (!Wires.Read(node))
					return false;

				return true;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}
	}
}
