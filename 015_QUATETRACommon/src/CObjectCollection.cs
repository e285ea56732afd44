using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

using QUATETRA.FileIO;

namespace QUATETRA.Common
{
	/// <summary>
	/// This class holds a collection of objects and provides methods to manipulate the collection.
	/// </summary>
	public class CObjectCollection : CXmlSerialize, ICloneable, IDisposable
	{
		#region Protected Members *****************************************************
		/// <summary>
		/// This is the collection of objects this object collection holds.
		/// </summary>
		private ArrayList	m_alstObjects;
		#endregion
		#region Private Members *******************************************************
		/// <summary>
		/// Determines whether the object has been disposed.
		/// </summary>
		private bool m_bDisposed;
		#endregion
		#region Protected Methods ******************************************************
		/// <summary>
		/// This method writes the data of this cobject.
		/// </summary>
		/// <param name="doc">This is the xml document we are going to write the data to.</param>
		/// <param name="node">This is the node we are going to write our data to.</param>
		/// <returns>If the cobject writes it's data.</returns>
		protected override bool WriteData(XmlDocument doc, XmlNode node)
		{
			bool bWritten = true;

			try
			{
				// A failure in the base data only sets the result to false; the items are still
				// written, so the node can be partly filled when false is returned.
				if (!base.WriteData(doc, node))
				{
					bWritten = false;
				}

				// Write the data this object holds
				for (int iLoop = 0; iLoop < Count; iLoop++)
				{
					// Each item writes into the same node as the collection's own data, which is
					// why ReadData treats every child node as one item.
					this[iLoop].Write(doc, node);
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bWritten = false;
			}

			return bWritten;
		}

		/// <summary>
		/// This method reads the data for this cobject.
		/// </summary>
		/// <param name="node">This is the node that we are going to read our data from.</param>
		/// <returns>If the cobject reads it's data.</returns>
		protected override bool ReadData(XmlNode node)
		{
			bool bRead = true;

			// Clearing first means a load replaces the current contents rather than appending to
			// them, even when the base data or some items fail to read.
			try
			{
				// Initialize our objects
				Clear();

				if (!base.ReadData(node))
				{
					bRead = false;
				}

				// Read our data
				for(int iLoop = 0; iLoop < node.ChildNodes.Count; iLoop++)
				{
					CObject objNew = new CObject();
					// A child node that fails to read is skipped and the load carries on with the
					// rest, so the collection may hold fewer items than the node has children
					// while the method still reports success.
					if (objNew.Read(node.ChildNodes[iLoop]))
					{
						Add(objNew);
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				bRead = false;
			}

			return bRead;
		}

		#endregion
		#region Public Methods *********************************************************
		/// <summary>
		/// This constructor initializes this object.
		/// </summary>
		public CObjectCollection()
		{
			try
			{
				// This name is the XML element name that the base class uses when it writes and
				// reads this collection.
				XmlName = "Objects";
				Objects = new ArrayList();
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This is the copy constructor.
		/// </summary>
		/// <param name="objectCollection">This objectCollection that we are going to copy.</param>
		public CObjectCollection(CObjectCollection objectCollection) : base(objectCollection)
		{
			try
			{
				Objects = new ArrayList();
				for (int iLoop = 0; iLoop < objectCollection.Count; iLoop++)
				{
					// Each item is cloned, so the copy shares no CObject instances with the source
					// and editing one collection leaves the other unchanged.
					Objects.Add((CObject) objectCollection[iLoop].Clone());
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This destructor dereferences this object.
		/// </summary>
		~CObjectCollection()
		{
			try
			{
				Dispose(false);
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}
		#endregion

		#region IDisposable and ICloneable Members ************************************
		/// <summary>
		/// This is the clone method
		/// </summary>
		/// <returns>This returns a copy of this object.</returns>
		public Object Clone()
		{
			try
			{
				// The copy constructor catches its own errors, so a failure partway through the
				// copy gives a partly filled collection rather than null.
				return new CObjectCollection(this);
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}
		/// <summary>
		/// This method implements the IDisposable interface.
		/// </summary>
		public void Dispose()
		{
			try
			{
				Dispose(true);
				// The finalizer is suppressed only after Dispose(true) has finished, so it still
				// runs if that call throws.
				GC.SuppressFinalize(this); 
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This method dereferences the objects we hold.
		/// </summary>
		/// <param name="bDisposing">This determines if we are disposing this object.</param>
		protected virtual void Dispose(bool bDisposing) 
		{
			try
			{
                // The flag makes repeated calls to Dispose do nothing after the first one.
                if (!m_bDisposed)
                {
                    Clear();
                    Objects = null;
                    m_bDisposed = true;
                }
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion
		#region Public Methods *********************************************************
		/// <summary>
		///  This method adds an object to the collection.
		/// </summary>
		/// <param name="obj">The object you want to add.</param>
		public void Add(CObject obj)
		{
			try
			{
				Objects.Add(obj);
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This method clears the vector.
		/// </summary>
		public virtual void Clear()
		{
			try
			{
				Objects.Clear();
				// Setting the capacity to zero also releases the backing array, so a cleared
				// collection keeps no spare storage.
				Objects.Capacity = 0;
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion
		#region Public Properties ******************************************************
		/// <summary>
		/// This is a pass through function to the count of our vector.
		/// </summary>
		public int Count
		{
			get
			{
				return Objects.Count;
			}
		}
		#endregion
		#region Public Methods *********************************************************
		/// <summary>
		/// This function deletes an object from the collection.
		/// </summary>
		/// <param name="strName">This is the name of the object you want to delete.</param>
		public void Delete(string strName)
		{
			try
			{
				for (int iLoop = 0; iLoop < Count; iLoop++)
				{
					if (this[iLoop].Name == strName) 
					{
						Objects.RemoveAt(iLoop); 
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This function deletes an object from the collection.
		/// </summary>
		/// <param name="index">This is the index of the object you want to delete.</param>
		public void Delete(int index)
		{
			try
			{
				// An index out of range is ignored without any message, so callers get no sign
				// that nothing was removed.
				if ( (index >= 0) && (index < Count))
				{
					Objects.RemoveAt(index);
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// This method determines if an object exists whose name is strName.
		/// </summary>
		/// <param name="strName">This is the name to check to see if there is an object with this name.</param>
		/// <returns>This determines if there is an object with this name.</returns>
		public bool Exists(string strName)
		{
			try
			{
				for (int iLoop = 0; iLoop < Count; iLoop++)
				{
					// Names are compared with the string equality operator, which is
					// case-sensitive and treats two null names as equal.
					if (this[iLoop].Name == strName) { return true; }
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}

		/// <summary>
		/// This method returns the first object with the name strName, if it does not
		/// find it it will return null.
		/// </summary>
		/// <param name="strName">This is the name of the object we want to find.</param>
		/// <returns>This is the first object that we find with the name of strName.</returns>
		public CObject Find(string strName)
		{
			try
			{
				for (int iLoop = 0; iLoop < Count; iLoop++)
				{
					// The search stops at the first match, so a later item with the same name is
					// never returned by this method.
					if (this[iLoop].Name == strName)
					{
						return this[iLoop];
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
					            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			return null;
		}

		/// <summary>
		/// This variable sets the Objects.
		/// </summary>
		protected ArrayList Objects
		{
			get { return m_alstObjects; }
			set { m_alstObjects = value; }
		}

		/// <summary>
		/// This is an indexer for our collection.  Made with a get and set method.
		/// </summary>
		public CObject this[int index]
		{
			get 
			{
				try
				{
					// An index out of range yields null instead of throwing, so callers must check
					// the result; Delete, Exists and Find all rely on this indexer.
					if ((index < 0) || (index >= Count))
					{
						return null;
					}
					else
					{
						return (CObject)Objects[index];
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
						            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				return null;
			}
			set 
			{
				try
				{
					// An index out of range is ignored, so this setter can only replace an
					// existing item and never grows the collection.
					if ((index >= 0) && (index < Count))
					{
						Objects[index] = value; 
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show("Please copy this information and report this incident to Sample Devices Corp.\n\n" + exc.ToString(),
						            "Exception Caught!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		#endregion
	}
}
