/*
 * Holds a single setting, the action to take on the data directory, and persists it through the
 * CXmlSerialize base as a DataDirectoryAction attribute on a node named LogOptions. WriteData
 * stores the enum name as text, and ReadData maps that text back by comparing it against each
 * name.
 */
using System;
using System.Xml;
using System.Collections;
using QUATETRA.FileIO;
using QUATETRA.Application;
using QUATETRA.Process;

namespace PostProcessingPro
{
	public class CLogOptions : CXmlSerialize
	{
		public CLogOptions()
		{
			// Delete is the default, the same value ReadData falls back to when the attribute is
			// absent.
			DataDirectoryAction = DataDirectoryActions.Delete;
			base.XmlName = "LogOptions";
		}
		/// <summary>
		/// Copy constructor: only the action is copied, and the XML name is set again because the
		/// implicit base constructor runs here.
		/// </summary>
		public CLogOptions(CLogOptions logOptions)
		{
			DataDirectoryAction = logOptions.DataDirectoryAction;
			base.XmlName = "LogOptions";
		}

		public DataDirectoryActions DataDirectoryAction
		{
			get	{return m_dataDirectoryAction;}
			set	{m_dataDirectoryAction = value;}
		}

		/// <summary>
		/// Returns exactly three names as strings, in the order Overwrite, Prompt, Delete.
		/// </summary>
		public ArrayList GetDataDirectoryActions()
		{
			ArrayList values = new ArrayList();
			values.Add(DataDirectoryActions.Overwrite.ToString());
			values.Add(DataDirectoryActions.Prompt.ToString());
			values.Add(DataDirectoryActions.Delete.ToString());
			return values;
		}

		#region Xml Read/Write

		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			// Written as the enum name, which is the exact text ReadData compares against.
			AddAttribute(doc, node, "DataDirectoryAction", DataDirectoryAction.ToString());
			return true;
		}

		protected override bool ReadData(XmlNode node)
		{

			//
			// Data Directory Action
			//
			string strValue = GetAttribute(node, "DataDirectoryAction", DataDirectoryActions.Delete.ToString());
			// Any unrecognised or missing value falls through to Delete, so a bad attribute
			// never throws.
			if (strValue == DataDirectoryActions.Overwrite.ToString())
			{
				DataDirectoryAction = DataDirectoryActions.Overwrite;
			}
			else if (strValue == DataDirectoryActions.Prompt.ToString())
			{
				DataDirectoryAction = DataDirectoryActions.Prompt;
			}
			else
			{
				DataDirectoryAction = DataDirectoryActions.Delete;
			}
			
			return true;
		}

		#endregion Xml Read/Write

		private QUATETRA.Process.DataDirectoryActions m_dataDirectoryAction;
	}//public class CLogOptions
}//namespace PostProcessingPro
