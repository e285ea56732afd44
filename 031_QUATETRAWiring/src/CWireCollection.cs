/*
 * Keeps an ordered list of CWire objects, finds wires by test object name or alias, and writes and
 * reads them as a run of sibling XML elements. All access goes through the indexer, which returns
 * null instead of throwing for a bad index. The copy constructor deep-copies each wire, and
 * Dispose disposes the wires and empties the list. Read appends to whatever wires are already
 * held.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

using QUATETRA.FileIO;

namespace QUATETRA.Wiring
{
	public class CWireCollection : CXmlSerialize, IDisposable
	{
		/// <summary>
		/// Holds CWire objects only; the indexer casts each entry back to CWire.
		/// </summary>
		ArrayList m_alstWires;

		private bool m_bDisposed = false;

		public CWireCollection()
		{
			try
			{
				Wires = new ArrayList();

				XmlName = "WireCollection";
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
		/// Each wire is copied through CWire's copy constructor, so the new collection shares no
		/// wire with collection.
		/// </summary>
		public CWireCollection(CWireCollection collection) : base(collection)
		{
			try
			{
				Wires = new ArrayList();

				for (int i = 0; i < collection.Count; i++)
				{
					this.Add(new CWire(collection[i]));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// Finalize/destructor
		~CWireCollection()
		{
			try
			{
				Dispose(false);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.ToString(),
								"Exception Caught!",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public int Count
		{
			get { return Wires.Count; }
		}

		/// <summary>
		/// Setting Capacity to zero after Clear also releases the list's storage, not just its
		/// count.
		/// </summary>
		public void Clear()
		{
			try
			{
				Wires.Clear();
				Wires.Capacity = 0;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.ToString(), 
								"Exception Caught!",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private ArrayList Wires
		{
			get { return m_alstWires; }
			set { m_alstWires = value; }
		}

		#region IDisposable
		public void Dispose()
		{
			try
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
					"\n\n" + ex.ToString(), 
					"Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Wires are disposed only on the explicit Dispose path; from the finalizer the list is
		/// only cleared. Either way, a second call returns at once.
		/// </summary>
		protected virtual void Dispose(bool bDisposing)
		{
			try
			{
				if (!m_bDisposed)
				{
					if (bDisposing)
					{
						for (int i = 0; i < Count; i++)
							this[i].Dispose();
					}

					Clear();

					m_bDisposed = true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
					"\n\n" + ex.ToString(), 
					"Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		public void Add(CWire wire)
		{
			try
			{
				Wires.Add(wire);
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
		/// Compares names with exact, case-sensitive string equality. A wire whose TestObject is
		/// null throws, and the catch reports it and returns false.
		/// </summary>
		public bool Exists(string strTestObjectName)
		{
			try
			{
				for (int i = 0; i < Count; i++)
				{
					if (this[i].TestObject.Name == strTestObjectName)
						return true;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
					"\n\n" + ex.ToString(), 
					"Exception Caught!",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return false;
		}

		/// <summary>
		/// Find
		/// </summary>
		/// <param name="strTestObjectName">Name of the Test Object</param>
		/// <returns>CWire</returns>
		public CWire Find(string strTestObjectName)
		{
			try
			{
				// Returns the first wire whose test object name matches. It returns null when none
				// matches or when an exception is reported.
				for (int i = 0; i < Count; i++)
				{
					if (this[i].TestObject.Name == strTestObjectName)
						return this[i];
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

		/// <summary>
		/// FindAlias
		/// </summary>
		/// <param name="strTestObjectAlias">Alias of the Test Object</param>
		/// <returns>CWire</returns>
		public CWire FindAlias(string strTestObjectAlias)
		{
			try
			{
				// Same first-match search as Find, on the test object's Alias instead of its Name.
				for (int i = 0; i < Count; i++)
				{
					if (this[i].TestObject.Alias == strTestObjectAlias)
						return this[i];
				}

				return null;
			}
			catch (Exception ex)
			{
				MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
								"\n\n" + ex.Message + "\n" + ex.StackTrace,
								"Exception Caught.",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			return null;
		}

		/// <summary>
		/// An index below zero, or at or past Count, gives null, so callers that dereference the
		/// result must check it.
		/// </summary>
		public CWire this[int index]
		{
			get
			{
				try
				{
					if (index >= 0 && index < Count)
						return (CWire)Wires[index];
				}
				catch (Exception ex)
				{
					MessageBox.Show("Please copy this information and report this incident to Contoso Test Systems Ltd." +
									"\n\n" + ex.Message + "\n" + ex.StackTrace,
									"Exception Caught.",
									MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				return null;
			}
		}

		/// <summary>
		/// Overrides Write itself and hands each wire the same parent, so the wires become siblings
		/// under parent. The first wire that fails stops the write, and later wires are not
		/// written.
		/// </summary>
		public override bool Write(XmlDocument doc, XmlNode parent)
		{
			for (int i = 0; i < Count; i++)
			{
				if (!this[i].Write(doc, parent))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Treats every child of node as a wire. A child whose read fails is skipped and does not
		/// end the read, so the method returns true even when no wire was read.
		/// </summary>
		public override bool Read(XmlNode node)
		{
			for (int i = 0; i < node.ChildNodes.Count; i++)
			{
				CWire wire = new CWire();

				if (wire.Read(node.ChildNodes[i]))
					Add(wire);
			}

			return true;
		}
	}
}
