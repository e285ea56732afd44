/*
 * Holds a list of CTool objects as a typed layer over CObjectCollection: Add, Find and the indexer
 * cast to and from CTool. Copying clones each element, so the new list shares no tool object with
 * its source. ReadData rebuilds the list from the child nodes of one XML node and keeps only the
 * children that read successfully. As in CTool, exceptions are shown in message boxes and turned
 * into null or false results.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using QUATETRA.Common;

namespace QUATETRA.Tools
{
	public class CToolCollection : CObjectCollection, ICloneable
	{
		#region Constructors
		public CToolCollection()
		{
			try
			{
				XmlName					= "Tools";
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Each tool is cloned before it is added, so editing a tool in the copy leaves the source
		/// unchanged. A null argument fails at collection.Count and ends in the message box.
		/// </summary>
		public CToolCollection(CToolCollection collection)
		{
			try
			{
				XmlName					= "Tools";
				for (int i=0; i<collection.Count; i++)
				{
					Add((CTool)collection[i].Clone());
				}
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
				return new CToolCollection(this);
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}
		#endregion // ICloneable

		#region Methods
		public void Add(CTool tool)
		{
			try
			{
				base.Add(tool);
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public CTool Find(string strName)
		{
			try
			{
				return (CTool)base.Find(strName);
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}
		#endregion // Methods

		#region Properties
		/// <summary>
		/// new hides the base indexer so callers get a CTool without casting. An element that is
		/// not a CTool makes the cast fail, and the indexer returns null after the message box.
		/// </summary>
		public new CTool this [int index]
		{
			get
			{
				try
				{
					return (CTool)base[index];
				}
				catch (Exception x)
				{
					MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				return null;
			}
		}
		#endregion // Properties

		#region CXmlSerialize Implementation
		protected override bool ReadData(XmlNode node)
		{
			bool bResult			= true;

			try
			{
				// Clear comes first so that reading replaces the current tools instead of
				// appending to them. A child whose Read does not return true is dropped, and this
				// does not change the result.
				Clear();

				for (int i=0; i<node.ChildNodes.Count; i++)
				{
					CTool tool	= new CTool();
					if (tool.Read(node.ChildNodes[i]) == true)
					{
						Add(tool);
					}
				}
			}
			catch (Exception x)
			{
				MessageBox.Show("Please copy this information and report this incident to Example Systems Ltd.\n\n" + x.ToString(), "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bResult				= false;
			}

			return bResult;
		}
		#endregion // CXmlSerialize Implementation
	}
}
