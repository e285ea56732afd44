/*
 * Models one external program the user can start: a name kept by the base class, an executable
 * path and a command-line argument string. The constructors and Clone make copies. Launch runs the
 * program through Process.Start. WriteData and ReadData map the three values to and from the
 * attributes Tool, Path and CommandLineParameters of one XML node. Every method shows exceptions
 * in a message box instead of passing them to the caller.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;

namespace QUATETRA.Tools
{
	public class CTool : CObject, ICloneable
	{
		#region Member Variables
		private string m_strPath;
		private string m_strCommandLineParameters;
		#endregion // Member Variables

		#region Constructors
		public CTool()
		{
			try
			{
				// Path and parameters start as empty strings, not null, so a new tool that is
				// written out or shown in the grid has empty text.
				Path						= "";
				CommandLineParameters		= "";

				XmlName						= "Tool";
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Name is not assigned here; copying it is left to base(tool).
		/// </summary>
		public CTool(CTool tool)
			: base(tool)
		{
			try
			{
				Path						= tool.Path;
				CommandLineParameters		= tool.CommandLineParameters;

				XmlName						= "Tool";
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion // Constructors

		#region ICloneable
		public object Clone()
		{
			try
			{
				return new CTool(this);
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}
		#endregion // ICloneable

		#region Properties
		public string Path
		{
			get
			{
				return m_strPath;
			}
			set
			{
				m_strPath			= value;
			}
		}

		public string CommandLineParameters
		{
			get
			{
				return m_strCommandLineParameters;
			}
			set
			{
				m_strCommandLineParameters		= value;
			}
		}
		#endregion // Properties

		#region Methods
		public void Launch()
		{
			try
			{
				// Process.Start takes Path as the file to run and the parameter string as its
				// arguments. A failure to start, such as a missing file, raises an exception that
				// ends in the message box below and is not passed to the caller.
				Process.Start(Path, CommandLineParameters);
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion // Methods

		#region CXmlSerialize Implementation
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bResult		= true;

			try
			{
				// The name is written under the attribute key Tool, not Name, and ReadData reads
				// that same key back.
				AddAttribute(doc, node, "Tool", Name);
				AddAttribute(doc, node, "Path", Path);
				AddAttribute(doc, node, "CommandLineParameters", CommandLineParameters);
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult			= false;
			}

			return bResult;
		}	

		protected override bool ReadData(XmlNode node)
		{
			bool bResult		= true;

			try
			{
				Name						= GetAttribute(node, "Tool", "");
				// A missing or empty Tool attribute marks the read as failed, but Path and
				// parameters are still read. For example, a node with only Path set to a.exe
				// leaves Name empty and Path as a.exe, and the method returns false.
				if (Name == "")
				{
					bResult					= false;
				}

				Path						= GetAttribute(node, "Path", "");
				CommandLineParameters		= GetAttribute(node, "CommandLineParameters", "");
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult			= false;
			}

			return bResult;
		}
		#endregion // CXmlSerialize Implementation
	}
}
