/*
 * Keeps a list of CTrigger objects on top of CObjectCollection. Typed Add, Find and indexer
 * wrappers cast the base collection's entries to CTrigger. The copy constructor and Clone copy
 * each trigger through its own Clone, so a copied collection does not share trigger objects with
 * its source. ReadData builds one trigger per child of the given XML node.
 */
namespace QUATETRA.Configuration
{
	using System;
	using QUATETRA.Common;
	using QUATETRA.FileIO;
	using System.Xml;

	/// <summary>
	/// Summary description for CTriggerCollection.
	/// </summary>
	public class CTriggerCollection : CObjectCollection, ICloneable
	{
		#region Constructor

		public CTriggerCollection()
		{
			try
			{
				XmlName = "Triggers";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}

		public CTriggerCollection(CTriggerCollection collection)
		{
			try
			{
				for(int i = 0; i < collection.Count; i++)
				{
					// Each element is cloned rather than shared, so changing a trigger in the copy
					// leaves the source unchanged. If an exception occurs partway through, the
					// triggers added so far remain.
					Add((CTrigger)collection[i].Clone());
				}
				XmlName = "Triggers";
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
		}
		#endregion

		#region ICloneable

		public object Clone()
		{
			try
			{
				return new CTriggerCollection(this);
			}
			#region exception handling
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			#endregion
			return null;
		}

		#endregion

		public void Add(CTrigger trigger)
		{
			base.Add(trigger);
		}

		/// <summary>
		/// The cast throws InvalidCastException if the base returns an entry that is not a
		/// CTrigger; a null result passes through as null.
		/// </summary>
		public CTrigger Find(string strName)
		{
			return (CTrigger)base.Find(strName);
		}

		// Class index to enumerate.
		public new CTrigger this[int index]
		{
			// Hides the base indexer behind a typed, read-only view; the same cast rule as in Find
			// applies.
			get
			{
				return (CTrigger)base[index];
			}
		}

		#region XML serialization

		///	<summary>
		///	This function is used to complete function specific input from stream
		///	</summary>
		///	<param name="document">
		///	The reference to the XML document.
		///	</param>
		///	<param name="parentNode">
		///	The parent node in the document tree.
		///	</param>
		///	<returns>
		///	A boolean variable stating whether the read succeeded.
		///	</returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bSuccess = true;
			try
			{
				// Every child node is tried as a trigger, and only those whose Read reports
				// success are added. ReadData itself does not clear the list first, so reading
				// into a non-empty collection appends. On an exception, the triggers added so far
				// stay and false is returned.
				for(int i = 0; i < node.ChildNodes.Count; i++)
				{
					CTrigger trigger = new CTrigger();
					if(trigger.Read(node.ChildNodes[i]))
						Add(trigger);
				}
			}
			#region Exception
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Please copy this information and report this incident to Northwind Labs."+"\n\n"+ex.ToString(),
					"Exception Caught!", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				bSuccess = false;
			}
			#endregion

			return bSuccess;
		}
		#endregion
	}
}
